/*
 * Sets the sibling TextMeshPro text to the translation for the configured id, and refreshes it
 * whenever TranslateService raises LanguageChanged.
 */
using TMPro;
using UnityEngine;

namespace Game.Infrastructure.Services.Translate
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TranslateComponent : MonoBehaviour
    {
        [SerializeField] private string _id;
        private TextMeshProUGUI _textMesh;

        /// <summary>
        /// Uses the static TranslateService.Instance, which is assigned in TranslateService.Init.
        /// The subscription is removed again in OnDestroy.
        /// </summary>
        private void Start()
        {
            _textMesh = GetComponent<TextMeshProUGUI>();
            UpdateText();
            TranslateService.Instance.LanguageChanged += UpdateText;
        }

        private void UpdateText()
        {
            string translate = TranslateService.Instance.GetTranslate(_id);

            _textMesh.text = translate;
        }

        private void OnDestroy()
        {
            TranslateService.Instance.LanguageChanged -= UpdateText;
        }
    }
}
