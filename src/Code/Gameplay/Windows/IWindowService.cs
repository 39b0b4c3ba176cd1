/*
 * Contract for opening, closing, fetching and clearing windows by id, and for raising WindowOpened
 * with a window id.
 */
using System;

namespace Code.Gameplay.Windows
{
    public interface IWindowService
    {
        event Action<WindowId> WindowOpened;
        BaseWindow Get(WindowId windowId);
        void Open(WindowId windowId);
        void OpenWithoutSave(WindowId windowId);
        void Close(WindowId windowId);
        void Clear();
        void ShowMessageWindow(string message);
    }
}
