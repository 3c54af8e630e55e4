/*
 * Drives a character's face and outfit. Each LateUpdate, while the face bone is active and the
 * mesh is visible, the face bone's local scale is read: z picks an eye texture, y picks a mouth
 * texture, and a blink timer closes the eyes. A change in the chosen textures sets a flag, and the
 * face is then re-rendered into a render texture through CharacterManager. ChangeItem loads an
 * outfit prefab asynchronously from an asset bundle. On completion the prefab is instantiated,
 * attached under the mesh transform and bound to the bone list built in Awake, and the bundle is
 * then released. Twitch animations are chained with Invoke while the idle animation is playing.
 */
using UnityEngine;
using System;
using BrivaRo;
using BrivaRo.FFBundleManager;
using System.IO;

public class CharacterHandler : MonoBehaviour {
    public Texture2D m_Face;
    /// <summary>
    /// Indexed by values derived from the face bone's z scale. Index 0 is the texture shown while
    /// blinking.
    /// </summary>
    public Texture2D[] m_EyeTexture;
    public Texture2D[] m_MouthTexture;

	public string m_UVRefrenceName = string.Empty;

    /// <summary>
    /// Durations in seconds passed to Random.Range and counted down by Time.deltaTime. The blink
    /// pair sets how long the eyes stay shut, the open pair how long they stay open.
    /// </summary>
    public float m_EyesBlinkMin;
    public float m_EyesBlinkMax;
    public float m_EyesOpenMin;
    public float m_EyesOpenMax;

	public SkinnedMeshRenderer m_SkinnedMeshRenderer;

    [Header("- Bone Transforms -")]
    public Transform m_ShadowBoneTransform;
    public Transform m_FaceBoneTransform;
	public Transform m_HeadBoneTransform;
	public Transform m_MeshTransform;
	public Transform m_RootBoneTransform;

    [Header("- Materials -")]
    public Material m_FaceMaterial;
	/// <summary>
	/// RenderAvatar writes eyes to index 1, mouth to index 2 and face to index 3, so it needs at
	/// least four entries.
	/// </summary>
	public Material[] m_SegmentMaterial;

	[Header("- Animation -")]
	public AnimationManager m_AnimationManager;
	public ShuffleBag<string> m_OutfitTwitchAnimations;

	public Transform HeadBoneTransform {
		get { return m_HeadBoneTransform; }
	}

    /// <summary>
    /// A value of -1 means no pending change. A pending index is copied into m_CurrentMouthIndex
    /// only on a frame when the bone scale has stopped changing.
    /// </summary>
    int m_MouthIndex = -1;
    int m_OldMouthIndex = -1;
    int m_CurrentMouthIndex;

    int m_EyeIndex = -1;
    int m_OldEyeIndex = -1;
    int m_CurrentEyeIndex;

    private bool m_FaceChangeEnabled = true;

    bool m_Blink;
    float m_BlinkTimer;

    /// <summary>
    /// Bone scale from the previous DetectFaceChange call. It is compared each frame to tell a
    /// scale that is still moving from one that has settled.
    /// </summary>
    Vector3 m_OldFaceBoneScale = Vector3.zero;

    /// <summary>
    /// Request for a face re-render. LateUpdate consumes it, so the face renders at most once per
    /// frame however many changes set it.
    /// </summary>
    bool m_RenderAvatar;
    bool m_StoreRenderAvatar;

    RenderTexture m_RenderTexture;

    GameObject m_UVRefrence;
    GameObject m_ClothingObject;
	/// <summary>
	/// Ordered like OutfitItem.bones and assigned to every skinned mesh renderer in
	/// CreateCharacter. An entry stays null when no transform has the matching name.
	/// </summary>
	Transform[] m_BoneList;

	string m_CharacterName = string.Empty;
	public string CharacterName {
		get { return m_CharacterName; }
		set { m_CharacterName = value; }
	}

	public int CharacterIndex {
		get { 
			// The "hugolina" test must come first, because that name also starts with "miderel".
			if(m_CharacterName.ToLower().StartsWith("hugolina")) return 1;
			if(m_CharacterName.ToLower().StartsWith("miderel")) return 0;
			return 0;
		}
	}

    string m_OutfitName = string.Empty;
    /// <summary>
    /// Name of the outfit whose instance is currently built. Unload compares it with
    /// CharacterManager.CurrentOutfit to decide whether to release the mesh and material assets.
    /// </summary>
    string m_LoadedOutfitName = string.Empty;
    public string OutfitName {
        get { return m_OutfitName; }
    }

