/*
 * Scores one card as a coroutine. For a playing card, it shows a hint with the nominal, adds the
 * nominal to the base score and adds one to the multiplier. Every card then plays the score sound,
 * and the coroutine waits for the card's score tween before hiding the hint. Cards that are not
 * playing cards get the sound, the animation and the hint hiding, but add no score.
 */
using System.Collections;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Hint;
using UnityEngine;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreCardGameActionPerformer : IGameActionPerformer<CalculateScoreCardGameAction>
    {
        private readonly ICalculateScoreService _calculateScoreService;
        private readonly IHintService _hintService;

        public CalculateScoreCardGameActionPerformer(ICalculateScoreService calculateScoreService, IHintService hintService)
        {
            _calculateScoreService = calculateScoreService;
            _hintService = hintService;
        }

        public IEnumerator Perform(CalculateScoreCardGameAction action)
        {
            Card card = action.Card;

            // Добавляем базовый счет
            if (card.GetCardData() is PlayingCardData playingCardData)
            {
                _hintService.ShowCardScoreHint(playingCardData.Nominal);
                // For example, a card with nominal 7 adds 7 to the base score and 1 to the
                // multiplier.
                _calculateScoreService.AddBaseScore(playingCardData.Nominal);
                _calculateScoreService.AddMultScore(1);
                Debug.Log("Card score: baseScore += " + playingCardData.Nominal + ", multScore += 1, Figure = " + playingCardData.Figure);
            }
            
            // Воспроизводим звук оценки
            card.PlayScoreSound();
            
            Debug.Log("CalculateScoreCardGameActionPerformer: Starting animation, cardVisual = " + card.cardVisual);
            
            // Проигрываем анимацию (скейл и трясучка) и ждем её завершения
            DG.Tweening.Tween animationTween = card.PlayScoreAnimation();
            // With no tween the coroutine never yields, so the hint is hidden in the same step.
            if (animationTween != null)
            {
                Debug.Log("CalculateScoreCardGameActionPerformer: Waiting for animation...");
                yield return animationTween.WaitForCompletion();
                Debug.Log("CalculateScoreCardGameActionPerformer: Animation completed");
            }
            else
            {
                Debug.LogWarning("CalculateScoreCardGameActionPerformer: Tween is null, skipping animation");
            }
            
            // Runs for every card, including cards for which no hint was shown.
            _hintService.HideHint();
        }
    }
}
