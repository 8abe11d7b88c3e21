/*
 * Presents a TextMeshPro label as an NGUI widget, so NGUI layout, depth, alpha and input fields
 * can drive it. It emits a transparent placeholder quad into NGUI's geometry. It then hides the
 * mesh renderer of the draw call that holds the quad and copies that draw call's render queue onto
 * the materials of the child renderers. Size flows one way, chosen by overflowMethod: in shrink or
 * clamp mode Update pushes the widget size into the TextContainer, and in resize modes the
 * container's size callback writes the fitted size back into the widget.
 * GetCharacterIndexAtPosition builds a caret-stop table that PrintOverlay and StopSlot reuse, so
 * it must run before an overlay is drawn.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using nk;

[RequireComponent(typeof(TMPro.TextMeshPro))]
[DisallowMultipleComponent]
public class TMPNGUIAdapter : UIWidget, IInputable
{
    /// <summary>
    /// Looked up once and cached in tContainer; Update checks for it being absent before using it.
    /// </summary>
    public TMPro.TextContainer textContainer
    {
        get
        {
            if(null == tContainer)
            {
                tContainer = gameObject.GetComponent<TMPro.TextContainer>();
            }
            return tContainer;
        }
    }

    /// <summary>
    /// Cached on first use; RequireComponent keeps a TextMeshPro on the same object.
    /// </summary>
    public TMPro.TextMeshPro textMeshPro
    {
        get
        {
            if(null == _textMeshPro)
            {
                _textMeshPro = gameObject.GetComponent<TMPro.TextMeshPro>();
            }
            return _textMeshPro;
        }
    }

    /// <summary>
    /// Builds the two callbacks once. The text-changed one is subscribed only while inputable is
    /// true, and the size one is handed to the container only by the resize overflow modes.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if(null == setProcessedTextWhenTextChanged)
        {
            // The event passes its sender as a plain Object, hence the cast and null checks before
            // processedText is refilled from the laid-out characters.
            setProcessedTextWhenTextChanged = t =>
            {
                var tmpro = t as TMPro.TextMeshPro;
                if(null == tmpro || null == textMeshPro)
                {
                    return;
                }
                var adapter = tmpro.gameObject.GetComponent<TMPNGUIAdapter>();
                if(null != adapter)
                {
                    adapter.processedText = TMPNGUIAdapter.GetProcessedText(textMeshPro);
                }
            };
        }
        if(null == syncWidthAndHeightFromTMPToNGUIWhenContainerSizeChanged)
        {
            // Acts only while whSyncDirection is -1 and copies only the axes the container
            // auto-fits, rounding up, so a fitted width of 120.2 becomes 121.
            syncWidthAndHeightFromTMPToNGUIWhenContainerSizeChanged = delegate(float w, float h)
            {
                if(-1 == whSyncDirection)
                {
                    var autoFitting = textContainer.autoFitting;
                    if(TMPro.AutoFitting.Width == autoFitting || TMPro.AutoFitting.WidthAndHeight == autoFitting)
                    {
                        width = Mathf.CeilToInt(w);
                    }
                    if(TMPro.AutoFitting.Height == autoFitting || TMPro.AutoFitting.WidthAndHeight == autoFitting)
                    {
                        height = Mathf.CeilToInt(h);
                    }
                }
            };
        }
    }
    /// <summary>
    /// Applies the anchor and overflow rules once, then seeds the last-seen values so Update reacts
    /// only to later changes.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        // Fills the backing field, because inputable and OnDestroy read _textMeshPro directly and
        // skip the event subscription while it is null.
        _textMeshPro = textMeshPro;
        OnAnchorTypeChanged(anchorType);
        OnUpdateAnchorsChanged(updateAnchors);
        lastAnchorType = anchorType;
        lastUpdateAnchors = updateAnchors;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Each enable re-collects child renderers and installs a fresh draw-call hook.
        UpdateRenderQueue(true);
    }
    protected override void OnDestroy()
    {
        if(null != _textMeshPro)
        {
            _textMeshPro.THIS_TEXT_CHANGED_EVENT.Remove(setProcessedTextWhenTextChanged);
        }
    }

    /// <summary>
    /// Renderers under this widget, refilled by UpdateRenderQueue; the first one supplies the
    /// material property.
    /// </summary>
    List<Renderer> renderList = new List<Renderer>();
    /// <summary>
    /// int.MinValue cannot match a real size, so the first Update in direction 1 pushes the widget
    /// size into the container.
    /// </summary>
    private int lastWidgetWidth = int.MinValue;
    private int lastWidgetHeight = int.MinValue;
    /// <summary>
    /// -1 means no queue has been applied yet. It is reset when the draw call goes away, so the
    /// next draw call's queue is written even if the number is the same.
    /// </summary>
    private int lastRenderQueue = -1;
    void Update()
    {
        // Widget-to-container direction only. It starts from the container's size and replaces
        // just the changed axes: if width goes from 200 to 240 and height stays, the container
        // gets 240 by its current height.
        if(null != textContainer && 1 == whSyncDirection)
        {
            float w = textContainer.width;
            float h = textContainer.height;
            bool changed = false;
            if(mWidth != lastWidgetWidth)
            {
                w = mWidth;
                lastWidgetWidth = mWidth;
                changed = true;
            }
            if(mHeight != lastWidgetHeight)
            {
                h = height;
                lastWidgetHeight = mHeight;
                changed = true;
            }
            if(changed)
            {
                textContainer.size = new Vector2(w, h);
            }
        }
        // Anchor settings are polled each frame, so a change made in the inspector or from code
        // gets the same overflow correction as at start.
        if(lastAnchorType != anchorType)
        {
            OnAnchorTypeChanged(anchorType);
            lastAnchorType = anchorType;
        }
        if(lastUpdateAnchors != updateAnchors)
        {
            OnUpdateAnchorsChanged(updateAnchors);
            lastUpdateAnchors = updateAnchors;
        }
    }
    /// <summary>
    /// A unit quad. With the alpha-0 colour below it draws nothing visible while still giving NGUI
    /// geometry for this widget.
    /// </summary>
    [NonSerialized]
    protected Vector3[] fakeVerts = new Vector3[]{new Vector3(0,0), new Vector3(0,1), new Vector3(1,1), new Vector3(1,0)};
    [NonSerialized]
    protected Vector2[] fakeUVs = new Vector2[]{new Vector2(0,0), new Vector2(0,1), new Vector2(1,1), new Vector2(1,0)};
    [NonSerialized]
    protected Color32 fakeCol32 = new Color32(255, 255, 255, 0);
    /// <summary>
    /// The text itself is drawn by the TextMeshPro renderers; this quad is the widget's only NGUI
    /// geometry, and its draw call's render queue is forwarded to those renderers.
    /// </summary>
    [DoNotToLua]
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        verts.Add(fakeVerts[0]);
        verts.Add(fakeVerts[1]);
        verts.Add(fakeVerts[2]);
        verts.Add(fakeVerts[3]);
        uvs.Add(fakeUVs[0]);
        uvs.Add(fakeUVs[1]);
        uvs.Add(fakeUVs[2]);
        uvs.Add(fakeUVs[3]);
        cols.Add(fakeCol32);
        cols.Add(fakeCol32);
        cols.Add(fakeCol32);
        cols.Add(fakeCol32);
    }
    [DoNotToLua]
    public override WidgetType widgetType
    {
        get
        {
            return WidgetType.TMPro;
        }
    }
    public static readonly int TMP_TO_NGUI_FONTSIZE_RATIO = 10;
    /// <summary>
    /// Float division by 20, minus 1, at least 1: 100 gives 4, while 30 gives 0.5 and is raised to
    /// 1.
    /// </summary>
    public static float TMPFS2DynamicFS(float tmpFontSize)
    {
        return Mathf.Max(1, tmpFontSize / (TMP_TO_NGUI_FONTSIZE_RATIO * 2) - 1);
    }
    /// <summary>
    /// Null until UpdateRenderQueue has found at least one renderer.
    /// </summary>
    public override Material material
    {
        get
        {
            if(renderList.Count > 0)
            {
                return renderList[0].sharedMaterial;
            }
            return null;
        }
    }
    /// <summary>
    /// Reparenting re-collects renderers and reapplies the UI layer without replacing the draw-call
    /// hook.
    /// </summary>
    public Transform parent
    {
        get
        {
            return transform.parent;
        }
        set
        {
            if(value != transform.parent)
            {
                transform.parent = value;
                UpdateRenderQueue(false);
            }
        }
    }
    public override int depth {
        get
        {
            return base.depth;
        }
        set
        {
            // Reads base.depth back after setting it, so the render queue is refreshed only when
            // the effective depth really changed.
            int originDepth = base.depth;
            base.depth = value;
            int newDepth = base.depth;
            if(originDepth != newDepth)
            {
                UpdateRenderQueue(false);
            }
        }
    }
    public static readonly float FLOATING_ACCURACY = 0.001f;
    /// <summary>
    /// Gathers renderers including inactive ones and moves the whole subtree to the UI layer. When
    /// rebind is true it also replaces onDrawCallChanged; it ends by marking the widget dirty so
    /// NGUI refills it.
    /// </summary>
    public void UpdateRenderQueue(bool rebind)
    {
        var rs = transform.GetComponentsInChildren<Renderer>(true);
        renderList.Clear();
        for(int i = 0, imax = rs.Length; i < imax; ++i)
        {
            renderList.Add(rs[i]);
        }
        var trans = transform.GetComponentsInChildren<Transform>(true);
        if(null != trans)
        {
            for(int i = 0, imax = trans.Length; i < imax; ++i)
            {
                trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
            }
        }
        if(rebind)
        {
            // For each new draw call: hide its mesh, which holds only the placeholder quad, then
            // forward its render queue changes to every collected renderer.
            onDrawCallChanged = dc =>
            {
                if(null == dc)
                {
                    lastRenderQueue = -1;
                    return;
                }
                if(dc.RendererEnable())
                {
                    dc.DisableMeshRenderer();
                }
                dc.onRenderQueueChanged = rq =>
                {
                    // Skips the material writes when the queue has not changed since the last
                    // call.
                    if(rq != lastRenderQueue)
                    {
                        lastRenderQueue = rq;
                        for(int i = 0, imax = renderList.Count; i < imax; ++i)
                        {
                            if(null == renderList[i])
                            {
                                continue;
                            }
                            // Each renderer takes its own copy of the material, so labels that
                            // share a font material keep their own queues.
                            renderList[i].material.renderQueue = rq;
                        }
                    }
                };
            };
        }
        SetDirty();
    }
    /// <summary>
    /// 1 means the widget size drives the container, through Update; -1 means the container's
    /// fitted size drives the widget, through the size callback.
    /// </summary>
    public int whSyncDirection
    {
        get
        {
            return _whSyncDirection;
        }
    }
    /// <summary>
    /// Starts at 1, so until a resize overflow mode is set the widget size drives the container.
    /// </summary>
    private int _whSyncDirection = 1;

    /// <summary>
    /// Last values seen by Update, compared each frame to detect changes.
    /// </summary>
    private UIRect.AnchorType lastAnchorType;
    private UIRect.AnchorUpdate lastUpdateAnchors;
    /// <summary>
    /// Keeps a rule shared with OnUpdateAnchorsChanged and the overflow setter: Unified or Advanced
    /// anchors updated every frame never pair with ResizeFreely or ResizeHeight, which are swapped
    /// for ShrinkContent.
    /// </summary>
    public void OnAnchorTypeChanged(UIRect.AnchorType newAnchorType)
    {
        switch(newAnchorType)
        {
            case UIRect.AnchorType.Unified:
            case UIRect.AnchorType.Advanced:
                var overflow = overflowMethod;
                if(UIRect.AnchorUpdate.OnUpdate == updateAnchors && (UILabel.Overflow.ResizeFreely == overflow || UILabel.Overflow.ResizeHeight == overflow))
                {
                    overflowMethod = UILabel.Overflow.ShrinkContent;
                }
                break;
        }
    }
    /// <summary>
    /// Same rule from the update-mode side; OnEnable needs no change because resize modes already
    /// coexist with it.
    /// </summary>
    public void OnUpdateAnchorsChanged(UIRect.AnchorUpdate newUpdateAnchors)
    {
        switch(newUpdateAnchors)
        {
            case UIRect.AnchorUpdate.OnEnable:
                break;
            case UIRect.AnchorUpdate.OnUpdate:
                if(UIRect.AnchorType.Advanced == anchorType || UIRect.AnchorType.Unified == anchorType)
                {
                    if(UILabel.Overflow.ResizeFreely == overflowMethod || UILabel.Overflow.ResizeHeight == overflowMethod)
                    {
                        overflowMethod = UILabel.Overflow.ShrinkContent;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The getter reports Shadow while it is the style set last; otherwise it reads the style from
    /// the outline width, so it can differ from _effectStyle, which the setter compares against.
    /// </summary>
    public UILabel.Effect effectStyle
    {
        get
        {
            if(UILabel.Effect.Shadow == _effectStyle)
            {
                return UILabel.Effect.Shadow;
            }
            // Outline widths are floats, so they are matched within 0.0001: 0.4 reads as Outline8,
            // 0.2 as Outline, and any other width as None.
            if(Mathf.Abs(textMeshPro.outlineWidth - 0.4f) < 0.0001f)
            {
                return UILabel.Effect.Outline8;
            }
            else if(Mathf.Abs(textMeshPro.outlineWidth - 0.2f) < 0.0001f)
            {
                return UILabel.Effect.Outline;
            }
            return UILabel.Effect.None;
        }
        set
        {
            if(_effectStyle == value)
            {
                return;
            }
            _effectStyle = value;
            switch(_effectStyle)
            {
                case UILabel.Effect.Outline:
                    textMeshPro.outlineWidth = 0.2f;
                    textMeshPro.outlineColor = _effectColor;
                    break;
                case UILabel.Effect.Outline8:
                    textMeshPro.outlineWidth = 0.4f;
                    textMeshPro.outlineColor = _effectColor;
                    break;
                case UILabel.Effect.Shadow:
                    textMeshPro.underlayVec = new Vector4(0.5f, 0.5f, 0.5f, 0);
                    textMeshPro.underlayColor = _effectColor;
                    break;
                // None, or any style not listed, clears both the underlay and the outline.
                default:
                    textMeshPro.underlayVec = new Vector4(0, 0, 0, 0);
                    textMeshPro.outlineWidth = 0f;
                    break;
            }
        }
    }
    private UILabel.Effect _effectStyle;
    public Color effectColor
    {
        get
        {
            return _effectColor;
        }
        set
        {
            if(_effectColor == value)
            {
                return;
            }
            _effectColor = value;
            // Picks the target through the derived effectStyle getter. The colour is stored even
            // under None, so a later style change applies it.
            switch(effectStyle)
            {
                case UILabel.Effect.None:
                    break;
                case UILabel.Effect.Outline:
                case UILabel.Effect.Outline8:
                    textMeshPro.outlineColor = _effectColor;
                    break;
                case UILabel.Effect.Shadow:
                    textMeshPro.underlayColor = _effectColor;
                    break;
            }
        }
    }
    protected Color _effectColor;
    public FontStyle fontStyle
    {
        get
        {
            return _fontStyle;
        }
        set
        {
            if(_fontStyle == value)
            {
                return;
            }
            _fontStyle = value;
            // Only the four NGUI styles are mapped; any other value is stored without touching
            // TextMeshPro.
            switch(_fontStyle)
            {
                case FontStyle.Normal:
                    textMeshPro.fontStyle = TMPro.FontStyles.Normal;
                    break;
                case FontStyle.Bold:
                    textMeshPro.fontStyle = TMPro.FontStyles.Bold;
                    break;
                case FontStyle.Italic:
                    textMeshPro.fontStyle = TMPro.FontStyles.Italic;
                    break;
                case FontStyle.BoldAndItalic:
                    textMeshPro.fontStyle = TMPro.FontStyles.Italic | TMPro.FontStyles.Bold;
                    break;
            }
        }
    }
    protected FontStyle _fontStyle;
    public Color gradientTop
    {
        get
        {
            return _gradientTop;
        }
        set
        {
            if(_gradientTop == value)
            {
                return;
            }
            _gradientTop = value;
            // Sets both top corners and keeps the current bottom corners; the gradient shows only
            // while applyGradient is true.
            textMeshPro.colorGradient = new TMPro.VertexGradient(_gradientTop, _gradientTop, textMeshPro.colorGradient.bottomLeft, textMeshPro.colorGradient.bottomRight);
        }
    }
    protected Color _gradientTop;
    public Color gradientBottom
    {
        get
        {
            return _gradientBottom;
        }
        set
        {
            if(_gradientBottom == value)
            {
                return;
            }
            _gradientBottom = value;
            // Mirror of gradientTop: sets both bottom corners and keeps the top ones.
            textMeshPro.colorGradient = new TMPro.VertexGradient(textMeshPro.colorGradient.topLeft, textMeshPro.colorGradient.topRight, _gradientBottom, _gradientBottom);
        }
    }
    protected Color _gradientBottom;
    public bool applyGradient
    {
        get
        {
            return textMeshPro.enableVertexGradient;
        }
        set
        {
            textMeshPro.enableVertexGradient = value;
        }
    }
    public bool inputable
    {
        get
        {
            return _inputable;
        }
        set
        {
            if(value == _inputable)
            {
                return;
            }
            _inputable = value;
            if(value)
            {
                if(null != _textMeshPro)
                {
                    // Removing first means the handler is never registered twice.
                    _textMeshPro.THIS_TEXT_CHANGED_EVENT.Remove(setProcessedTextWhenTextChanged);
                    _textMeshPro.THIS_TEXT_CHANGED_EVENT.Add(setProcessedTextWhenTextChanged);
                }
                // Turning rich text off makes markup typed by the user show as plain characters.
                supportEncoding = false;
            }
            else
            {
                if(null != _textMeshPro)
                {
                    _textMeshPro.THIS_TEXT_CHANGED_EVENT.Remove(setProcessedTextWhenTextChanged);
                }
            }
        }
    }
    private bool _inputable;
    private System.Action<UnityEngine.Object> setProcessedTextWhenTextChanged;
    public UILabel.Overflow overflowMethod
    {
        get
        {
            return _overflowMethod;
        }
        set
        {
            if(value == _overflowMethod)
            {
                return;
            }
            // The switch runs before _overflowMethod is stored; a value outside the four cases is
            // stored without changing TextMeshPro.
            switch(value)
            {
                case UILabel.Overflow.ShrinkContent:
                    {
                        // Auto-sizing ranges from the current size down to half of it, e.g. a size
                        // of 30 sets max 30 and min 15.
                        textMeshPro.fontSizeMax = textMeshPro.fontSize;
                        textMeshPro.fontSizeMin = textMeshPro.fontSize * 0.5f;
                        textMeshPro.enableAutoSizing = true;
                        textMeshPro.enableWordWrapping = false;
                        textContainer.autoFitting = TMPro.AutoFitting.None;
                        _whSyncDirection = 1;
                        // Container-to-widget sync is switched off, and Update pushes the widget
                        // size instead.
                        textContainer.OnContainerSizeChanged = null;
                    }
                    break;
                case UILabel.Overflow.ClampContent:
                    {
                        textMeshPro.enableAutoSizing = false;
                        textMeshPro.enableWordWrapping = false;
                        textMeshPro.OverflowMode = TMPro.TextOverflowModes.Truncate;
                        textContainer.autoFitting = TMPro.AutoFitting.None;
                        _whSyncDirection = 1;
                        textContainer.OnContainerSizeChanged = null;
                    }
                    break;
                case UILabel.Overflow.ResizeFreely:
                    {
                        textMeshPro.enableAutoSizing = false;
                        textMeshPro.enableWordWrapping = false;
                        textContainer.autoFitting = TMPro.AutoFitting.WidthAndHeight;
                        textMeshPro.OverflowMode = TMPro.TextOverflowModes.Overflow;
                        // Anchored widgets fall back to updating anchors on enable, so a resize
                        // mode never pairs with per-frame anchor updates.
                        if(UIRect.AnchorType.Advanced == anchorType || UIRect.AnchorType.Unified == anchorType)
                        {
                            updateAnchors = UIRect.AnchorUpdate.OnEnable;
                        }
                        _whSyncDirection = -1;
                        textContainer.OnContainerSizeChanged = syncWidthAndHeightFromTMPToNGUIWhenContainerSizeChanged;
                    }
                    break;
                case UILabel.Overflow.ResizeHeight:
                    {
                        textMeshPro.enableAutoSizing = false;
                        textMeshPro.enableWordWrapping = true;
                        textMeshPro.OverflowMode = TMPro.TextOverflowModes.Overflow;
                        textContainer.autoFitting = TMPro.AutoFitting.Height;
                        if(UIRect.AnchorType.Advanced == anchorType || UIRect.AnchorType.Unified == anchorType)
                        {
                            updateAnchors = UIRect.AnchorUpdate.OnEnable;
                        }
                        _whSyncDirection = -1;
                        // Same as ResizeFreely, but only height auto-fits and text wraps within
                        // the widget width.
                        textContainer.OnContainerSizeChanged = syncWidthAndHeightFromTMPToNGUIWhenContainerSizeChanged;
                    }
                    break;
            }
            _overflowMethod = value;
        }
    }
    private System.Action<float, float> syncWidthAndHeightFromTMPToNGUIWhenContainerSizeChanged;
    protected UILabel.Overflow _overflowMethod;
    public NGUIText.Alignment alignment
    {
        get
        {
            // TextMeshPro alignments outside the four groups read as Automatic, and the vertical
            // part of the alignment is dropped.
            var nA = NGUIText.Alignment.Automatic;
            switch(textMeshPro.alignment)
            {
                case TMPro.TextAlignmentOptions.TopLeft:
                case TMPro.TextAlignmentOptions.Left:
                case TMPro.TextAlignmentOptions.BottomLeft:
                case TMPro.TextAlignmentOptions.BaselineLeft:
                case TMPro.TextAlignmentOptions.MidlineLeft:
                case TMPro.TextAlignmentOptions.CaplineLeft:
                    nA = NGUIText.Alignment.Left;
                    break;
                case TMPro.TextAlignmentOptions.TopRight:
                case TMPro.TextAlignmentOptions.Right:
                case TMPro.TextAlignmentOptions.BottomRight:
                case TMPro.TextAlignmentOptions.BaselineRight:
                case TMPro.TextAlignmentOptions.MidlineRight:
                case TMPro.TextAlignmentOptions.CaplineRight:
                    nA = NGUIText.Alignment.Right;
                    break;
                case TMPro.TextAlignmentOptions.Top:
                case TMPro.TextAlignmentOptions.Center:
                case TMPro.TextAlignmentOptions.Bottom:
                case TMPro.TextAlignmentOptions.Baseline:
                case TMPro.TextAlignmentOptions.Midline:
                case TMPro.TextAlignmentOptions.Capline:
                    nA = NGUIText.Alignment.Center;
                    break;
                case TMPro.TextAlignmentOptions.TopJustified:
                case TMPro.TextAlignmentOptions.Justified:
                case TMPro.TextAlignmentOptions.BottomJustified:
                case TMPro.TextAlignmentOptions.BaselineJustified:
                case TMPro.TextAlignmentOptions.MidlineJustified:
                case TMPro.TextAlignmentOptions.CaplineJustified:
                    nA = NGUIText.Alignment.Justified;
                    break;
            }
            return nA;
        }
        set
        {
            // Always sets the vertically middle option, so any vertical placement is replaced;
            // Automatic leaves TextMeshPro unchanged.
            switch(value)
            {
                case NGUIText.Alignment.Left:
                    textMeshPro.alignment = TMPro.TextAlignmentOptions.Left;
                    break;
                case NGUIText.Alignment.Right:
                    textMeshPro.alignment = TMPro.TextAlignmentOptions.Right;
                    break;
                case NGUIText.Alignment.Center:
                    textMeshPro.alignment = TMPro.TextAlignmentOptions.Center;
                    break;
                case NGUIText.Alignment.Justified:
                    textMeshPro.alignment = TMPro.TextAlignmentOptions.Justified;
                    break;
            }
        }
    }
    protected NGUIText.Alignment _alignment;
    public override float finalAlpha
    {
        get
        {
            return base.finalAlpha;
        }
        set
        {
            var originAlpha = base.finalAlpha;
            base.finalAlpha = value;
            var newAlpha = base.finalAlpha;
            // TextMeshPro's colour alpha is written only when the effective alpha moved by more
            // than 0.001; 0.5 to 0.5005 is ignored.
            if(originAlpha - newAlpha > FLOATING_ACCURACY ||
                originAlpha - newAlpha < -FLOATING_ACCURACY)
            {
                textMeshPro.color = new Color(textMeshPro.color.r, textMeshPro.color.g, textMeshPro.color.b, newAlpha);
            }
        }
    }
    public int fontSize
    {
        get
        {
            // NGUI size is the TextMeshPro size divided by 10 with integer division, e.g. 30.5
            // becomes 31 after rounding up, then 3.
            return Mathf.CeilToInt(textMeshPro.fontSize) / TMP_TO_NGUI_FONTSIZE_RATIO;
        }
        set
        {
            // NGUI size 3 becomes 30. When the current TextMeshPro size is 29.4, rounding up gives
            // 30, so nothing is written.
            int actualFontSize = value * TMP_TO_NGUI_FONTSIZE_RATIO;
            if(Mathf.CeilToInt(textMeshPro.fontSize) == actualFontSize)
            {
                return;
            }
            textMeshPro.fontSize = actualFontSize;
        }
    }
    public bool multiLine
    {
        get
        {
            // True only with word wrapping on and more than one visible line.
            if(textMeshPro.enableWordWrapping && textMeshPro.maxVisibleLines > 1)
            {
                return true;
            }
            return false;
        }
        set
        {

        }
    }
    public int maxLineCount
    {
        get
        {
            return textMeshPro.maxVisibleLines;
        }
        set
        {

        }
    }
    public string processedText
    {
        // Filled by the text-changed handler, so it stays current only while inputable is true.
        get
        {
            return _processedText;
        }
        set
        {
            _processedText = value;
        }
    }
    /// <summary>
    /// Returns an empty string when no layout exists. Otherwise it copies up to characterCount
    /// entries whose element type is Character.
    /// </summary>
    static string GetProcessedText(TMPro.TextMeshPro textMeshPro)
    {
        if(null == textMeshPro || null == textMeshPro.textInfo.characterInfo || textMeshPro.textInfo.characterInfo.Length <= 0)
        {
            return string.Empty;
        }
        StringBuilder ret = new StringBuilder(textMeshPro.textInfo.characterInfo.Length);
        int index = 0;
        foreach(TMPro.TMP_CharacterInfo item in textMeshPro.textInfo.characterInfo)
        {
            // The array can hold more entries than characterCount, so copying stops once that many
            // Character entries are taken.
            if(index >= textMeshPro.textInfo.characterCount)
            {
                break;
            }
            if(TMPro.TMP_TextElementType.Character != item.elementType)
            {
                continue;
            }
            ret.Append(item.character);
            ++index;
        }
        return ret.ToString();
    }
    private string _processedText;
    /// <summary>
    /// Maps straight onto TextMeshPro's richText flag.
    /// </summary>
    public bool supportEncoding
    {
        get
        {
            return textMeshPro.richText;
        }
        set
        {
            if(value == textMeshPro.richText)
            {
                return;
            }
            textMeshPro.richText = value;
        }
    }
    public string text
    {
        get
        {
            return textMeshPro.text;
        }
        set
        {
            textMeshPro.text = value;
        }
    }
    public Color color
    {
        get
        {
            return textMeshPro.color;
        }
        set
        {
            textMeshPro.color = value;
        }
    }

    /// <summary>
    /// Stop table: two edge points per stop in the verts and one character index per stop in the
    /// ids. It is rebuilt by GetCharacterIndexAtPosition and read by PrintOverlay and StopSlot.
    /// </summary>
    BetterListVector3 _tempColliderVerts;
    BetterList<int> _tempColliderIds;
    /// <summary>
    /// Builds two points per caret stop, the left and right edges of each visible character at its
    /// mid-height. Under Left and Right alignment, spaces get a stop of about half the font size
    /// wide, placed after the previous stop or at the line edge; otherwise they get none.
    /// </summary>
    void PrintApproximateCharacterPositions(TMPro.TextMeshPro tmpro, out BetterListVector3 verts, out BetterList<int> indices)
    {
        // fontSize is the NGUI size, and fontSize / 2 is integer division before the ceiling, so
        // size 3 gives 1 and size 4 gives 2.
        int spaceWidth = Mathf.CeilToInt(fontSize / 2);
        // The widget height is split evenly across lines and halved: a height of 60 with 2 lines
        // gives 15.
        float lineHeightHalf = (localCorners[1].y - localCorners[0].y) / tmpro.textInfo.lineCount / 2;

        float maxPivotY = localCorners[1].y - lineHeightHalf;
        // In NGUI's local corners, 1 is top-left and 2 is top-right.
        float lineLeft = localCorners[1].x;
        float lineRight = localCorners[2].x;
        var currentAlign = alignment;
        // Right alignment walks each line right to left, so a space can be placed against the stop
        // on its right; every other alignment walks left to right.
        int direction = 1;
        switch(currentAlign)
        {
            case NGUIText.Alignment.Left:
                direction = 1;
                break;
            case NGUIText.Alignment.Right:
                direction = -1;
                break;
        }
        BetterListVector3 newVert = new BetterListVector3();
        BetterList<int> newIndice = new BetterList<int>();
        for(int i = 0, imax = Mathf.Min(tmpro.textInfo.lineCount, tmpro.maxVisibleLines); i < imax; ++i)
        {
            int firstCharacterInLine = tmpro.textInfo.lineInfo[i].firstCharacterIndex;
            int lastCharacterInLine = tmpro.textInfo.lineInfo[i].lastCharacterIndex;
            int firstPlusLast = firstCharacterInLine + lastCharacterInLine;
            // Picks the walk ends by direction. With first 4 and last 9, direction 1 gives 4 to 9
            // and direction -1 gives 9 to 4.
            int loopStart = (firstPlusLast + direction * (firstCharacterInLine - lastCharacterInLine)) / 2;
            int loopEnd = firstPlusLast - loopStart;
            bool hasVisibleCharacters = false;
            for(int j = loopStart; (loopEnd - j) * direction >= 0; j += direction)
            {
                var isVisible = tmpro.textInfo.characterInfo[j].isVisible;
                var chr = tmpro.textInfo.characterInfo[j].character;
                if(isVisible)
                {
                    // Both edge points sit at the vertical middle of the glyph quad.
                    float halfHeight = (tmpro.textInfo.characterInfo[j].vertex_TR.position.y - tmpro.textInfo.characterInfo[j].vertex_BL.position.y) / 2;
                    float left = tmpro.textInfo.characterInfo[j].vertex_BL.position.x;
                    float top = tmpro.textInfo.characterInfo[j].vertex_BL.position.y + halfHeight;
                    float right = tmpro.textInfo.characterInfo[j].vertex_TR.position.x;
                    newVert.Add(left, top);
                    newVert.Add(right, top);
                    newIndice.Add(j);
                    hasVisibleCharacters = true;
                }
                else if(' ' == chr && (NGUIText.Alignment.Left == currentAlign || NGUIText.Alignment.Right == currentAlign))
                {
                    float pivotY = maxPivotY - i * lineHeightHalf * 2;
                    if(hasVisibleCharacters)
                    {
                        // Placed beside the stop added last.
                        if(NGUIText.Alignment.Left == currentAlign)
                        {
                            // Walking left to right, the last point is the right edge of the
                            // previous stop, so the space starts there.
                            var edge = newVert[newVert.size - 1];
                            newVert.Add(edge.x, pivotY);
                            newVert.Add(edge.x + spaceWidth, pivotY);
                        }
                        else if(NGUIText.Alignment.Right == currentAlign)
                        {
                            // Walking right to left, size - 2 is the left edge of the stop to the
                            // space's right, so the space ends there.
                            var edge = newVert[newVert.size - 2];
                            newVert.Add(edge.x - spaceWidth, pivotY);
                            newVert.Add(edge.x, pivotY);
                        }
                    }
                    else
                    {
                        if(NGUIText.Alignment.Left == currentAlign)
                        {
                            newVert.Add(lineLeft, pivotY);
                            newVert.Add(lineLeft + spaceWidth, pivotY);
                        }
                        else if(NGUIText.Alignment.Right == currentAlign)
                        {
                            newVert.Add(lineRight - spaceWidth, pivotY);
                            newVert.Add(lineRight, pivotY);
                        }
                    }
                    newIndice.Add(j);
                    hasVisibleCharacters = true;
                }
            }
        }
        verts = newVert;
        indices = newIndice;
    }
    /// <summary>
    /// Returns 0 when there is no font or no characters. Otherwise it returns the index a caret
    /// should take at the point: the nearest stop's character, or the next index when the point is
    /// nearer that stop's right edge.
    /// </summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
    {
        // Dynamic fonts are checked through dynamicFont, font assets through font.
        bool hasFont = textMeshPro.isUsingDynamicFont ? null != textMeshPro.dynamicFont : null != textMeshPro.font;
        int closestCharacterIndex = 0;
        if(hasFont)
        {
            if(textMeshPro.textInfo.characterCount <= 0)
            {
                return 0;
            }
            Vector3 localPos = transform.InverseTransformPoint(worldPos);
            float nearestDeltaX = float.MaxValue;
            float closestDeltaY = float.MaxValue;
            PrintApproximateCharacterPositions(textMeshPro, out _tempColliderVerts, out _tempColliderIds);
            int stopCount = _tempColliderIds.size;
            for(int k = 0; k < stopCount; ++k)
            {
                // Slot k * 2 is the stop's left edge and k * 2 + 1 its right edge; both share one
                // y.
                float deltaY = Mathf.Abs(localPos.y - _tempColliderVerts[k * 2].y);
                if(deltaY > closestDeltaY)
                {
                    continue;
                }

                float deltaX_Left = Mathf.Abs(localPos.x - _tempColliderVerts[k * 2].x);
                float deltaX_Right = Mathf.Abs(localPos.x - _tempColliderVerts[k * 2 + 1].x);

                float deltaX = Mathf.Min(deltaX_Left, deltaX_Right);

                // A stop wins if it is on a closer row, or on an equally close row and
                // horizontally nearer. With edges at 10 and 20, x = 12 gives the character itself
                // and x = 18 the index after it.
                if(deltaY < closestDeltaY || deltaX < nearestDeltaX)
                {
                    if(deltaX_Left < deltaX_Right)
                    {
                        closestCharacterIndex = _tempColliderIds[k];
                    }
                    else
                    {
                        closestCharacterIndex = _tempColliderIds[k] + 1;
                    }
                    closestDeltaY = deltaY;
                    nearestDeltaX = deltaX;
                }
            }
        }
        return closestCharacterIndex;
    }
    [DoNotToLua]
    public int CalculateOffsetToFit(string text)
    {
        return 0;
    }
    [DoNotToLua]
    public void PrintOverlay(int start, int end, UIGeometry caret, UIGeometry highlight, Color caretColor, Color highlightColor)
    {
        // Both geometries are cleared first, so an early return leaves nothing drawn.
        if(null != caret)
        {
            caret.Clear();
        }
        if(null != highlight)
        {
            highlight.Clear();
        }
        bool hasFont = textMeshPro.isUsingDynamicFont ? null != textMeshPro.dynamicFont : null != textMeshPro.font;
        // Needs text and the stop table built by an earlier GetCharacterIndexAtPosition call;
        // without them nothing is drawn.
        if(!hasFont || null == _tempColliderVerts || null == _tempColliderIds || textMeshPro.textInfo.characterCount <= 0)
        {
            return;
        }
        // endTemp keeps the caret position after start and end are ordered. Start 7 and end 3
        // highlight 3 to 7 while the caret stays at 3.
        int endTemp = end;
        if(start > end)
        {
            end = start;
            start = endTemp;
        }

        // All four vertices use the same UV, the texture's centre.
        Vector2 uv = new Vector2(0.5f, 0.5f);
        float lineHeight = (localCorners[1].y - localCorners[0].y) / textMeshPro.textInfo.lineCount;
        // A caret after the last character stands on that character's line.
        int lineCharacter = Mathf.Min(endTemp, textMeshPro.textInfo.characterCount - 1);
        // Both the caret and the highlight are drawn on the caret character's line, one line tall.
        float top = localCorners[1].y - textMeshPro.textInfo.characterInfo[lineCharacter].lineNumber * lineHeight;
        float bottom = top - lineHeight;
        if(null != caret)
        {
            int caretIndex = StopSlot(endTemp);
            // A 2-unit-wide bar centred on the left edge of the caret's slot.
            float left = _tempColliderVerts.buffer[caretIndex].x - 1;
            float right = left + 2;
            caret.verts.Add(left, top);
            caret.verts.Add(left, bottom);
            caret.verts.Add(right, bottom);
            caret.verts.Add(right, top);
            caret.uvs.Add(uv);
            caret.uvs.Add(uv);
            caret.uvs.Add(uv);
            caret.uvs.Add(uv);
            caret.cols.Add(caretColor);
            caret.cols.Add(caretColor);
            caret.cols.Add(caretColor);
            caret.cols.Add(caretColor);
        }
        if(null != highlight)
        {
            int leftIndex = StopSlot(start);
            int rightIndex = StopSlot(end);
            // Runs from the left edge of start to the left edge of end, padded by 1 unit on each
            // side, so the character at end is not covered.
            float left = _tempColliderVerts.buffer[leftIndex].x - 1;
            float right = _tempColliderVerts.buffer[rightIndex].x + 1;
            highlight.verts.Add(left, top);
            highlight.verts.Add(left, bottom);
            highlight.verts.Add(right, bottom);
            highlight.verts.Add(right, top);
            highlight.uvs.Add(uv);
            highlight.uvs.Add(uv);
            highlight.uvs.Add(uv);
            highlight.uvs.Add(uv);
            highlight.cols.Add(highlightColor);
            highlight.cols.Add(highlightColor);
            highlight.cols.Add(highlightColor);
            highlight.cols.Add(highlightColor);
        }
    }
    /// <summary>
    /// The slot of the left edge of the character's stop. A character with no stop, such as a line
    /// break or the end of the text, takes the right edge of the one before it.
    /// </summary>
    int StopSlot(int characterIndex)
    {
        // Linear search by character index, since stops for right-aligned lines are stored in
        // reverse order.
        for(int k = 0; k < _tempColliderIds.size; ++k)
        {
            if(_tempColliderIds[k] == characterIndex)
            {
                return k * 2;
            }
        }
        // Stepping back and adding 1 moves to the previous stop's right edge. With ids 0, 1, 2,
        // index 3 gives slot 4 + 1 = 5; an index of 0 with no stop gives 0.
        return characterIndex > 0 ? StopSlot(characterIndex - 1) + 1 : 0;
    }
    [DoNotToLua]
    public int GetCharacterIndex(int currentIndex, KeyCode key)
    {
        return 0;
    }
    [DoNotToLua]
    public bool GlyphAvailable(char ch)
    {
        // Any dynamic font passes.
        return textMeshPro.isUsingDynamicFont ? true : (null != textMeshPro && null != textMeshPro.font && textMeshPro.font.characterDictionary.ContainsKey(ch));
    }
    [System.NonSerialized]
    private bool isShareMaterial;
    /// <summary>
    /// The explicit IInputable members forward to the widget's own members.
    /// </summary>
    UIWidget.Pivot IInputable.pivot
    {
        get
        {
            return pivot;
        }
        set
        {
            pivot = value;
        }
    }
    Transform IInputable.cachedTransform
    {
        get
        {
            return cachedTransform;
        }
    }
    Transform IInputable.transform
    {
        get
        {
            return this.transform;
        }
    }
    GameObject IInputable.cachedGameObject
    {
        get
        {
            return cachedGameObject;
        }
    }
    UIRoot IInputable.root
    {
        get
        {
            return root;
        }
    }

    private TMPro.TextContainer tContainer;
    private TMPro.TextMeshPro _textMeshPro;
}
