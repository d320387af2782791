// Plain stand-in for Unity's Transform and RectTransform: parent, ordered children, local values.
// World position is the parent's position plus localPosition times the parent's scale (rotation is recorded only).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale
        {
            get { var p = parentT == null ? Vector3.one : parentT.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
        }
        public Vector3 position
        {
            get { if (parentT == null) return localPosition; var s = parentT.lossyScale; return parentT.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z); }
            set { if (parentT == null) { localPosition = value; return; } var s = parentT.lossyScale; var d = value - parentT.position; localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z)); }
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Quaternion rotation
        {
            // Rotation is composed by adding Euler angles rather than by multiplying quaternions
            // as Unity does, so nested rotations about several axes can differ.
            get => parentT == null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        /// <summary>
        /// The angle is added to the Euler angles along the axis, unlike Unity, which rotates about
        /// the axis in local space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => localRotation = Quaternion.Euler(localRotation.eulerAngles + axis * angle);

        internal void CopyFrom(Transform s)
        {
            localPosition = s.localPosition; localScale = s.localScale; localRotation = s.localRotation;
            if (this is RectTransform r && s is RectTransform sr) r.sizeDelta = sr.sizeDelta;
        }

        // Links under p without lifecycle calls (copies being built).
        internal void SetParentRaw(Transform p) { parentT = p; p.children.Add(this); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            var g = gameObject;
            Vector3 pos = position, scale = lossyScale;
            bool was = g.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this); else if (!g.isTemplate) Engine.roots.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!g.destroyed && was != g.activeInHierarchy) Engine.ActivationChanged(g, !was);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // First active descendant (or this) with that name, depth first.
        internal Transform FindDeep(string n)
        {
            if (!gameObject.active) return null;
            if (name == n) return this;
            foreach (var c in children) { var f = c.FindDeep(n); if (f != null) return f; }
            return null;
        }

        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
        /// <summary>
        /// A parentless transform reports 0 here, unlike Unity, which gives its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() { if (parentT != null) SetSiblingIndex(parentT.children.Count - 1); }
        public void SetSiblingIndex(int index)
        {
            // Root transforms are not reordered in this stub, while Unity reorders them among the
            // scene's roots.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        // Screen points equal world points in the stand-in.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position, s = rect.lossyScale;
            localPoint = new Vector2(s.x == 0f ? 0f : (screenPoint.x - p.x) / s.x, s.y == 0f ? 0f : (screenPoint.y - p.y) / s.y);
            // This stub ignores the camera and rotation and always returns true, unlike Unity,
            // which returns false when the point cannot be projected onto the rectangle's plane.
            return true;
        }
    }
}
