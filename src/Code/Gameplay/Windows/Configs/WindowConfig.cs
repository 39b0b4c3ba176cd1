/*
 * An inspector-editable list that pairs each WindowId with its prefab. StaticDataService turns it
 * into a dictionary, so ids must not repeat.
 */
namespace Code.Gameplay.Windows.Configs
{
    using System.Collections.Generic;
    using UnityEngine;

    [CreateAssetMenu(fileName = "windowConfig", menuName = "Rallara/Windows Config")]
    public class WindowsConfig : ScriptableObject
    {
        public List<WindowConfig> WindowConfigs;
    }

    [System.Serializable]
    public class WindowConfig
    {
        public WindowId Id;
        public GameObject Prefab;
    }
}
