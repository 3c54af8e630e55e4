/*
 * Tweens a UIWidget's width and height, where each start and end is either a plain size or an
 * offset subtracted from the screen size scaled by the UIRoot pixel adjustment. While enabled it
 * clears the widget's anchors so it can size freely. On disable it can anchor all four sides to
 * the parent UIPanel with offsets that keep the widget where it sits. Each step recomputes the
 * targets from the current screen size, but the start values are only computed in Begin and
 * SetStartToCurrentValue.
 */
using UnityEngine;

/// <summary>   Used to resize the widget between two sizes. </summary>
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Tween/Tween Screen Size Offset")]
public class TweenScreenSizeOffset : UITweener
{
    /// <summary>
    /// WidthOrHeight takes the number as pixels, and ScreenSizeOffset as screen size times pixel
    /// adjustment minus the number. Example: width 1920, adjustment 1, widthEnd 100 gives a target
    /// of 1820.
    /// </summary>
    public enum SizeType
    {
        WidthOrHeight,
        ScreenSizeOffset,
    }

    public SizeType widthStartType;
    public float widthStart;

    public SizeType widthEndType = SizeType.ScreenSizeOffset;
    public float widthEnd = 100f;

    public SizeType heightStartType;
    public float heightStart;

    public SizeType heightEndType = SizeType.ScreenSizeOffset;
    public float heightEnd = 100f;

    public bool enableAnchorWhenComplete = true;

    UIWidget _widget;

    float _targetWidth = 0;
    float _startWidth = 0;

    float _startHeight = 0;
    float _targetHeight = 0;

    /// <summary>
    /// Refreshed from UIRoot at each DoUpdate; until the first update on a new component it is 1,
    /// so values computed in Begin use an adjustment of 1.
    /// </summary>
    private float _pixelScalar = 1f;

