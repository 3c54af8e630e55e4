/*
 * Holds one mission's definition and its saved progress. A float counter climbs toward a target
 * picked from m_ScalingTarget by five-level bands, and the mission completes once the counter
 * reaches that target. Collect then pays the coin or gem bonus once. Completing a daily mission
 * feeds a progress point back through MissionManager, and most progress changes save through it.
 * ParametersToJSON and RestoreFromJSON persist only the progress fields. The text and icon helpers
 * map the objective type to localisation keys and sprite names.
 */
using System;
using ZenveVio;

[Serializable]
public class Mission
{
    public enum EMissionType
    {
        Daily = 0,
        Short = 1,
        Medium = 2,
        Long = 3,
        Rare = 4
    }

    public enum EMissionBonus
    {
        None,
        Gems,
        Coins
    }

    public enum EMissionLength
    {
        k_oneSession,
        k_multipleSessions
    }

    public enum EObjectiveType
    {
        k_completeDailyChallenge = 0,
        k_jumpCount = 1,
        k_shootEnemies = 2,
        k_collectSpeficicPickup = 3,
        k_spendCoins = 4,
        k_triggerRevivals = 5,
        k_findHiddenRoutes = 20,
        k_noCoinsDistance = 21,
        k_boostStart = 22,
        k_coinMagnet = 23,
        k_collectPoints = 24
    }

    public delegate void RefreshCallback();

    public string m_Name = string.Empty;
    public EObjectiveType m_ObjectiveType = EObjectiveType.k_jumpCount;
    public EMissionType m_MissionType = EMissionType.Short;
    /// <summary>
    /// One target per five-level band, as read by GetScaledTarget.
    /// </summary>
    public int[] m_ScalingTarget = new int[0];

    public string m_Param2 = string.Empty;

    public EMissionLength m_MissionLength;
    public bool m_ChinaSafe;
    public EMissionBonus m_Bonus = EMissionBonus.None;
    public int m_BonusCount = 0;

    private float m_Counter = 0;
    private bool m_Complete = false;
    private bool m_TimerStarted = false;
    private bool m_Collected = false;
    private int m_Day = 0;

    /// <summary>
    /// Invoked by ResetProgress and ResetMission so that a bound display can refresh.
    /// </summary>
    private RefreshCallback m_RefreshCallback = null;

    public Mission()
    {
        // Overrides the field initialisers, so a new mission defaults to a coin-magnet objective
        // over multiple sessions with a target of 1.
        m_ObjectiveType = EObjectiveType.k_coinMagnet;
        m_MissionLength = EMissionLength.k_multipleSessions;
        m_ScalingTarget = new int[]{1};
        m_Param2 = string.Empty;
        m_Counter = 0;
        m_Complete = false;
        m_Collected = false;
        m_TimerStarted = false;
    }

    public float CurrentCounter
    {
        get{ return m_Counter;}
    }

    public  int GetSkipCost
    {
        get{ return MissionManager.Instance.SkipCost(m_MissionType);}
    }

    public override string ToString()
    {
        return m_Name;
    }

    public RefreshCallback SetRefreshCallback
    {
        get
        {
            return m_RefreshCallback;
        }
        set
        {
            m_RefreshCallback = value;
        }
    }

    public Mission Clone()
    {
        Mission lNew = new Mission();

        lNew.m_Name = m_Name;
        lNew.m_ObjectiveType = m_ObjectiveType;
        lNew.m_MissionLength = m_MissionLength;

        lNew.m_MissionType = m_MissionType;

        // The array reference is shared rather than copied, so editing one clone's targets affects
        // the other. The refresh callback is not carried over.
        lNew.m_ScalingTarget = m_ScalingTarget;
        lNew.m_Param2 = m_Param2;

        lNew.m_ChinaSafe = m_ChinaSafe;
        lNew.m_Bonus = m_Bonus;
        lNew.m_BonusCount = m_BonusCount;

        lNew.m_Complete = m_Complete;
        lNew.m_Day = m_Day;
        lNew.m_Collected = m_Collected;
        lNew.m_Counter = m_Counter;
        lNew.m_TimerStarted = m_TimerStarted;

        return lNew;
    }

