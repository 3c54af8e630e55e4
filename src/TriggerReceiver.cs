/*
 * Serializable per-receiver configuration of the effects run when a TriggerEvent fires: messaging,
 * activation, animation, sound, ambient sound, screen shake, camera switch and screen effect, each
 * enabled by its own bool. The inspector attributes reference the private Is* predicates so each
 * group's fields show only when that group is enabled. DoTrigger runs the enabled effects in a
 * fixed order against m_Receiver, and ResetTrigger reverses activation; m_Disabled turns both into
 * no-ops.
 */
using AdvancedInspector;
using DarkTonic.MasterAudio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

[Serializable]
[AdvancedInspector(true, false)]
[Expandable(true)]
public class TriggerReceiver
{
    [Group("- Broadcast -", 1, Expandable = false)]
    public bool m_Message;

    [SerializeField]
    [Group("- Broadcast -")]
    [Inspect("IsBroadcast_Message", true)]
    public string m_TriggerName = string.Empty;

    [Group ("- Broadcast -")]
    [Inspect("IsBroadcast", true)]
    [Descriptor ("Custom Message")]
    public string m_MessageString = string.Empty;

    /// <summary>
    /// When set, BroadcastMessage also reaches the receiver's children; otherwise SendMessage
    /// reaches only the receiver itself.
    /// </summary>
    [SerializeField]
    [Inspect("IsBroadcast", true)]
    [Group("- Broadcast -")]
    public bool m_Broadcast;

    /// <summary>
    /// Redirects the message to the receiver's parent when one exists.
    /// </summary>
    [SerializeField]
    [Inspect("IsBroadcast", true)]
    [Group("- Broadcast -")]
    public bool m_Parent;

    [SerializeField]
    [Group("- Broadcast -")]
    [Inspect("IsBroadcast", true)]
    public bool m_UseCustomMessage;

    [Group("- Activate -", 2, Expandable = false)]
    public bool m_Activate;

    /// <summary>
    /// DoActivate sets the receiver active to this value, and ResetActivation sets it to the
    /// opposite.
    /// </summary>
    [Group("- Activate -")]
    [Inspect("IsActivate", true)]
    public bool m_Enable;

    [Group("- Animation -", 3, Expandable = false)]
    public bool m_Animation;

    /// <summary>
    /// Picked from the list RestrictAnimationName builds.
    /// </summary>
    [SerializeField]
    [Group("- Animation -")]
    [Inspect("IsAnimation", true)]
    [Restrict("RestrictAnimationName")]
    [Descriptor("Clip")]
    public string m_AnimationClipName;

    /// <summary>
    /// Holds the clip last started by Play; DoAnimation resets it to "None" once that clip is no
    /// longer playing, and skips restarting the same clip while it still plays.
    /// </summary>
    [SerializeField]
    [Group("- Animation -")]
    [Inspect("IsAnimation", true)]
    [Restrict("RestrictAnimationName")]
    [Descriptor("Is Clip Playing")]
    public string m_AnimationClipNamePlaying = "None";

    [SerializeField]
    [Group("- Animation -")]
    [Inspect("IsAnimation", true)]
    [Descriptor("Action")]
    public eAnimationAction m_AnimationAction;

    /// <summary>
    /// Cross-fade time, shown and used only for the Play action.
    /// </summary>
    [SerializeField]
    [Group("- Animation -")]
    [Inspect("IsAnimationBlend", true)]
    [Descriptor("Cross Fade")]
    public float m_AnimationBlend;

    /// <summary>
    /// The start offset is drawn at random between min and max on each Play.
    /// </summary>
    [SerializeField]
    [Group("- Animation -")]
    [RangeValue(0, 1)]
    [Inspect("IsAnimation", true)]
    [Descriptor("Offset Time")]
    public RangeFloat m_AnimationTime;

    [Group("- Sound -", 4, Expandable = false)]
    public bool m_Sound;

