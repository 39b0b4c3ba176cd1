/*
 * Plays a joker's activation as a coroutine step: it shows the joker hint, waits for the card's
 * activation tween, then hides the hint.
 */
using System.Collections;
using Code.Gameplay.Actions;
using Code.Gameplay.Hint;
using DG.Tweening;
using UnityEngine;

namespace Code.Gameplay.Jokers.Actions
{
    /// <summary>
    /// Performer для JokerActivateAction - выполняет визуальную анимацию активации джокера
    /// </summary>
    public class JokerActivatePerformer : IGameActionPerformer<JokerActivateAction>
    {
        private readonly IHintService _hintService;

        public JokerActivatePerformer(IHintService hintService)
        {
            _hintService = hintService;
        }

        public IEnumerator Perform(JokerActivateAction action)
        {
            var jokerCard = action.JokerCard;

            // A missing card or visual ends the step before any hint is shown, so nothing is left
            // on screen.
            if (jokerCard == null || jokerCard.cardVisual == null)
            {
                Debug.LogWarning($"{nameof(JokerActivatePerformer)}: Card or cardVisual is null");
                yield break;
            }

            Debug.Log($"{nameof(JokerActivatePerformer)}: Playing joker animation");

            // Показываем подсказку
            _hintService.ShowJokerHint(action.JokerName, action.BaseBonus, action.MultBonus);

            // Воспроизводим анимацию активации джокера
            var jokerAnimation = jokerCard.PlayJokerActivateAnimation();

            // Ждём завершения анимации
            if (jokerAnimation != null)
            {
                // WaitForCompletion resumes the coroutine only once the tween finishes. When the
                // card returns no tween, the hint is hidden in the same frame it appeared.
                yield return jokerAnimation.WaitForCompletion();
            }

            // Скрываем подсказку
            _hintService.HideHint();

            Debug.Log($"{nameof(JokerActivatePerformer)}: Animation completed");
        }
    }
}
