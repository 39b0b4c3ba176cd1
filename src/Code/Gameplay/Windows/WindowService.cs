namespace Code.Gameplay.Windows
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowService : IWindowService
    {
        private readonly IWindowFactory _windowFactory;
        public event Action<WindowId> WindowOpened;

        private readonly List<BaseWindow> _openedWindows = new List<BaseWindow>();

        public WindowService(IWindowFactory windowFactory) => _windowFactory = windowFactory;

        /// <summary>
        /// Returns the first tracked window with this id, or null.
        /// </summary>
        public BaseWindow Get(WindowId windowId) => _openedWindows.Find(a => a.Id == windowId);

        public void Open(WindowId windowId)
        {
            _openedWindows.Add(_windowFactory.CreateWindow(windowId));
            WindowOpened?.Invoke(windowId);
        }

        public void OpenWithoutSave(WindowId windowId)
        {
            _windowFactory.CreateWindow(windowId);
            WindowOpened?.Invoke(windowId);
        }

        public void Close(WindowId windowId)
        {
            BaseWindow window = _openedWindows.FindLast(x => x.Id == windowId);
            // A window with this id must have been opened through Open, otherwise window is null
            // here. With several open, the newest, the one in front, closes. Destruction waits
            // DelayClose seconds, but the entry is removed at once.
            UnityEngine.Object.Destroy(window.gameObject, window.DelayClose);
            _openedWindows.Remove(window);
        }

        public void Clear()
        {
            foreach (BaseWindow window in _openedWindows)
            {
                // Windows already destroyed elsewhere compare equal to null in Unity and are
                // skipped.
                if (window != null)
                {
                    UnityEngine.Object.Destroy(window.gameObject);
                }
            }
            _openedWindows?.Clear();
        }

        public void ShowMessageWindow(string message)
        {
            // Open tracks the new window last, so the text goes to it even with an older message
            // window still open.
            Open(WindowId.Message);
            if (_openedWindows[^1] is MessageWindow messageWindow)
            {
                messageWindow.Construct(this);
                messageWindow.SetMessage(message);
            }
        }
    }
}