    protected Vector3 m_ShadowPos = Vector3.zero;

	public AnimationManager CharacterAnimationManager {
		get { return m_AnimationManager; }
		set { m_AnimationManager = value; }
	}

	private TwitchInfo m_CurrentTwitch;

    #region Callback - C
    public delegate void CharacterCallback(CharacterHandler lCharacter, bool lSuccess);

    private CharacterCallback m_Callback;
    #endregion

    protected bool m_Loaded = false;

    public bool Loaded {
        get { return m_Loaded; }
    }

    /// <summary>
    /// Returns 1 once loaded, 0 before any load request, and otherwise the bundle manager's
    /// progress. CreateCharacter clears m_AssetBundleName when it finishes.
    /// </summary>
    public float Progress {
        get {
            if(m_Loaded) {
                return 1;
            }
            if(m_AssetBundleName == null) {
                return 0;
            }
            return AssetBundleManager.Instance.GetLoadingProgress(m_AssetBundleName);
        }
    }

    /// <summary>
    /// Holds the loaded prefab from load completion until CreateCharacter instantiates it and sets
    /// it back to null.
    /// </summary>
    private GameObject m_AssetBundle;
    private string m_AssetBundleName;


    /// <summary>
    /// For each name in OutfitItem.bones, takes the first transform with that name under the root
    /// bone, the root itself included. Without an OutfitItem, m_BoneList stays null.
    /// </summary>
    public virtual void Awake() {
        OutfitItem lItem = gameObject.GetComponent<OutfitItem>();
		if(lItem != null) {
			Transform[] lBoneList = m_RootBoneTransform.GetComponentsInChildren<Transform>();
			m_BoneList = new Transform[lItem.bones.Length];
			for(int i = 0; i < m_BoneList.Length; i++) {
				for(int j = 0; j < lBoneList.Length; j++) {
					if(lBoneList[j].name == lItem.bones[i]) {
						m_BoneList[i] = lBoneList[j];
						break;
					}

				}
			}
		}
    }


    // Use this for initialization
    public virtual void Start () {
		// The LOW level gets a 256x256 texture; the other listed levels, and the case with no
		// detector, get 512x512. All use a 16-bit depth buffer.
		if(PerformanceDetector.Instance != null) {
			switch(PerformanceDetector.Instance.performanceLevel) {
			case PerformanceDetector.PerformanceLevel.HIGH:
				m_RenderTexture = new RenderTexture(512, 512, 16);
				break;
			case PerformanceDetector.PerformanceLevel.MEDIUM:
				m_RenderTexture = new RenderTexture(512, 512, 16);
				break;
			case PerformanceDetector.PerformanceLevel.LOW:
				m_RenderTexture = new RenderTexture(256, 256, 16);
				break;
			case PerformanceDetector.PerformanceLevel.UNKNOWN:
				m_RenderTexture = new RenderTexture(512, 512, 16);
				break;
			}
		}else {
			m_RenderTexture = new RenderTexture(512, 512, 16);
		}
		m_RenderTexture.Create();
		m_RenderTexture.name = "Avatar Render Texture";

        // Ten on every axis makes the first comparison see a change, unless the bone's scale is
        // itself near ten, so the indices come straight from the current scale.
        m_OldFaceBoneScale = Vector3.one * 10;

        // This call also counts down the zero blink timer and toggles m_Blink, but the next two
        // lines reset both values, so only the eye and mouth indices it computes take effect.
        DetectFaceChange();
        m_RenderAvatar = true;
        m_Blink = false;
        m_BlinkTimer = UnityEngine.Random.Range(m_EyesOpenMin, m_EyesOpenMax);
        m_OldMouthIndex = 0;

        // RenderAvatar does nothing while this is null.
        m_UVRefrence = CharacterManager.Instance.FindUVRefrence(m_UVRefrenceName);

		m_AnimationManager.PreLoadAnimation(null);

        UpdateManterials();
	}

    Material m_FaceMaterialInstance;

	public virtual void LateUpdate () {
        // The blink timer runs inside DetectFaceChange, so blinking pauses while the face is
        // hidden or off screen.
        if (m_FaceBoneTransform != null && m_FaceBoneTransform.gameObject.activeInHierarchy && m_SkinnedMeshRenderer != null && m_SkinnedMeshRenderer.isVisible) {
            DetectFaceChange();
        }
        if (m_RenderAvatar || m_StoreRenderAvatar) {
            RenderAvatar();
            if (m_StoreRenderAvatar) {
                m_StoreRenderAvatar = false;
                StoreRenderTexture();
            }
        }
	}

