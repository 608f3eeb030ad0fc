// Stand-in for Unity's Transform and RectTransform (UnityEngine): local TRS with world values through the parent chain, sibling order, Find by path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.normalized; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Transform parent { get => gameObject.parentGo?.m_Transform; set => SetParent(value, true); }
        public int childCount => gameObject.children.Count;
        public Transform GetChild(int index) => gameObject.children[index].m_Transform;

        public Vector3 position
        {
            get { var p = parent; return p != null ? p.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { var p = parent; m_LocalPosition = p != null ? p.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { var p = parent; return p != null ? p.rotation * m_LocalRotation : m_LocalRotation; }
            set { var p = parent; m_LocalRotation = (p != null ? Quaternion.Inverse(p.rotation) * value : value).normalized; }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This stub multiplies the local scales up the parent chain without regard to rotation.
        /// Unity's lossyScale accounts for parent rotation, so the two differ under a rotated,
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale { get { var p = parent; return p != null ? Vector3.Scale(p.lossyScale, m_LocalScale) : m_LocalScale; } }

        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            var par = parent;
            return par != null ? par.TransformPoint(q) : q;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var par = parent;
            var q = par != null ? par.InverseTransformPoint(p) : p;
            var v = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) => Lifecycle.Reparent(gameObject, p != null ? p.gameObject : null, worldPositionStays);

        public Transform Find(string n)
        {
            var cur = gameObject;
            foreach (var part in n.Split('/'))
            {
                GameObject next = null;
                foreach (var ch in cur.children) if (!ch.destroyed && ch.name == part) { next = ch; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur.m_Transform;
        }

        public int GetSiblingIndex() => Lifecycle.Siblings(gameObject).IndexOf(gameObject);
        public void SetSiblingIndex(int index)
        {
            var list = Lifecycle.Siblings(gameObject);
            if (!list.Remove(gameObject)) return;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            var list = new List<Transform>();
            foreach (var ch in gameObject.children) if (!ch.destroyed) list.Add(ch.m_Transform);
            return list.GetEnumerator();
        }

        internal virtual void CopyValuesFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition; m_LocalRotation = src.m_LocalRotation; m_LocalScale = src.m_LocalScale;
        }
    }

    // anchoredPosition is kept as localPosition x/y (as in Unity when the anchors meet at the parent's pivot).
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchoredPosition { get => new Vector2(m_LocalPosition.x, m_LocalPosition.y); set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Rect rect
        {
            get
            {
                var size = m_SizeDelta;
                var p = parent as RectTransform;
                if (p != null) { var ps = p.rect.size; size += Vector2.Scale(m_AnchorMax - m_AnchorMin, ps); }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        internal override void CopyValuesFrom(Transform src)
        {
            base.CopyValuesFrom(src);
            if (src is RectTransform r) { m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_SizeDelta = r.m_SizeDelta; m_Pivot = r.m_Pivot; }
        }
    }
}
