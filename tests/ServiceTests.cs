/*
 * Unit checks that need no full game, plus two that boot it. The score service is driven through
 * its add, finalize and reset calls while its change events are recorded in order. A bare card
 * holder registers and unregisters cards, a hand-built card is selected by a short click, and the
 * scene loader's soft and hard paths are compared on the active main menu scene.
 */
using System.Collections.Generic;
using System.Reflection;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Holder.Behaviours;
using Code.Infrastructure.Loading;
using Game.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>The score service, the card holder's registration and the scene loader's two paths.</summary>
    public class ServiceTests : GameTest
    {
        [Fact]
        public void ScoreAddsUpFinalizesAsBaseTimesMultAndResets()
        {
            var score = new CalculateScoreService();
            var events = new List<string>();
            score.OnBaseScoreChanged += v => events.Add("base " + v);
            score.OnMultScoreChanged += v => events.Add("mult " + v);
            score.OnTotalScoreChanged += v => events.Add("total " + v);

            score.AddBaseScore(10);
            score.AddBaseScore(-3);
            score.AddMultScore(2);
            // Base 10 − 3 = 7 and mult 2, so FinalizeScore gives 7 × 2 = 14; the total event fires
            // only here and on reset.
            score.FinalizeScore();
            Assert.Equal(14, score.TotalScore);
            score.ResetScore();

            Assert.Equal((0, 0, 0), (score.BaseScore, score.MultScore, score.TotalScore));
            Assert.Equal(new[] { "base 10", "base 7", "mult 2", "total 14", "base 0", "mult 0", "total 0" }, events);
        }

        [Fact]
        public void RegisteringACardGivesItItsHolder()
        {
            var holder = new GameObject("Holder").AddComponent<CardHolder>();
            Card first = new GameObject("First").AddComponent<Card>();
            Card second = new GameObject("Second").AddComponent<Card>();

            holder.RegisterCard(first);
            holder.RegisterCard(second);
            Assert.Same(holder, first.GetCardHolder());
            Assert.Equal(2, holder.GetCountCards());
            // Unregistering the first card moves the second to index 0.
            holder.UnregisterCard(first);

            Assert.Same(second, holder.GetCard(0));
            Assert.False(holder.IsEmpty());
            holder.UnregisterCard(second);
            Assert.True(holder.IsEmpty());
        }

        [Fact]
        public void AShortClickSelectsACardBuiltWithoutAVisual()
        {
            Boot();
            var rect = new GameObject("Card").AddComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(200, 200);
            rect.sizeDelta = new Vector2(100, 100);
            rect.gameObject.AddComponent<Image>();
            Card card = rect.gameObject.AddComponent<Card>();
            // Turns off the private visual flag before Inject and Init, so the card is set up
            // without a visual; GetField returns null if the field is not found, and the call then
            // throws.
            typeof(Card).GetField("instantiateVisual", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(card, false);
            ProjectContext.Instance.Container.Inject(card);
            card.Init(new PlayingCardData(1, 1, 1), null);

            // Clicks the centre of the 100 × 100 rect, a press short enough to count as a click.
            Host.Click(new Vector2(200, 200));

            Assert.True(card.selected);
            // A selected card rises by 50 in y: (200, 200) becomes (200, 250).
            Assert.Equal(new Vector3(200, 250, 0), card.transform.localPosition);
        }

        [Fact]
        public void LoadingTheActiveSceneOnlyCallsBackWhileHardLoadReloadsIt()
        {
            Boot();
            var loader = Resolve<ISceneLoader>();
            GameObject title = Find("Title");
            int loaded = 0;

            // Loading the scene that is already active calls back at once and keeps the existing
            // Title object.
            loader.LoadScene(SceneNames.MainMenu, () => loaded++);
            Assert.Equal(1, loaded);
            Host.Wait(0.1f);
            Assert.True(title != null);

            // The hard path reloads the scene: its callback is not called until a frame later, and
            // the old Title is destroyed, which Unity's overloaded equality reports as null.
            loader.HardLoadScene(SceneNames.MainMenu, () => loaded++);
            Assert.Equal(1, loaded);
            Host.Wait(0.1f);
            Assert.Equal(2, loaded);
            Assert.True(title == null);
            Assert.Equal("Bus", Text("Title"));
        }
    }
}
