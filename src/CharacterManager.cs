/*
 * Owns the player character's lifecycle: it reads the selected index from user settings, builds
 * the character base and its animation manager under the player's anchor, applies outfits and
 * projectiles through ProjectileManager, and steps between characters. Start loads the stored
 * index and subscribes to cloud events. BootCharacter or ResetCharacter then build the model, and
 * a cloud download tears it down and boots it again. Every outfit change goes through
 * ChangeOutfit, which skips a name equal to m_CurrentOutfit, so removal empties that name first.
 * The display-window methods move a given transform into a framed pose and later restore it, and
 * FaceRender draws the avatar camera into a texture on demand.
 */
using AdvancedInspector;
using EvneDor.Store.Core;
using UnityEngine;

public class CharacterManager : SingletonMonoBehaviour<CharacterManager>
{
    #region nested classes

    /// <summary>
    /// Serialized framing preset: a focal point, a scale that is added to the window position's z,
    /// and a yaw offset in degrees, fed to DisplayCharacterWindow or DisplayWindowPosition.
    /// </summary>
    [System.Serializable]
    public class WindowDisplayData
    {
        [SerializeField]
        private Vector2 m_FocalPoint;
        public Vector2 FocalPoint { get { return m_FocalPoint; } }

        [SerializeField]
        private float m_Scale;
        public float Scale { get { return m_Scale; } }

        [SerializeField]
        private float m_Rotation;
        public float Rotation { get { return m_Rotation; } }
    }

    /// <summary>
    /// Inspector-set data for one selectable character: the prefabs to instantiate, the pose used
    /// when framing it in a window, its localisation key, and the default outfit and projectile
    /// applied when it is selected.
    /// </summary>
    [System.Serializable]
    public class CharacterData
    {
        public GameObject m_CharacterBase;
        public GameObject m_AnimationManager;

        public int m_MaxTokens = 0;

        public Transform m_CharacterWindowPosition;

        [SerializeField][HideInInspector]
        private string m_LocalisedName = null;
        /// <summary>
        /// Editor-facing view of m_LocalisedName as an enum; the getter throws unless the stored
        /// string names a LocalisationEnum member, for example while it is still null.
        /// </summary>
        [Inspect]
        private LocalisationEnum LocalisedName_
        {
            get{ return  (LocalisationEnum)System.Enum.Parse(typeof(LocalisationEnum),m_LocalisedName); }
            set { m_LocalisedName = value.ToString(); }
        }

        /// <summary>
        /// With spaces removed and "Unlocked" appended, this forms the unlock setting key, so "Big
        /// Cat" gives "BigCatUnlocked".
        /// </summary>
        public string m_Name = string.Empty;
        /// <summary>
        /// Translates the raw stored key in m_LocalisedName, not m_Name.
        /// </summary>
        public string DisplayName { get { return ZenveVio.LocalisationManager.Instance.GetLocalisation(m_LocalisedName); } }

        [SerializeField]
        private string m_DefaultOutfit = null;
        public string GetDefaultOutfit { get { return m_DefaultOutfit; } }

        [SerializeField]
        private Sprite m_CharacterIcon = null;
        public Sprite GetCharacterIcon { get { return m_CharacterIcon; } }

        [SerializeField]
        private string m_ProjectileUsed = null;
        public string GetProjectileUsed { get { return m_ProjectileUsed; } }
    }

    public enum eAvatarSegments
    {
        FullVU,
        Eyes,
        Mouth,
        FaceSkin,
    };

    #endregion

    #region members

    /// <summary>
    /// Stays -1 until Start loads the stored index, so GetCurrentCharacter throws if it is read
    /// before then.
    /// </summary>
    private int m_CharacterIndex = -1;
    [Header("- Character Controls -")]
    [SerializeField]
    private CharacterData[] m_CharacterList = null;

    /// <summary>
    /// Slash-separated path under the instantiated character base, looked up with Transform.Find;
    /// the bone it names becomes the cutscene look-at target and is handed to PlayerController.
    /// </summary>
    [SerializeField]
    private string m_SquashTransformName = "SquashStretch/Bones/Nose0";

    [Header("- Render Controls -")]
    public Camera m_AvatarCamera = null;

    [Header("- Editor Controls -")]
    public Vector2 m_DEBUG_FocalPostion;
    public float m_DEBUG_Size;
    public float m_DEBUG_Rotation;

