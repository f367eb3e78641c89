// Stand-in for the Unity engine: Transform and RectTransform keep the hierarchy, sibling order,
// positions, angles and scale that the scripts set; nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        private Vector3 eulerValue;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // World position is parent position plus local position: parent rotation and scale are
            // ignored here, unlike Unity.
            get => parentValue == null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue == null ? value : value - parentValue.position;
        }

        public Vector3 eulerAngles
        {
            get => eulerValue;
            set => eulerValue = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        private static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        /// <summary>
        /// relativeTo is ignored: angles are simply added to the stored Euler angles, where Unity
        /// rotates in world or self space.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            eulerAngles = eulerValue + new Vector3(xAngle, yAngle, zAngle);
        }

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value);
        }

        public Transform root => parentValue == null ? this : parentValue.root;

        /// <summary>
        /// worldPositionStays is ignored and local position is kept, where Unity, whose default is
        /// true, adjusts it to keep the world position.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = false)
        {
            bool wasActive = gameObject.activeInHierarchy;
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.HierarchyChanged(!wasActive);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null)
            {
                return;
            }
            var list = parentValue.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>
        /// Finds a child by name, or by a path of names separated by '/'.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
    }
}