    /// <summary>
    /// Gets the cached widget.
    /// </summary>
    /// <value>
    /// The widget on this object.
    /// </value>
    public UIWidget cachedWidget
    {
        get
        {
            if(_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            return _widget;
        }
    }

    /// <summary>   Callback, called when this object is disabled. </summary>
    void OnDisable()
    {
        if (enableAnchorWhenComplete)
        {
            // GetComponentInParent also finds a UIPanel on this object itself; every side is
            // re-anchored to that panel's GameObject.
            UpdateAnchor(GetComponentInParent<UIPanel>().gameObject);
        }
    }

    /// <summary>   Callback, called when this object is enabled. </summary>
    void OnEnable()
    {
        // A null target leaves the widget unanchored, so the anchor system does not override the
        // sizes the tween writes.
        cachedWidget.SetAnchor((GameObject)null, 0, 0, 1, 1); // In order to do Screen size offsets
    }

    /// <summary>   Updates the anchor. </summary>
    /// <param name="newAnchor">    The new anchor. </param>
    protected void UpdateAnchor(GameObject newAnchor)
    {
        // Indexes 0 and 1 handle the left and right anchors through the horizontal path, and 2 and
        // 3 the bottom and top anchors through the vertical one.
        for (int i = 0; i < 4; ++i)
        {
            if (i == 0) UpdateHorizontalAnchor(cachedWidget, cachedWidget.leftAnchor, newAnchor);
            if (i == 1) UpdateHorizontalAnchor(cachedWidget, cachedWidget.rightAnchor, newAnchor);
            if (i == 2) UpdateVerticalAnchor(cachedWidget, cachedWidget.bottomAnchor, newAnchor);
            if (i == 3) UpdateVerticalAnchor(cachedWidget, cachedWidget.topAnchor, newAnchor);
        }
    }

    /// <summary>   Updates the horizontal anchor. </summary>
    /// <param name="r">          The UIRect. </param>
    /// <param name="anchor">     The anchor. </param>
    /// <param name="newAnchor">  The new anchor. </param>
    void UpdateHorizontalAnchor(UIRect r, UIRect.AnchorPoint anchor, GameObject newAnchor)
    {
        // Points the anchor at the new target and chooses offsets that reproduce the widget's
        // current edge, with everything measured in the widget parent's local space.
        anchor.target = newAnchor.transform;
        anchor.rect = anchor.target.GetComponent<UIRect>();
        Transform targetParent = r.cachedTransform.parent;
        if (targetParent == null) return;

        bool isRight = (anchor == r.rightAnchor);
        // NGUI worldCorners run bottom-left, top-left, top-right, bottom-right, so 0 and 1 form
        // the left edge and 2 and 3 the right edge; the midpoint gives the edge's x.
        int index0 = isRight ? 2 : 0;
        int index1 = isRight ? 3 : 1;

        Vector3[] corners = r.worldCorners;
        Vector3 worldBorderToCheck = targetParent.InverseTransformPoint(Vector3.Lerp(corners[index0], corners[index1], 0.5f));

        if (anchor.rect != null)
        {
            Vector3[] otherCorners = anchor.rect.worldCorners;
            // topRight here holds the midpoint of the target's left edge and bottomLeft that of
            // its right edge.
            Vector3 topRight = targetParent.InverseTransformPoint(Vector3.Lerp(otherCorners[0], otherCorners[1], 0.5f));
            Vector3 bottomLeft = targetParent.InverseTransformPoint(Vector3.Lerp(otherCorners[2], otherCorners[3], 0.5f));

            float left = worldBorderToCheck.x - topRight.x;
            float right = worldBorderToCheck.x - bottomLeft.x;
            float center = worldBorderToCheck.x - Vector3.Lerp(topRight, bottomLeft, 0.5f).x;
            // Example: widget edge at 80 against target edges at -100 and 100 gives left 180,
            // center 80 and right -20; SetToNearest keeps the smallest, anchoring to the right
            // edge with offset -20.
            anchor.SetToNearest(left, center, right);
        }
        else if (anchor.target.GetComponent<Camera>() != null)
        {
            // GetSides returns the camera view's left, top, right and bottom edge midpoints
            // relative to targetParent, so 0 and 2 supply the left and right x.
            Vector3[] sides = NGUITools.GetSides(anchor.target.GetComponent<Camera>(), targetParent);
            Vector3 bottomLeft = sides[0];
            Vector3 topRight = sides[2];
            float left = worldBorderToCheck.x - bottomLeft.x;
            float right = worldBorderToCheck.x - topRight.x;
            float center = worldBorderToCheck.x - Vector3.Lerp(bottomLeft, topRight, 0.5f).x;
            anchor.SetToNearest(left, center, right);
        }
        else
        {
            // A plain transform target is carried through the target camera's viewport into the
            // anchor camera's world space when those cameras exist. The whole distance then goes
            // into absolute, with relative pinned to 0 for left and 1 for right.
            Vector3 worldPos = anchor.target.position;

            if (anchor.targetCam != null)
            {
                worldPos = anchor.targetCam.WorldToViewportPoint(worldPos);
            }

            if (r.anchorCamera != null)
            {
                worldPos = r.anchorCamera.ViewportToWorldPoint(worldPos);
            }

            worldPos = targetParent.InverseTransformPoint(worldPos);
            // Adding 0.5 before flooring rounds halves up: 12.5 becomes 13 and -2.5 becomes -2.
            anchor.absolute = Mathf.FloorToInt(worldBorderToCheck.x - worldPos.x + 0.5f);
            anchor.relative = isRight ? 1f : 0f;
        }
    }

    /// <summary>   Updates the vertical anchor. </summary>
    /// <param name="r">          The UIRect. </param>
    /// <param name="anchor">     The anchor. </param>
    /// <param name="newAnchor">  The new anchor. </param>
    void UpdateVerticalAnchor(UIRect r, UIRect.AnchorPoint anchor, GameObject newAnchor)
    {
        anchor.target = newAnchor.transform;
        anchor.rect = anchor.target.GetComponent<UIRect>();
        Transform targetParent = r.cachedTransform.parent;

        if (targetParent == null) return;

        bool isTop = (anchor == r.topAnchor);
        // Corners 1 and 2 form the top edge and 0 and 3 the bottom edge.
        int index0 = isTop ? 1 : 0;
        int index1 = isTop ? 2 : 3;

        var corners = r.worldCorners;
        Vector3 worldBorderToCheck = targetParent.InverseTransformPoint(Vector3.Lerp(corners[index0], corners[index1], 0.5f));

        if (anchor.rect != null)
        {
            Vector3[] otherCorners = anchor.rect.worldCorners;
            // bottomRight holds the target's bottom edge midpoint and topLeft its top edge
            // midpoint.
            Vector3 bottomRight = targetParent.InverseTransformPoint(Vector3.Lerp(otherCorners[0], otherCorners[3], 0.5f));
            Vector3 topLeft = targetParent.InverseTransformPoint(Vector3.Lerp(otherCorners[1], otherCorners[2], 0.5f));
            float bottom = worldBorderToCheck.y - bottomRight.y;
            float top = worldBorderToCheck.y - topLeft.y;
            float center = worldBorderToCheck.y - Vector3.Lerp(bottomRight, topLeft, 0.5f).y;
            anchor.SetToNearest(bottom, center, top);
        }
        else if (anchor.target.GetComponent<Camera>() != null)
        {
            Vector3[] sides = NGUITools.GetSides(anchor.target.GetComponent<Camera>(), targetParent);
            // topLeft holds sides[3], the bottom edge, and bottomRight holds sides[1], the top
            // edge, so bottom and top are measured from the matching camera edges.
            Vector3 topLeft = sides[3];
            Vector3 bottomRight = sides[1];
            float bottom = worldBorderToCheck.y - topLeft.y;
            float top = worldBorderToCheck.y - bottomRight.y;
            float center = worldBorderToCheck.y - Vector3.Lerp(topLeft, bottomRight, 0.5f).y;
            anchor.SetToNearest(bottom, center, top);
        }
        else
        {
            Vector3 worldPos = anchor.target.position;
            if (anchor.targetCam != null)
            {
                worldPos = anchor.targetCam.WorldToViewportPoint(worldPos);
            }

            if (r.anchorCamera != null)
            {
                worldPos = r.anchorCamera.ViewportToWorldPoint(worldPos);
            }

            worldPos = targetParent.InverseTransformPoint(worldPos);
            anchor.absolute = Mathf.FloorToInt(worldBorderToCheck.y - worldPos.y + 0.5f);
            anchor.relative = isTop ? 1f : 0f;
        }
    }

    /// <summary>   Main update callback used to resize the Widget. </summary>
    /// <param name="factor">       The interpolation factor. </param>
    /// <param name="isFinished">   true if this object is finished. </param>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        DoUpdate(factor, isFinished);
    }

