// Stand-in for the NGUI user-interface library, as far as the project's scripts use it. SetDirty
// stands in for the panel's rebuild: it fills the widget's geometry, gives an enabled widget one
// draw call and sets that draw call's render queue to 3000 plus the widget's depth.
using System;
using UnityEngine;

public class BetterList<T>
{
    public T[] buffer = new T[8];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
        buffer[size++] = item;
    }

    public void Clear() { size = 0; }
}

public class BetterListVector3 : BetterList<Vector3>
{
    public void Add(float x, float y) { Add(new Vector3(x, y)); }
}

public class UIGeometry
{
    public BetterListVector3 verts = new BetterListVector3();
    public BetterList<Vector2> uvs = new BetterList<Vector2>();
    public BetterList<Color32> cols = new BetterList<Color32>();

    public void Clear()
    {
        verts.Clear();
        uvs.Clear();
        cols.Clear();
    }
}

public class UIDrawCall
{
    private bool mRendererEnabled = true;
    private int mRenderQueue;

    public Action<int> onRenderQueueChanged;

    public bool RendererEnable() { return mRendererEnabled; }

    public void DisableMeshRenderer() { mRendererEnabled = false; }

    public int renderQueue
    {
        get { return mRenderQueue; }
        set
        {
            if (mRenderQueue == value) return;
            mRenderQueue = value;
            if (onRenderQueueChanged != null) onRenderQueueChanged(value);
        }
    }
}

/// <summary>
/// Empty here, while NGUI's UIRoot also scales the whole UI to the screen; this one only marks the
/// top of the hierarchy for UIRect.root.
/// </summary>
public class UIRoot : MonoBehaviour
{
}

public enum WidgetType { Widget, TMPro }

public class UIRect : MonoBehaviour
{
    public enum AnchorType { None, Unified, Advanced }

    public enum AnchorUpdate { OnEnable, OnUpdate }

    public AnchorType anchorType;
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public Transform cachedTransform { get { return transform; } }

    public GameObject cachedGameObject { get { return gameObject; } }

    /// <summary>The UIRoot on this object or up its parents.</summary>
    public UIRoot root
    {
        get
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<UIRoot>();
                if (found != null) return found;
            }
            return null;
        }
    }

    protected void Start() { OnStart(); }

    protected virtual void OnStart() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    protected int mWidth = 100;
    protected int mHeight = 100;
    private int mDepth;
    private float mFinalAlpha = 1f;

    public Pivot pivot = Pivot.Center;
    public Action<UIDrawCall> onDrawCallChanged;
    public UIDrawCall drawCall { get; private set; }
    public readonly UIGeometry geometry = new UIGeometry();

    /// <summary>
    /// width and height only store the value here, while NGUI's setters also clamp to the widget's
    /// minimum size and mark the widget as changed.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; } }

    public int height { get { return mHeight; } set { mHeight = value; } }

    /// <summary>
    /// The depth setter only stores the value here, while NGUI's also moves the widget within its
    /// panel's draw order.
    /// </summary>
    public virtual int depth { get { return mDepth; } set { mDepth = value; } }

    public virtual float finalAlpha { get { return mFinalAlpha; } set { mFinalAlpha = value; } }

    public virtual Material material { get { return null; } }

    public virtual WidgetType widgetType { get { return WidgetType.Widget; } }

    /// <summary>Bottom-left, top-left, top-right and bottom-right, from the size and the pivot.</summary>
    public Vector3[] localCorners
    {
        get
        {
            float x0 = -((int)pivot % 3) * 0.5f * mWidth;
            float y0 = -(1f - (int)pivot / 3 * 0.5f) * mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y0 + mHeight), new Vector3(x0 + mWidth, y0 + mHeight), new Vector3(x0 + mWidth, y0) };
        }
    }

    protected virtual void Awake() { }

    protected virtual void OnEnable() { }

    protected virtual void OnDisable()
    {
        drawCall = null;
        if (onDrawCallChanged != null) onDrawCallChanged(null);
    }

    protected virtual void OnDestroy() { }

    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

    public void SetDirty()
    {
        geometry.Clear();
        OnFill(geometry.verts, geometry.uvs, geometry.cols);
        if (!enabled) return;
        if (drawCall == null)
        {
            drawCall = new UIDrawCall();
            if (onDrawCallChanged != null) onDrawCallChanged(drawCall);
        }
        drawCall.renderQueue = 3000 + depth;
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public enum Effect { None, Shadow, Outline, Outline8 }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}
