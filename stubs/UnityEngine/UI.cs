// Stand-in for Unity's UnityEngine.UI: Graphic and Image keep what the game sets (the EventSystem's
// raycast reads raycastTarget), Button invokes onClick when clicked, and HorizontalLayoutGroup
// places its active children side by side each frame. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;

        /// <summary>Interactable, and no CanvasGroup above it turns interaction off.</summary>
        public bool IsInteractable()
        {
            if (!interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable)
                        return false;
            return true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !IsInteractable())
                return;
            onClick.Invoke();
        }
    }

    /// <summary>Each frame: the active children side by side, centred on the group, at y = 0.</summary>
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }

        private void Update()
        {
            float total = 0f;
            int count = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                total += Width(child);
                count++;
            }
            if (count == 0)
                return;
            float x = -(total + spacing * (count - 1)) / 2;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                float width = Width(child);
                child.localPosition = new Vector3(x + width / 2, 0f, child.localPosition.z);
                x += width + spacing;
            }
        }

        private static float Width(Transform child) => child is RectTransform rect ? rect.sizeDelta.x : 100f;
    }
}