    public void CopyParameters(Mission lNew)
    {
        m_Counter = lNew.CurrentCounter;
        // IsComplete rather than the raw flag, so a source whose counter has reached its target
        // counts as complete here.
        m_Complete = lNew.IsComplete();
        m_Collected = lNew.HasCollected();
    }

    public void ParametersToJSON(JSONBuilder json)
    {
        json.BeginObject();
        json.AppendValue("m_Name", m_Name);
        json.AppendValue("m_Counter", m_Counter);
        json.AppendValue("m_Complete", m_Complete);
        json.AppendValue("m_Collected", m_Collected);

        json.AppendValue("m_MissionType", m_MissionType.ToString());
        if (m_MissionType == EMissionType.Daily)
        {
            // The day is saved only for daily missions, which are the only ones that read it back.
            json.AppendValue("m_Day", m_Day);
        }

        json.EndObject();
    }

    public void RestoreFromJSON(System.Collections.Generic.Dictionary<string,object> dict)
    {
        // Numbers arrive as double and whole numbers as long, matching the casts. A missing key
        // throws, and m_Name is not restored.
        m_Counter = (float)((double)dict["m_Counter"]);
        m_Complete = (bool)dict["m_Complete"];
        m_Collected = (bool)dict["m_Collected"];

        if (dict.ContainsKey("m_MissionType"))
        {
            // Older saves without m_MissionType keep the configured type.
            m_MissionType = (EMissionType)Enum.Parse(typeof(EMissionType), (string)(dict["m_MissionType"]));
        }

        if (m_MissionType == EMissionType.Daily)
        {
            m_Day = (int)((long)dict["m_Day"]);
        }
    }

    public int GetScaledTarget()
    {
        return GetScaledTarget(1);
    }

    public int GetScaledTarget(int lLevel)
    {
        // Level 1 to 5 uses index 0, level 6 uses 1, and level 12 uses floor(11/5)=2. Higher
        // levels clamp to the last entry. An empty array makes the index -1, which throws.
        return m_ScalingTarget[UnityEngine.Mathf.Clamp(UnityEngine.Mathf.FloorToInt((lLevel - 1) / 5f), 0, m_ScalingTarget.Length - 1)];
    }

    public int GetPoints()
    {
        // Daily missions fall through to the default of 1 point.
        switch(m_MissionType)
        {
            case EMissionType.Short:
                return 1;
            case EMissionType.Medium:
                return 2;
            case EMissionType.Long:
                return 3;
            case EMissionType.Rare:
                return 1;
        }
        
        return 1;
    }

    public void ForceComplete()
    {
        // Uses the level-1 target, as every progress method here does.
        m_Counter = GetScaledTarget();
        if (!m_Complete)
        {
            CheckForCompletion();
        }
    }

    internal void IncrementMissionScore(int inc)
    {
        if(m_Complete || inc == 0)
        {
            return;
        }
        // Progress is capped at the target, so the counter never exceeds it.
        m_Counter = UnityEngine.Mathf.Min(m_Counter + inc, GetScaledTarget());
        CheckForCompletion();

        MissionManager.Instance.SaveMissions();
    }

    internal void UsedPickup(string lPickupType, int lInc)
    {
        if(m_Complete || lInc == 0)
        {
            return;
        }
        // Counts only when the pickup name equals m_Param2 exactly.
        if (m_Param2 == lPickupType)
        {
            m_Counter = UnityEngine.Mathf.Min(m_Counter + lInc, GetScaledTarget());
            CheckForCompletion();
            MissionManager.Instance.SaveMissions();
        }
    }

    public void StartTimedMission()
    {
    }

    public void StopTimedMission()
    {
    }

    public void ResetTimedMission()
    {
    }

