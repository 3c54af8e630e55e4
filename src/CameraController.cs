/*
 * Acts as the singleton camera driver. Start collects the camera behaviours among its children,
 * keys them by name, and switches to the default one. Each LateUpdate updates the current
 * behaviour and copies its pose and field of view onto the main camera. During a switch it also
 * updates the previous behaviour and eases between the two. Screen shake is requested through
 * DoCamersShake, uses per-LevelType curves, and is applied only when no transition is running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AdvancedInspector;
using ZenveVio;

[AdvancedInspector]
public class CameraController : SingletonMonoBehaviour<CameraController>
{
	/// <summary>
	/// The curve is sampled separately per axis at times advancing by m_TimeAmplify per second, and
	/// each sample is scaled by m_ShakeAmplify. m_ShakeFade is only exposed through ShakeFade.
	/// </summary>
	[Serializable]
	public class ShakeDetails
	{
		public AnimationCurve m_Shake;
		public Vector3 m_ShakeAmplify = Vector3.zero;
		public Vector3 m_TimeAmplify = Vector3.zero;
		public float m_ShakeFade = 1f;
	}

    [SerializeField]
    [Expandable(false)]
    private Transform m_FocusTransform;

    [SerializeField]
    private string m_DefaultBehaviour;

    [SerializeField]
    [Expandable(false)]
    private Camera m_MainCamera;

    [SerializeField]
    [Expandable(false)]
    private Transform m_MainCameraTransform;

    [SerializeField]
    private AnimationCurve m_EaseTween;

	/// <summary>
	/// Indexed by (int)m_LevelType, so each LevelType value needs an entry at the matching
	/// position.
	/// </summary>
	[SerializeField]
    [Expandable]
    [Collection(typeof(LevelType))]
    private ShakeDetails[] m_ShakeDetails;
    
    /// <summary>
    /// Accumulates for as long as shaking runs and is never reset, so the curves keep being sampled
    /// at ever later times.
    /// </summary>
    private Vector3 m_ShakeTime = Vector3.zero;
    private Vector3 m_ShakePos = Vector3.zero;
	
    private CameraBehaviourBase m_LastBehaviour;

    [Group("Debug")]
    [SerializeField]
    private CameraBehaviourBase m_CurrentBehaviour;
    
    /// <summary>
    /// True while LateUpdate is blending from m_LastBehaviour to m_CurrentBehaviour.
    /// </summary>
    public bool InTransition
    {
        get;
        private set;
    }

    public float AspectScale
    {
        get
        {
            return m_AspectScale;
        }
    }
    
    public CameraBehaviourBase CurrentBehaviour
    {
        get
        {
            return this.m_CurrentBehaviour;
        }
    }

    public Camera MainCamera
    {
        get
        {
            return this.m_MainCamera;
        }
    }

    public Transform MainCameraTransform
    {
        get
        {
            return this.m_MainCameraTransform;
        }
    }

    public AnimationCurve Shake
    {
        get
        {
            // Throws if the current level type's index is outside m_ShakeDetails.
            return m_ShakeDetails[(int)m_LevelType].m_Shake;
        }
    }
    
    public Vector3 ShakeAmplify
    {
        get
        {
            return m_ShakeDetails[(int)m_LevelType].m_ShakeAmplify;
        }
    }

    public Vector3 TimeAmplify
    {
        get
        {
            return m_ShakeDetails[(int)m_LevelType].m_TimeAmplify;
        }
    }

    public float ShakeFade
    {
        get
        {
            return m_ShakeDetails[(int)m_LevelType].m_ShakeFade;
        }
    }
    
    public LevelType CameraLevelType
    {
        get
        {
            return m_LevelType;
        }
        set
        {
            m_LevelType = value;
        }
    }
    
    public Transform FocusTransform
    {
        get
        {
            return m_FocusTransform;
        }
        set
        {
            m_FocusTransform = value;
        }
    }


    Dictionary<string,CameraBehaviourBase> m_CameraBehaviours = null;
    private void Start()
    {
        CameraBehaviourBase[] lCameraBehaviours = GetComponentsInChildren<CameraBehaviourBase>();

        m_CameraBehaviours = new Dictionary<string, CameraBehaviourBase>();
        foreach (CameraBehaviourBase lBehaviour in lCameraBehaviours)
        {
            // The key is the text after the first underscore, so "Camera_Follow" becomes "Follow".
            // A name without an underscore throws IndexOutOfRangeException, and a repeated key
            // makes Dictionary.Add throw.
            m_CameraBehaviours.Add(lBehaviour.name.Split('_')[1],lBehaviour);
            // Assigned before Reset because the follow behaviours' Reset reads
            // m_Controller.FocusTransform.
            lBehaviour.m_Controller = this;
            lBehaviour.Reset();
        }
        
        // Passing false makes the default behaviour start at once, with full weight and no blend.
        BeginUse(m_DefaultBehaviour, false);

        m_AspectScale = 1.5f;
    }

    private void LateUpdate()
    {
        if (this.m_CurrentBehaviour != null)
        {
            // The current behaviour is always updated, and the previous one only while blending.
            // Both refresh their transforms before the pose is read.
            this.m_CurrentBehaviour.InternalUpdate();
            this.m_CurrentBehaviour.InterpolateUpdateResults();
            if (this.InTransition)
            {
                this.m_LastBehaviour.InternalUpdate();
                this.m_LastBehaviour.InterpolateUpdateResults();

                // Weight grows by frame time over the transition time. For example, 0.5 s at 60
                // fps is about 0.033 per frame, so roughly 30 frames.
                this.m_TransitionWeight += Time.deltaTime / this.m_TransitionTime;
                // EndUse and BeginUse are deferred to this point when a switch blends, so the
                // outgoing behaviour runs until the blend completes.
                if (this.m_TransitionWeight >= 1f)
                {
                    this.InTransition = false;
                    this.m_TransitionWeight = 1f;
                    this.m_LastBehaviour.EndUse();
                    this.m_CurrentBehaviour.BeginUse();
                }

                AnimationCurve lCurve = this.m_EaseTween;
                if (this.m_CurrentBehaviour.UseCustomInterpolation)
                {
                    lCurve = this.m_CurrentBehaviour.InterpolationCurve;
                }
                // Position and rotation follow the eased curve, while the field of view below
                // blends linearly on the raw weight.
                m_MainCameraTransform.localPosition = Vector3.Lerp(this.m_LastBehaviour.m_Transform.position, this.m_CurrentBehaviour.m_Transform.position, lCurve.Evaluate(this.m_TransitionWeight));
                m_MainCameraTransform.localRotation = Quaternion.Lerp(this.m_LastBehaviour.m_Transform.rotation, this.m_CurrentBehaviour.m_Transform.rotation, lCurve.Evaluate(this.m_TransitionWeight));
                this.m_MainCamera.fieldOfView = this.m_LastBehaviour.fieldOfView * (1f - this.m_TransitionWeight) + this.m_CurrentBehaviour.fieldOfView * this.m_TransitionWeight;
            }
            else
            {
                // Shake is added to the behaviour's own transform before it is copied. It is
                // therefore skipped entirely during transitions.
                this.DoShake(m_CurrentBehaviour);
                this.m_MainCameraTransform.localPosition = this.m_CurrentBehaviour.m_Transform.position;
                this.m_MainCameraTransform.localRotation = this.m_CurrentBehaviour.m_Transform.rotation;
                this.m_MainCamera.fieldOfView = this.m_CurrentBehaviour.fieldOfView;
            }
        }
    }
    
    /// <summary>
    /// An unknown name logs an error and then passes null on, which the behaviour overload ignores.
    /// </summary>
    public void BeginUse(string name, bool transition = true)
    {
        CameraBehaviourBase lCameraBehaviour = GetBehaviour(name);
        if (lCameraBehaviour == null)
        {
            Debug.LogError("Unknown Camera Behaviour: " + name);
        }

        BeginUse(lCameraBehaviour, transition);
    }

    /// <summary>
    /// The duration is written after the switch, replacing the transitionTime that BeginUse took
    /// from the behaviour. It is written even when the name was unknown or already current.
    /// </summary>
    public void BeginUse(string name,float lTransition)
    {
        CameraBehaviourBase lCameraBehaviour = GetBehaviour(name);
        if (lCameraBehaviour == null)
        {
            Debug.LogError("Unknown Camera Behaviour: " + name);
        }
        BeginUse(lCameraBehaviour,true);
        m_TransitionTime = lTransition;
    }

    public void BeginUse(CameraBehaviourBase lBehaviour, bool lTransition = true)
    {

        // Null and the current behaviour are ignored, so re-selecting the active camera does
        // nothing.
        if (!(null == lBehaviour) && !(lBehaviour == this.m_CurrentBehaviour))
        {
            // Interrupting a blend ends its outgoing behaviour. The behaviour that was fading in
            // becomes the new "last", and the blend restarts from weight 0.
            if (this.InTransition && null != this.m_LastBehaviour)
            {
                this.m_LastBehaviour.EndUse();
            }
            // Updating the new behaviour once gives its transform a valid pose before the first
            // blended frame reads it.
            lBehaviour.InternalUpdate();

            this.m_LastBehaviour = this.m_CurrentBehaviour;
            this.m_CurrentBehaviour = lBehaviour;
            this.InTransition = (lTransition && null != this.m_LastBehaviour);
            this.m_TransitionTime = m_CurrentBehaviour.transitionTime;
            this.m_TransitionWeight = 0f;
            // Weight starts at 1 when no blend is requested, when there is nothing to blend from,
            // or when the behaviour's transition time is not positive.
            if (!lTransition || null == this.m_LastBehaviour || m_CurrentBehaviour.transitionTime <= 0f)
            {
                this.m_TransitionWeight = 1f;
            }
            // Without a blend the behaviour callbacks fire immediately rather than from
            // LateUpdate.
            if (!this.InTransition)
            {
                if (null != this.m_LastBehaviour)
                {
                    this.m_LastBehaviour.EndUse();
                }
                this.m_CurrentBehaviour.BeginUse();
            }
        }
    }

    private void EndUse(CameraBehaviourBase behaviour)
    {
        behaviour.EndUse();
    }

    /// <summary>
    /// Returns null for unknown names and before Start has built the dictionary.
    /// </summary>
    public CameraBehaviourBase GetBehaviour(string name)
    {
        if(m_CameraBehaviours != null && m_CameraBehaviours.ContainsKey(name))
        {
            return m_CameraBehaviours[name];
        }
     
        return null;
    }

    /// <summary>
    /// Drops both references without calling EndUse, and LateUpdate then leaves the camera
    /// untouched.
    /// </summary>
    public void ClearCameraBehaviour()
    {
        m_CurrentBehaviour = null;
        m_LastBehaviour = null;
    }

    private bool m_UseShake = false;
    private float m_ShakeTimer = 0f;
    private float m_ShakeIntensity = 0f;

    /// <summary>
    /// A new shake replaces the running one only if its intensity is at least as high. When
    /// accepted, it fully replaces the timer.
    /// </summary>
    public void DoCamersShake(float lTime,float lIntensity)
    {
        if (!m_UseShake || (m_UseShake && lIntensity >= m_ShakeIntensity))
        {
            m_UseShake = true;
            m_ShakeIntensity = lIntensity;
            m_ShakeTimer = lTime;
        }
    }

    /// <summary>
    /// Only clears the flag; the timer and intensity stay until the next accepted request
    /// overwrites them.
    /// </summary>
    public void StopShake()
    {
        m_UseShake = false;
    }
    
    private float m_AspectScale;
    private float m_TransitionWeight = 1f;
    private float m_TransitionTime = 1f;
    private LevelType m_LevelType;
    private void DoShake(CameraBehaviourBase lCameraBehaviour)
    {
        if (m_UseShake && lCameraBehaviour.m_AllowShake)
        {
            // Counts down in real time. On the frame it passes zero the shake stops, but the
            // offset below is still applied with a timer of 0, which makes it zero.
            m_ShakeTimer -= Time.deltaTime;
            if(m_ShakeTimer < 0f)
            {
                m_ShakeTimer = 0f;
                m_UseShake = false;
            }

            m_ShakeTime += Time.deltaTime * TimeAmplify;

            m_ShakePos.x = ShakeAmplify.x * Shake.Evaluate(m_ShakeTime.x);
            m_ShakePos.y = ShakeAmplify.y * Shake.Evaluate(m_ShakeTime.y);
            m_ShakePos.z = ShakeAmplify.z * Shake.Evaluate(m_ShakeTime.z);

            // The last second fades linearly. For example, with 0.5 s left and intensity 2 the
            // offset is m_ShakePos times 1, while above one second the full intensity applies.
            if (m_ShakeTimer < 1f)
            {   
                lCameraBehaviour.m_Transform.localPosition += m_ShakePos * m_ShakeTimer * m_ShakeIntensity;
            }
            else
            {
                lCameraBehaviour.m_Transform.localPosition += m_ShakePos * m_ShakeIntensity;
            }
            
        }
    }
}
