/*
 * Helpers for NGUI widgets. They play or disable tweens by group, renumber widget depths down a
 * hierarchy so children draw above their parents, and set layers recursively. They also shift
 * panel depths and page a scroll view by one panel height. Nested TimedScoreUpdate types ease a
 * displayed score toward a target over a fixed duration, advanced by calling Update each frame.
 */
using UnityEngine;
using System;
using System.Linq;

public static class UIUtil
{
    /// <summary>
    /// GetComponentsInChildren without arguments skips inactive objects, so tweens on disabled
    /// children stay as they are.
    /// </summary>
    public static void DisableAllTweens(GameObject obj)
    {
        UITweener[] tweens = obj.GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.enabled = false;
        }
    }

    /// <summary>
    /// Looks only at tweens on this one GameObject, and matches the exact type, so a subclass tween
    /// is left alone.
    /// </summary>
    private static void DisableAllTweensNotInGroupOfType(GameObject obj, System.Type t, int group)
    {
        UITweener[] tweens = obj.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup != group && t == tween.GetType())
            {
                tween.enabled = false;
            }
        }
    }

    /// <summary>
    /// Each tween in the group restarts from its beginning. Same-type tweens on its object that
    /// belong to other groups are switched off: a TweenPosition in group 2 stops when the group 1
    /// TweenPosition plays.
    /// </summary>
    public static void PlayTweenGroup(GameObject obj, int group)
    {
        UITweener[] tweens = obj.GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup == group)
            {
                tween.ResetToBeginning();
                tween.PlayForward();

                DisableAllTweensNotInGroupOfType(tween.gameObject, tween.GetType(), group);
            }
        }
    }

    public static void SetDepthFromParent(UIWidget badgeWidget, int depthOffset = 0)
    {
        // GetComponentsInParent includes the widget itself, so it is filtered out and the first
        // remaining entry is the nearest ancestor widget, inactive ones included.
        UIWidget[] parents = badgeWidget.GetComponentsInParent<UIWidget>(true).Where(x => x != badgeWidget).ToArray();
        if (parents.Length > 0)
        {
            // Example: parent depth 10 and offset 2 give the badge 13, and its descendants are
            // then numbered from 14 upward.
            badgeWidget.depth = parents[0].depth + 1 + depthOffset;
            SetDepthFromParent(badgeWidget, badgeWidget.transform, 0);
        }
    }

    /// <summary>
    /// Widget children take consecutive depths after lastWidgetParent; each widget's own children
    /// count from that widget. Example: parent 5 with widget children A and B gives 6 and 7, and
    /// A's first widget child gets 7.
    /// </summary>
    public static void SetDepthFromParent(UIWidget lastWidgetParent, Transform immediateParent, int depthOffset = 0)
    {
        int currentDepth = lastWidgetParent.depth + 1 + depthOffset;

        for (int childIter = 0; childIter < immediateParent.childCount; childIter++)
        {
            Transform trans = immediateParent.GetChild(childIter);
            UIWidget widget = trans.GetComponent<UIWidget>();
            if (widget)
            {
                widget.depth = currentDepth++;
                SetDepthFromParent(widget, trans, 0);
            }
            else
            {
                // A transform without a widget takes no number, but its descendants are still
                // searched, counting from the same widget ancestor.
                SetDepthFromParent(lastWidgetParent, trans, 0);
            }
        }
    }

    public static void SetDepthRecursive(UIWidget root, int depth)
    {
        root.depth = depth;
        SetDepthFromParent(root, root.transform, 0);
    }

    /// <summary>
    /// Recursion depth equals hierarchy depth, and every descendant gets the same layer.
    /// </summary>
    public static void SetLayerRecursive(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        for (int i = 0; i < gameObject.transform.childCount; ++i)
        {
            var child = gameObject.transform.GetChild(i);
            SetLayerRecursive(child.gameObject, layer);
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns the panel itself, so it shifts by offset along with its
    /// active child panels.
    /// </summary>
    internal static void SetDepthRecursiveOnPanels(UIPanel panel, int offset)
    {
        var widgets = panel.GetComponentsInChildren<UIPanel>();

        for (int widgetIter = 0; widgetIter < widgets.Length; widgetIter++)
        {
            widgets[widgetIter].depth = widgets[widgetIter].depth + offset;
        }
    }

    /// <summary>
    /// Keeps a start, target and current value. Update moves current from start toward target by
    /// the fraction of duration elapsed.
    /// </summary>
    public abstract class TimedScoreUpdate<T>
    {
        protected T _currentScore = default(T);
        protected T _startScore = default(T);
        protected T _scoreTarget = default(T);

        /// <summary>
        /// Starts at zero, so a new instance reports IsComplete until IncrementScore arms the
        /// timer.
        /// </summary>
        protected float _timeRemain = 0f;
        protected float _timerDuration = 0f;

        protected abstract T Lerp(T start, T target, float time);

        public TimedScoreUpdate(float duration, T currentScore)
        {
            _currentScore = currentScore;
            _startScore = currentScore;
            _scoreTarget = currentScore;
            _timerDuration = duration;
        }

        public bool IsComplete
        {
            get { return _timeRemain <= 0; }
        }

        /// <summary>
        /// Clears the values but leaves _timeRemain, so a running animation keeps interpolating
        /// between default values.
        /// </summary>
        public void Reset()
        {
            _currentScore = default(T);
            _startScore = default(T);
            _scoreTarget = default(T);
        }

        /// <summary>
        /// Setting all three keeps a running animation stuck at this value instead of jumping back.
        /// </summary>
        public void SetCurrentScore(T current)
        {
            _currentScore = current;
            _scoreTarget = current;
            _startScore = current;
        }

        public T GetCurrentValue()
        {
            return _currentScore;
        }

        /// <summary>
        /// Example: duration 1 and deltaTime 0.25 right after an increment leave 0.75 remaining, so
        /// the fraction is 0.25. The last step snaps exactly to the target.
        /// </summary>
        public void Update()
        {
            if (_timeRemain > 0)
            {
                _timeRemain -= Time.deltaTime;
                _currentScore = Lerp(_startScore, _scoreTarget, (_timerDuration - _timeRemain) / _timerDuration);

                if (_timeRemain <= 0)
                {
                    _currentScore = _scoreTarget;
                    _timeRemain = 0f;
                }
            }
        }

        public abstract void IncrementScore(T lSubScore);
    }

    public class TimedFloatScoreUpdate : UIUtil.TimedScoreUpdate<float>
    {
        public TimedFloatScoreUpdate(float duration, float currentScore) : base(duration, currentScore) { }

        protected override float Lerp(float start, float target, float time)
        {
            return Mathf.Lerp(start, target, time);
        }

        /// <summary>
        /// Restarts the full duration from the value shown now and adds to the existing target. At
        /// 60 while easing toward 100, adding 50 eases from 60 to 150.
        /// </summary>
        public override void IncrementScore(float lSubScore)
        {
            _timeRemain = _timerDuration;
            _scoreTarget += lSubScore;
            _startScore = _currentScore;
        }
    }

    public class TimedIntScoreUpdate : UIUtil.TimedScoreUpdate<int>
    {
        public TimedIntScoreUpdate(float duration, int currentScore) : base(duration, currentScore) { }

        protected override int Lerp(int start, int target, float time)
        {
            // The int cast truncates toward zero, so the target value itself appears only when
            // Update snaps to it.
            return (int)Mathf.Lerp(start, target, time);
        }

        public override void IncrementScore(int lSubScore)
        {
            _timeRemain = _timerDuration;
            _scoreTarget += lSubScore;
            _startScore = _currentScore;
        }
    }

    /// <summary>
    /// The values act as a sign multiplier on panel height.
    /// </summary>
    public enum EPageDirection
    {
        PageUp = 1,
        PageDown = -1
    }

    /// <summary>
    /// Moves the panel by one panel height and shifts clipOffset the opposite way, so content
    /// scrolls while the visible area stays put. Returns false without moving when paging is
    /// refused.
    /// </summary>
    public static bool PageUpDownScrollView(EPageDirection direction, UIScrollView mScrollView)
    {
        Vector3[] localCorners = mScrollView.panel.localCorners;
        // NGUI corners run bottom-left, top-left, top-right, bottom-right, so this is top minus
        // bottom.
        float panelHeight = localCorners[2].y - localCorners[0].y;
        UIWidget[] widgets = mScrollView.transform.GetComponentsInChildren<UIWidget>();

        float totalMaxY = float.MinValue;
        float totalMinY = float.MaxValue;
        // Bounds are measured in the panel's space and only cover active widgets.
        for (int i = 0; i < widgets.Length; i++)
        {
            var bounds = widgets[i].CalculateBounds(mScrollView.panel.cachedTransform);
            if (bounds.max.y > totalMaxY)
                totalMaxY = bounds.max.y;
            if (bounds.min.y < totalMinY)
                totalMinY = bounds.min.y;
        }

        float totalHeight = totalMaxY - totalMinY;


        // The content fits inside the panel, so there is nothing to page.
        if (totalHeight < panelHeight)
            return false;


        // Example: content from -500 to 100 with the panel at y 0 sums to -400, so paging goes
        // ahead; a positive sum stops it.
        if (totalMinY + totalMaxY + mScrollView.panel.cachedTransform.localPosition.y > 0)
            return false;

        // PageUp gives +panelHeight: with height 400, position.y drops by 400 and clipOffset.y
        // rises by 400.
        Vector3 desiredOffset = new Vector3(0, panelHeight * (int)direction, 0);

        mScrollView.panel.cachedTransform.localPosition = mScrollView.panel.cachedTransform.localPosition - desiredOffset;


        Vector4 c = mScrollView.panel.clipOffset;

        c.x += desiredOffset.x;
        c.y += desiredOffset.y;

        mScrollView.panel.clipOffset = c;

        return true;
    }
}
