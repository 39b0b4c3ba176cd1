/*
 * Each frame, raycasts the UI at the mouse position and records the first hit that carries a
 * CardHolder in the gameplay provider. When there is no such hit, it clears the recorded holder.
 */
using Code.Gameplay.Holder.Behaviours;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Code.Gameplay.Holder.Systems
{
    /// <summary>
    /// Система определения CardHolder под указателем мыши
    /// Использует простой raycast вместо physics
    /// </summary>
    public class SetUnderPointerCardHolderSystem : ISetUnderPointerCardHolderSystem, ITickable
    {
        private readonly IGameplayProvider _gameplayProvider;

        public SetUnderPointerCardHolderSystem(IGameplayProvider gameplayProvider)
        {
            _gameplayProvider = gameplayProvider;
        }

        public void Tick()
        {
            // Простой raycast через EventSystem (для UI)
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = Input.mousePosition;

            var results = new System.Collections.Generic.List<RaycastResult>();
            // EventSystem returns results sorted, so the topmost hit is checked first. Only the
            // hit object itself is checked for a CardHolder, not its parents.
            EventSystem.current.RaycastAll(pointerData, results);

            foreach (var result in results)
            {
                CardHolder cardHolder = result.gameObject.GetComponent<CardHolder>();
                if (cardHolder != null)
                {
                    // Returning here keeps the first match and skips the clear below.
                    _gameplayProvider.SetUnderPointerCardHolder(cardHolder);
                    return;
                }
            }

            // Если ничего не найдено - очищаем
            _gameplayProvider.ClearUnderPointerCardHolder();
        }
    }
}
