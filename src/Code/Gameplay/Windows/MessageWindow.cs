/*
 * Shows a text message with a close button. OnAwake fixes the Id to Message, Initialize wires the
 * button on Start, and Cleanup unwires it on destroy. Construct has no Inject attribute, and
 * WindowService.ShowMessageWindow calls it directly.
 */
namespace Code.Gameplay.Windows
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class MessageWindow : BaseWindow
    {
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private Button _closeButton;

        private IWindowService _windowService;

        public void Construct(IWindowService windowService)
        {
            _windowService = windowService;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            Id = WindowId.Message;
        }

        protected override void Initialize()
        {
            base.Initialize();

            if (_closeButton != null)
            {
                _closeButton.onClick.AddListener(OnCloseClicked);
            }
        }

        protected override void Cleanup()
        {
            base.Cleanup();

            if (_closeButton != null)
            {
                _closeButton.onClick.RemoveListener(OnCloseClicked);
            }
        }

        public void SetMessage(string message)
        {
            if (_messageText != null)
            {
                _messageText.text = message;
            }
        }

        /// <summary>
        /// Without a window service, as when Construct was never called, the window destroys itself
        /// directly instead of going through WindowService.Close.
        /// </summary>
        private void OnCloseClicked()
        {
            if (_windowService != null)
            {
                _windowService.Close(WindowId.Message);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
