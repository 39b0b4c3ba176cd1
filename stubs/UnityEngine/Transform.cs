// Stand-in for Unity's Transform and RectTransform: parent and children, sibling order, local and
// world position (world = parent's world + local; rotation and scale are not passed to children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;

        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => localRotation;
            set => localRotation = value;
        }

        public Vector3 up => localRotation * Vector3.up;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public int GetSiblingIndex() => _parent == null ? SceneRegistry.Roots.IndexOf(gameObject) : _parent._children.IndexOf(this);

        public void Translate(Vector3 translation) => _localPosition += localRotation * translation;

        /// <summary>Keeps the world position unless told otherwise, as Unity does.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == _parent && newParent != null)
                return;
            Vector3 world = position;
            DetachFromParent();
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
                SceneRegistry.RemoveRoot(gameObject);
            }
            else
            {
                SceneRegistry.AddRoot(gameObject);
            }
            if (worldPositionStays)
                position = world;
            Lifecycle.Refresh(gameObject);
        }

        internal void DetachFromParent()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }

        internal virtual void CopyFrom(Transform other)
        {
            _parent = other._parent;
            if (_parent != null)
                _parent._children[_parent._children.IndexOf(other)] = this;
            _children.AddRange(other._children);
            foreach (Transform child in _children)
                child._parent = this;
            other._children.Clear();
            _localPosition = other._localPosition;
            localScale = other.localScale;
            localRotation = other.localRotation;
        }

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// offsetMin and offsetMax are plain stored values in this stub, not linked to sizeDelta or
        /// the position, unlike Unity, where they are derived from the anchors, size and anchored
        /// position.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        /// <summary>The local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rt)
                sizeDelta = rt.sizeDelta;
        }
    }
}
