/*
 * A singleton that exposes theme content kept in scriptable-object assets, plus curves stored on
 * the component itself. Each property getter returns its asset's array, or null when the asset is
 * unassigned. The name lists and the Get...By... lookups all read through these getters, so a
 * missing asset gives an empty list or null. Death effects and sound calls go straight to their
 * assets instead. Because of ExecuteInEditMode the component also runs in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;


[AdvancedInspector(true, false)]
[ExecuteInEditMode]
public class ThemeManager : SingletonMonoBehaviour<ThemeManager>
{
	[SerializeField]
	private PlatformsScriptableObject m_Platforms;

	[SerializeField]
	private ObjectsScriptableObject m_Objects;

	[SerializeField]
	private CollectablesScriptableObject m_Collectables;

	[SerializeField]
	private EnemiesScriptableObject m_Enemies;

	[SerializeField]
	private ScalesScriptableObject m_NamedScales;

	[SerializeField]
	private DeathEffectsScriptableObject m_DeathEffects;

	[SerializeField]
	private AudioScriptableObject m_Audio;

    [Background(1f, 0.9f, 1f)]
    public CurveStore[] m_CurveDetails;

	[SerializeField]
	private Transform m_StartCamera;

	public PlatformDetails[] PlatformDetails
	{
		get { return (m_Platforms != null) ? m_Platforms.m_PlatformDetails : null;}
	}

	public ObjectDetails[] ObjectDetails
	{
		get { return (m_Objects != null) ? m_Objects.m_ObjectDetails : null;}
	}

	public CollectableDetails[] CollectableDetails
	{
		get { return (m_Collectables != null) ? m_Collectables.m_CollectableDetails : null;}
	}

	public ObjectDetails[] EnemyDetails
	{
		get { return (m_Enemies != null) ? m_Enemies.m_EnemiesDetails : null;}
	}

	public NamedScale[] NamedScales
	{
		get { return (m_NamedScales != null) ? m_NamedScales.m_NamedScales : null;}
	}

	public ThemeCip[] ThemeAudio
	{
		get { return (m_Audio != null) ? m_Audio.m_ThemeAudio : null;}
	}

	#region Accessors
	/// <summary>
	/// Each call builds a new array in PlatformDetails order, so entry i names PlatformDetails[i].
	/// The array is empty when the asset is unassigned.
	/// </summary>
	public string[] PlatformNames
	{
		get
		{
			List<string> list = new List<string> ();

			if (PlatformDetails != null)
			{
				for (int i = 0; i < PlatformDetails.Length; i++)
				{
					list.Add (PlatformDetails [i].m_ObjectName);
				}
			}

			return list.ToArray ();
		}
	}

    public string[] ObjectNames
    {
        get
        {
            List<string> list = new List<string>();

            if (ObjectDetails != null)
            {
                for (int i = 0; i < ObjectDetails.Length; i++)
                {
                    list.Add(ObjectDetails[i].m_ObjectName);
                }
            }

            return list.ToArray();
        }
    }

    public string[] CollectableNames
    {
        get
        {
            List<string> list = new List<string>();

            if (CollectableDetails != null)
            {
                for (int i = 0; i < CollectableDetails.Length; i++)
                {
                    list.Add(CollectableDetails[i].m_ObjectName);
                }
            }

            return list.ToArray();
        }
    }

    public string[] EnemyNames
    {
        get
        {
            List<string> list = new List<string>();

            if (EnemyDetails != null)
            {
                for (int i = 0; i < EnemyDetails.Length; i++)
                {
                    list.Add(EnemyDetails[i].m_ObjectName);
                }
            }

            return list.ToArray();
        }
    }

    public string[] CurveNames
    {
        get
        {
            List<string> list = new List<string>();

            if (m_CurveDetails != null)
            {
                // "_CUSTOM" is added first, and only when curves exist. So with curves A and B the
                // result is {"_CUSTOM", "A", "B"}, and curve i sits at index i + 1. When
                // m_CurveDetails is null the array is empty.
                list.Add("_CUSTOM");
                for (int i = 0; i < m_CurveDetails.Length; i++)
                {
                    list.Add(m_CurveDetails[i].m_CurveName);
                }
            }

            return list.ToArray();
        }
    }

	public string[] ScaleNames
	{
		get
		{
			List<string> list = new List<string> ();

			if (NamedScales != null)
			{
				for (int i = 0; i < NamedScales.Length; i++)
				{
					list.Add (NamedScales[i].m_Name);
				}
			}

			return list.ToArray ();
		}
	}

	/// <summary>
	/// Requires m_DeathEffects to be assigned; the call goes straight to the asset with no null
	/// check.
	/// </summary>
	public DeathEffectDetails FindDeath(ePlayerDeaths lPlayerDeaths)
	{
		return m_DeathEffects.FindDeath (lPlayerDeaths);
	}

    #endregion

    #region mono
    public void Start()
    {
        // Start also runs in the editor because of ExecuteInEditMode. This guard keeps
        // death-object setup and camera placement to play mode, where m_DeathEffects and
        // m_StartCamera must both be assigned.
        if (Application.isPlaying)
        {
            m_DeathEffects.InitDeathObjects();

			m_StartCamera.position = new Vector3(3.5f, 2.5f, 1.7f);
        }
    }
    #endregion

    #region methods
    /// <summary>
    /// Names are compared with string ==, which is ordinal and case-sensitive. The first match
    /// wins, and the result is null if nothing matches or the asset is missing.
    /// </summary>
    public PlatformDetails GetPlatformByName(string lPlatformName)
    {
        if (PlatformDetails != null)
        {
            int count = 0;
            while (count < PlatformDetails.Length)
            {
                if (PlatformDetails[count].m_ObjectName == lPlatformName)
                {
                    return PlatformDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public PlatformDetails GetPlatformById(string lIdentifier)
    {
        if (PlatformDetails != null)
        {
            int count = 0;
            while (count < PlatformDetails.Length)
            {
                // Equals is called on lIdentifier, so it must not be null. Each entry's Identifier
                // is compared in its ToString form.
                if (lIdentifier.Equals(PlatformDetails[count].Identifier.ToString()))
                {
                    return PlatformDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public ObjectDetails GetObjectByName(string lObjectName)
    {
        if (ObjectDetails != null)
        {
            int count = 0;
            while (count < ObjectDetails.Length)
            {
                if (ObjectDetails[count].m_ObjectName == lObjectName)
                {
                    return ObjectDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public ObjectDetails GetObjectById(string lIdentifier)
    {
        if (ObjectDetails != null)
        {
            int count = 0;
            while (count < ObjectDetails.Length)
            {
                // Here Identifier is passed to Equals as it is, without ToString. It matches only
                // when Identifier is itself a string with the same characters.
                if (lIdentifier.Equals(ObjectDetails[count].Identifier))
                {
                    return ObjectDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public CollectableDetails GetCollectableByName(string lObjectName)
    {
        if (CollectableDetails != null)
        {
            int count = 0;
            while (count < CollectableDetails.Length)
            {
                if (CollectableDetails[count].m_ObjectName == lObjectName)
                {
                    return CollectableDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public CollectableDetails GetCollectableById(string lIdentifier)
    {
        if (CollectableDetails != null)
        {
            int count = 0;
            while (count < CollectableDetails.Length)
            {
                if (lIdentifier.Equals(CollectableDetails[count].Identifier.ToString()))
                {
                    return CollectableDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public ObjectDetails GetEnemyByName(string lObjectName)
    {
        if (EnemyDetails != null)
        {
            int count = 0;
            while (count < EnemyDetails.Length)
            {
                if (EnemyDetails[count].m_ObjectName == lObjectName)
                {
                    return EnemyDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    public ObjectDetails GetEnemyById(string lIdentifier)
    {
        if (EnemyDetails != null)
        {
            int count = 0;
            while (count < EnemyDetails.Length)
            {
                if (lIdentifier.Equals(EnemyDetails[count].Identifier.ToString()))
                {
                    return EnemyDetails[count];
                }

                count++;
            }
        }

        return null;
    }

    /// <summary>
    /// Categories are searched in a fixed order: collectables, objects, enemies, then platforms. An
    /// id present in several categories therefore resolves to the earliest one, and the result is
    /// null if none match.
    /// </summary>
    public DetailDescriptorBase GetDetailDescriptorById(string lIdentifier)
    {
        DetailDescriptorBase found_item = null;

        found_item = GetCollectableById(lIdentifier);
        if (found_item != null)
        {
            return found_item;
        }

        found_item = GetObjectById(lIdentifier);
        if (found_item != null)
        {
            return found_item;
        }

        found_item = GetEnemyById(lIdentifier);
        if (found_item != null)
        {
            return found_item;
        }

        found_item = GetPlatformById(lIdentifier);
        if (found_item != null)
        {
            return found_item;
        }

        return found_item;
    }

    /// <summary>
    /// An unknown name gives null. This includes the "_CUSTOM" label that CurveNames adds, unless a
    /// CurveStore is actually named that.
    /// </summary>
    public AnimationCurve GetCurve(string lCurveName)
    {
        if (m_CurveDetails != null)
        {
            int count = 0;
            while (count < m_CurveDetails.Length)
            {
                if (m_CurveDetails[count].m_CurveName == lCurveName)
                {
                    return m_CurveDetails[count].m_Curve;
                }

                count++;
            }
        }

        return null;
    }

	public Vector3 GetScaleByName(string lName)
	{
		if (NamedScales != null)
		{
			for (int i = 0; i < NamedScales.Length; i++)
			{
				// A null m_Name on any entry reached before the match throws here. An unknown name
				// falls through to Vector3.one, meaning no scaling.
				if (NamedScales [i].m_Name.Equals (lName))
				{
					return NamedScales [i].m_Scale;
				}
			}
		}

		return Vector3.one;
	}

	public void PlaySound(string lSoundClip, AudioSource lAudioSource)
	{
		// Null or empty clip names are dropped here. Any other name needs m_Audio to be assigned.
		if (!string.IsNullOrEmpty (lSoundClip)) {

			m_Audio.PlaySound (lSoundClip, lAudioSource);
		}
	}

	public void StopSound(string lSoundClip)
	{
		// Same filter as PlaySound: null or empty names never reach the audio asset.
		if (!string.IsNullOrEmpty (lSoundClip)) {

			m_Audio.StopSound (lSoundClip);
		}
	}

    #endregion
}