    /// <summary>
    /// Clip name passed to ThemeManager.PlaySound.
    /// </summary>
    [SerializeField]
    [Group("- Sound -")]
    [Inspect("IsSound", true)]
    [Descriptor ("Clip Name")]
    [Expandable (true)]
    public string m_SoundClip;

    [Group("- Ambient Sound -", 5, Expandable = false)]
    public bool m_AmbientSound;

    /// <summary>
    /// Must be set when m_AmbientSound is on, since its AudioClip is read without a null check.
    /// </summary>
    [SerializeField]
    [Expandable(true)]
    [Group("- Ambient Sound -")]
    [Inspect("IsAmbientSound", true)]
    [Descriptor("Ambient Clip")]
    public AudioClipScriptableObject m_AmbientClip;

    [Group("- Screen Shake -", 6, Expandable = false)]
    public bool m_ScreenShake;

    /// <summary>
    /// The shake runs only when this is above zero.
    /// </summary>
    [SerializeField]
    [Group("- Screen Shake -")]
    [Inspect("IsScreenShake", true)]
    [Descriptor ("Time")]
    [Expandable (true)]
    public float m_ShakeTime;

    [SerializeField]
    [Range(0, 1)]
    [Group("- Screen Shake -")]
    [Inspect("IsScreenShake", true)]
    [Descriptor ("Intensity")]
    [Expandable (true)]
    public float m_ShakeIntensity;

    [Group("- Camera -", 7, Expandable = false)]
    public bool m_Camera;

    [SerializeField]
    [Group("- Camera -")]
    [Inspect("IsCamera", true)]
    [Descriptor("Name")]
    [Expandable (true)]
    public string m_CameraName;

    /// <summary>
    /// Passed together with m_CameraName to CameraController.BeginUse.
    /// </summary>
    [SerializeField]
    [Group("- Camera -")]
    [Range(0f, 2f)]
    [Inspect("IsCamera", true)]
    [Descriptor("Transition Time")]
    [Expandable (true)]
    public float m_CameraTransitionTime;

    [Group("- Screen Effect -", 8, Expandable = false)]
    public bool m_ScreenEffect;

    [SerializeField]
    [Group("- Screen Effect -")]
    [Inspect("IsScreenEffect", true)]
    [Expandable (true)]
    [Descriptor ("Effect Type")]
    public eScreenEffects m_ScreenEffectType;

    /// <summary>
    /// Blocks DoTrigger and ResetTrigger, and prefixes ToString with "&gt;DISABLED&lt;".
    /// </summary>
    public bool m_Disabled;

    /// <summary>
    /// Target of the broadcast, activation, animation and sound effects and of the BossSplat
    /// offset; broadcast, activation and animation skip when it is null.
    /// </summary>
    public GameObject m_Receiver;
    /// <summary>
    /// Positive values make TriggerEvent schedule this receiver through InvokeTrigger instead of
    /// firing it at once.
    /// </summary>
    public float m_Delay;

    /// <summary>
    /// Inspector option list: "None" first, then each state name of the first Animation found under
    /// the receiver; an empty array when there is no receiver or no Animation.
    /// </summary>
    protected IList RestrictAnimationName()
    {
        if (m_Receiver != null)
        {
            Animation lAnimation = m_Receiver.GetComponentInChildren<Animation>();
            if (lAnimation != null)
            {
                List<string> lNames = new List<string>();
                lNames.Add("None");
                foreach (AnimationState lState in lAnimation)
                {
                    lNames.Add(lState.name);
                }
                return lNames.ToArray();
            }
        }
        return new string[0];
    }

