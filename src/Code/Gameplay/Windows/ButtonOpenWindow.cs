/*
 * Opens a configured window when its button is clicked. IsQuietOpen chooses between the window
 * service's Open and OpenWithoutSave.
 */
namespace Code.Gameplay.Windows
{
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public class ButtonOpenWindow : MonoBehaviour
    {
        [SerializeField] public WindowId Type;
        [SerializeField] public bool IsQuietOpen;
        [Space]
        [SerializeField] public Button Button;

        private IWindowService _windowService;

        [Inject]
        private void Construct(IWindowService windowService) => _windowService = windowService;

        private void OnEnable() => Button.onClick.AddListener(OnClickButton);

        private void OnClickButton()
        {
            if (IsQuietOpen)
            {
                _windowService.OpenWithoutSave(Type);
            }
            else
            {
                _windowService.Open(Type);
            }
        }

        /// <summary>
        /// RemoveAllListeners also drops listeners that other code added to this button;
        /// re-enabling the component adds OnClickButton back.
        /// </summary>
        private void OnDisable() => Button.onClick.RemoveAllListeners();
    }
}