	public virtual void OnDestroy() {
        Unload();
        if (m_RenderTexture != null) {
			UnityEngine.Object.Destroy(m_RenderTexture);
        }
        if(m_FaceMaterialInstance != null) {
            UnityEngine.Object.Destroy(m_FaceMaterialInstance);
        }
        UnloadCharacter_Invoke();
	}

	/// <summary>
	/// Skipped when this outfit is CharacterManager's current outfit, so assets shared with that
	/// outfit stay loaded. It releases the mesh, the first material's main texture and that
	/// material.
	/// </summary>
	private void Unload() {
		if(m_SkinnedMeshRenderer != null && m_LoadedOutfitName != CharacterManager.Instance.CurrentOutfit) {
			if(m_SkinnedMeshRenderer.sharedMesh != null) 
				Resources.UnloadAsset(m_SkinnedMeshRenderer.sharedMesh);

			if(m_SkinnedMeshRenderer.sharedMaterials != null && m_SkinnedMeshRenderer.sharedMaterials[0] != null) {
				if(m_SkinnedMeshRenderer.sharedMaterials[0].mainTexture) {
					Resources.UnloadAsset(m_SkinnedMeshRenderer.sharedMaterials[0].mainTexture);
				}
				Resources.UnloadAsset(m_SkinnedMeshRenderer.sharedMaterials[0]);
			}
		}
	}

	/// <summary>
	/// Regaining focus requests a face redraw on the next LateUpdate.
	/// </summary>
	public virtual void OnApplicationFocus(bool lState) {
		if(lState == true) {
			m_RenderAvatar = true;
		}
	}

	public virtual void OnApplicationPause(bool lState) {
		if(lState == true) {
			m_RenderAvatar = true;
		}
	}

	/// <summary>
	/// The face bone's scale encodes the expression. For example, z = 0.3 gives RoundToInt(3) - 1 =
	/// 2, which selects eye texture 2, clamped to the array. While a scale is still moving by 0.01
	/// or more per frame, the result is held as pending. It is applied on the first steady frame,
	/// and for the eyes only when not blinking.
	/// </summary>
	public virtual void DetectFaceChange() {
		if(m_FaceBoneTransform != null) {

			m_BlinkTimer -= Time.deltaTime;
			if(m_BlinkTimer <= 0) {
				m_Blink = !m_Blink;
				if(m_Blink == true) {
					m_BlinkTimer = UnityEngine.Random.Range(m_EyesBlinkMin, m_EyesBlinkMax);

					// Closing the eyes overrides the shown texture at once, while any pending eye
					// index stays held until the blink ends.
					if(m_CurrentEyeIndex != 0) {
						m_CurrentEyeIndex = 0;
						m_RenderAvatar = true;
					}
				}else {
					m_BlinkTimer = UnityEngine.Random.Range(m_EyesOpenMin, m_EyesOpenMax);

					// With no new pending index, the eyes reopen to the texture shown before the
					// blink.
					if(m_EyeIndex < 0)
						m_EyeIndex = m_OldEyeIndex;
				}
			}

			if(Mathf.Abs(m_OldFaceBoneScale.z - m_FaceBoneTransform.localScale.z) >= 0.01f) {
				m_EyeIndex = Mathf.Clamp(Mathf.RoundToInt(Mathf.Abs(m_FaceBoneTransform.localScale.z * 10)) - 1, 0, m_EyeTexture.Length - 1);
			}else {
				if(m_Blink == false && m_EyeIndex >= 0) {
					m_EyeIndex = Mathf.Clamp(m_EyeIndex, 0, m_EyeTexture.Length - 1);
					if(m_CurrentEyeIndex != m_EyeIndex) {
						m_RenderAvatar = true;
					}
					// Remembered so that the end of a later blink can restore it.
					m_CurrentEyeIndex = m_OldEyeIndex = m_EyeIndex;
					m_EyeIndex = -1;
				}
			}
			if(Mathf.Abs(m_OldFaceBoneScale.y - m_FaceBoneTransform.localScale.y) >= 0.01f) {
				m_MouthIndex = Mathf.Clamp(Mathf.RoundToInt(Mathf.Abs(m_FaceBoneTransform.localScale.y * 10)) - 1, 0, m_MouthTexture.Length - 1);
			}else {
				if(m_MouthIndex >= 0) {
					m_MouthIndex = Mathf.Clamp(m_MouthIndex, 0, m_MouthTexture.Length - 1);

					if(m_CurrentMouthIndex != m_MouthIndex) {
						m_RenderAvatar = true;
					}

					m_CurrentMouthIndex = m_OldMouthIndex = m_MouthIndex;
					m_MouthIndex = -1;

				}
			}
			m_OldFaceBoneScale = m_FaceBoneTransform.localScale;
		}
	}

