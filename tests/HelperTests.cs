/*
 * Most tests exercise one helper class on hand-built objects without booting the program. The
 * pointer tests place Recorder targets, which are 200×200 Image rects, under a
 * PassThroughPointerHandler and count the events that each target gets. The last test boots to a
 * dealt hand and checks that changes to a card's data reach that card's visual.
 */
using System.Linq;
using Code.Common.Extensions;
using Code.Gameplay;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Common.Random;
using Code.Gameplay.Dev;
using Code.Gameplay.StaticData;
using Code.Gameplay.Windows;
using Code.Infrastructure.AssetManagement;
using Code.Infrastructure.Identifiers;
using Crystal;
using Game.Extensions;
using Game.Extensions.Storages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The helpers the code offers, and card data changes reaching the card's visual.</summary>
    public class HelperTests : GameTest
    {
        /// <summary>Counts the pointer events that reach its object.</summary>
        private class Recorder : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IScrollHandler, IDropHandler, IPointerExitHandler
        {
            /// <summary>
            /// One counter per event kind; the pass-through tests assert on these counts as tuples.
            /// </summary>
            public int Downs, Ups, Clicks, Scrolls, Drops, Exits;
            public void OnPointerDown(PointerEventData eventData) => Downs++;
            public void OnPointerUp(PointerEventData eventData) => Ups++;
            public void OnPointerClick(PointerEventData eventData) => Clicks++;
            /// <summary>
            /// A scroll counts only when it has a non-zero delta, so frames without scrolling add
            /// nothing.
            /// </summary>
            public void OnScroll(PointerEventData eventData) => Scrolls += eventData.scrollDelta != Vector2.zero ? 1 : 0;
            public void OnDrop(PointerEventData eventData) => Drops++;
            public void OnPointerExit(PointerEventData eventData) => Exits++;
        }

        /// <summary>Begins a drag, as a scroll view does.</summary>
        private class Dragger : MonoBehaviour, IBeginDragHandler
        {
            /// <summary>
            /// The body is empty; what matters is that the object under the press can receive a
            /// begin-drag.
            /// </summary>
            public void OnBeginDrag(PointerEventData eventData) { }
        }

        private class Storage : StorageBase<string>
        {
            /// <summary>
            /// Fills the base class's _items, so GetItem runs over exactly these items in order.
            /// </summary>
            public Storage(params string[] items) => _items = items.ToList();
        }

        /// <summary>
        /// The Image gives the rect a raycast target; by default every target sits at (100,100), so
        /// all of them overlap under that point.
        /// </summary>
        private static Recorder Target(string name, float x = 100, float y = 100)
        {
            var rect = new GameObject(name).AddComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(200, 200);
            rect.gameObject.AddComponent<Image>();
            return rect.gameObject.AddComponent<Recorder>();
        }

        [Fact]
        public void CopyToClipboardCopiesTextButNotEmptyText()
        {
            ClipboardHelper.CopyToClipboard("code 42");
            // The empty call comes second, and the buffer must still hold the first text.
            ClipboardHelper.CopyToClipboard("");

            Assert.Equal("code 42", GUIUtility.systemCopyBuffer);
        }

        [Fact]
        public void CutoutOutsideTheEditorResetsTheOffsets()
        {
            var panel = new GameObject("SafeArea").AddComponent<RectTransform>();
            panel.offsetMin = new Vector2(5, 5);
            panel.offsetMax = new Vector2(0, -70);
            // The simulated notch is set before the handler is added, and the handler acts as it
            // is added; the finally block puts the static back to None for later tests.
            FrontCameraCutoutHandler.Sim = FrontCameraCutoutHandler.SimDevice.iPhoneNotch;
            try
            {
                panel.gameObject.AddComponent<FrontCameraCutoutHandler>();
            }
            finally
            {
                FrontCameraCutoutHandler.Sim = FrontCameraCutoutHandler.SimDevice.None;
            }

            Assert.Equal((Vector2.zero, Vector2.zero), (panel.offsetMin, panel.offsetMax));
        }

        [Fact]
        public void PassThroughReachesEveryObjectUnderThePointerAndABlockerStopsAScroll()
        {
            // The pointer events need an EventSystem in the scene.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Recorder back = Target("Back");
            Recorder front = Target("Front");
            // The blocker sits on Front, which was created after Back.
            var blocker = front.gameObject.AddComponent<BlockingRaycastUI>();
            new GameObject("PassThrough").AddComponent<PassThroughPointerHandler>();

            Host.Click(new Vector2(100, 100));
            // The click reaches Back even though Front overlaps it.
            Assert.Equal((1, 1, 1), (back.Downs, back.Ups, back.Clicks));
            Input.mouseScrollDelta = new Vector2(0, 1);
            Host.Frame();
            // While the blocker stops propagation, the scroll stops at Front and Back gets
            // nothing.
            Assert.Equal((1, 0), (front.Scrolls, back.Scrolls));
            blocker.SetAllowEventPropagation(true);
            Input.mouseScrollDelta = new Vector2(0, 1);
            Host.Frame();

            // Front's count rises to 2 and Back's to 1, so the second scroll went through the
            // blocker.
            Assert.Equal((2, 1), (front.Scrolls, back.Scrolls));
        }

        [Fact]
        public void PassThroughClicksUnlessMovedDropsAfterADragAndExitsForEmptySpace()
        {
            var events = new GameObject("EventSystem");
            events.SetActive(false);
            // On an inactive object OnEnable does not run, so current is set by hand here.
            EventSystem.current = events.AddComponent<EventSystem>();
            Target("ScrollView").gameObject.AddComponent<Dragger>();
            Recorder button = Target("Button");
            Recorder bin = Target("Bin", 500, 500);
            new GameObject("PassThrough").AddComponent<PassThroughPointerHandler>();

            Host.Click(new Vector2(100, 100));
            Assert.Equal(1, button.Clicks);
            // A drag from the button to Bin gives Bin a drop and no click.
            Host.Drag(new Vector2(100, 100), new Vector2(500, 500));
            Assert.Equal((1, 0), (bin.Drops, bin.Clicks));
            // (900,900) lies outside every target, so leaving Bin for empty space counts as one
            // exit.
            Input.mousePosition = new Vector2(900, 900);
            Host.Frame();

            Assert.Equal(1, bin.Exits);
        }

        [Fact]
        public void TimerFiresOnceAfterItsTimeUnlessDisposed()
        {
            int fired = 0;
            Timer.RunTimer(0.5f, () => fired++);
            // A +100 would show in the count if the disposed timer ever fired.
            Timer.RunTimer(0.5f, () => fired += 100).Dispose();

            Host.Wait(0.4f);
            Assert.Equal(0, fired);
            // At 0.6 s the 0.5 s timer has fired once; the later wait proves it does not repeat.
            Host.Wait(0.2f);
            Assert.Equal(1, fired);
            Host.Wait(1f);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void StorageGivesTheFirstItemPastTheEnd()
        {
            var storage = new Storage("a", "b");

            // With two items, index 2 is past the end and returns the first item, "a".
            Assert.Equal(("b", "a"), (storage.GetItem(1), storage.GetItem(2)));
        }

        [Fact]
        public void ExtensionTimeGivesTheFixedStepAndScaledTime()
        {
            float start = ExtensionTime.GetTime();

            Host.Wait(1f);

            // The elapsed time is compared to two decimal places.
            Assert.Equal(1f, ExtensionTime.GetTime() - start, 2);
            Assert.Equal(Time.fixedDeltaTime, ExtensionTime.GetDeltaTime());
        }

        [Fact]
        public void VectorExtensionsSetOrAddOneComponentOfACopy()
        {
            var v3 = new Vector3(1, 2, 3);
            var v2 = new Vector2(1, 2);

            Assert.Equal(new Vector3(5, 2, 3), v3.SetX(5));
            Assert.Equal(new Vector3(1, 5, 3), v3.SetY(5));
            Assert.Equal(new Vector3(1, 2, 5), v3.SetZ(5));
            Assert.Equal(new Vector3(3, 2, 3), v3.AddX(2));
            Assert.Equal(new Vector3(1, 4, 3), v3.AddY(2));
            Assert.Equal(new Vector2(5, 2), v2.SetX(5));
            Assert.Equal(new Vector2(1, 5), v2.SetY(5));
            Assert.Equal(new Vector2(3, 2), v2.AddX(2));
            Assert.Equal(new Vector2(1, 4), v2.AddY(2));
            // The originals are unchanged, so every extension returns a changed copy.
            Assert.Equal((new Vector3(1, 2, 3), new Vector2(1, 2)), (v3, v2));
        }

        [Fact]
        public void IdentifiersStartAtTwoAndRise()
        {
            var ids = new IdentifierService();

            Assert.Equal((2, 3), (ids.Next(), ids.Next()));
        }

        [Fact]
        public void AssetProviderLoadsAPrefabOrItsComponent()
        {
            var assets = new AssetProvider();

            Assert.Equal("MessageWindow", assets.LoadAsset("Prefabs/MessageWindow").name);
            Assert.NotNull(assets.LoadAsset<MessageWindow>("Prefabs/MessageWindow"));
            // A missing path gives null instead of an exception.
            Assert.Null(assets.LoadAsset("Prefabs/Missing"));
        }

        [Fact]
        public void SeededRangesRepeat()
        {
            var random = new UnityRandomService();

            // The same seed gives the same value, for both the int and the float overloads.
            Assert.Equal(random.Range(0, 1000, 42), random.Range(0, 1000, 42));
            Assert.Equal(random.Range(2f, 3f, 42), random.Range(2f, 3f, 42));
            Assert.InRange(random.Range(2f, 3f, 42), 2f, 3f);
        }

        [Fact]
        public void DontDestroyObjectsSurviveASceneLoad()
        {
            var kept = new GameObject("Kept", typeof(DontDestroy));
            var keptOnLoad = new GameObject("KeptOnLoad", typeof(DontDestroyOnLoad));
            var dropped = new GameObject("Dropped");
            // A scene with a no-op builder, so that loading it only clears the scene objects.
            SceneManager.RegisterScene("Empty", () => { });

            SceneManager.LoadScene("Empty");
            Host.Frame();

            // Destroyed Unity objects compare equal to null, so this shows which objects survived.
            Assert.Equal((true, true, false), (kept != null, keptOnLoad != null, dropped != null));
        }

        [Fact]
        public void CardDataChangesRefreshTheDealtCardsVisual()
        {
            BootToDealtHand();
            // A card with nominal 2 reaches 0 after exactly two decreases.
            Card card = Provider.GetPlayingCardHolder().cards.First(c => ((PlayingCardData)c.GetCardData()).Nominal == 2);
            var data = (PlayingCardData)card.GetCardData();
            var visual = card.cardVisual.GetComponentInChildren<PlayingContentCardVisual>();
            bool depleted = false;
            data.OnNominalDepleted += () => depleted = true;

            // Going from 2 to 1 returns false and does not raise the event; going from 1 to 0
            // returns true and raises it.
            Assert.False(data.DecreaseNominal());
            Assert.Equal(("1", false), (visual.Nominal.text, depleted));
            Assert.True(data.DecreaseNominal());
            Assert.Equal(("0", true), (visual.Nominal.text, depleted));
            data.ChangeFigure();

            // After ChangeFigure the character sprite is expected to be the main image that static
            // data holds for figure 5.
            Assert.Same(Resolve<IStaticDataService>().GetImagesPlayingCard(5).MainImage, visual.Character.sprite);
        }
    }
}
