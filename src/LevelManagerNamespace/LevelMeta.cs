/*
 * Holds the serialized editor data for one level, such as its name, type, bean and star counts,
 * drop-rate bucket, night flag and day and night shader settings. Callers read it through get-only
 * properties, and the fields change through the full constructor, serialization or the inspector.
 * The localised name is kept as a string key: the inspector edits it through an enum wrapper, and
 * LocalisedName turns it into display text at read time. Validate checks build inclusion, then the
 * name, then both lighting settings.
 */
using ZenveVio;
using UnityEngine;
using ZenveVio.Validation;
using AdvancedInspector;
using ZenveVio.FullSerializer;

namespace LevelManagerNamespace
{
	/// <summary>
	/// Editor data for one level; the fsObject name tags its serialized form.
	/// </summary>
	[System.Serializable]
    [fsObject("LevelMeta.v1")]
    [AdvancedInspector(true, false)]
    public class LevelMeta
    {
        [SerializeField]
        [Group("Global", Priority = 0, Expandable = false)]
        bool m_IncludeInBuild;
        [SerializeField]
        [Group("Global", Priority = 0, Expandable = false)]
        string m_Name;
        /// <summary>
        /// Holds the name of a LocalisationEnum value. It is both the key passed to the
        /// localisation manager and the text that LocalisedName_ parses back, so it is hidden here
        /// and edited only through that enum property.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [Group("Global", Priority = 0, Expandable = false)]
        string m_LocalisedName;
        [SerializeField]
        [Group("Global", Priority = 0, Expandable = false)]
        LevelType m_Type;
        [SerializeField]
        [Group("Global", Priority = 0, Expandable = false)]
        int m_DoodleBeansInLevel;
		[SerializeField]
		[Group("Global", Priority = 0, Expandable = false)]
		int m_StarsInLevel;
        [SerializeField]
        [Group("Global", Priority = 0, Expandable = false)]
        string m_ResourceDropRateBucket;
        [SerializeField]
        [Group("Global", Priority = 0, Expandable = false)]
        bool m_IsNightLevel;

        /// <summary>
        /// Validate requires both this and m_LightingNight to be set whatever m_IsNightLevel says,
        /// so a level used only by day still needs night settings.
        /// </summary>
        [SerializeField]
        [Group("Rendering", Priority = 1)]
        [DontAllowSceneObject]
        StandardShaderSettings m_LightingDay;
        [SerializeField]
        [Group("Rendering", Priority = 1)]
        [DontAllowSceneObject]
        StandardShaderSettings m_LightingNight;

        /// <summary>
        /// Setting the enum stores the member's name, so a value written here parses back to the
        /// same member.
        /// </summary>
        [Inspect]
        LocalisationEnum LocalisedName_
        {
            // Enum.Parse throws if m_LocalisedName is null, empty or not a LocalisationEnum name.
            get { return (LocalisationEnum)System.Enum.Parse(typeof(LocalisationEnum),m_LocalisedName); }
            set { m_LocalisedName = value.ToString(); }
        }
        public bool IncludeInBuild
        {
            get { return m_IncludeInBuild; }
        }
        public string Name
        {
            get { return m_Name; }
        }

        public string LocalisedNameEnum
        {
            get { return m_LocalisedName; }
        }

        /// <summary>
        /// Looked up on every access through the localisation manager.
        /// </summary>
        public string LocalisedName
        {
            get { return Singleton<LocalisationManager>.Instance.GetLocalisation(m_LocalisedName); }
        }

        public LevelType LevelType
        {
            get { return m_Type; }
        }

        public int DoodleBeanInLevel
        {
            get { return m_DoodleBeansInLevel; }
        }

		public int StarsInLevel
		{
			get { return m_StarsInLevel; }
		}

        public string ResourceDropRateBucket
        {
            get { return m_ResourceDropRateBucket; }
        }

        public bool IsNightLevel
        {
            get { return m_IsNightLevel; }
        }

        public StandardShaderSettings LightingDay
        {
            get { return m_LightingDay; }
        }

        public StandardShaderSettings LightingNight
        {
            get { return m_LightingNight; }
        }

        /// <summary>
        /// Leaves every field at its default, so m_IncludeInBuild is false and Validate on such an
        /// instance logs the build-inclusion error first.
        /// </summary>
        public LevelMeta ()
        {
        }

        /// <summary>
        /// The parameters are not in field order: lStarsInLevel comes last, after lIsNightLevel.
        /// </summary>
        public LevelMeta(string lName, string lLocalisedName, bool lIncludeInBuild, LevelType lLevelType, int lDoodleBeansInLevel, StandardShaderSettings lLightingDay, StandardShaderSettings lLightingNight, string lResourceDropRateBucket, bool lIsNightLevel, int lStarsInLevel)
        {
            m_Name = lName;
            m_LocalisedName = lLocalisedName;
            m_IncludeInBuild = lIncludeInBuild;
            m_Type = lLevelType;
            m_DoodleBeansInLevel = lDoodleBeansInLevel;
			m_StarsInLevel = lStarsInLevel;
            m_LightingDay = lLightingDay;
            m_LightingNight = lLightingNight;
            m_ResourceDropRateBucket = lResourceDropRateBucket;
            m_IsNightLevel = lIsNightLevel;
			m_StarsInLevel = lStarsInLevel;
        }

        /// <summary>
        /// Stops at the first problem, so only one error is reported per level.
        /// </summary>
        public void Validate (ValidationResultBuilder lResult)
        {
            // The order of the checks decides which single error appears. For example, a level
            // excluded from the build that also has an empty name reports only the inclusion
            // error.
            if (!m_IncludeInBuild)
            {
                lResult.LogError("Level manager validation error, level is not marked for inclusion in the build.");
                return;
            }
            // IsNullOrEmpty lets through a name made only of whitespace.
            if (string.IsNullOrEmpty(m_Name))
            {
                lResult.LogError("Level manager validation error, level does not contain a valid name.");
                return;
            }
            if (m_LightingDay == null)
            {
                lResult.LogError("Level manager validation error, level contains no shader settings for day.");
                return;
            }
            if (m_LightingNight == null)
            {
                lResult.LogError("Level manager validation error, level contains no shader settings for night.");
                return;
            }
        }
    }
}