	/// <summary>
	/// The flag is cleared first, so a change flagged during this render is picked up next frame.
	/// The UV reference object is active only for the FaceRender call.
	/// </summary>
	public void RenderAvatar() {
		m_RenderAvatar = false;
		m_RenderTexture.DiscardContents();
		if(m_UVRefrence != null && m_EyeTexture.Length > 0 && m_MouthTexture.Length > 0) {
		    m_SegmentMaterial[3].mainTexture = m_Face;
            m_SegmentMaterial[1].mainTexture = m_EyeTexture[m_CurrentEyeIndex];
            m_SegmentMaterial[2].mainTexture = m_MouthTexture[m_CurrentMouthIndex];

            m_UVRefrence.SetActive(true);
            CharacterManager.Instance.FaceRender(m_RenderTexture);
            m_UVRefrence.SetActive(false);		
        }
	}

	/// <summary>
	/// The pending eye index 1 and mouth index 0 are applied on the next steady DetectFaceChange,
	/// and the next blink starts after one second.
	/// </summary>
	public void ResetFace() {
		m_BlinkTimer = 1;
		m_Blink = false;
		m_OldEyeIndex = m_EyeIndex = 1;
		m_OldMouthIndex = m_MouthIndex = 0;
		m_RenderAvatar = true;
	}

    void StoreRenderTexture() {
    }

	private void ChangeFace(Vector3 lScale) {
		m_EyeIndex = Mathf.Clamp(Mathf.RoundToInt(lScale.z * 10) - 1, 0, m_EyeTexture.Length - 1);
		m_MouthIndex = Mathf.Clamp(Mathf.RoundToInt(lScale.y * 10) - 1, 0, m_MouthTexture.Length - 1);
		m_OldFaceBoneScale = lScale;
	}

	public void CharacterAdditiveColour(Color lColor) {
		if(m_SkinnedMeshRenderer != null) {
			for(int i = 0; i < m_SkinnedMeshRenderer.materials.Length; i++) {
				m_SkinnedMeshRenderer.materials[i].SetColor("_FFAddativeColor", lColor);
			}
		}
	}

    public void CharacterTint(Color lColor) {
        if (m_SkinnedMeshRenderer != null) {
            for (int i = 0; i < m_SkinnedMeshRenderer.materials.Length; i++) {
                m_SkinnedMeshRenderer.materials[i].color = lColor;
            }
        }
    }

	/// <summary>
	/// A null callback keeps any earlier stored one. Nothing loads when the same outfit is already
	/// built, and the stored callback then waits for a later load to complete.
	/// </summary>
	public void ChangeItem(string lName, CharacterCallback lCallback = null) {
		if(lCallback != null) {
			m_Callback = lCallback;
		}
		if(string.IsNullOrEmpty(lName))
		{
			if (m_Callback != null) {
			    m_Callback.Invoke(null, false);
			}
			return;
		}
		if(m_ClothingObject == null || m_OutfitName != lName) {
			
			m_OutfitName = lName;

            m_Loaded = false;
            m_AssetBundleName = m_OutfitName;
            AssetBundleManager.Instance.LoadAssetAsync(m_OutfitName, "outfit", typeof(GameObject), 1, OnItemLoadComplete);
		}
	}

    /// <summary>
    /// The callback fires in every case. It reports failure both when the bundle is missing, after
    /// logging and unloading it by name, and when the operation is not an asset load.
    /// </summary>
    protected virtual void OnItemLoadComplete(AssetBundleLoadedArgs obj) {
        bool lSucceed = false;
        AssetBundleLoadAssetOperation lOperation = obj.operation as AssetBundleLoadAssetOperation;

        if (lOperation != null) {
            if (obj.loadedBundle == null) {
                string lError = AssetBundleManager.Instance.GetDownloadError(obj.bundleName);
                Debug.LogError("OnItemLoadComplete = " + lError);
                if (!string.IsNullOrEmpty(m_OutfitName)) {
                    AssetBundleManager.Instance.UnloadAssetBundle(m_OutfitName);
                }
            } else {
                lSucceed = true;

                m_AssetBundle = lOperation.GetAsset<GameObject>();
                CreateCharacter(true);
            }
        }

        DoCallback(lSucceed);
    }