    internal void UpdateTimedMission()
    {
        if(m_Complete)
        {
            return;
        }

        if (m_TimerStarted)
        {
            // Adds real seconds per frame while the timer flag is set, so the target is measured
            // in seconds.
            m_Counter += UnityEngine.Time.deltaTime;
            CheckForCompletion();
        }
    }
    
    private void CheckForCompletion()
    {
        // Acts only on the first change to complete. Completing a daily mission then adds one step
        // to any daily-challenge objective through the manager.
        if (IsComplete() && !m_Complete)
        {
            m_Complete = true;

            if (m_MissionType == EMissionType.Daily)
            {
                MissionManager.Instance.IncrementMissionScore(EObjectiveType.k_completeDailyChallenge, 1);
            }
        }
    }

    public void PushToast()
    {
        ToastManager.Instance.QueueToast(
            ToastMessageData.CreateMessage(
               GetMissionText(),
                GetSpriteName(),
                null,
                null,
                null,
                GetScaledTarget(),
                (int)m_Counter));
    }
    
    internal bool IsComplete()
    {
        bool lMissionSafeMode = true;
        // Because the local flag is always true, this returns true once the counter reaches the
        // target or once the mission is already marked complete.
        return m_Counter >= GetScaledTarget() || lMissionSafeMode == m_Complete;
    }

    internal bool HasCollected()
    {
        return m_Collected;
    }

    public bool Collect()
    {
        // Pays the bonus only once per completion and saves immediately. It returns false if the
        // mission is incomplete or already collected.
        if (m_Complete && !m_Collected)
        {
            m_Collected = true;
            Award();
            MissionManager.Instance.SaveMissions();
            return true;
        }
        return false;
    }

    public int GetRemain(bool inSession = false)
    {
        if(m_Complete)
        {
            return 0;
        }
        // Multi-session missions, or any mission counted within the session, subtract progress.
        // For example, target 10 and counter 3.4 gives 7. A one-session mission outside a session
        // reports the full target.
        if(m_MissionLength != EMissionLength.k_oneSession ||
            inSession)
            return GetScaledTarget() - (int)m_Counter;
        return m_Complete ? 0 : GetScaledTarget();
    }

    public void SetFromUserStore(int value, bool complete)
    {
        if (m_MissionLength == EMissionLength.k_oneSession)
        {
            m_Counter = 0;
        }
        // value is treated as the amount remaining. For example, target 10 and value 4 gives a
        // counter of 6.
        m_Counter = GetScaledTarget() - value;
        m_Complete = complete;
    }

    internal void ResetProgress()
    {
        // Completed missions keep their progress, and only unfinished ones are zeroed.
        if (!m_Complete)
        {
            m_Counter = 0;
            if(m_RefreshCallback != null)
            {
                m_RefreshCallback();
            }
        }
    }

    public void ResetMission(int lDay)
    {
        // Daily missions reset only on a later day number than the stored one, while all other
        // types reset on every call.
        if ((m_MissionType == EMissionType.Daily && lDay > m_Day) || (m_MissionType != EMissionType.Daily))
        {
            m_Counter = 0;
            m_Complete = false;
            m_Collected = false;
            m_Day = lDay;
            if(m_RefreshCallback != null)
            {
                m_RefreshCallback();
            }
        }
    }
    
    internal void SkipMission()
    {
        m_Complete = true;
        m_Counter = GetScaledTarget();
    }

    public string MissionTime()
    {
        // 10,000,000 ticks per second times 86,400 seconds.
        long ticksInADay = 864000000000L;
        // m_Day is read as a count of whole days since tick zero, so this is the time elapsed
        // since that UTC day began. At 18:00 the result is "06:00:00".
        long lTicksUsed = EvneDor.FuzzNetTime.UtcNow.Ticks - ((long)m_Day * ticksInADay);
        long lTicksRemaining = ticksInADay - lTicksUsed;
        if (lTicksRemaining > 0)
        {
            TimeSpan lTimeSpan = new TimeSpan(lTicksRemaining);
            return string.Format(
                        "{0}:{1}:{2}",
                        lTimeSpan.Hours.ToString("00"),
                        lTimeSpan.Minutes.ToString("00"),
                        lTimeSpan.Seconds.ToString("00")
                    );
        }
        // The day is over, so no countdown is shown.
        return string.Empty;
    }

