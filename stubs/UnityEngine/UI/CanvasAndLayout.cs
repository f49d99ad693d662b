// Stand-in for UnityEngine.Canvas, CanvasScaler, GraphicRaycaster, layout groups and ScrollRect (stores only; engine stand-in run headless by host/).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceCamera = 1 }

    /// <summary>Stores settings only; canvas units are screen pixels and it never drives its RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
    }

    [RequireComponent(typeof(RectTransform))]
    public class GraphicRaycaster : MonoBehaviour
    {
        public enum BlockingObjects { None = 0 }

        protected LayerMask m_BlockingMask = -1;

        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; } = BlockingObjects.None;
    }

    /// <summary>Stores layout settings; children are not arranged.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : MonoBehaviour
    {
    }

    public class VerticalLayoutGroup : LayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    /// <summary>Stores the scroll state; horizontalNormalizedPosition reads back what was set.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
    }
}