	private void DoCallback(bool lSuccess) {
		if(m_Callback != null) {
			// Clearing after invoking makes each stored callback fire once.
			m_Callback(this, lSuccess);
			m_Callback = null;
		}
	}

	/// <summary>
	/// Does nothing unless a prefab is pending. An existing outfit instance has its assets released
	/// and is destroyed before the new one replaces it.
	/// </summary>
	public void CreateCharacter(bool lShow) {
		if(m_AssetBundle != null) {
			if(m_ClothingObject != null) {
				Unload();
				Destroy(m_ClothingObject);
				m_ClothingObject = null;
            }

            m_ClothingObject = GameObject.Instantiate(m_AssetBundle);

			if(m_MeshTransform != null && m_ClothingObject != null) {
				Generic.ObjectAttach(m_ClothingObject.transform, m_MeshTransform);

				Generic.ForceLayer(m_ClothingObject, m_MeshTransform.gameObject.layer);

				m_SkinnedMeshRenderer = m_ClothingObject.GetComponentInChildren<SkinnedMeshRenderer>();

				if(m_SkinnedMeshRenderer != null) {
					// Every skinned mesh renderer under this object is rebound, not just those in
					// the new outfit.
					SkinnedMeshRenderer[] lList = GetComponentsInChildren<SkinnedMeshRenderer>();
					for(int i = 0; i < lList.Length; i++) {
						lList[i].rootBone = m_RootBoneTransform;
						lList[i].bones = m_BoneList;
					}
					UpdateManterials();
				}	
			}
            m_Loaded = true;
            m_AssetBundle = null;
            m_AssetBundleName = null;
            m_LoadedOutfitName = m_OutfitName;
            Show(lShow);

            // Releases the outfit's bundle once the instance has been made from it.
            this.InvokeFrameFF("UnloadCharacter_Invoke", 1);
        }
	}

    public void UnloadCharacter_Invoke() {
        if (!string.IsNullOrEmpty(m_OutfitName)) {
            AssetBundleManager.Instance.UnloadAssetBundle(m_OutfitName);
            // Clearing the name means a later ChangeItem with the same name starts a fresh load,
            // because the name comparison no longer matches.
            m_OutfitName = string.Empty;
        }
    }

	public Transform GetBone(string lBonePath) {
		// The path is resolved relative to this object's transform.
		return transform.Find(lBonePath);
	}

	private void UpdateManterials() {
		if(m_SkinnedMeshRenderer != null) {
		}
	}

	public void Show(bool lShow) {
		m_MeshTransform.gameObject.SetActive(lShow);
	}

	public void Begin_Twitch(TwitchInfo lTwitchInfo) {
		m_CurrentTwitch = lTwitchInfo;
		// The shuffle bag draws twitch animation names from the twitch list, and the first twitch
		// waits a random delay.
		m_OutfitTwitchAnimations = new ShuffleBag<string>(m_CurrentTwitch.m_TwitchList);
		Invoke("TwitchInvoke", m_CurrentTwitch.RandomTIme());
	}

	public void End_Twitch() {
		CancelInvoke("TwitchInvoke");
		m_OutfitTwitchAnimations = null;
		m_CurrentTwitch = null;
	}

	/// <summary>
	/// Twitches play only while the idle animation runs. The next check waits for the twitch's
	/// length plus a random delay, or just the delay when idle is not playing. The chain continues
	/// until End_Twitch cancels it.
	/// </summary>
	void TwitchInvoke() {
		if(m_CurrentTwitch != null) {
			if(m_AnimationManager.IsPlaying(m_CurrentTwitch.m_IdleAnimation)) {
				string lAnimName = m_OutfitTwitchAnimations.Next();
				m_AnimationManager.PlayAnimation(lAnimName, false);
				m_AnimationManager.PlayAnimationQueued(m_CurrentTwitch.m_IdleAnimation);
				Invoke("TwitchInvoke", m_AnimationManager.AnimationTime(lAnimName) + m_CurrentTwitch.RandomTIme());
			}else {
				Invoke("TwitchInvoke", m_CurrentTwitch.RandomTIme());
			}
		}
	}
}
