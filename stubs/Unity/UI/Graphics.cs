// Stand-in for Unity's UI graphics (UnityEngine.UI Graphic, MaskableGraphic, Image, Text, VertexHelper; UnityEngine.CanvasRenderer): no rendering, mesh rebuilt through OnPopulateMesh.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        [SerializeField] private float m_Alpha = 1f;
        public float GetAlpha() { return m_Alpha; }
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<Vector3> positions = new List<Vector3>();
        private readonly List<Color> colors = new List<Color>();
        private readonly List<Vector2> uvs = new List<Vector2>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return positions.Count; } }
        public void Clear() { positions.Clear(); colors.Clear(); uvs.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color color, Vector2 uv0) { positions.Add(position); colors.Add(color); uvs.Add(uv0); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        public int vertexCount { get; private set; }
        private bool verticesDirty = true;
        private bool fading;
        private float fadeFrom, fadeTo, fadeDuration, fadeElapsed;
        private bool fadeIgnoreTimeScale;

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                var cr = GetComponent<CanvasRenderer>();
                return cr ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual void SetAllDirty() { SetVerticesDirty(); }
        public virtual void SetVerticesDirty()
        {
            verticesDirty = true;
            // This rebuilds at once, while Unity only registers the graphic for a rebuild in the
            // next canvas update.
            if (isActiveAndEnabled) Rebuild();
        }

        public void Rebuild()
        {
            verticesDirty = false;
            var vh = new VertexHelper();
            try { OnPopulateMesh(vh); vertexCount = vh.currentVertCount; }
            catch (Exception e) { Debug.LogException(e); }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var rt = rectTransform;
            Rect r = rt != null ? rt.rect : new Rect(0, 0, 0, 0);
            Color c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin, 0), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax, 0), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax, 0), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin, 0), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected virtual void OnEnable() { Rebuild(); }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var cr = canvasRenderer;
            fading = false;
            if (duration <= 0f || cr.GetAlpha() == alpha) { cr.SetAlpha(alpha); return; }
            fadeFrom = cr.GetAlpha(); fadeTo = alpha; fadeDuration = duration; fadeElapsed = 0f;
            fadeIgnoreTimeScale = ignoreTimeScale; fading = true;
        }

        protected virtual void Update()
        {
            if (!fading) return;
            fadeElapsed += fadeIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float k = Mathf.Clamp01(fadeElapsed / fadeDuration);
            canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * k);
            if (k >= 1f) fading = false;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        /// <summary>
        /// Only Simple exists, while Unity also has Sliced, Tiled and Filled, so fillAmount never
        /// changes the mesh here.
        /// </summary>
        public enum Type { Simple }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }

        public void SetNativeSize()
        {
            var rt = rectTransform;
            if (!m_Sprite || rt == null) return;
            // The sprite rect in pixels is used as it is, while Unity divides it by the sprite's
            // pixels per unit over the canvas reference pixels per unit.
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
            SetAllDirty();
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; SetVerticesDirty(); } }
    }
}
