// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems, Canvas and
// CanvasRenderer): graphics keep their colour and rebuild their mesh at the end of a frame while
// dirty; the controls hold plain values, and a slider's or scrollbar's change is raised to its
// listeners, from code too.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public class CanvasRenderer : Component
    {
        public Material material { get; private set; }
        public Texture texture { get; private set; }
        public void SetMaterial(Material material, Texture texture) { this.material = material; this.texture = texture; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Material material;
        bool dirty = true;

        /// <summary>
        /// Marks the mesh dirty even when the colour is unchanged, whereas Unity's Graphic skips an
        /// equal colour.
        /// </summary>
        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material materialForRendering => material;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>The mesh of the last rebuild.</summary>
        public VertexHelper mesh { get; private set; }

        public virtual void SetVerticesDirty() { dirty = true; }

        protected virtual void OnEnable()
        {
            SetVerticesDirty();
            UpdateMaterial();
        }

        protected virtual void UpdateMaterial() => canvasRenderer.SetMaterial(materialForRendering, null);

        /// <summary>A quad over the rect, in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            // The quad is centred on the transform and sized by sizeDelta alone, ignoring the
            // pivot and anchors that Unity's rect uses: a sizeDelta of 100 by 50 gives corners at
            // ±50 and ±25.
            var size = ((RectTransform)transform).sizeDelta / 2;
            var v = UIVertex.simpleVert;
            v.color = color;
            foreach (var corner in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1), new Vector2(1, -1) })
            {
                v.position = new Vector2(corner.x * size.x, corner.y * size.y);
                vh.AddVert(v);
            }
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        internal void Rebuild()
        {
            if (!dirty) return;
            dirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            mesh = vh;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    public class VertexHelper
    {
        public List<UIVertex> vertices = new List<UIVertex>();
        public List<int> indices = new List<int>();
        public void Clear() { vertices.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1, fadeDuration = 0.1f,
        };
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;

        /// <summary>A slider's or scrollbar's value, kept in 0..1; a change is raised to the listeners.</summary>
        protected static void Set(ref float field, float value, UnityEvent<float> changed)
        {
            // A slider is clamped to 0..1 too, whereas Unity's Slider clamps to its minValue and
            // maxValue.
            value = Mathf.Clamp01(value);
            if (field == value) return;
            field = value;
            changed.Invoke(value);
        }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn here raises nothing, whereas Unity's Toggle invokes onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value { get => m_Value; set => Set(ref m_Value, value, onValueChanged); }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value { get => m_Value; set => Set(ref m_Value, value, onValueChanged); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public Vector2 velocity;
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in listeners) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }
}
