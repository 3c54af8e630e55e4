using System.Collections.Generic;
using System.IO;
using BrivaRo.MiniJSON;
using EvneDor;
using EvneDor.StaticDataAPI.Core;
using Game.UI;
using LevelManagerNamespace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// The level tree as the landing scene loads it from the shipped static data, the player's progress in it, the sector
/// rewards and the checks the level data passes.
/// </summary>
public class LevelTreeTests
{
    readonly User m_User;

    public LevelTreeTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        // Created before the tree is built; the reward test reads the coin balance back from its
        // settings.
        m_User = new GameObject("User").AddComponent<User>();
        LevelManager.Instance.BeginUpdateFromGS(null);
    }

    static Sector Sector(int lPlanet, int lSector)
    {
        // Planets and sectors are looked up in the tree's first system, index 0.
        return LevelManager.Instance[0][lPlanet][lSector];
    }

    static void Complete(LevelField lLevel, long lStars)
    {
        lLevel.PersistentData.RawStarsCollected = lStars;
        lLevel.PersistentData.LevelComplete = true;
        lLevel.PersistentData.SaveChanges();
    }

    static GameController Game()
    {
        // Disabled at once so its Update does not run; Awake has already run when AddComponent
        // returns on an active object.
        GameController lGame = new GameObject("GameController").AddComponent<GameController>();
        lGame.enabled = false;
        return lGame;
    }

    [Fact]
    public void LevelTree_RunsOnAcrossSectors_UnlocksByProgressAndStars_AndKeepsProgressInTheUser()
    {
        LevelManager lLevels = LevelManager.Instance;
        Sector lFirst = Sector(0, 0), lSecond = Sector(0, 1);
        // Levels link across the sector boundary: the first sector's last level leads into the
        // second's first, and LevelIndex keeps counting through sectors, so sector 1's level 1 is
        // 3.
        Assert.Same(lSecond[0], lFirst[1].Next);
        Assert.Same(lFirst[1], lSecond[0].Prev);
        Assert.Null(lFirst[0].Prev);
        Assert.Null(Sector(0, 1)[1].Next);
        Assert.Equal(3, lSecond[1].LevelIndex);
        Assert.Equal(18, lLevels.StarsTotal);
        Assert.Equal(18, lLevels.DoodleBeansTotal);
        Assert.True(lFirst[1].LevelLocked);
        Assert.False(lSecond.PersistentData.SectorUnlocked);

        // Completing level 0 unlocks level 1 and makes the second sector the next one to unlock.
        Complete(lFirst[0], 7);
        Assert.False(lFirst[1].LevelLocked);
        Game();
        Assert.Equal(new[] { lSecond }, lLevels.GetSectorsToUnlock);
        Assert.Same(lSecond, lLevels.NextLockedSector);
        Assert.Same(lFirst, lLevels.LastSectorUnlocked);
        // Setting the flag back to false does not undo it: the rebuilt tree still reads the sector
        // as unlocked and lists nothing to unlock.
        lSecond.PersistentData.SectorUnlocked = true;
        lSecond.PersistentData.SectorUnlocked = false;

        // The next start builds a fresh tree, which reads the progress back from the User.
        Object.DestroyImmediate(lLevels);
        LevelManager.Instance.BeginUpdateFromGS(null);
        Assert.NotSame(lLevels, LevelManager.Instance);
        Assert.True(Sector(0, 0)[0].PersistentData.LevelComplete);
        Assert.Equal(3, LevelManager.Instance.PlayersStars);
        Assert.True(Sector(0, 1).PersistentData.SectorUnlocked);
        Assert.Empty(LevelManager.Instance.GetSectorsToUnlock);
    }

    [Fact]
    public void SectorReward_IsGivenOnceWhenAllItsLevelsAreComplete_AndThePopupsShowIt()
    {
        GameController lGame = Game();
        UIManager lUI = new GameObject("Game_UI").AddComponent<UIManager>();
        foreach (System.Type lType in new[] { typeof(SectorRewardPopup), typeof(PlanetUnlockedPopup) })
        {
            GameObject lPanel = new GameObject(lType.Name);
            lPanel.transform.SetParent(lUI.transform, false);
            lPanel.SetActive(false);
            lPanel.AddComponent(lType);
            foreach (string lField in new[] { "m_HeaderText", "m_RewardText", "m_PlanetNameText", "m_StarCountText", "m_BeanCountText" })
            {
                if (lType.GetField(lField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null)
                {
                    lPanel.GetComponent(lType).Set(lField, lPanel.Child<Text>(lField));
                }
            }
        }
        Sector lSector = Sector(0, 0);
        int lCoins;
        m_User.GetSetting("Currency_Coins", out lCoins);

        // The sector shows up for a reward only once both of its levels are complete.
        Complete(lSector[0], 1);
        Assert.Empty(LevelManager.Instance.GetSectorsWithRewards);
        Complete(lSector[1], 1);
        Assert.Equal(new[] { lSector }, LevelManager.Instance.GetSectorsWithRewards);
        // Calling this twice adds 100 coins only once and clears the sector from the reward list.
        lGame.RewardPlayerAtEndOfSector(lSector);
        lGame.RewardPlayerAtEndOfSector(lSector);
        int lNow;
        m_User.GetSetting("Currency_Coins", out lNow);
        Assert.Equal(lCoins + 100, lNow);
        Assert.Empty(LevelManager.Instance.GetSectorsWithRewards);

        bool lClosed = false;
        lUI.Push<SectorRewardPopup>().InitialSetup(lSector, () => lClosed = true);
        Assert.Equal("+100 Coin", lUI.TopPanel.transform.Find("m_RewardText").GetComponent<Text>().text);
        Assert.Equal(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.SectorComplete), lUI.TopPanel.transform.Find("m_HeaderText").GetComponent<Text>().text);
        ((SectorRewardPopup)lUI.TopPanel).ButtonEvent_OkButton();
        Assert.True(lClosed);
        Assert.Null(lUI.TopPanel);

        lUI.Push<PlanetUnlockedPopup>().InitialSetup(LevelManager.Instance[0][1]);
        Assert.Equal("x6", lUI.TopPanel.transform.Find("m_StarCountText").GetComponent<Text>().text);
    }

    // The level data as the backend would send it ("$data" holding the tree), checked the way the SDK checks a
    // received document; returns whether it was accepted and what was logged.
    static bool Check(Dictionary<string, object> lTree, out string lLog)
    {
        FuzzNetStandIn.SetAnswer<GetStaticDocumentRequest>(r => r.fuzznetResponse = new GetStaticDocumentResponse { DocumentText = Json.Serialize(new Dictionary<string, object> { { "$data", lTree } }) });
        bool lValid = false;
        StringWriter lOut = new StringWriter();
        TextWriter lConsole = System.Console.Out;
        // Console output is redirected to capture what the check logs. It is restored after three
        // steps, which give the callback time to report whether an error came back.
        System.Console.SetOut(lOut);
        new LevelManagerCache().GetDocument((e, d, c) => lValid = e == null);
        EngineLoop.Step(3);
        System.Console.SetOut(lConsole);
        lLog = lOut.ToString();
        return lValid;
    }

    [Fact]
    public void LevelDataCheck_AcceptsTheShippedTree_AndRejectsALevelUsedTwiceOrASceneMissingFromTheMetaTable()
    {
        PlanetMapTests.Planets();
        Dictionary<string, object> lTree = (Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(Resources.Load<TextAsset>("PreCache/meta.StaticData_LevelManager").text))["Data"];
        // The levels of the second sector on the first planet of the first system; lLevel is that
        // sector's second level.
        List<object> lLevels = (List<object>)((Dictionary<string, object>)((List<object>)((Dictionary<string, object>)((List<object>)((Dictionary<string, object>)((List<object>)lTree["m_Systems"])[0])["m_Planets"])[0])["m_Sectors"])[1])["m_Levels"];
        Dictionary<string, object> lLevel = (Dictionary<string, object>)lLevels[1];
        string lLog;
        Assert.True(Check(lTree, out lLog), lLog);

        // Giving level 1 the scene guid of level 0 is rejected, with "Level used multiple times"
        // logged twice.
        lLevel["m_SceneGuid"] = ((Dictionary<string, object>)lLevels[0])["m_SceneGuid"];
        Assert.False(Check(lTree, out lLog));
        Assert.Equal(2, lLog.Split("Level used multiple times").Length - 1);

        // A scene guid the meta table lacks is rejected with its own message.
        lLevel["m_SceneGuid"] = "0123456789abcdef0123456789abcdef";
        Assert.False(Check(lTree, out lLog));
        Assert.Contains("Scene does not exist in the level meta table.", lLog);
    }
}
