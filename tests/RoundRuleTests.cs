/*
 * The tests place chosen cards on the table, run scoring actions through the action service, and
 * check the score, coins, level and windows that follow. SetTable replaces the dealt hand with a
 * layout given as text, and Run performs one action and then drains the queue. The rules covered
 * are row matches, joker bonuses, the enemy mini-game zones, the target score and when a mini-game
 * starts.
 */
using System.Collections.Generic;
using System.Linq;
using Code.Gameplay.Actions;
using Code.Gameplay.CalculateScore;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Cards.Factory;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Enemy.Actions;
using Code.Gameplay.Enemy.Performers;
using Code.Gameplay.Enemy.Systems;
using Code.Gameplay.Jokers.Actions;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The rules a round rests on, through the project's own classes.</summary>
    public class RoundRuleTests : RoundTest
    {
        /// <summary>Empties the hand and seats "x,y:nominal,colour,figure" cards on the table.</summary>
        private static void SetTable(string layout)
        {
            // ToList takes a copy, because DestroyCard changes the hand's list while it is being
            // looped over.
            foreach (Card card in Hand.cards.ToList())
                Resolve<ITransferCardService>().DestroyCard(card);
            foreach (string seat in layout.Split(' '))
            {
                // For "1,0:3,2,2" this gives [1,0,3,2,2]: the cell is (1,0) and the card is
                // nominal 3, colour 2, figure 2.
                int[] v = seat.Split(',', ':').Select(int.Parse).ToArray();
                Resolve<ICardFactory>().Create(Cell(v[0], v[1]), new PlayingCardData(v[2], v[3], v[4]));
            }
        }

        /// <summary>
        /// FinishActions drains the queue, so every reaction has run before the next call.
        /// </summary>
        private void Run(GameAction action)
        {
            Actions.Perform(action);
            FinishActions();
        }

        /// <summary>
        /// For example "0,0:1,1,1 1,0:1,2,2 0,2:2,3,3 1,2:4,3,1" scores row 0 for the shared
        /// nominal 1 and row 2 for the shared colour 3; the vertical and mixed layouts score
        /// nothing.
        /// </summary>
        [Theory]
        [InlineData("0,0:3,1,1 1,0:3,2,2", "Number2")]
        [InlineData("0,1:1,2,1 1,1:3,2,2 2,1:4,2,3", "Color3")]
        [InlineData("0,2:1,1,4 2,2:2,3,4", "Figure2")]
        [InlineData("0,0:2,3,4 2,0:2,3,4", "Number2 Color2 Figure2")]
        [InlineData("0,0:1,1,1 1,0:1,1,1 2,0:2,2,2", "")]
        [InlineData("0,0:1,1,1 0,1:1,1,1 0,2:1,1,1", "")]
        [InlineData("0,0:1,1,1 1,0:1,2,2 0,2:2,3,3 1,2:4,3,1", "Number2 Color2")]
        public void ARowScoresOnceForEachAttributeAllItsCardsShare(string layout, string expected)
        {
            BootToDealtHand();
            SetTable(layout);
            var rows = new List<string>();
            int rowMult = 0;
            // Subscribed as PRE so that each scored row is recorded before it takes effect.
            Actions.SubscribeReaction<CalculateScoreCardRowGameAction>(row =>
            {
                rows.Add($"{row.MatchType}{row.Cards.Count}");
                rowMult += row.Cards.Count;
            }, ReactionTiming.PRE);

            Host.Click("Calculate");
            FinishActions();

            Assert.Equal(expected, string.Join(" ", rows));
            // The mult equals the number of cards plus the size of each scored row; for the case
            // that matches on all three attributes that is 2 + 6 = 8.
            Assert.Equal(layout.Split(' ').Length + rowMult, Score.MultScore);
        }

        /// <summary>
        /// The table: (0,0) red (1,1,2) and (1,0) (3,2,2) share figure 2 on the top edge; (1,1) a red
        /// hare (2,1,5) in the middle.
        /// </summary>
        [Theory]
        [InlineData(JokerTypeId.BonusBaseFigure2, 10, 0, 1)]
        [InlineData(JokerTypeId.BonusMultPerRed, 0, 10, 2)]
        [InlineData(JokerTypeId.BonusBasePerEnemy, 10, 0, 1)]
        [InlineData(JokerTypeId.BonusBasePerEdge, 4, 0, 2)]
        public void APlacedJokerAddsItsBonusAndActivatesEachTimeItsRuleHolds(JokerTypeId type, int bonusBase, int bonusMult, int activations)
        {
            BootToDealtHand();
            SetTable("0,0:1,1,2 1,0:3,2,2 1,1:2,1,5");
            // The joker goes from the jokers holder into joker slot 0 on the table.
            Resolve<ITransferCardService>().MoveCard(Joker(type), Jokers, Provider.GetPlayingCellGroup().GetJokerCardHolder(0));
            int activated = 0;
            Actions.SubscribeReaction<JokerActivateAction>(_ => activated++, ReactionTiming.POST);
            // Reset after the setup, so only the joker's bonuses are counted.
            Score.ResetScore();

            // No scoring performers are attached outside the scoring state: only the joker scores.
            List<Card> table = Provider.GetPlayingCellGroup().GetAllCardsWithPositions().Select(p => p.Item1).Where(c => c.IsPlayingCard()).ToList();
            foreach (Card card in table)
                Run(new CalculateScoreCardGameAction(card));
            // One figure row over the first two table cards, after each card has been scored
            // alone.
            Run(new CalculateScoreCardRowGameAction(table.Take(2).ToList(), RowMatchType.Figure));

            Assert.Equal(bonusBase, Score.BaseScore);
            Assert.Equal(bonusMult, Score.MultScore);
            Assert.Equal(activations, activated);
        }

        [Theory]
        [InlineData(0.00f, 0.20f, "-10 Mult!", 0, -10, 0)]
        [InlineData(0.20f, 0.40f, "-20 Base!", -20, 0, 0)]
        [InlineData(0.40f, 0.60f, "-5 Mult!", 0, -5, 0)]
        [InlineData(0.60f, 0.80f, "---", 0, 0, 0)]
        [InlineData(0.80f, 0.90f, "+3 Coins!", 0, 0, 3)]
        [InlineData(0.90f, 0.95f, "+5 Coins!", 0, 0, 5)]
        [InlineData(0.95f, 1.01f, "+10 Coins!", 0, 0, 10)]
        public void TheZoneTheBarIsCaughtInIsShownAndApplied(float from, float to, string message, int dBase, int dMult, int dCoins)
        {
            // A fixed seed, so that the bar moves the same way on every run.
            UnityEngine.Random.InitState(1);
            BootToDealtHand();
            // Attached by hand because the mini-game action is performed here directly.
            Actions.AttachPerformer<EnemyMiniGamePerformer>();
            Actions.Perform(new EnemyMiniGameAction(Hand.GetCard(2)));
            var window = AwaitMiniGame();
            // Waits at most 1800 frames for the fill to enter [from, to).
            for (int i = 0; i < 1800 && (window.FillImage.fillAmount < from || window.FillImage.fillAmount >= to); i++)
                Host.Frame();

            // The catch button's own listener, at the frame the bar shows a value in the zone.
            Find("CatchButton").GetComponent<Button>().onClick.Invoke();
            // For example a catch at 0.85 falls in the 0.80 to 0.90 zone, shows "+3 Coins!" and
            // adds 3 coins.
            Assert.InRange(window.CaughtPosition, from, to);
            Assert.Equal(message, Text("ResultText"));
            FinishActions();

            // The mini-game window is gone once every action has finished.
            Assert.Null(MiniGame);
            Assert.Equal(dBase, Score.BaseScore);
            Assert.Equal(dMult, Score.MultScore);
            Assert.Equal(dCoins, Coins.Coins);
        }

        /// <summary>Four cards without a shared row: base (first nominal + 6) × mult 4 against 40.</summary>
        [Theory]
        [InlineData(4, 40, false)]
        [InlineData(3, 36, true)]
        public void ATotalBelowTheTargetLosesAndOneEqualToItPasses(int firstNominal, int total, bool loses)
        {
            BootToDealtHand();
            // With nominal 3 the base is 9 and 9 × 4 = 36, which is below 40, so the round is
            // lost.
            SetTable($"0,0:{firstNominal},1,1 1,1:3,2,2 0,2:2,3,3 2,2:1,4,4");

            Host.Click("Calculate");
            FinishActions();
            // Gives the lose window time to fade in before its alpha is read.
            Host.Wait(0.6f);

            Assert.Equal(total, Score.TotalScore);
            Assert.Equal(loses, Provider.GetLoseWindow().CanvasGroup.alpha == 1f);
            // A pass moves to level 1, while a loss stays at level 0.
            Assert.Equal(loses ? 0 : 1, Level.GetNumberLevel());
        }

        [Fact]
        public void AHareStartsOneMiniGameUntilARowIsScored()
        {
            BootToDealtHand();
            // Without this subscription no scoring would queue a mini-game.
            Resolve<IEnemyReactionSystem>().Subscribe();
            Card hare = Hand.GetCard(2), passenger = Hand.GetCard(0);
            // Counts the mini-game actions that scoring this card queued as post reactions.
            int MiniGames(Card card)
            {
                var action = new CalculateScoreCardGameAction(card);
                Run(action);
                return action.PostReactions.OfType<EnemyMiniGameAction>().Count();
            }

            Assert.Equal(1, MiniGames(hare));
            Assert.Equal(0, MiniGames(hare));
            Assert.Equal(0, MiniGames(passenger));
            Run(new CalculateScoreCardRowGameAction(new List<Card> { passenger, hare }, RowMatchType.Number));
            // Scoring a row that holds the hare lets it start a mini-game once more.
            Assert.Equal(1, MiniGames(hare));
        }
    }
}
