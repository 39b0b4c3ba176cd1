/*
 * Keeps its own GameObject alive across scene loads from Awake.
 */
using UnityEngine;

namespace Game.Extensions
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
