// Stand-in for UnityEngine.Transform, RectTransform and Rect (children follow their parent's translation only).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local;
        Transform parentT;

        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Parent at (1, 0, 0) and local (0, 0, 2) give (1, 0, 2) whatever the parent's
            // rotation or scale; Unity would rotate and scale that offset.
            get => parentT is null ? local : parentT.position + local;
            set => local = parentT is null ? value : value - parentT.position;
        }

        public Transform parent { get => parentT; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var p = position;
            Attach(parent);
            if (worldPositionStays) position = p;
            if (gameObject.activeInHierarchy) Engine.Activate(gameObject);
        }

        internal void Attach(Transform parent)
        {
            Siblings.Remove(this);
            parentT = parent;
            Siblings.Add(this);
        }

        internal void Detach() => Siblings.Remove(this);

        List<Transform> Siblings => parentT is null ? Engine.roots : parentT.children;
        public int GetSiblingIndex() => Siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            Siblings.Remove(this);
            Siblings.Insert(Mathf.Clamp(index, 0, Siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(Siblings.Count);

        internal virtual void CopyFrom(Transform t)
        {
            local = t.local;
            rotation = t.rotation;
            localScale = t.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        Vector2 anchored;

        public Vector2 anchoredPosition
        {
            get => anchored;
            set { var d = value - anchored; offsetMin += d; offsetMax += d; anchored = value; }
        }

        /// <summary>
        /// Built straight from the offsets, while Unity's rect is measured from the pivot.
        /// </summary>
        public Rect rect => new Rect(offsetMin.x, offsetMin.y, offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r) { offsetMin = r.offsetMin; offsetMax = r.offsetMax; anchored = r.anchored; }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }
}
