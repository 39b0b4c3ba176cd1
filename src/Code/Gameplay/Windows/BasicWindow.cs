/*
 * Copies the WindowId set in the inspector into Id each time the window is enabled.
 */
namespace Code.Gameplay.Windows
{
    using UnityEngine;

    public class BasicWindow : BaseWindow
    {
        [SerializeField] public WindowId WindowId;

        private void OnEnable() => Id = WindowId;
    }
}
