/*
 * Lets a UI object switch whether its Graphic receives raycasts. A serialized default is applied
 * at Start, and SetBlockRaycasts changes it later. The propagation flag is only stored and exposed
 * for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Code.Gameplay.Dev
{
    public class BlockingRaycastUI : MonoBehaviour
    {
        [SerializeField]
        private bool blockRaycasts = true;

        [SerializeField]
        private bool allowEventPropagation;

        private Graphic graphic;

        public bool BlockRaycasts => blockRaycasts;

        public bool AllowEventPropagation => allowEventPropagation;

        private void Start()
        {
            graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                graphic.raycastTarget = blockRaycasts;
            }
        }

        public void SetBlockRaycasts(bool block)
        {
            // Before Start has cached the Graphic, only the flag is stored; Start then applies
            // whatever the latest value is.
            blockRaycasts = block;
            if (graphic != null)
            {
                graphic.raycastTarget = block;
            }
        }

        public void SetAllowEventPropagation(bool allow) => allowEventPropagation = allow;
    }
}
