/*
 * Keeps the attached game object alive across scene loads.
 */
namespace Code.Gameplay
{
    using UnityEngine;

    public class DontDestroy : MonoBehaviour
    {
        private void Awake() => DontDestroyOnLoad(gameObject);
    }
}