    public bool Award()
    {
        // Increments the cloud-stored currency setting by m_BonusCount. It returns false when
        // there is no bonus.
        switch(m_Bonus)
        {
            case EMissionBonus.Coins:
                User.Instance.IncrementSettingCloud("Currency_Coins",m_BonusCount);
                return true;

            case EMissionBonus.Gems:
                User.Instance.IncrementSettingCloud("Currency_Gems", m_BonusCount);
                return true;

            default:
                return false;
        }
    }

    public string GetMissionText()
    {
        string lMissionText = "Null";
        string lParam2     = null;
 
        switch(m_ObjectiveType)
        {
            case EObjectiveType.k_jumpCount:
                lMissionText = "Missions_JumpCount";
            break;
            case EObjectiveType.k_shootEnemies:
                lMissionText = "Missions_ShootEnemies";
            break;
            case EObjectiveType.k_completeDailyChallenge:
                lMissionText = "Missions_DailyChallenge";
            break;
            case EObjectiveType.k_collectPoints:
                lMissionText = "Missions_ScorePoints";
            break;
            case EObjectiveType.k_collectSpeficicPickup:
                lMissionText = "Missions_PickupSpecificPowerup";
                // A target above one selects the plural key by appending "s" to the pickup key.
                if (GetScaledTarget() > 1)
                {
                    lParam2 = LocalisationManager.Instance.GetLocalisation(m_Param2 + "s");
                }
                else
                {
                    lParam2 = LocalisationManager.Instance.GetLocalisation(m_Param2);
                }
            break;
            case EObjectiveType.k_coinMagnet:
                lMissionText = "Missions_CoinsWithMagnet";
            break;
            case EObjectiveType.k_spendCoins:
                lMissionText = "Missions_SpendCoins";
            break;
            case EObjectiveType.k_triggerRevivals:
                lMissionText = "Missions_TriggerRevival";
            break;
            case EObjectiveType.k_boostStart:
                lMissionText = "Missions_BoostStart";
            break;
            case EObjectiveType.k_findHiddenRoutes:
                lMissionText = "Missions_FindHiddenRoutes";
            break;
            case EObjectiveType.k_noCoinsDistance:
                lMissionText = "Missions_CollectNoCoins";
            break;
            default:
                UnityEngine.Debug.Log("Mission without text description");
            break;
        }
        if (!string.IsNullOrEmpty(lParam2))
        {
            // The localised text receives the target as {0} and, for pickup missions, the
            // localised pickup name as {1}.
            return string.Format(LocalisationManager.Instance.GetLocalisation(lMissionText), GetScaledTarget(), lParam2);
    }
        // Objective types without a case localise the key "Null".
        return string.Format(LocalisationManager.Instance.GetLocalisation(lMissionText), GetScaledTarget());
    }

    public string GetSpriteName()
    {
        // The specific-pickup objective and any unlisted type both use "close symbol".
        switch (m_ObjectiveType)
        {
            case EObjectiveType.k_completeDailyChallenge:
                return "Icon_DailyChallenge";
            case EObjectiveType.k_collectPoints:
                return "Icon_Graphic_Score";
            case EObjectiveType.k_noCoinsDistance:
                return "Icon_Graphic_NoStars";         
            case EObjectiveType.k_spendCoins:
                return "Icon_Graphic_Coin";
            case EObjectiveType.k_collectSpeficicPickup:
                return "close symbol";               
            case EObjectiveType.k_coinMagnet:
                return "Icon_Graphic_Magnet";
            case EObjectiveType.k_findHiddenRoutes:
                return "Icon_Graphic_HiddenRoute";
            case EObjectiveType.k_boostStart:
                return "Icon_Graphic_BoostStart";
            case EObjectiveType.k_triggerRevivals:
                return "Icon_Retry_Off";
            default:
                return "close symbol";
        }
    }
}
