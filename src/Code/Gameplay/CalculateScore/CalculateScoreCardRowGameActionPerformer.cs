/*
 * Scores a matched row as a coroutine. It adds the row's card count to the multiplier, shows a row
 * hint with the Russian name of the match type and plays one score sound. It then scales and
 * shakes every card together and hides the hint once the combined sequence completes. Unlike
 * single-card scoring, it leaves the base score untouched.
 */
using System.Collections;
using System.Collections.Generic;
using Code.Gameplay.Actions;
using Code.Gameplay.Cards.Behaviours;
using Code.Gameplay.Hint;
using DG.Tweening;
using UnityEngine;

namespace Code.Gameplay.CalculateScore
{
    public class CalculateScoreCardRowGameActionPerformer : IGameActionPerformer<CalculateScoreCardRowGameAction>
    {
        private readonly ICalculateScoreService _calculateScoreService;
        private readonly IHintService _hintService;
        /// <summary>
        /// The scale tween runs for half of this duration in each of two yoyo loops, so the scale
        /// and the shake both last 0.4 seconds.
        /// </summary>
        private const float AnimationDuration = 0.4f;
        private const float ShakeStrength = 15f;
        private const float ScaleAmount = 1.2f;

        public CalculateScoreCardRowGameActionPerformer(ICalculateScoreService calculateScoreService, IHintService hintService)
        {
            _calculateScoreService = calculateScoreService;
            _hintService = hintService;
        }

        public IEnumerator Perform(CalculateScoreCardRowGameAction action)
        {
            // Добавляем бонус за ряд к множителю
            int bonusValue = action.Cards.Count;
            string matchTypeName = GetMatchTypeName(action.MatchType);
            
            _hintService.ShowRowScoreHint(bonusValue, matchTypeName);
            // For example, a three-card row adds 3 to the multiplier; an empty list adds 0 but
            // still shows the hint.
            _calculateScoreService.AddMultScore(bonusValue);
            Debug.Log("Row bonus: multScore += " + bonusValue + " (type: " + action.MatchType + ")");
            
            // Воспроизводим звук оценки для рядового бонуса (только один раз для всего ряда)
            if (action.Cards.Count > 0)
            {
                // The Count check keeps an empty row from indexing past the end of the list.
                action.Cards[0].PlayScoreSound();
            }
            
            // Проигрываем синхронную анимацию для всех карт ряда
            yield return PlayRowAnimation(action.Cards);
            
            _hintService.HideHint();
        }

        /// <summary>
        /// Maps the match type to the Russian word shown in the hint; any other value falls back to
        /// the generic word for a row.
        /// </summary>
        private string GetMatchTypeName(RowMatchType matchType)
        {
            switch (matchType)
            {
                case RowMatchType.Number:
                    return "номинал";
                case RowMatchType.Color:
                    return "цвет";
                case RowMatchType.Figure:
                    return "персонаж";
                default:
                    return "ряд";
            }
        }

        /// <summary>
        /// Проигрывает анимацию для всех карт ряда: скейл и трек вместе!
        /// </summary>
        private IEnumerator PlayRowAnimation(List<Card> cards)
        {
            // Создаем Sequence и добавляем твины для каждой карты с Join (они выполняются параллельно)
            Sequence rowAnimationSequence = DOTween.Sequence();
            
            foreach (var card in cards)
            {
                      
                // Null cards and cards without a visual add no tweens to the sequence.
                if (card == null || card.cardVisual == null)
                    continue;
                        
                Transform cardTransform = card.cardVisual.transform;
                // The target is relative to the captured scale, so a scale of 1 grows to 1.2 and
                // the yoyo returns it to 1.
                Vector3 originalScale = cardTransform.localScale;

                // Join добавляет твины параллельно - скейл и трек будут работать одновременно
                rowAnimationSequence.Join(
                    cardTransform.DOScale(originalScale * ScaleAmount, AnimationDuration * 0.5f)
                        .SetEase(Ease.OutQuad)
                        .SetLoops(2, LoopType.Yoyo)
                );
                // The shake uses vibrato 25 and randomness 90. Joining every tween of every card
                // makes the whole row animate at once rather than card by card.
                rowAnimationSequence.Join(
                    cardTransform.DOShakePosition(AnimationDuration, ShakeStrength, 25, 90f)
                );
            }
            
            // Ждем завершения всех анимаций одновременно
            yield return rowAnimationSequence.WaitForCompletion();
        }

    }
}