    /// <summary>
    /// Joins the enabled effect names with dashes and appends the receiver name, so activation and
    /// sound on "Door" give "Activate-Sound (Door)"; the receiver name is added only if some effect
    /// is enabled.
    /// </summary>
    public override string ToString()
    {
        string ret = string.Empty;
        if (m_Message)
        {
            ret += "Broadcast";
        }
        if (m_Activate)
        {
            if (ret.Length > 0)
            {
                ret += "-";
            }
            ret += "Activate";
        }
        if (m_Animation)
        {
            if (ret.Length > 0)
            {
                ret += "-";
            }
            ret += "Animation";
        }
        if (m_Sound)
        {
            if (ret.Length > 0)
            {
                ret += "-";
            }
            ret += "Sound";
        }
        if (m_AmbientSound)
        {
            if (ret.Length > 0)
            {
                ret += "-";
            }
            ret += "AmbientSound";
        }
        if (m_Camera)
        {
            if (ret.Length > 0)
            {
                ret += "-";
            }
            ret += "Camera";
        }
        if (m_ScreenEffect)
        {
            if (ret.Length > 0)
            {
                ret += "-";
            }
            ret += "ScreenEffect";
        }
        if (ret.Length > 0 && m_Receiver != null)
        {
            ret += string.Format(" ({0})", m_Receiver.name);
        }
        if (m_Disabled)
        {
            return ">DISABLED< " + ret;
        }
        return ret;
    }

    private bool IsActivate()
    {
        return m_Activate;
    }

    private bool IsMessage()
    {
        return m_Message;
    }

    private bool IsAnimation()
    {
        return m_Animation;
    }

    private bool IsAnimationBlend()
    {
        if (IsAnimation() && m_AnimationAction == eAnimationAction.Play)
        {
            return true;
        }
        return false;
    }

    private bool IsSound()
    {
        return m_Sound;
    }

    private bool IsAmbientSound()
    {
        return m_AmbientSound;
    }

    private bool IsBroadcast()
    {
        return m_Message;
    }

    private bool IsBroadcast_Message()
    {
        return m_Message && string.IsNullOrEmpty(m_MessageString);
    }

    private bool IsScreenShake()
    {
        return m_ScreenShake;
    }

    private bool IsCamera()
    {
        return m_Camera;
    }

    private bool IsScreenEffect()
    {
        return m_ScreenEffect;
    }

    /// <summary>
    /// Activation runs first, so the later effects see the receiver already in its new active
    /// state.
    /// </summary>
    public void DoTrigger()
    {
        if (!m_Disabled)
        {
            DoActivate();
            DoBroadcast();
            DoAnimation();
            DoSound();
            DoAmbientSound();
            DoScreenShake();
            DoCamera();
            DoScreenEffect();
        }
    }

    public void ResetTrigger()
    {
        if (!m_Disabled)
        {
            ResetActivation();
            ResetAnimation();
        }
    }

