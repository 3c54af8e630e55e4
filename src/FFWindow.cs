/*
 * Borrows a pooled window object from the FFWindowManager pool named m_WindowName each time this
 * component is enabled, and pushes it back when disabled. RefreshWindow configures the borrowed
 * object: its layer, panel depth, background tint and blur, frame size and collider, decal,
 * per-index toggled children and per-index sprite colours. In play mode, OpenWindow and
 * CloseWindow start a timed fade and slide, and LateUpdate advances it each frame using unscaled
 * time. Every frame the frame also follows this component's position. The borrowed root is held
 * only between RefreshWindow and DisableWindow, and the configuration helpers run only while it is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[ExecuteInEditMode]
public class FFWindow : MonoBehaviour
{
	/// <summary>
	/// Pool key used for popping and pushing with the manager, and also matched against pool root
	/// names to find this window's WindowSettings.
	/// </summary>
	public string m_WindowName;
	public bool	m_Fullscreen = false;

	public int m_Width;
	public int m_Height;
	/// <summary>
	/// Added to the computed width and height only when m_Fullscreen is set.
	/// </summary>
	public int m_FullScreenPaddingX;
	public int m_FullScreenPaddingY;

	public bool	m_TintBackground = false;
	public Color m_Colour = Color.white;
	public Color m_TintBackgroundColor = Color.black;
	public bool	m_BlurBackground = false;
	/// <summary>
	/// Written to the borrowed root's UIPanel depth on each refresh.
	/// </summary>
	public int m_Depth;
	/// <summary>
	/// Read only in Awake, so changing it later does not move an already created window to the
	/// other layer.
	/// </summary>
	public bool	m_UIForegroundLayer = false;

	public bool m_Animate = false;
	/// <summary>
	/// When animation is on, stops RefreshWindow from calling OpenWindow, leaving the window hidden
	/// at m_StartPosition until a caller opens it.
	/// </summary>
	public bool m_Manual = false;
	/// <summary>
	/// Animation length in seconds; LateUpdate divides by it to get progress.
	/// </summary>
	public float m_Time = 0.5f;
	/// <summary>
	/// Local position used while hidden; animations interpolate between this and the position
	/// captured by the first ResetToStart.
	/// </summary>
	public Vector3 m_StartPosition = Vector3.zero;
	
	public bool m_UpdateWidget = false;
	
	/// <summary>
	/// Entry i is applied to the child at the i-th path of the matching
	/// WindowSettings.m_GameObjects.
	/// </summary>
	public List<ToggleObject> m_ToggleObjects;
	/// <summary>
	/// Entry i colours the sprite at the i-th path of the matching WindowSettings.m_SpriteObjects.
	/// </summary>
	public List<SptireObject> m_SpriteObjects;

	[Serializable]
	public class ToggleObject
	{
		public bool m_Toggle;
	}
	
	[Serializable]
	public class SptireObject
	{
		public Color m_Color;
	}
	
	public int Width
	{
		get {return m_Width;}
		// Reapplies the size immediately; in fullscreen mode UpdateWindow overwrites the value
		// with the computed width.
		set
		{
			m_Width = value;
			UpdateWindow();
		}
	}
	
	public int Height
	{
		get {return m_Height;}
		set
		{
			m_Height = value;
			UpdateWindow();
		}
	}
	
	/// <summary>
	/// True while a countdown is still positive; after an animation finishes the time stays at or
	/// below zero.
	/// </summary>
	public bool IsAnimating
	{
		get { return m_AnimateTime > 0;}
	}

	[SerializeField]
	[HideInInspector]
	private Transform m_Transform;

	[SerializeField]
	[HideInInspector] 
	private Transform m_WindowRootTransform;
	
	[SerializeField]
	[HideInInspector]
	private Transform m_WindowTransform;
	
	/// <summary>
	/// Once true, ResetToStart stops capturing the end position, so the position captured on the
	/// first refresh remains the open target.
	/// </summary>
	private bool m_FirstRun = false;
	
	private float m_AnimateTime = 0.0f;
	private Vector3 m_AnimateEndPosition;
	/// <summary>
	/// m_AnimateState is the animation in progress (None when idle), and m_CurrentAnimateState is
	/// the last direction completed or reset to, which lets repeated Open or Close calls be
	/// ignored.
	/// </summary>
	private eAnimationState m_AnimateState = eAnimationState.None;
	private eAnimationState m_CurrentAnimateState = eAnimationState.None;
	
	private int m_TargetLayer;
	
	/// <summary>
	/// Panel name stored by CloseWindow and used once the close animation ends.
	/// </summary>
	private String m_ClosePanel = String.Empty;
	
	/// <summary>
	/// Background widget whose alpha is faded by the animation.
	/// </summary>
	private UIWidget m_Widget = null;
	
	enum eAnimationState
	{
		None,
		In,
		Out,
	};
	
	void Awake()
	{
		m_TargetLayer = LayerMask.NameToLayer(m_UIForegroundLayer ? "UIFore" : "UI");
	}

	void OnEnable() 
	{
		// Each enable borrows a fresh pooled object, and OnDisable returns it.
		RefreshWindow();
	}
	
	public void RefreshWindow()
	{
		m_Transform = transform;
		
		// Null when the pool is unknown or empty; in that case nothing is configured and
		// m_FirstRun is left unchanged.
		m_WindowRootTransform = SingletonMonoBehaviour<FFWindowManager>.EditorInstance.PopWindow(m_WindowName, m_Transform);
		if (m_WindowRootTransform != null)
		{
			m_WindowRootTransform.gameObject.ForceLayer(m_TargetLayer);
			m_WindowRootTransform.GetComponent<UIPanel>().depth = m_Depth;
			
			// Expects children named Background, Background/FadeBackground,
			// Background/BlurredBackground and Texture Frame under the pooled root.
			m_Widget = m_WindowRootTransform.Find("Background").GetComponent<UIWidget>();
			
			m_WindowRootTransform.Find("Background/FadeBackground").gameObject.SetActive(m_TintBackground);
			ColorFade("Background/FadeBackground", m_TintBackgroundColor);
			m_WindowRootTransform.Find("Background/BlurredBackground").gameObject.SetActive(m_BlurBackground);

			m_WindowTransform = m_WindowRootTransform.Find("Texture Frame");
			
			// The frame transform has to be assigned first because UpdateWindow uses it without a
			// null check.
			UpdateWindow();
			RepositionDecal();
			ToggleObjects();
			TintObjects();
			
			// Clears any animation still running from before the disable, so the open logic below
			// starts from idle.
			m_AnimateState = eAnimationState.None;
			
			if (Application.isPlaying)
			{
				if (m_Animate)
				{
					// Moves the window to the start position and marks it as closed, so OpenWindow
					// passes its already-open check and runs the full m_Time.
					ResetToStart();
					
					if (!m_Manual)
						OpenWindow();
				}
				else
				{
					// Windows without animation are shown fully opaque at once.
					m_Widget.alpha = 1;
				}
			}
			
			// Activated last because PushWindow deactivated the object when it was pooled.
			m_WindowRootTransform.gameObject.SetActive(true);
				
			m_FirstRun = true;
		}
	}
	
	private void ToggleObjects()
	{
		if (m_ToggleObjects != null && m_ToggleObjects.Count > 0)
		{
			FFWindowManager.WindowSettings poolSettings = FindWindowSettings();
			
			if (poolSettings != null)
			{
				GameObject targetObject = null;
						
				for (int i = 0; i < m_ToggleObjects.Count; i++)
				{
					// Indices beyond the configured paths, or paths that do not resolve, return
					// null and are skipped.
					targetObject = poolSettings.FindGameObject(m_WindowRootTransform, i);
					if (targetObject != null)
					{
						targetObject.SetActive(m_ToggleObjects[i].m_Toggle);
						
						if (targetObject.activeSelf)
						{
							var childButton = targetObject.GetComponentInChildren<UIButton>();
							if(childButton != null)
							{
								// The screen is captured once per button; the handler hides the
								// menu only while that screen is active.
								var lScreen = GetComponentInParent<UIScreenBase>();

								// Clearing first ensures that refreshing a reused pooled object
								// does not add a second handler.
								childButton.onClick.Clear();
								childButton.onClick.Add(new EventDelegate(() => {
									if(lScreen.IsScreenActive)
									{
										lScreen.HideMenu();
									}
								}));
							}
						}
					}
				}
			}
		}
	}

	private void TintObjects()
	{
		FFWindowManager.WindowSettings poolSettings = FindWindowSettings();
	
		if (poolSettings != null && m_SpriteObjects != null && m_SpriteObjects.Count > 0)
		{
			UISprite targetObject = null;
			
			for (int i = 0; i < m_SpriteObjects.Count; i++)
			{
				targetObject = poolSettings.FindSpriteObject(m_WindowRootTransform, i);
				if (targetObject != null)
				{
					targetObject.color = m_SpriteObjects[i].m_Color;
				}
			}
		}
	}
	
	/// <summary>
	/// Linear search by pool root name in which the first match wins; returns null when no pool
	/// root has this name.
	/// </summary>
	private FFWindowManager.WindowSettings FindWindowSettings()
	{
		for (int i = 0; i < SingletonMonoBehaviour<FFWindowManager>.Instance.m_WindowPools.Length; i++)
		{
			if (SingletonMonoBehaviour<FFWindowManager>.Instance.m_WindowPools[i].m_PoolRoot != null && 
			    SingletonMonoBehaviour<FFWindowManager>.Instance.m_WindowPools[i].m_PoolRoot.name == m_WindowName)
				return SingletonMonoBehaviour<FFWindowManager>.Instance.m_WindowPools[i];
		}
		
		return null;
	}
	
	public void ResetToStart()
	{
		// Does nothing unless animation is enabled.
		if (m_Animate)
		{
			if (!m_FirstRun)
				m_AnimateEndPosition = m_Transform.localPosition;

			m_Transform.localPosition = m_StartPosition;
			m_CurrentAnimateState = eAnimationState.Out;
		
			m_FirstRun = true;
		}
	}
	
	public void SetupCloseButton()
	{
	}
	
	/// <summary>
	/// A sprite decal is only tinted. A texture decal gets a random UV offset and a UV size that
	/// keeps one texel per unit, so it tiles instead of stretching.
	/// </summary>
	void RepositionDecal()
	{
		Transform target = m_WindowRootTransform.Find("Texture Frame/Texture Decal");
		if (target != null)
		{
			UISprite sprite = target.GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.color = m_Colour;
			}
			else
			{
				UITexture tex = target.GetComponent<UITexture>();
				Rect texRect = tex.uvRect;
				
				// Random.Range with integers excludes the upper bound, so the offset falls between
				// 0 and 1023/1024.
				texRect.x = UnityEngine.Random.Range(0, 1024) / 1024.0f;
				texRect.y = UnityEngine.Random.Range(0, 1024) / 1024.0f;

				// For example, a 512-wide window on a 1024-wide texture gives a UV width of 0.5.
				texRect.width = (m_Width / (float)tex.mainTexture.width);
				texRect.height = (m_Height / (float)tex.mainTexture.height);
				
				tex.uvRect = texRect;
				tex.color = m_Colour;
			}
		}
	}

	/// <summary>
	/// Recolours only a UISprite at the path; otherwise it does nothing.
	/// </summary>
	void ColorFade(string lName, Color lColor)
	{
		Transform target = m_WindowRootTransform.Find(lName);
		if (target != null)
		{
			UISprite sprite = target.GetComponent<UISprite>();

			if (sprite != null)
			{
				sprite.color = lColor;
			}
		}
	}

	void OnDisable()
	{
		DisableWindow();
	}

	public void DisableWindow()
	{
		if (m_WindowRootTransform != null)
		{
			// The manager deactivates the object when it is pushed, and clearing the references
			// makes repeated calls push only once.
			SingletonMonoBehaviour<FFWindowManager>.Instance.PushWindow(m_WindowName, m_WindowRootTransform);
		
			m_WindowRootTransform = null;
			m_WindowTransform = null;			
		}
	}

	/// <summary>
	/// When idle, it starts a full m_Time opening unless the window is already open. During an
	/// animation it reverses with the remaining time mirrored, so the visual state continues
	/// smoothly. For example, with m_Time 0.5 and 0.2 s left of a close (alpha 0.4), opening gets
	/// 0.3 s, which again gives alpha 0.4.
	/// </summary>
	public void OpenWindow()
	{
		if (m_AnimateState == eAnimationState.None)
		{
			if (m_CurrentAnimateState != eAnimationState.In)
			{
				m_AnimateTime = m_Time;
			}
			else
				return;
		}
		else
		{
			m_AnimateTime = m_Time - m_AnimateTime;
		}

		m_AnimateState = eAnimationState.In;

		// The sound plays only when a call is accepted.
		FFWindowManager.Instance.m_WindowAudioIn.PlayClip();
	}
	
	public void CloseWindow(String lPanel)
	{
		// Stored before the early-return checks, so an ignored call still replaces the panel name.
		m_ClosePanel = lPanel;
	
		if (m_AnimateState == eAnimationState.None)
		{
			if (m_CurrentAnimateState != eAnimationState.Out)
			{
				m_AnimateTime = m_Time;
			}
			else
				return;
		}
		else
		{
			m_AnimateTime = m_Time - m_AnimateTime;
		}

		m_AnimateState = eAnimationState.Out;
		
		FFWindowManager.Instance.m_WindowAudioOut.PlayClip();
	}

	/// <summary>
	/// Places the root at the world origin, moves the frame onto this transform, sizes the frame
	/// widget, makes the frame's BoxCollider2D match it, and optionally resizes a widget on this
	/// object.
	/// </summary>
	private void UpdateWindow()
	{
		if (m_WindowRootTransform != null)
		{
			m_WindowRootTransform.position = Vector3.zero;

			m_WindowTransform.position = m_Transform.position;
			m_WindowTransform.rotation = m_Transform.rotation;

			UIWidget widget = m_WindowTransform.GetComponent<UIWidget>();
			if (m_Fullscreen)
			{
				// The height is fixed at 800 units and the width follows the screen aspect; for
				// example, a 1920x1080 screen gives round(800/1080*1920) = 1422 plus the padding.
				m_Width = Mathf.RoundToInt((800f/NGUITools.screenSize.y)*NGUITools.screenSize.x) + m_FullScreenPaddingX;
				widget.width = m_Width;

				m_Height = 800 + m_FullScreenPaddingY;
				widget.height = m_Height;
			}
			else
			{
				widget.width = m_Width;
				widget.height = m_Height;
			}

			BoxCollider2D boxCollider = m_WindowTransform.GetComponent<BoxCollider2D>();
			Vector2 size = Vector2.zero;
			size.x = widget.width;
			size.y = widget.height;
			boxCollider.size = size;

			if (m_UpdateWidget)
			{
				widget = GetComponent<UIWidget>();
				if (widget != null)
				{
					widget.width = m_Width;
					widget.height = m_Height;
				}
			}
			
			RepositionDecal();
		}
	}
	
	void LateUpdate()
	{
		if (Application.isPlaying)
		{
			switch (m_AnimateState)
			{
				case eAnimationState.In:
					m_AnimateTime -= Time.unscaledDeltaTime;
					
					// Progress goes from 0 to 1 as the countdown falls, and it can pass 1 on the
					// final frame before the snap below.
					float alphaTime = 1.0f - (m_AnimateTime * (1.0f / m_Time));

					if (m_Widget != null)
						m_Widget.alpha = Mathf.Lerp(0.0f, 1.0f, alphaTime);
						
					m_Transform.localPosition = Vector3.Lerp(m_StartPosition, m_AnimateEndPosition, SingletonMonoBehaviour<FFWindowManager>.Instance.m_WindowMovemnt_In.Evaluate(alphaTime));
					
					// Snaps to the exact end position and records the completed direction so that
					// a repeated OpenWindow is ignored.
					if (m_AnimateTime <= 0)
					{
						m_Transform.localPosition = m_AnimateEndPosition;
						
						m_CurrentAnimateState = m_AnimateState;
						m_AnimateState = eAnimationState.None;

						if (m_Widget != null)
							m_Widget.alpha = 1.0f;
					}
					break;
               	case eAnimationState.Out:
					m_AnimateTime -= Time.unscaledDeltaTime;

					alphaTime = 1.0f - (m_AnimateTime * (1.0f / m_Time));

					if(m_Widget != null) 
						m_Widget.alpha = Mathf.Lerp(1.0f, 0.0f, alphaTime);
					
					m_Transform.localPosition = Vector3.Lerp(m_AnimateEndPosition, m_StartPosition, SingletonMonoBehaviour<FFWindowManager>.Instance.m_WindowMovemnt_In.Evaluate(alphaTime));

					if(m_AnimateTime <= 0)
					{
						m_Transform.localPosition = m_StartPosition;
						
						m_CurrentAnimateState = m_AnimateState;
						m_AnimateState = eAnimationState.None;
						
						// The stored panel is passed on only if CloseWindow was given a non-empty
						// name, and only after the slide finishes.
						if(!String.IsNullOrEmpty(m_ClosePanel)) 
							UI.Instance.DisplayPanel(m_ClosePanel, false);
						
						if(m_Widget != null) 
							m_Widget.alpha = 0.0f;
					}
					break;
			}
		}
		
		// Runs outside play mode too, so the frame keeps following this transform in the editor.
		if (m_WindowTransform != null)
		{
			m_WindowTransform.position = m_Transform.position;
		}
	}
	
	public void SetTintBackgroundColor(Color lColor)
	{
		// Tints the fade background for the current use; ResetTintBackgroundColor restores the
		// inspector colour.
		ColorFade("Background/FadeBackground", lColor);
	}
	
	public void ResetTintBackgroundColor()
	{
		ColorFade("Background/FadeBackground", m_TintBackgroundColor);
	}
}
