/*
 * Maps Unity lifecycle messages onto virtual hooks for windows: OnAwake on Awake, Initialize
 * followed by SubscribeUpdates on Start, and Cleanup on destroy. By default, Cleanup calls
 * UnsubscribeUpdates.
 */
namespace Code.Gameplay.Windows
{
    using UnityEngine;

    public class BaseWindow : MonoBehaviour
    {
        public WindowId Id { get; protected set; }
        public float DelayClose;

        private void Awake() => OnAwake();

        private void Start()
        {
            Initialize();
            SubscribeUpdates();
        }

        private void OnDestroy() => Cleanup();
        protected virtual void OnAwake() { }
        protected virtual void Initialize() { }
        protected virtual void SubscribeUpdates() { }
        protected virtual void UnsubscribeUpdates() { }

        protected virtual void Cleanup() => UnsubscribeUpdates();
    }
}
