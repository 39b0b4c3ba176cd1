/*
 * RoundTest gives shortcuts to the live card holders and resolved game services, plus helpers that
 * play level 0 through the host's frames, drags and clicks. RoundTests then drives each part of a
 * round and asserts on holders, service state and on-screen texts found by object name. The
 * helpers build on each other: Step runs one frame and records the hint text, AwaitMiniGame and
 * CatchHare loop Step until the reaction window is up and its bar crosses a threshold, and
 * ScoreCatchingHigh chains the Calculate click, the catch and FinishActions. Every test starts
 * from Boot or BootToDealtHand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Coins;
using Code.Gameplay.Enemy.Actions;
using Code.Gameplay.Enemy.Behaviours;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.Jokers;
using Code.Gameplay.Levels;
using Code.Gameplay.Windows;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Helpers for playing a round of level 0 through the host.</summary>
    public abstract class RoundTest : GameTest
    {
        /// <summary>
        /// Each access asks the provider or container again, so no holder or service is cached
        /// between steps.
        /// </summary>
        protected static CardHolder Hand => Provider.GetPlayingCardHolder();
        protected static CardHolder Jokers => Provider.GetJokerCardHolder();
        protected static ICalculateScoreService Score => Resolve<ICalculateScoreService>();
        protected static ICoinService Coins => Resolve<ICoinService>();
        protected static IGameActionService Actions => Resolve<IGameActionService>();
        protected static ILevelService Level => Resolve<ILevelService>();

        /// <summary>
        /// The `as` cast gives null when the returned window is not this type; AwaitMiniGame and
        /// the tests read null as no window being open.
        /// </summary>
        protected static EnemyReactionMiniGameWindow MiniGame =>
            Resolve<IWindowService>().Get(WindowId.EnemyReactionMiniGame) as EnemyReactionMiniGameWindow;

        /// <summary>
        /// The tests pair Cell(1, 1) with the object named Cell_1_1, so the numbers here match the
        /// cell names' suffixes.
        /// </summary>
        protected static CardHolder Cell(int x, int y) => Provider.GetPlayingCellGroup().GetCardHolder(new Vector2Int(x, y));

        /// <summary>
        /// First throws when no joker of that type is left in the joker holder, and the cast throws
        /// if a card there carries other data, so call it only while the joker is unbought.
        /// </summary>
        protected static Card Joker(JokerTypeId type) =>
            Jokers.cards.First(c => ((JokerCardData)c.GetCardData()).JokerTypeId == type);

        /// <summary>Every hint text shown while frames ran through <see cref="Step"/>.</summary>
        protected readonly HashSet<string> SeenHints = new HashSet<string>();

        /// <summary>
        /// The hint is read after the frame so that text which appeared during it is caught; the
        /// `is string` pattern skips a null, and the set drops repeats.
        /// </summary>
        protected void Step()
        {
            Host.Frame();
            if (Text("HintText") is string hint)
                SeenHints.Add(hint);
        }

        /// <summary>Moves the pointer there without pressing, as the host does before a click.</summary>
        protected void Hover(Vector2 point)
        {
            // The frame after setting the pointer lets hover handling see the new position before
            // the test waits or asserts.
            Input.mousePosition = point;
            Host.Frame();
        }

        /// <summary>
        /// Starts the drag at the card's current position, so it works for cards in the hand, the
        /// joker holder or a cell.
        /// </summary>
        protected void DragTo(Card card, string target) => Host.Drag(card.transform.position, GameHost.Centre(target));

        /// <summary>
        /// Level 0's hand (3,1,1) (3,2,2) (3,3,5 hare) on row 0, sharing nominal 3, and (4,1,1) (2,1,3)
        /// on row 1, sharing colour 1: base 15, mult 5 + 3 + 2 = 10.
        /// </summary>
        protected void SeatHandInMatchingRows()
        {
            // The five cells are filled in hand order: the first three cards go to row 0 and the
            // last two to Cell_0_1 and Cell_1_1; a hand of more than five cards would overrun this
            // array.
            string[] cells = { "Cell_0_0", "Cell_1_0", "Cell_2_0", "Cell_0_1", "Cell_1_1" };
            // Copied first because each drag moves a card out of the hand, which would shift the
            // live list under the index.
            List<Card> cards = Hand.cards.ToList();
            for (int i = 0; i < cards.Count; i++)
                DragTo(cards[i], cells[i]);
        }

        protected void Buy(JokerTypeId type, string cell)
        {
            // Adding exactly the price before the drag means the purchase leaves the balance
            // unchanged: with 0 coins, +3 then −3 gives 0 again.
            Coins.AddCoins(((JokerCardData)Joker(type).GetCardData()).Price);
            DragTo(Joker(type), cell);
        }

        /// <summary>Runs frames until the hare's reaction window is up and its bar runs.</summary>
        protected EnemyReactionMiniGameWindow AwaitMiniGame()
        {
            // Waits at most 600 frames, then two more so the bar has started moving before the
            // caller reads it.
            for (int i = 0; i < 600 && MiniGame == null; i++)
                Step();
            Host.Frame();
            Host.Frame();
            return MiniGame ?? throw new InvalidOperationException("no mini-game window");
        }

        /// <summary>
        /// Watches the bar and clicks the catch button once it is past <paramref name="at"/> (high)
        /// or below it: the three frames a click takes move the bar by less than 0.13.
        /// </summary>
        protected MiniGameResult CatchHare(bool high, float at)
        {
            EnemyReactionMiniGameWindow window = AwaitMiniGame();
            // High waits while the fill is below the mark, low while it is above, for at most 1200
            // frames; at 0.95 high the click comes on the first frame the fill reaches 0.95. If
            // the cap runs out the button is clicked anyway.
            for (int i = 0; i < 1200 && (high ? window.FillImage.fillAmount < at : window.FillImage.fillAmount > at); i++)
                Step();
            Host.Click("CatchButton");
            return window.Result;
        }

        /// <summary>Runs frames while an action flow (the scoring) is still going.</summary>
        protected void FinishActions()
        {
            // Uses Step rather than bare frames so the hints shown during scoring land in
            // SeenHints, which the Calculate test asserts on.
            for (int i = 0; i < 1200 && Actions.IsPerforming; i++)
                Step();
        }

        /// <summary>Scores the seated hand; the hare is caught high: coins, and no change to the score.</summary>
        protected MiniGameResult ScoreCatchingHigh()
        {
            // Calculate starts the scoring flow, the hare's window opens inside it, and
            // FinishActions only runs the rest of the flow after the catch.
            Host.Click("Calculate");
            MiniGameResult result = CatchHare(high: true, at: 0.95f);
            FinishActions();
            return result;
        }
    }

    /// <summary>The jobs of a round, each driven through the host as a player would.</summary>
    public class RoundTests : RoundTest
    {
        [Fact]
        public void DraggingAPassengerOntoAnEmptyCellSeatsItAndElsewhereItStays()
        {
            BootToDealtHand();
            Card first = Hand.GetCard(0), second = Hand.GetCard(1);

            DragTo(first, "Cell_1_1");
            DragTo(second, "Cell_1_1");
            Host.Drag(second.transform.position, new Vector2(400, 800));

            Assert.Same(Cell(1, 1), first.GetCardHolder());
            Assert.Equal(new[] { first }, Cell(1, 1).cards);
            Assert.Same(Hand, second.GetCardHolder());
            // Five dealt cards minus the one seated leave 4.
            Assert.Equal(4, Hand.GetCountCards());
            Assert.Contains(second, Hand.cards);
        }

        [Fact]
        public void BuyingAJokerSpendsItsPriceOrSaysTheCoinsAreShort()
        {
            BootToDealtHand();
            Card joker = Joker(JokerTypeId.BonusBaseFigure2);

            DragTo(joker, "JokerCell_0");
            Assert.Equal("Недостаточно монет! Нужно: 3", Text("MessageText"));
            Assert.Same(Jokers, joker.GetCardHolder());
            Host.Click("CloseButton");
            Assert.Null(Find("MessageText"));

            Coins.AddCoins(5);
            DragTo(joker, "JokerCell_0");

            Assert.Same(Provider.GetPlayingCellGroup().GetJokerCardHolder(0), joker.GetCardHolder());
            Assert.Equal(2, Coins.Coins);
            Assert.Equal("2", Text("CountCoinsView"));
            Assert.False(joker.cardVisual.GetComponentInChildren<JokerContentCardVisual>().PricePanel.activeSelf);
            Assert.Equal(1, Resolve<IJokerEffectService>().ActiveEffectsCount);
        }

        [Fact]
        public void HoveringAJokerShowsItsDescriptionAndLeavingHidesIt()
        {
            BootToDealtHand();

            Hover(Joker(JokerTypeId.BonusBasePerEnemy).transform.position);
            // The 0.2 s wait gives the hint view time to show, and after leaving, time to go away.
            Host.Wait(0.2f);
            Assert.Equal("+10 к базе за каждого зайца", Text("HintText"));

            Hover(new Vector2(400, 800));
            Host.Wait(0.2f);
            Assert.Null(Find("HintView"));
        }

        [Fact]
        public void CalculateRefusesWithCardsInHandElseScoresCardsRowsAndJokers()
        {
            BootToDealtHand();
            Host.Click("Calculate");
            Assert.Equal("Не все пассажиры в автобусе", Text("MessageText"));
            Host.Click("CloseButton");
            Host.Wait(0.6f);
            Assert.Equal(0f, ((RectTransform)Provider.GetStationPlane().transform).anchoredPosition.y);

            Buy(JokerTypeId.BonusMultPerRed, "JokerCell_0");
            SeatHandInMatchingRows();
            ScoreCatchingHigh();

            // Cards 15 base and 5 mult, rows +3 and +2 mult, three red cards +5 mult each.
            Assert.Equal(15, Score.BaseScore);
            Assert.Equal(25, Score.MultScore);
            // Total is base times mult: 15 × 25 = 375, and the high catch leaves both parts
            // unchanged.
            Assert.Equal(375, Score.TotalScore);
            Assert.Contains("Карта: <color=#4A90D9>+3 base</color> <color=#D94A4A>+1 mult</color>", SeenHints);
            Assert.Contains("Ряд (цвет): <color=#D94A4A>+2 mult</color>", SeenHints);
            Assert.Contains("Джокер Красных: <color=#D94A4A>+5 mult</color>", SeenHints);
            // 375 passes the first station's target of 40, so the level number moves from 0 to 1.
            Assert.Equal(1, Level.GetNumberLevel());
        }

        [Fact]
        public void AScoredHareOpensTheMiniGameWhoseCatchIsShownAndApplied()
        {
            // Seeds Unity's random generator so each run of this test sees the same random values.
            UnityEngine.Random.InitState(4);
            BootToDealtHand();
            SeatHandInMatchingRows();
            float hareReacted = -1;
            // The PRE reaction stores the time just before the mini-game action runs; the window
            // must then open between 1 and 1.1 seconds later.
            Actions.SubscribeReaction<EnemyMiniGameAction>(_ => hareReacted = Time.time, ReactionTiming.PRE);

            Host.Click("Calculate");
            EnemyReactionMiniGameWindow window = AwaitMiniGame();
            Assert.InRange(Time.time - hareReacted, 1f, 1.1f);
            var bar = new List<float>();
            // Samples the fill over 30 frames; more than 10 distinct values shows the bar really
            // moves.
            for (int i = 0; i < 30; i++, Host.Frame())
                bar.Add(window.FillImage.fillAmount);
            Assert.True(bar.Distinct().Count() > 10);

            // The catch happens wherever the bar is, so the asserts below use the result's own
            // changes rather than fixed numbers.
            Host.Click("CatchButton");
            MiniGameResult result = window.Result;
            Assert.Equal(result.ResultMessage, Text("ResultText"));
            // After 2.1 s both the window and its result text must be gone.
            Host.Wait(2.1f);
            Assert.Null(MiniGame);
            Assert.Null(Find("ResultText"));
            FinishActions();

            // 15 base and 10 mult are the seated hand's values with no joker bought; a negative
            // coin change is expected to leave the balance at 0.
            Assert.Equal(15 + result.BaseScoreChange, Score.BaseScore);
            Assert.Equal(10 + result.MultScoreChange, Score.MultScore);
            Assert.Equal(Math.Max(0, result.CoinsChange), Coins.Coins);
        }

        [Fact]
        public void APassedStationClearsTheTableAndTheBusDrivesToTheNext()
        {
            BootToDealtHand();
            SeatHandInMatchingRows();
            MiniGameResult caught = ScoreCatchingHigh();
            // One extra frame before checking that only joker cards remain in the table cells.
            Host.Frame();

            Assert.All(Provider.GetPlayingCellGroup().GetAllCardsWithPositions(), pair => Assert.True(pair.Item1.IsJokerCard()));
            // At 1 s the next-station sign is still hidden and the street is scrolling; by 4 s the
            // sign is fully shown and a new hand of 5 is dealt.
            Host.Wait(1f);
            Assert.Equal(0f, Provider.GetNextStationSign().CanvasGroup.alpha);
            Assert.True(Provider.GetStreetView().Image.material.GetFloat(Shader.PropertyToID("_ScrollOffset")) > 0f);
            Assert.Equal("Следующая станция: Рыночная", Text("NameLevel"));
            Assert.Equal("Нужно очков: 60", Text("TargetScore"));

            Host.Wait(3f);
            Assert.Equal(1f, Provider.GetNextStationSign().CanvasGroup.alpha);
            Assert.Equal("Рыночная", Text("NextStationName"));
            Assert.Equal("60", Text("SignTargetScore"));
            Assert.Equal(5, Hand.GetCountCards());
            Assert.True(caught.CoinsChange > 0);
            // Coins started at 0, so the shown balance equals the high catch's coin gain.
            Assert.Equal(caught.CoinsChange.ToString(), Text("CountCoinsView"));
        }

        [Fact]
        public void AfterTheLastStationTheFinalDialogAndWinWindowLeadToANewRun()
        {
            BootToDealtHand();
            // Jumps straight to level 2 so this round ends the run, which needs the two Next
            // clicks on the final dialog before the win window.
            Level.SetNumberLevel(2);
            SeatHandInMatchingRows();
            ScoreCatchingHigh();
            Host.Wait(0.5f);

            Assert.Equal("Конечная! Все пассажиры доехали.", Text("MessageText"));
            Host.Click("Next");
            Host.Click("Next");
            Host.Wait(1f);
            Assert.Equal(1f, Provider.GetWinWindow().CanvasGroup.alpha);

            Host.Click("WinAgain");
            Host.Wait(1.5f);
            AssertANewRun();
        }

        [Fact]
        public void AMissedTargetShowsTheLoseWindowWhoseButtonStartsANewRun()
        {
            BootToDealtHand();
            // Buy adds and spends the price itself, so these 2 coins are what remains after the
            // purchase.
            Coins.AddCoins(2);
            Buy(JokerTypeId.BonusBaseFigure2, "JokerCell_1");
            SeatHandInMatchingRows();
            Host.Click("Calculate");
            CatchHare(high: false, at: 0.05f); // -10 mult or -20 base: 0 or below
            FinishActions();
            Host.Wait(1f);

            // 40 is the first station's target, so anything below it loses.
            Assert.True(Score.TotalScore < 40);
            Assert.Equal(1f, Provider.GetLoseWindow().CanvasGroup.alpha);
            Host.Click("LoseAgain");
            Host.Wait(1.5f);
            AssertANewRun();
        }

        /// <summary>
        /// A new run must reset level, coins, the shown balance and the welcome message, and return
        /// all 4 jokers unplaced with no active effects.
        /// </summary>
        private static void AssertANewRun()
        {
            Assert.Equal(0, Level.GetNumberLevel());
            Assert.Equal(0, Coins.Coins);
            Assert.Equal("0", Text("CountCoinsView"));
            Assert.Equal("Добро пожаловать в автобус! Рассаживайте пассажиров за столиком.", Text("MessageText"));
            Assert.Equal(4, Jokers.GetCountCards());
            Assert.All(Jokers.cards, joker => Assert.False(((JokerCardData)joker.GetCardData()).IsPlaced));
            Assert.Equal(0, Resolve<IJokerEffectService>().ActiveEffectsCount);
        }

        [Fact]
        public void DevButtonsMoveTheFirstCardToTheTableDealingFourAndBack()
        {
            BootToDealtHand();
            Card first = Hand.GetCard(0);

            // The first dealt card is 311; after 2.2 s the hand holds the other four dealt cards
            // followed by four new ones, each written as nominal, colour and figure.
            Host.Click("MoveCardToTable");
            Assert.Same(Provider.GetTableCell(), first.GetCardHolder());
            Host.Wait(2.2f);
            Assert.Equal(new[] { "322", "335", "411", "213", "111", "222", "333", "444" },
                Hand.cards.Select(c => (PlayingCardData)c.GetCardData()).Select(d => $"{d.Nominal}{d.Color}{d.Figure}"));

            Host.Click("MoveCardToHand");
            Assert.Same(Hand, first.GetCardHolder());
            Assert.True(Provider.GetTableCell().IsEmpty());
        }
    }
}
