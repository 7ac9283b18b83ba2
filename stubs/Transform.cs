// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent and children, a local
// position and scale, and a world position that follows the parents. Rotation is kept as set; the
// 2D game never rotates a parent, so positions ignore it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + Scale(_parent.lossyScale, localPosition, false);
            set => localPosition = _parent == null ? value : Scale(_parent.lossyScale, value - _parent.position, true);
        }

        private Vector3 lossyScale => _parent == null ? localScale : Scale(_parent.lossyScale, localScale, false);

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        // With worldPositionStays the world position and scale are kept; else the local ones.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldScale = lossyScale;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = parent == null ? worldScale : Scale(parent.lossyScale, worldScale, true);
            }
            Host.ActiveChanged(gameObject, wasActive);
        }

        // Children keep their world positions.
        public void DetachChildren()
        {
            foreach (var child in _children.ToArray())
            {
                child.SetParent(null);
            }
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        // Multiplies by, or divides by, a scale per axis; a zero scale divides to zero.
        private static Vector3 Scale(Vector3 scale, Vector3 v, bool divide)
        {
            float Apply(float s, float f) => divide ? (s == 0f ? 0f : f / s) : f * s;
            return new Vector3(Apply(scale.x, v.x), Apply(scale.y, v.y), Apply(scale.z, v.z));
        }
    }

    // Unity anchors a RectTransform in its parent; here its pivot is the centre and the anchors
    // are the parent's centre, so anchoredPosition is the local position.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
