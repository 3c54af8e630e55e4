/*
 * Plays a sound, looked up by name in UISoundManager, when the chosen trigger fires. Enable and
 * disable play at once, while hover, press, release and click play only when canPlay holds. Under
 * the controller scheme, selection is treated as hovering. Play() sounds it on demand, and it is
 * the only way a Custom trigger makes a sound.
 */
using UnityEngine;

/// <summary>
/// Plays a named UI sound when the chosen trigger happens.
/// </summary>
public class UIFFPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable,
    }

    public Trigger trigger;
    /// <summary>
    /// Remembers the last hover or press state so a repeated notice of the same state plays
    /// nothing. OnHover writes it only for the OnMouseOver trigger and OnPress only for the OnPress
    /// trigger, so each component uses it for one purpose.
    /// </summary>
    private bool mIsOver;
    public string m_SoundName = string.Empty;

    /// <summary>
    /// Gates the hover, press, release and click sounds. It is false when this component is
    /// disabled or when a UIButton on the same object is disabled.
    /// </summary>
    private bool canPlay
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            UIButton lButton = GetComponent<UIButton>();
            return lButton == null || lButton.isEnabled;
        }
    }

    private void OnEnable()
    {
        if (trigger == Trigger.OnEnable)
        {
            _PlaySound();
        }
    }

    private void OnDisable()
    {
        if (trigger == Trigger.OnDisable)
        {
            _PlaySound();
        }
    }

    private void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            if (mIsOver == isOver)
            {
                return;
            }
            mIsOver = isOver;
        }

        if (canPlay && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
        {
            _PlaySound();
        }
    }

    private void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            if (mIsOver == isPressed)
            {
                return;
            }
            mIsOver = isPressed;
        }

        if (canPlay && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            _PlaySound();
        }
    }

    private void OnClick()
    {
        if (canPlay && trigger == Trigger.OnClick)
        {
            _PlaySound();
        }
    }

    private void OnSelect(bool isSelected)
    {
        // Losing selection always counts as hovering out, while gaining it counts as hovering in
        // only under the controller scheme.
        if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
        {
            OnHover(isSelected);
        }
    }

    public void Play()
    {
        _PlaySound();
    }

    private void _PlaySound()
    {
        // An empty name, or a name for which GetSound returns null, plays nothing and raises no
        // error.
        if (!string.IsNullOrEmpty(m_SoundName))
        {
            AudioPoolRandomClip lClip = UISoundManager.Instance.GetSound(m_SoundName);
            if (lClip != null)
            {
                lClip.PlayClip(null, null);
            }
        }
    }
}
