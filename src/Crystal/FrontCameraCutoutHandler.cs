/*
 * Shrinks the top edge of the attached RectTransform by the height of a simulated front-camera
 * notch, and recomputes it whenever the screen size or orientation changes. GetCutoutArea returns
 * a non-empty rectangle only in the editor with Sim set, and returns a zero rectangle otherwise,
 * which resets both offsets. ApplyCutout records the screen state that Update compares against on
 * later frames.
 */
using UnityEngine;

namespace Crystal
{
    public class FrontCameraCutoutHandler : MonoBehaviour
    {
        #region Cutout areas
        /// <summary>
        /// Selects which notch the editor simulates; None turns the simulation off.
        /// </summary>
        public enum SimDevice { None, iPhoneNotch, Pixel3Notch };
        /// <summary>
        /// Static, so one setting is shared by every handler. A change takes effect only at the
        /// next Awake or the next change of screen size or orientation.
        /// </summary>
        public static SimDevice Sim;
        /// <summary>
        /// Fractions of screen width and height in (x, y, width, height) order: the notch starts at
        /// 96% of the height and covers the top 4%.
        /// </summary>
        private readonly Rect Notch_iPhone = new(0.375f, 0.96f, 0.25f, 0.04f);
        private readonly Rect Notch_Pixel3 = new(0.425f, 0.96f, 0.15f, 0.04f);
        #endregion

        private RectTransform panel;
        private Vector2Int lastScreenSize;
        private ScreenOrientation lastOrientation;
        [SerializeField] private bool logging;

        void Awake()
        {
            panel = GetComponent<RectTransform>();
            if (panel == null)
            {
                Debug.LogError("Cannot apply cutout - no RectTransform found on " + name);
                // Every later step needs the panel, so the object is removed and Awake stops here.
                Destroy(gameObject);
                return;
            }

            ApplyCutout();
        }

        void Update()
        {
            // Check if orientation OR size of screen has changed.
            if (Screen.width != lastScreenSize.x ||
                Screen.height != lastScreenSize.y ||
                Screen.orientation != lastOrientation)
            {
                ApplyCutout();
            }
        }

        private void ApplyCutout()
        {
            // Recorded before the cutout is computed, so Update stops reapplying until the screen
            // changes again.
            lastScreenSize = new Vector2Int(Screen.width, Screen.height);
            lastOrientation = Screen.orientation;

            Rect cutout = GetCutoutArea();

            HandleCutout(cutout);
        }

        private Rect GetCutoutArea()
        {
            if (Application.isEditor && Sim != SimDevice.None)
            {
                // For example, iPhoneNotch on a 1080x2340 screen gives a rectangle 270 wide and
                // 93.6 high that starts 2246.4 up from the bottom.
                return Sim switch
                {
                    SimDevice.iPhoneNotch => new Rect(
                        Screen.width * Notch_iPhone.x, Screen.height * Notch_iPhone.y,
                        Screen.width * Notch_iPhone.width, Screen.height * Notch_iPhone.height),
                    SimDevice.Pixel3Notch => new Rect(
                        Screen.width * Notch_Pixel3.x, Screen.height * Notch_Pixel3.y,
                        Screen.width * Notch_Pixel3.width, Screen.height * Notch_Pixel3.height),
                    _ => new Rect(0, 0, 0, 0),
                };
            }
            else
            {
                return new Rect(0, 0, 0, 0);
            }
        }

        void HandleCutout(Rect cutout)
        {
            // A zero-height cutout, which is the only result outside the editor, clears any inset
            // applied earlier.
            if (cutout.height <= 0)
            {
                panel.offsetMin = Vector2.zero;
                panel.offsetMax = Vector2.zero;
                return;
            }

            panel.offsetMin = Vector2.zero;
            // Only the height is used. The anchors stay as they are and the top edge moves down by
            // the notch height, e.g. offsetMax becomes (0, -93.6).
            panel.offsetMax = new Vector2(0, -cutout.height);

            if (logging)
            {
                Debug.Log($"Applied front camera cutout: {cutout.height}px at top");
            }
        }
    }
}
