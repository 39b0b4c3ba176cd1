/*
 * Contract that holds a UI root and creates windows by WindowId.
 */
using UnityEngine;

namespace Code.Gameplay.Windows
{
    public interface IWindowFactory
    {
        void SetUIRoot(RectTransform uiRoot);
        BaseWindow CreateWindow(WindowId windowId);
    }
}
