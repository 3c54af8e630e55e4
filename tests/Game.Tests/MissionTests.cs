/*
 * Tests MissionManager and Mission: how pickups and jumps advance progress, how the
 * "Daily_Missions" setting is saved and read back, how day-based resets work, how the mission
 * level picks targets and points, how skip costs and payouts depend on type, and how MissionCard
 * collects a reward. The constructor creates the User, ServiceLocator and GameController objects
 * before any manager exists. NewManager sets the private daily and Doodlbean lists right after
 * adding the component, and the following EngineLoop.Step is when the manager starts with them.
 * Payouts are read back from the User's "Currency_Coins" and "Currency_Gems" settings.
 */
using System;
using System.Collections.Generic;
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.MiniJSON;
using BrivaRo.PickupManager;
using UnityEngine;
using Xunit;

public class MissionTests
{
    public MissionTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        new GameObject("User").AddComponent<User>();
        new GameObject("ServiceLocator").AddComponent<ServiceLocator>();
        new GameObject("GameController").AddComponent<GameController>();
    }

    static Mission NewMission(string lName, Mission.EObjectiveType lType, Mission.EMissionType lMissionType, params int[] lTargets)
    {
        // m_ScalingTarget holds one target per band of mission levels; a single value gives one
        // target for all levels.
        return new Mission { m_Name = lName, m_ObjectiveType = lType, m_MissionType = lMissionType, m_ScalingTarget = lTargets };
    }

    static MissionManager NewManager(List<Mission> lDaily, List<Mission> lBeans)
    {
        MissionManager lManager = new GameObject("MissionManager").AddComponent<MissionManager>();
        // Both lists are set before the first frame so the manager starts with them.
        lManager.Set("m_DailyMission", lDaily).Set("m_DoodlbeanMission", lBeans);
        return lManager;
    }

    [Fact]
    public void Pickups_CompleteADailyMission_WhichIsSavedAndLoadedBack()
    {
        Mission lCoins = NewMission("Coins", Mission.EObjectiveType.k_collectSpeficicPickup, Mission.EMissionType.Daily, 3);
        lCoins.m_Param2 = "Coin";
        Mission lChallenge = NewMission("Challenge", Mission.EObjectiveType.k_completeDailyChallenge, Mission.EMissionType.Long, 1);
        MissionManager lManager = NewManager(new List<Mission> { lCoins }, new List<Mission> { lChallenge });
        EngineLoop.Step();

        PickupCoin lCoin = ScriptableObject.CreateInstance<PickupCoin>();
        lCoin.name = "Coin";
        FFPickupModel lModel = new GameObject("Coin").AddComponent<FFPickupModel>().Set("m_ModelType", lCoin);
        for (int i = 0; i < 3; i++)
        {
            lModel.OnPickup();
        }
        // The finished daily mission counts toward the daily-challenge mission.
        Assert.Equal(0, lCoins.GetRemain());
        Assert.Equal(0, lChallenge.GetRemain());

        // The next start loads the saved progress into the scene's missions.
        UnityEngine.Object.Destroy(lManager.gameObject);
        // Destroy takes effect at the end of the frame, so a step is needed before the second
        // manager is created.
        EngineLoop.Step();
        Mission lLoaded = NewMission("Coins", Mission.EObjectiveType.k_collectSpeficicPickup, Mission.EMissionType.Daily, 3);
        NewManager(new List<Mission> { lLoaded }, new List<Mission>());
        // The second manager loads the saved entry by mission name, so the new Coins mission gets
        // counter 3 and can be collected.
        EngineLoop.Step(2);
        Assert.Equal(3f, lLoaded.CurrentCounter);
        Assert.True(lLoaded.Collect());
    }

    [Fact]
    public void DailyMissions_SavedOnAnEarlierUtcDay_AreResetOnTheFirstFrame()
    {
        // Counting whole UTC days since DateTime's zero, so today's day number minus one marks an
        // entry saved yesterday.
        long lToday = DateTime.UtcNow.Ticks / TimeSpan.TicksPerDay;
        // Doubled braces are escaped braces in string.Format; each entry is its own JSON string
        // inside the serialized list.
        const string lEntry = "{{\"m_Name\":\"{0}\",\"m_Counter\":2.0,\"m_Complete\":{1},\"m_Collected\":false,\"m_MissionType\":\"Daily\",\"m_Day\":{2}}}";
        User.Instance.SetSetting("Daily_Missions", Json.Serialize(new List<object> { string.Format(lEntry, "Old", "true", lToday - 1), string.Format(lEntry, "Today", "false", lToday) }));
        Mission lOld = NewMission("Old", Mission.EObjectiveType.k_jumpCount, Mission.EMissionType.Daily, 2);
        Mission lCurrent = NewMission("Today", Mission.EObjectiveType.k_shootEnemies, Mission.EMissionType.Daily, 5);
        NewManager(new List<Mission> { lOld, lCurrent }, new List<Mission>());

        EngineLoop.Step(3);

        // The entry from yesterday is reset to counter 0 and 2 remaining, even though it was saved
        // as complete; today's entry keeps its counter of 2.
        Assert.Equal(0f, lOld.CurrentCounter);
        Assert.Equal(2, lOld.GetRemain());
        Assert.Equal(2f, lCurrent.CurrentCounter);
    }

    [Fact]
    public void MissionLevel_PicksTheTargetBandAndPoints_AndIsReadAgainAfterACloudDownload()
    {
        User.Instance.SetSettingCloud("MissionLevel", 7);
        Mission lJumps = NewMission("Jumps", Mission.EObjectiveType.k_jumpCount, Mission.EMissionType.Short, 2, 4);
        MissionManager lManager = NewManager(new List<Mission>(), new List<Mission> { lJumps });
        // A linear curve from (0, 0) to (20, 200) gives ten points per level, so level 12 gives
        // 120.
        lManager.Set("m_ScoreThresholdCurve", AnimationCurve.Linear(0f, 0f, 20f, 200f));
        EngineLoop.Step();

        for (int i = 0; i < 3; i++)
        {
            // Three jumps are more than the level-1 target of 2, so the mission is complete.
            lManager.IncrementMissionScore(Mission.EObjectiveType.k_jumpCount, 1);
        }
        // Levels 6 to 10 pick the second target; progress counts against the level 1 target.
        Assert.Equal(4, lJumps.GetScaledTarget(7));
        Assert.Equal(0, lJumps.GetRemain());

        User.Instance.SetSettingCloud("MissionLevel", 12);
        // ApplyDownloadedData reads the cloud level of 12 again; the test expects the counter to
        // be 2 after the three jumps.
        User.Instance.ApplyDownloadedData();
        Assert.Equal(120, lManager.PointsForCurrentLevel);
        Assert.Equal(2f, lJumps.CurrentCounter);
    }

    [Fact]
    public void SkipCostAndPayouts_FollowTheMissionType()
    {
        MissionManager lManager = NewManager(new List<Mission>(), new List<Mission>());
        // The test expects Medium to cost 10, the last entry here, and Rare to cost 1, a value
        // that is not in this array.
        lManager.Set("m_SkipTypeCost", new[] { 0, 5, 10 });
        Mission lRare = NewMission("Rare", Mission.EObjectiveType.k_jumpCount, Mission.EMissionType.Rare, 1);
        lRare.m_Bonus = Mission.EMissionBonus.Gems;
        lRare.m_BonusCount = 4;
        Mission lMedium = NewMission("Medium", Mission.EObjectiveType.k_jumpCount, Mission.EMissionType.Medium, 1);
        lMedium.m_Bonus = Mission.EMissionBonus.Coins;
        lMedium.m_BonusCount = 7;
        lManager.CurrentDoodlbeanMissions.AddRange(new[] { lRare, lMedium });
        EngineLoop.Step();

        Assert.Equal(10, lMedium.GetSkipCost);
        Assert.Equal(1, lRare.GetSkipCost);

        lManager.AwardBonus(lMedium);
        lManager.AwardBonus(lRare);
        // Medium cannot be collected before it is complete; one jump meets its target of 1, then
        // it collects once, and a second collect fails.
        Assert.False(lMedium.Collect());
        lManager.IncrementMissionScore(Mission.EObjectiveType.k_jumpCount, 1);
        Assert.True(lMedium.Collect());
        Assert.False(lMedium.Collect());

        int lCoins, lGems;
        User.Instance.GetSetting("Currency_Coins", out lCoins);
        User.Instance.GetSetting("Currency_Gems", out lGems);
        // Each bonus is paid exactly once: Medium's 7 coins and Rare's 4 gems.
        Assert.Equal(7, lCoins);
        Assert.Equal(4, lGems);
    }

    [Fact]
    public void MissionCard_ShowsProgress_ThenCollectsOnce()
    {
        Mission lJumps = NewMission("Jumps", Mission.EObjectiveType.k_jumpCount, Mission.EMissionType.Daily, 4);
        lJumps.m_Bonus = Mission.EMissionBonus.Coins;
        lJumps.m_BonusCount = 5;
        MissionManager lManager = NewManager(new List<Mission> { lJumps }, new List<Mission>());
        EngineLoop.Step();
        lManager.IncrementMissionScore(Mission.EObjectiveType.k_jumpCount, 1);

        MissionCard lCard = new GameObject("MissionCard").AddComponent<MissionCard>();
        GameObject lNormal = new GameObject("Normal"), lComplete = new GameObject("Complete"), lCollect = new GameObject("Collect"), lParticles = new GameObject("Particles");
        UILabel lGoal = lCard.gameObject.Child<UILabel>("Goal"), lProgress = lCard.gameObject.Child<UILabel>("Progress");
        lCard.Set("m_NormalCard", lNormal).Set("m_CompleteCard", lComplete).Set("m_CollectButton", lCollect).Set("m_Particles", lParticles).Set("m_GoalLabel", lGoal).Set("m_ProgressLabel", lProgress);
        // Init fills the labels from the mission, so after one of four jumps the progress reads
        // "1/4" and the normal card shows.
        lCard.Init(lJumps, null);

        Assert.Equal("1/4", lProgress.text);
        Assert.Equal(lJumps.GetMissionText(), lGoal.text);
        Assert.True(lNormal.activeSelf);
        Assert.False(lComplete.activeSelf);

        lManager.IncrementMissionScore(Mission.EObjectiveType.k_jumpCount, 3);
        // The card only reflects new progress after RefreshCard; three more jumps reach 4 of 4 and
        // show the complete card and the collect button.
        lCard.RefreshCard();
        Assert.True(lComplete.activeSelf && lCollect.activeSelf);

        lCard.Button_Collect();
        // A second tap pays nothing, so coins stay at 5; the collect button hides and the
        // particles show.
        lCard.Button_Collect();
        int lCoins;
        User.Instance.GetSetting("Currency_Coins", out lCoins);
        Assert.Equal(5, lCoins);
        Assert.False(lCollect.activeSelf);
        Assert.True(lParticles.activeSelf);
    }
}
