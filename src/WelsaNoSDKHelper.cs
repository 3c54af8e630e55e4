/*
 * A singleton that exposes an audio setting and an operator name. AudioSetting turns Unknown into
 * GameSettings the first time it is read, and GetOperator returns the None constant.
 */
using UnityEngine;

public class WelsaNoSDKHelper : SingletonMonoBehaviour<WelsaNoSDKHelper>
{
    [Header("-Testing-")]
    public string debugOperator;

    [SerializeField]
    private bool debugAudioOverrideEnabled;

    [SerializeField]
    private eAudioSetting debugAudioOverride = eAudioSetting.GameSettings;

    private eAudioSetting m_AudioSetting = eAudioSetting.Unknown;

    public eAudioSetting AudioSetting
    {
        get
        {
            // Unknown means not yet set. The getter replaces it through the setter, so assigning
            // Unknown later makes the next read return GameSettings again.
            if (m_AudioSetting == eAudioSetting.Unknown)
            {
                AudioSetting = eAudioSetting.GameSettings;
            }
            return m_AudioSetting;
        }
        set
        {
            m_AudioSetting = value;
        }
    }

    public enum eAudioSetting
    {
        Off,
        On,
        GameSettings,
        Unknown,
    }

    /// <summary>
    /// String constants for operator names, compared and returned as plain strings.
    /// </summary>
    public class Operators
    {
        public const string None = "None";
        public const string Evaluation = "Evaluation";
        public const string ChinaMobile = "ChinaMobile";
        public const string ChinaTelecom = "ChinaTelecom";
        public const string ChinaUnicom = "ChinaUnicom";
    }

    public string GetOperator()
    {
		return Operators.None;
    }

    public void OnApplicationPause(bool pause)
    {
    }

    public void OnApplicationQuit()
    {
    }


}