    /// <summary>
    /// With an empty m_MessageString it sends "DoTrigger" carrying m_TriggerName, which
    /// TriggerEvent.DoTrigger compares with its own name; a custom message is sent without an
    /// argument. DontRequireReceiver keeps a missing handler from raising an error.
    /// </summary>
    public void DoBroadcast()
    {
        if (m_Message && m_Receiver != null)
        {
            string lMessage = m_MessageString;
            bool lCustomMessage = false;
            if (string.IsNullOrEmpty(lMessage))
            {
                lMessage = "DoTrigger";
                lCustomMessage = true;
            }
            GameObject lReceiever = m_Receiver;
            // Without a parent, the receiver itself stays the target.
            if (m_Parent)
            {
                if (lReceiever.transform.parent != null)
                {
                    lReceiever = lReceiever.transform.parent.gameObject;
                }
            }
            if (lCustomMessage)
            {
                if (m_Broadcast)
                {
                    lReceiever.BroadcastMessage(lMessage, m_TriggerName, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    lReceiever.SendMessage(lMessage, m_TriggerName, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                if (m_Broadcast)
                {
                    lReceiever.BroadcastMessage(lMessage, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    lReceiever.SendMessage(lMessage, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void DoActivate()
    {
        if (m_Activate && m_Receiver != null)
        {
            m_Receiver.SetActive(m_Enable);
        }
    }

    public void ResetActivation()
    {
        if (m_Activate && m_Receiver != null)
        {
            m_Receiver.SetActive(!m_Enable);
        }
    }

    public void DoAnimation()
    {
        if (m_Animation && m_Receiver != null)
        {
            // Wraps the first Animation on the receiver or its children; when none is found, an
            // error is logged below.
            FFAnimation lAnim = new FFAnimation(m_Receiver.GetComponentInChildren<Animation>());
            if (lAnim != null && lAnim.GetAnimation != null)
            {
                switch (m_AnimationAction)
                {
                    case eAnimationAction.Play:
                        bool lPlay = false;
                        // Clears the stored clip once it has stopped playing.
                        if (string.IsNullOrEmpty(m_AnimationClipNamePlaying) || !lAnim.GetAnimation.IsPlaying(m_AnimationClipNamePlaying))
                        {
                            m_AnimationClipNamePlaying = "None";
                        }
                        if (m_AnimationClipNamePlaying == "None")
                        {
                            lPlay = true;
                        }
                        else
                        {
                            // The configured clip is started only if it differs from the clip
                            // still playing.
                            if (m_AnimationClipNamePlaying != m_AnimationClipName)
                            {
                                lPlay = true;
                            }
                        }
                        // With "Open" still playing, triggering "Open" again is skipped, but
                        // "Close" plays with the cross fade and a random offset.
                        if (lPlay)
                        {
                            lAnim.Play(m_AnimationClipName, m_AnimationBlend, UnityEngine.Random.Range(m_AnimationTime.min, m_AnimationTime.max));
                            m_AnimationClipNamePlaying = m_AnimationClipName;
                        }
                        break;
                    case eAnimationAction.Stop:
                        // Stop and Queue use neither the cross fade nor the offset.
                        lAnim.Stop();
                        break;
                    case eAnimationAction.Queue:
                        lAnim.Queue(m_AnimationClipName);
                        break;
                }
            }
            else
            {
                UnityEngine.Debug.LogError("TriggerReceiver - No Animation found");
            }
        }
    }

    public void ResetAnimation()
    {
    }

    public void DoSound()
    {
        if (m_Sound)
        {
            AudioSource lSource = null;
            if (m_Receiver != null)
            {
                // A null source is passed when there is no receiver or it has no AudioSource.
                lSource = m_Receiver.GetComponent<AudioSource>();
            }
            SingletonMonoBehaviour<ThemeManager>.Instance.PlaySound(m_SoundClip, lSource);
        }
    }

    public void DoAmbientSound()
    {
        if (m_AmbientSound)
        {
            ZenveVio.Singleton<AudioControllerNew>.Instance.PlayAmbient(m_AmbientClip.AudioClip);
        }
    }

    public void DoScreenShake()
    {
        // Skips when there is no camera controller, or when the shake time is zero or negative.
        if (m_ScreenShake && SingletonMonoBehaviour<CameraController>.Instance != null && m_ShakeTime > 0)
        {
            SingletonMonoBehaviour<CameraController>.Instance.DoCamersShake(m_ShakeTime, m_ShakeIntensity);
        }
    }

    public void DoCamera()
    {
        if (m_Camera)
        {
            SingletonMonoBehaviour<CameraController>.Instance.BeginUse(m_CameraName, m_CameraTransitionTime);
        }
    }

    public void DoScreenEffect()
    {
        if (m_ScreenEffect)
        {
            if (m_ScreenEffectType == eScreenEffects.BossSplat)
            {
                // BossSplat gets the horizontal offset from receiver to player, so player x 2 and
                // receiver x 5 give -3; m_Receiver must be set for this effect.
                SingletonMonoBehaviour<ScreenEffects>.Instance.ShowEffect(m_ScreenEffectType, SingletonMonoBehaviour<PlayerController>.Instance.CurrentPlayerPosition.x - m_Receiver.transform.position.x);
            }
            else
            {
                SingletonMonoBehaviour<ScreenEffects>.Instance.ShowEffect(m_ScreenEffectType);
            }
        }
    }
}
