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
            BaseWindow window = _openedWindows.Find(x => x.Id == windowId);
            // A window with this id must have been opened through Open, otherwise window is null
            // here. Destruction waits DelayClose seconds, but the entry is removed at once.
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
            // The lookup returns the first tracked message window, so with one already open the
            // text goes to the older window.
            Open(WindowId.Message);
            if (Get(WindowId.Message) is MessageWindow messageWindow)
            {
                messageWindow.Construct(this);
                messageWindow.SetMessage(message);
            }
        }
    }
}