    /// <summary>
    /// Set by CreateCharacter and not cleared on removal; SavedOutfitName and the window methods
    /// read it, so a character must have been created first.
    /// </summary>
    private CharacterData m_CurrentCharacter = null;
    private GameObject m_ClothingObject = null;

    /// <summary>
    /// Last outfit name passed to ChangeOutfit; ClearCharacterItems empties it so that the next
    /// non-empty name always reaches the handler.
    /// </summary>
    private string m_CurrentOutfit;

    /// <summary>
    /// Pose of the window target, captured by SetupDisplayWindow and put back by StopDisplayWindow.
    /// </summary>
    private Vector3 m_OldCharacterPos;
    private Quaternion m_OldCharacterRot;

    /// <summary>
    /// Base pose copied from the current character's m_CharacterWindowPosition;
    /// DisplayWindowPosition offsets from this pose rather than from the target's own pose.
    /// </summary>
    private Vector3 m_CurrentCharacterPos;
    private Vector3 m_CurrentCharacterRot;

    private bool m_CharacterWindowActive = false;
    private Transform m_CharacterWindowTransform = null;

    private CharacterHandlerMiderel m_CharacterHandler = null;

    /// <summary>
    /// True while an outfit change started by cycling waits for OnCharacterChangeComplete; Next and
    /// PreviousCharacter refuse to run in the meantime.
    /// </summary>
    private bool m_CharacterChangePending = false;

    #endregion

    #region accessors

    public int GetCharacterIndex
    {
        get { return m_CharacterIndex; }
    }

    public CharacterData GetCurrentCharacter
    {
        get { return m_CharacterList[m_CharacterIndex]; }
    }

    #endregion

    #region resetters

    /// <summary>
    /// Selects the first character with no unlock check and applies its default outfit and
    /// projectile; the model is not rebuilt, and because no callback is passed the pending flag is
    /// left alone.
    /// </summary>
    public void ResetCharacterIndex()
    {
        m_CharacterIndex = 0;
        ChangeOutfit(m_CharacterList[m_CharacterIndex].GetDefaultOutfit, null);
        SingletonMonoBehaviour<ProjectileManager>.Instance.SetProjectile(m_CharacterList[m_CharacterIndex].GetProjectileUsed);
    }

    #endregion

    #region character cycling

