/*
 * Extends the character handler with footstep and action audio. Init stores the name and role. For
 * the Main role, it also finds the PlayerController's Floor child and subscribes to its action
 * callback, which OnDestroy removes. Footsteps compare each foot bone's height above the floor
 * with a threshold, and a clip plays once per touchdown.
 */
using UnityEngine;
using BrivaRo.FFBundleManager;

public class CharacterHandlerMiderel : CharacterHandler {
	public enum CharacterType { Main, Opposite, UI }

    [Header("- Footsteps -")]
    public float m_FoostepThreshold = 0;
    public AudioPoolRandomClip m_FootSound;
    public Transform m_LeftFootBoneTransform;
    public Transform m_RightFootBoneTransform;

    [Header("~ Audio ~")]
    public AudioPoolRandomClip m_AudioJump;
    public AudioPoolRandomClip m_AudioLand;
	public AudioPoolRandomClip m_AudioDoubleJump;
    public AudioPoolRandomClip m_AudioLaneSwap;
    public AudioPoolRandomClip m_AudioGlance;
    public AudioPoolRandomClip m_AudioDeath;

    private bool m_LeftFootDown = false;
    private bool m_RightFootDown = false;

    /// <summary>
    /// The type stays UI until Init sets it. Only Main gets the floor reference and action
    /// subscription.
    /// </summary>
    private CharacterType m_CharacterType = CharacterType.UI;
    public bool Opposite {
        get { return m_CharacterType == CharacterType.Opposite; }
    }

    private Transform m_Floor;

    public void Init(string lCharacterName, CharacterType lCharacterType) {
		CharacterName = lCharacterName;
        m_CharacterType = lCharacterType;
		if(m_CharacterType == CharacterType.Main) {
            m_Floor = SingletonMonoBehaviour<PlayerController>.Instance.transform.Find("Floor");
			SingletonMonoBehaviour<PlayerController>.Instance.CharacterActionCallback += CharacterActionCallback; 
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        // This runs for every type. Removing a handler that was never added leaves the delegate
        // unchanged.
        SingletonMonoBehaviour<PlayerController>.Instance.CharacterActionCallback -= CharacterActionCallback;
    }

    protected override void OnItemLoadComplete(AssetBundleLoadedArgs obj) {
        base.OnItemLoadComplete(obj);

        if (m_CharacterType != CharacterType.UI) {
        }
    }

    private void DoFootsteps() {
		if(m_CharacterType == CharacterType.Main) {
			if(m_LeftFootBoneTransform != null && m_RightFootBoneTransform != null && m_Floor != null) {
				// Triggered on the edge. With a threshold of 0.05, a foot 0.03 above the floor
				// plays one clip, and it plays no more until the foot rises to 0.05 or higher and
				// lands again.
				if(m_LeftFootBoneTransform.position.y - m_Floor.position.y < m_FoostepThreshold) {
					if(m_LeftFootDown == false) {
						m_LeftFootDown = true;
						m_FootSound.PlayClip();
					}
				}else {
					m_LeftFootDown = false;
				}
				if(m_RightFootBoneTransform.position.y - m_Floor.position.y < m_FoostepThreshold) {
					if(m_RightFootDown == false) {
						m_RightFootDown = true;
						m_FootSound.PlayClip();
					}
				}else {
					m_RightFootDown = false;
				}
			}
		}
    }

	private void CharacterActionCallback(PlayerController.eAction lAction) {
		if(m_CharacterType == CharacterType.Main) {
			switch (lAction) {
			case PlayerController.eAction.Jumnp:
				break;
			case PlayerController.eAction.Land:
				break;
			case PlayerController.eAction.Death:
				break;
			case PlayerController.eAction.Revive:
				break;
			}
		}
	}
}