    public void DoUpdate(float factor, bool isFinished)
    {
        // Targets are recomputed every step, so a screen resize during the tween moves the end
        // size; the start stays as last computed.
        _pixelScalar = UIRoot.GetPixelSizeAdjustment(gameObject);
        UpdateTargetValues();

        // A linear blend rounded to whole pixels: start 200, target 1820 and factor 0.5 give 1010.
        cachedWidget.width = Mathf.RoundToInt(_startWidth * (1f - factor) + _targetWidth * factor);
        cachedWidget.height = Mathf.RoundToInt(_startHeight * (1f - factor) + _targetHeight * factor);
    }

    /// <summary>
    /// Tween the specified widget's width and height.
    /// </summary>
    /// <param name="widget">Widget.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="widthType">Width type.</param>
    /// <param name="width">Width.</param>
    /// <param name="heightType">Height type.</param>
    /// <param name="height">Height.</param>
    static public TweenScreenSizeOffset Begin(UIWidget widget, float duration, SizeType widthType, int width, SizeType heightType, int height)
    {
        TweenScreenSizeOffset comp = UITweener.Begin<TweenScreenSizeOffset>(widget.gameObject, duration);
        // Starts always take the widget's current pixel size, while ends take the given type; a
        // duration of zero or less samples the end at once and disables the tween.
        comp.widthStartType = SizeType.WidthOrHeight;
        comp.widthStart = widget.width;
        comp.widthEndType = widthType;
        comp.widthEnd = width;

        comp.heightStartType = SizeType.WidthOrHeight;
        comp.heightStart = widget.height;
        comp.heightEndType = heightType;
        comp.heightEnd = height;

        comp.UpdateTargetValues();
        comp.UpdateStartValues();

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>   Updates the target values. </summary>
    private void UpdateTargetValues()
    {
        if (widthEndType == SizeType.ScreenSizeOffset)
        {
            _targetWidth = NGUITools.screenSize.x * _pixelScalar - (float)widthEnd;
        }
        else
        {
            _targetWidth = (float)widthEnd;
        }

        if (heightEndType == SizeType.ScreenSizeOffset)
        {
            _targetHeight = NGUITools.screenSize.y * _pixelScalar - (float)heightEnd;
        }
        else
        {
            _targetHeight = (float)heightEnd;
        }
    }

    /// <summary>   Updates the start values. </summary>
    private void UpdateStartValues()
    {
        if (widthStartType == SizeType.ScreenSizeOffset)
        {
            _startWidth = NGUITools.screenSize.x * _pixelScalar - (float)widthStart;
        }
        else
        {
            _startWidth = (float)widthStart;
        }

        if (heightStartType == SizeType.ScreenSizeOffset)
        {
            _startHeight = NGUITools.screenSize.y * _pixelScalar - (float)heightStart;
        }
        else
        {
            _startHeight = (float)heightStart;
        }
    }

    [ContextMenu("Set 'From' to current value")]
    public override void SetStartToCurrentValue()
    {
        // Stores the current size in the start's own unit. For an offset that is the inverse
        // formula, so a screen width of 1920 with a widget width of 1820 gives a widthStart of
        // 100.
        if (widthStartType == SizeType.ScreenSizeOffset)
        {
            widthStart = NGUITools.screenSize.x * _pixelScalar - cachedWidget.width;
        }
        else
        {
            widthStart = cachedWidget.width;
        }

        if (heightStartType == SizeType.ScreenSizeOffset)
        {
            heightStart = NGUITools.screenSize.y * _pixelScalar - cachedWidget.height;
        }
        else
        {
            heightStart = cachedWidget.height;
        }

        UpdateStartValues();
    }

    [ContextMenu("Set 'To' to current value")]
    public override void SetEndToCurrentValue()
    {
        if (widthEndType == SizeType.ScreenSizeOffset)
        {
            widthEnd = NGUITools.screenSize.x * _pixelScalar - cachedWidget.width;
        }
        else
        {
            widthEnd = cachedWidget.width;
        }

        if (heightEndType == SizeType.ScreenSizeOffset)
        {
            heightEnd = NGUITools.screenSize.y * _pixelScalar - cachedWidget.height;
        }
        else
        {
            heightEnd = cachedWidget.height;
        }

        // Refreshes the cached target so the next step heads for the new end.
        UpdateTargetValues();
    }
}