    /// <summary>
    /// Steps forward to the next unlocked character with no wrap-around: in a 4-entry list at index
    /// 2 it checks only 3, and it returns false if 3 is locked or if 2 was already the last.
    /// </summary>
    public bool NextCharacter()
    {
        if (m_CharacterChangePending)
        {
            return false;
        }

        for (int i = m_CharacterIndex + 1; i < m_CharacterList.Length; ++i)
        {
            bool isUnlocked = false;
            User.Instance.GetSetting(m_CharacterList[i].m_Name.Replace(" ", string.Empty) + "Unlocked", out isUnlocked);

            if (isUnlocked)
            {
                // Computed before ChangeOutfit updates m_CurrentOutfit, because after that call
                // the two names would always match.
                m_CharacterChangePending = m_CurrentOutfit != m_CharacterList[i].GetDefaultOutfit;
                m_CharacterIndex = i;
                ChangeOutfit(m_CharacterList[m_CharacterIndex].GetDefaultOutfit, OnCharacterChangeComplete);
                SingletonMonoBehaviour<ProjectileManager>.Instance.SetProjectile(m_CharacterList[m_CharacterIndex].GetProjectileUsed);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans backward for an unlocked character but accepts index 0 even when it is locked, so any
    /// start above 0 succeeds; at index 0 the loop never runs and the call returns false.
    /// </summary>
    public bool PreviousCharacter()
    {
        if (m_CharacterChangePending)
        {
            return false;
        }

        for (int i = m_CharacterIndex - 1; i >= 0; --i)
        {
            bool isUnlocked = false;
            User.Instance.GetSetting(m_CharacterList[i].m_Name.Replace(" ", string.Empty) + "Unlocked", out isUnlocked);

            if ( isUnlocked || i == 0 )
            {
                m_CharacterChangePending = m_CurrentOutfit != m_CharacterList[i].GetDefaultOutfit;
                m_CharacterIndex = i;
                ChangeOutfit(m_CharacterList[m_CharacterIndex].GetDefaultOutfit, OnCharacterChangeComplete);
                SingletonMonoBehaviour<ProjectileManager>.Instance.SetProjectile(m_CharacterList[m_CharacterIndex].GetProjectileUsed);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Completion callback that the cycling methods pass to ChangeOutfit; it clears the pending
    /// flag whatever the success value.
    /// </summary>
    void OnCharacterChangeComplete( CharacterHandler lHander, bool lSuccess )
    {
        m_CharacterChangePending = false;
    }

    #endregion

    #region accessors

    public string CurrentOutfit
    {
        get { return m_CurrentOutfit; }
    }

    public bool IsCameraWindowActive
    {
        get { return m_CharacterWindowActive; }
    }

    public CharacterHandlerMiderel CurrentCharacterHandler
    {
        get { return m_CharacterHandler; }
    }

    #endregion

    /// <summary>
    /// Reads "Outfit_Outfit"; when nothing is stored, it falls back to the current character's
    /// default and writes that value to the cloud, so reading it can write and needs
    /// m_CurrentCharacter to be set.
    /// </summary>
    string SavedOutfitName
    {
        get
        {
            string savedOutfitName = string.Empty;
            string settingName = "Outfit_Outfit";
            if (!User.Instance.GetSetting(settingName, out savedOutfitName))
            {
                savedOutfitName = m_CurrentCharacter.GetDefaultOutfit;
                User.Instance.SetSettingCloud(settingName, savedOutfitName);
            }
            return savedOutfitName;
        }
    }
    /// <summary>
    /// Compares the in-memory index with the stored one; reading the stored index writes 0 to the
    /// cloud when none exists.
    /// </summary>
    public bool CharacterChanged
    {
        get
        {
            if (m_CharacterIndex != LoadSelectedCharacterIndex())
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Compares the live outfit with the saved one, with the same write-back as SavedOutfitName
    /// when the setting is missing.
    /// </summary>
    public bool IsDirty
    {
        get
        {
            if(CurrentOutfit != SavedOutfitName)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Keeps the avatar camera off so that it renders only inside FaceRender, and loads the index
    /// without building a character.
    /// </summary>
    public void Start()
    {
        m_AvatarCamera.enabled = false;

        m_ClothingObject = null;
        ClearCharacterItems();

        // Set up the iniai character data
        m_CharacterIndex = LoadSelectedCharacterIndex();

        User.Instance.OnCloudDataDownloaded += OnCloudDataDownloaded;
        User.Instance.OnResetCloudData += OnResetCloudData;
    }

    /// <summary>
    /// Rebuilds the stored character without an outfit, then applies that character's default
    /// outfit and stores it in the cloud.
    /// </summary>
    public void BootCharacter()
    {
        m_CharacterIndex = LoadSelectedCharacterIndex();
        CreateCharacter(m_CharacterIndex, false, null);

        // Get the latest one from the cloud
        string SavedOutfitName = this.SavedOutfitName;
        // Replaces the value just read, so the character's default outfit is the one stored and
        // applied.
        SavedOutfitName = m_CurrentCharacter.GetDefaultOutfit;
        User.Instance.SetSettingCloud("Outfit_Outfit", SavedOutfitName);

        ChangeOutfit(SavedOutfitName, null);
    }

    private void ClearCharacterItems()
    {
        m_CurrentOutfit = string.Empty;
    }
    public void RemoveCharacter()
    {
        if( m_CurrentCharacter != null )
        {
            RemoveCharacter(m_CurrentCharacter);
        }
    }

    /// <summary>
    /// If the stored index differs from the live one, the model is torn down and rebuilt with the
    /// saved outfit; otherwise only the saved outfit is reapplied, and lCallback is not called if
    /// that outfit is already worn.
    /// </summary>
    public void ResetCharacter(CharacterHandler.CharacterCallback lCallback)
    {
        int characterIndex = LoadSelectedCharacterIndex();

        if (m_CharacterIndex != characterIndex)
        {
            RemoveCharacter();
            CreateCharacter(characterIndex, true, lCallback);
        }
        else
        {
            LoadOutfit(lCallback);
        }
    }

    /// <summary>
    /// Reads "Outfit_Character"; when it is absent, stores 0 in the cloud and returns 0, with no
    /// check against the list length.
    /// </summary>
    private int LoadSelectedCharacterIndex()
    {
        int characterIndex = 0;
        if (!User.Instance.GetSetting("Outfit_Character", out characterIndex))
        {
            characterIndex = 0;
            User.Instance.SetSettingCloud("Outfit_Character", characterIndex);
        }
        return characterIndex;
    }

    /// <summary>
    /// Removes the model through PlayerController and empties m_CurrentOutfit, so the first outfit
    /// applied to a new model is not skipped as unchanged.
    /// </summary>
    private void RemoveCharacter(CharacterData lCharacterData)
    {
        PlayerController.Instance.RemoveCharacter();

        ClearCharacterItems();
    }

    /// <summary>
    /// Builds the character without removing an earlier one, which callers do beforehand; lUser
    /// decides whether the saved outfit is applied here.
    /// </summary>
    private void CreateCharacter(int lCharacterIndex, bool lUser, CharacterHandler.CharacterCallback lCallback)
    {
        m_CharacterIndex = lCharacterIndex;
        m_CurrentCharacter = m_CharacterList[lCharacterIndex];
        GameObject tempObject = null;

        // Instaintate the new player
        tempObject = (GameObject)Instantiate(m_CurrentCharacter.m_CharacterBase);
        Transform playerTransform = tempObject.transform;

        Generic.ObjectAttach(playerTransform, PlayerController.Instance.CharacterAnchor);
        // Transform.Find returns null for a path that does not exist, and that null is what the
        // camera behaviours and PlayerController then receive.
        Transform squashTransform = playerTransform.Find(m_SquashTransformName);

        // Update the lookats that are referencing the part to look at
        CameraBehaviourFollowCutscene followCutscene = SingletonMonoBehaviour<CameraController>.Instance.GetBehaviour("FollowCutscene") as CameraBehaviourFollowCutscene;
        // Each of the three cutscene behaviours is retargeted only when it is registered under its
        // name with the expected type.
        if (followCutscene != null)
        {
            followCutscene.m_CameraLookAtTransform = squashTransform;
        }

        CameraBehaviourFollowIntro followIntro = SingletonMonoBehaviour<CameraController>.Instance.GetBehaviour("FollowIntro") as CameraBehaviourFollowIntro;
        if (followIntro != null)
        {
            followIntro.m_CameraLookAtTransform = squashTransform;
        }

        CameraBehaviourFollowOutro followOutro = SingletonMonoBehaviour<CameraController>.Instance.GetBehaviour("FollowOutro") as CameraBehaviourFollowOutro;
        if (followOutro != null)
        {
            followOutro.m_CameraLookAtTransform = squashTransform;
        }

        // Fix the layer for the character
        Generic.ForceLayer(tempObject, playerTransform.parent.gameObject.layer); // fix the layers

        m_CharacterHandler = tempObject.GetComponent<CharacterHandlerMiderel>();
        m_CharacterHandler.Init(string.Empty, CharacterHandlerMiderel.CharacterType.Main);

        // The animation manager is a separate instance under the same anchor, not a child of the
        // character base as it is in InitUICharacter.
        tempObject = (GameObject)Instantiate(m_CurrentCharacter.m_AnimationManager);

        Transform animationTransform = tempObject.transform;
        Generic.ObjectAttach(animationTransform, PlayerController.Instance.CharacterAnchor);

        m_CharacterHandler.CharacterAnimationManager = tempObject.GetComponent<AnimationManager>();

        m_CharacterHandler.CharacterAnimationManager.PreLoadAnimation(playerTransform.GetComponent<Animation>());

        PlayerController.Instance.UpdateCharacter(m_CharacterHandler, playerTransform, squashTransform);

        // BootCharacter passes false and applies its own outfit; ResetCharacter passes true.
        if (lUser == true)
        {
            LoadOutfit(lCallback);
        }
    }
    private void LoadOutfit( CharacterHandler.CharacterCallback lCallback )
    {
        ChangeOutfit(SavedOutfitName, lCallback);
    }

    /// <summary>
    /// No-op when the name is unchanged, so the callback is then never invoked; Next/PreviousCharacter
    /// then leave the pending flag clear.
    /// </summary>
    public void ChangeOutfit(string lName, CharacterHandler.CharacterCallback lCallback)
    {
        if( m_CurrentOutfit != lName )
        {
            // Recorded before ChangeItem runs, so CurrentOutfit and IsDirty already report the new
            // name while the change is under way.
            m_CurrentOutfit = lName;
            m_CharacterHandler.ChangeItem(lName, lCallback);
        }
    }

    /// <summary>
    /// True if any reward is an ObjectTagRewardPackage tagged "Gift"; an item with no rewards, or
    /// only other reward types, gives false.
    /// </summary>
    public bool CheckGift( StoreItem lItem )
    {
        if (lItem.Rewards == null || lItem.Rewards.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < lItem.Rewards.Length; ++i)
        {
            ObjectTagRewardPackage pac = lItem.Rewards[i] as ObjectTagRewardPackage;
            if( pac != null )
            {
                if (pac.decryptedTag == "Gift")
                {
                    return true;
                }
            }

        }

        return false;
    }

    /// <summary>
    /// Returns true for a "Hidden" tag only while the item is unbought, and false once it has been
    /// purchased; reaching that check needs lItem to be a ClientStoreItem for the cast.
    /// </summary>
    public static bool CheckHidden(StoreItem lItem)
    {
        if (lItem.Rewards == null || lItem.Rewards.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < lItem.Rewards.Length; ++i)
        {
            if (lItem.Rewards[i] is ObjectTagRewardPackage)
            {
                if (((ObjectTagRewardPackage)lItem.Rewards[i]).decryptedTag == "Hidden")
                {
                    if (User.Instance.CheckPurchase(((ClientStoreItem)lItem).ItemId))
                    {
                        return false;
                    }

                    return true;
                }
            }
        }

        return false;
    }
    #region display window

    public void DisplayCharacterWindow(WindowDisplayData lDisplayData)
    {
        DisplayCharacterWindow(lDisplayData.FocalPoint, lDisplayData.Scale, lDisplayData.Rotation);
    }
    /// <summary>
    /// Captures the current character's window pose as the framing base, then frames the player's
    /// model transform against it.
    /// </summary>
    public void DisplayCharacterWindow(Vector2 lFocalPostion, float lSize, float lRotation)
    {
        m_CurrentCharacterPos = m_CurrentCharacter.m_CharacterWindowPosition.position;
        m_CurrentCharacterRot = m_CurrentCharacter.m_CharacterWindowPosition.rotation.eulerAngles;

        SetupDisplayWindow(lFocalPostion, lSize, lRotation, PlayerController.Instance.ModelTransform);
    }

    /// <summary>
    /// Stores the target's pose before moving it; calling this again without StopDisplayWindow
    /// records the already-moved pose as the original.
    /// </summary>
    public void SetupDisplayWindow(Vector2 lFocalPostion, float lSize, float lRotation, Transform lCharacterWindowTransform)
    {
        m_CharacterWindowTransform = lCharacterWindowTransform;

        // store old postions
        m_OldCharacterPos = m_CharacterWindowTransform.position;
        m_OldCharacterRot = m_CharacterWindowTransform.rotation;

        DisplayWindowPosition(lFocalPostion, lSize, lRotation);
        m_CharacterWindowActive = true;
    }

    public void SetupDisplayWindow(Vector2 lFocalPostion, Transform lCharacterWindowTransform)
    {
        m_CharacterWindowTransform = lCharacterWindowTransform;

        // store old postions
        m_OldCharacterPos = m_CharacterWindowTransform.position;
        m_OldCharacterRot = m_CharacterWindowTransform.rotation;

        DisplayWindowPosition(lFocalPostion);
        m_CharacterWindowActive = true;
    }


    /// <summary>
    /// With no open window, this only clears the active flag.
    /// </summary>
    public void StopDisplayWindow()
    {
        if (m_CharacterWindowTransform != null)
        {
            // move character back to stored original postion
            m_CharacterWindowTransform.position = m_OldCharacterPos;
            m_CharacterWindowTransform.rotation = m_OldCharacterRot;
            m_CharacterWindowTransform = null;

        }
        m_CharacterWindowActive = false;
    }

    public void DisplayWindowPosition(WindowDisplayData lDisplayData )
    {
        DisplayWindowPosition(lDisplayData.FocalPoint, lDisplayData.Scale, lDisplayData.Rotation);
    }
    public void DisplayWindowPosition(Vector2 lFocalPostion)
    {
        if (m_CharacterWindowTransform != null)
        {
        }
    }

    /// <summary>
    /// Moves the target to the base position pushed lSize along z and adds lRotation degrees of
    /// yaw: a base of (0, 1, 5) with rotation (0, 180, 0), size 2 and rotation 30 gives position
    /// (0, 1, 7) and rotation (0, 210, 0). Does nothing until a target has been set.
    /// </summary>
    public void DisplayWindowPosition(Vector2 lFocalPostion, float lSize, float lRotation)
    {
        if (m_CharacterWindowTransform != null)
        {
            DisplayWindowPosition(lFocalPostion);

            m_CharacterWindowTransform.position = new Vector3(m_CurrentCharacterPos.x, m_CurrentCharacterPos.y, m_CurrentCharacterPos.z + lSize);
            m_CharacterWindowTransform.rotation = Quaternion.Euler(m_CurrentCharacterRot.x, m_CurrentCharacterRot.y + lRotation, m_CurrentCharacterRot.z);
        }
    }
    #endregion

    /// <summary>
    /// Builds a separate UI character from the eOutfit.Default entry, parents the animation manager
    /// under the model, dresses it in lOutfit and returns its handler, leaving m_CharacterHandler
    /// and PlayerController untouched.
    /// </summary>
    public CharacterHandlerMiderel InitUICharacter(string lOutfit, CharacterHandler.CharacterCallback lCallback = null)
    {
        CharacterManager.CharacterData data = m_CharacterList[(int)eOutfit.Default];

        // Instaintate the new player
        GameObject playerModel = (GameObject)Instantiate(data.m_CharacterBase);
        // The format indices put the outfit first, so outfit "Hat" gives "UICharacter - Hat (
        // Default )".
        playerModel.name = string.Format("UICharacter - {1} ( {0} )", eOutfit.Default.ToString(), lOutfit);
        Transform playerTransform = playerModel.transform;

        // Get current character controller
        CharacterHandlerMiderel handler = playerModel.GetComponent<CharacterHandlerMiderel>();
        handler.Init(string.Empty, CharacterHandlerMiderel.CharacterType.UI);

        // Instaintate the animation player
        GameObject animModel = (GameObject)Instantiate(data.m_AnimationManager);
        GameObject animatorModel = animModel;

        Generic.ObjectAttach(animatorModel.transform, playerTransform);

        // Current animation script for default character controller
        handler.CharacterAnimationManager = animModel.GetComponent<AnimationManager>();

        // Make sure all animations are loaded for the current character
        handler.CharacterAnimationManager.PreLoadAnimation(playerTransform.GetComponentInChildren<Animation>());

        handler.ChangeItem(lOutfit, lCallback);

        return handler;
    }


    /// <summary>
    /// Searches this manager's own hierarchy by name; a null or empty name, or a name that is not
    /// found, returns null.
    /// </summary>
    public GameObject FindUVRefrence(string lUVRefrenceName)
    {
        if (string.IsNullOrEmpty(lUVRefrenceName) == false)
        {
            Transform reference = Transform_FindInChildren.FindInChildren(transform, lUVRefrenceName);
            if (reference != null)
            {
                return reference.gameObject;
            }
        }
        return null;
    }


    /// <summary>
    /// Renders one frame on demand, then disables the camera and clears the target so that it
    /// neither renders every frame nor keeps the texture.
    /// </summary>
    public void FaceRender(RenderTexture lRenderTexture)
    {
        m_AvatarCamera.targetTexture = lRenderTexture;
        m_AvatarCamera.enabled = true;
        m_AvatarCamera.Render();
        m_AvatarCamera.enabled = false;
        m_AvatarCamera.targetTexture = null;
    }

    /// <summary>
    /// Has no effect before a character has been created.
    /// </summary>
    public void TintCharacter( Color lColor )
    {
        if( m_CharacterHandler != null )
        {
            m_CharacterHandler.CharacterTint(lColor);
        }
    }

	#region cloud callbacks
	/// <summary>
	/// Downloaded data may hold a different character and outfit, so the model is removed and
	/// booted again from the new settings.
	/// </summary>
	public void OnCloudDataDownloaded()
	{
        RemoveCharacter();

        BootCharacter();
    }

    public void OnResetCloudData()
    {
    }

	#endregion
}
