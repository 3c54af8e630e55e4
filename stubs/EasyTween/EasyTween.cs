// Stand-in for the EasyTween UI animation script (plugin not shipped): a timed open/close state that, once given positions, moves the RectTransform's anchored position along curves, and calls what the scene wired to the end of an open or a close.
using UnityEngine;
using UnityEngine.Events;

public class EasyTween : MonoBehaviour
{
    // Seconds an open or close takes.
    public float duration = 0.5f;

    // What the scene wires to the end of an open and of a close (the panels' TweenCallback_ methods).
    public UnityEvent openEnded = new UnityEvent();
    public UnityEvent closeEnded = new UnityEvent();

    private bool open;
    private bool animating;
    private float elapsed;

    private bool hasPositions;
    private Vector2 startPosition;
    private Vector2 endPosition;
    private AnimationCurve entryCurve;
    private AnimationCurve exitCurve;

    // Stand-in only: whether the last state set or played is open.
    public bool IsOpen
    {
        get { return open; }
    }

    public void SetAnimationPosition(Vector2 start, Vector2 end, AnimationCurve entry, AnimationCurve exit)
    {
        hasPositions = true;
        startPosition = start;
        endPosition = end;
        entryCurve = entry;
        exitCurve = exit;
    }

    // Sets the state the next OpenCloseObjectAnimation leaves: true plays a close next, false an open.
    public void ChangeSetState(bool isOpen)
    {
        open = isOpen;
    }

    // Stops any animation and shows the start (closed) pose.
    public void SetStartValues()
    {
        animating = false;
        elapsed = 0f;
        ApplyPosition(0f);
    }

    // Plays an open when closed, a close when open.
    public void OpenCloseObjectAnimation()
    {
        open = !open;
        animating = true;
        elapsed = 0f;
        ApplyPosition(open ? 0f : 1f);
    }

    public float GetAnimationDuration()
    {
        return duration;
    }

    private void Update()
    {
        if (!animating)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        // Opening runs start to end along the entry curve, closing end to start along the exit curve.
        ApplyPosition(open ? t : 1f - t);
        if (t >= 1f)
        {
            animating = false;
            (open ? openEnded : closeEnded).Invoke();
        }
    }

    // progress 0 is the start position, 1 the end position.
    private void ApplyPosition(float progress)
    {
        RectTransform rect = hasPositions ? GetComponent<RectTransform>() : null;
        if (rect == null)
        {
            return;
        }
        AnimationCurve curve = open ? entryCurve : exitCurve;
        float eased = progress;
        if (curve != null)
        {
            eased = open ? curve.Evaluate(progress) : 1f - curve.Evaluate(1f - progress);
        }
        rect.anchoredPosition = Vector2.LerpUnclamped(startPosition, endPosition, eased);
    }
}
