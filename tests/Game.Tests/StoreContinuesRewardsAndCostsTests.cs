/*
 * Store tests run partly inside a real run and partly in a ship hub built by hand.
 * DieAfterTheCheckpoint plays RunTests' level with a checkpoint at row 2, gives the player blue
 * coins (kept as Currency_Gems), banks a star and dies on an obstacle, leaving RestartPopup on
 * top. Hub builds only what the store needs outside a run. It may first store an edited copy of a
 * shipped collection through Download, so the store and level managers read the edited data.
 * Setting and StepUntil come from RunDeathsAndBoostsTests, and Text reads a UI label by its path
 * under UIManager.
 */
using System;
using Game.UI;
using LevelManagerNamespace;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using static RunDeathsAndBoostsTests;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// The store: continues bought with blue coins in a run, rewards of every kind, costs in the ship's
/// resources, the ship hub's currency buttons and the boosts' lock.
/// </summary>
public class StoreContinuesRewardsAndCostsTests
{
    public StoreContinuesRewardsAndCostsTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    static PlayerController Player { get { return PlayerController.Instance; } }


    /// <summary>
    /// The path is relative to the UIManager's transform; an unknown path makes Find return null,
    /// and GetComponent then throws.
    /// </summary>
    static string Text(string lPath)
    {
        return UIManager.Instance.transform.Find(lPath).GetComponent<Text>().text;
    }

    // Dies on an obstacle at row 2.5, after the checkpoint of row 2 has banked a star.
    static GameController DieAfterTheCheckpoint(int lGems)
    {
        GameController lGame = RunTests.Game();
        // The checkpoint row is chosen before Play builds the level.
        RunTests.s_RowPlatforms[2] = "Checkpoint";
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        // The blue coins are set once gameplay has begun, and the prices below are checked against
        // this amount.
        User.Instance.SetSetting("Currency_Gems", lGems);
        // This one star is what the paid continue must keep: the first test expects StarsCollected
        // 1 afterwards.
        lGame.Collect(0, "Star");
        Assert.True(StepUntil(() => Player.CheckpointActive));
        Obstacle();
        return lGame;
    }

    // An obstacle across the track at row 2.5; the run dies on it.
    static void Obstacle()
    {
        BoxCollider lBox = new GameObject("ObstacleIndestructable").AddComponent<BoxCollider>();
        // 4 wide, 12 tall and 0.5 deep across the track; 2.5 rows at z 45 is 18 units a row, so
        // the checkpoint of row 2 is near z 36.
        lBox.size = new Vector3(4f, 12f, 0.5f);
        lBox.transform.position = new Vector3(0f, 0f, 45f);
        lBox.gameObject.tag = "ObstacleIndestructable";
        lBox.gameObject.layer = 10;
        // Returns only when the restart popup is up, so each caller goes on from the death.
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is RestartPopup));
    }

    // A document of the collection as the backend sends it, newer than the shipped one and stored in the User.
    static void Download(string lCollection, Action<JToken> lEdit)
    {
        // The shipped copy under Resources/PreCache is the base, so only the fields lEdit changes
        // differ from it.
        JObject lDocument = JObject.Parse(Resources.Load<TextAsset>("PreCache/" + lCollection).text);
        lDocument["Timestamp"] = 1;
        // lEdit changes the Data token inside lDocument itself, so ToString below writes the edit
        // out.
        lEdit(lDocument["Data"]);
        User.Instance.SetSetting(lCollection, lDocument.ToString());
    }

    // What the ship hub holds for the store without a run, with a collection downloaded before the start: the user,
    // the game controller, the theme's sounds, the boosts.
    static BoostManager Hub(string lCollection = null, Action<JToken> lEdit = null)
    {
        new GameObject("User").AddComponent<User>();
        // A collection is downloaded only when an edit is given; a collection name alone does
        // nothing.
        if (lEdit != null)
        {
            Download(lCollection, lEdit);
        }
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        AudioScriptableObject lAudio = ScriptableObject.CreateInstance<AudioScriptableObject>();
        lAudio.m_ThemeAudio = new ThemeCip[0];
        // Empty theme audio lets the theme manager exist without sounds; it is disabled like the
        // game controller.
        new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Audio", lAudio).enabled = false;
        GameObject lBoosts = new GameObject("BoostManager");
        BoostManager lManager = lBoosts.AddComponent<BoostManager>().Set("m_Shield", lBoosts.Child<Shield>("Shield")).Set("m_CoinMagnet", lBoosts.Child<CoinMagnet>("CoinMagnet"))
            .Set("m_CoinMultiplier", lBoosts.Child<CoinMultiplier>("CoinMultiplier")).Set("m_CheckpointFlag", lBoosts.Child<CheckpointFlag>("CheckpointFlag"));
        // Only the shield gets its name and description keys, for the activation popup in the lock
        // test.
        lManager.Shield.Set("m_BoostName", "Boost_Shield").Set("m_BoostDescription", "Boost_ShieldDetail");
        return lManager;
    }

    [Fact]
    public void LostRewardsPaidContinue_ShowsTheContinuesPrice_ChargesItsGemsOnce_AndResumesAtTheCheckpoint()
    {
        GameController lGame = DieAfterTheCheckpoint(3);

        UIManager.Instance.TopPanel.GetComponent<RestartPopup>().ButtonEvent_EndLevel();
        LostRewardsPopup lPopup = Assert.IsType<LostRewardsPopup>(UIManager.Instance.TopPanel);
        Assert.True(lPopup.transform.Find("m_CoinContinue").gameObject.activeSelf);
        Assert.Equal("1", Text("LostRewardsPopup/m_ContinueCostText"));
        Assert.Equal("3", Text("LostRewardsPopup/m_PlayersBlueCoins"));
        // The price is 1 out of the 3 blue coins, shown with a single cost sprite.
        Assert.Equal(1, lPopup.transform.Find("m_CostSpriteParent").childCount);

        lPopup.ButtonEvent_CoinContinue();
        // The obstacle is removed so the resumed run cannot die on it again.
        UnityEngine.Object.Destroy(GameObject.Find("ObstacleIndestructable"));
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running, 200));
        // The run picks up at the row 2 checkpoint, near z 36.
        Assert.InRange(Player.CurrentLanePosition.z, 34f, 38f);
        EngineLoop.Step(60);
        // Even after another 60 frames, the 1-coin price has been charged only once: 3 − 1 = 2.
        Assert.Equal(2, Setting("Currency_Gems"));
        Assert.Equal(1, lGame.StarsCollected);
        Assert.Equal(PlayerController.eState.Running, Player.PlayerState);
    }

    [Fact]
    public void ContinuePrice_ClimbsTheContinuesStorefront_StaysAtItsLastItem_AndARestartFromPauseResetsIt()
    {
        DieAfterTheCheckpoint(20);
        // Each continue moves one step up the price list, and the fourth repeats the last price: 1
        // + 2 + 4 + 4 = 11.
        string[] lPrices = { "1", "2", "4", "4" };
        for (int i = 0; i < lPrices.Length; i++)
        {
            Assert.Equal(lPrices[i], Text("RestartPopup/m_CoinCostText"));
            UIManager.Instance.TopPanel.GetComponent<RestartPopup>().ButtonEvent_CoinContinue();
            UnityEngine.Object.Destroy(GameObject.Find("ObstacleIndestructable"));
            Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running, 200));
            if (i < lPrices.Length - 1)
            {
                Obstacle();
            }
        }
        // 20 − 11 = 9 blue coins left.
        Assert.Equal(9, Setting("Currency_Gems"));

        UnityEngine.Object.FindObjectOfType<LevelHUD>().ButtonEvent_Pause();
        UIManager.Instance.TopPanel.GetComponent<PausePopup>().ButtonEvent_RestartLevel();
        // The restart is done once the player runs again near the level's start, below z 2.
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running && Player.CurrentLanePosition.z < 2f, 200));
        Assert.True(StepUntil(() => Player.CheckpointActive));
        Obstacle();
        // After a restart from pause, the next death is priced at the first step again.
        Assert.Equal("1", Text("RestartPopup/m_CoinCostText"));
    }

    [Fact]
    public void ShipHUDAddButtons_OfferTheFirstPackOfTheirStorefront_WhichThisBuildTurnsAwayWithItsBetaPopup()
    {
        RunTests.Game();
        // RunTests.Game() leaves the ship HUD on top, with no run started.
        ShipHUD lHUD = Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);

        lHUD.ButtonEvent_AddCoins();
        Assert.Equal("Purchases are not available in this version.", Text("BetaPopup/m_PopupText"));
        Assert.IsType<BetaPopup>(UIManager.Instance.TopPanel).ButtonEvent_OkButton();
        Assert.Same(lHUD, UIManager.Instance.TopPanel);

        lHUD.ButtonEvent_AddBlueCoins();
        Assert.IsType<BetaPopup>(UIManager.Instance.TopPanel);
        EngineLoop.Step(10);
        // Neither add button grants anything, even after the beta popup has had 10 frames.
        Assert.Equal(0, Setting("Currency_Coins") + Setting("Currency_Gems"));
    }

    [Fact]
    public void SectorReward_FromADownloadedLevelDocument_UnlocksTheDoodler_AndGivesGemsAndBoostsOnce()
    {
        // The first sector's reward becomes five items: the Cowboy doodler, 5 blue coins, 2 coin
        // magnets, 1 coin multiplier and 3 checkpoint flags.
        BoostManager lBoosts = Hub("meta.StaticData_LevelManager", d => d["m_Systems"][0]["m_Planets"][0]["m_Sectors"][0]["m_Reward"] = JArray.Parse(
            "[{'$type':'StoreManagerSystem.DoodlerCowboyRewardItem'},{'$type':'StoreManagerSystem.BlueCoinRewardItem','m_RewardAmount':{'plainValue':5}}," +
            "{'$type':'StoreManagerSystem.CoinMagnetBoostRewardItem','m_RewardAmount':{'plainValue':2}},{'$type':'StoreManagerSystem.CoinMultiplierBoostRewardItem','m_RewardAmount':{'plainValue':1}}," +
            "{'$type':'StoreManagerSystem.CheckpointFlagBoostRewardItem','m_RewardAmount':{'plainValue':3}}]"));
        LevelManager.Instance.BeginUpdateFromGS(null);
        // Completing the sector's first two levels makes it the single sector with a reward.
        foreach (LevelField lLevel in new[] { LevelManager.Instance[0][0][0][0], LevelManager.Instance[0][0][0][1] })
        {
            lLevel.PersistentData.LevelComplete = true;
            lLevel.PersistentData.SaveChanges();
        }

        Sector lSector = Assert.Single(LevelManager.Instance.GetSectorsWithRewards);
        GameController.Instance.RewardPlayerAtEndOfSector(lSector);
        // The second call must give nothing: totals equal one reward, so 5 blue coins rather than
        // 10.
        GameController.Instance.RewardPlayerAtEndOfSector(lSector);

        bool lUnlocked;
        Assert.True(User.Instance.GetSetting("CowboyDoodlerUnlocked", out lUnlocked) && lUnlocked);
        Assert.Equal(5, Setting("Currency_Gems"));
        Assert.Equal(2, lBoosts.CoinMagnet.GetBoostQuantity());
        Assert.Equal(1, lBoosts.CoinMultiplier.GetBoostQuantity());
        Assert.Equal(3, lBoosts.CheckpointFlag.GetBoostQuantity());
    }

    [Fact]
    public void ResourceCosts_AreChargedOnlyWhenEveryOneIsAffordable_AndAShortfallOffersNoPack()
    {
        // The item's costs become 2 of Resource1, 1 of Resource2 and 1 of Resource3, checked by
        // the purchases below.
        BoostManager lBoosts = Hub("meta.StaticData_StoreDataManager", d => d["m_StorefrontArray"][3]["m_StoreItemArray"][3]["m_CostsArray"] = JArray.Parse(
            "[{'$type':'StoreManagerSystem.Resource1CostItem','m_CostAmount':{'plainValue':2}},{'$type':'StoreManagerSystem.Resource2CostItem','m_CostAmount':{'plainValue':1}}," +
            "{'$type':'StoreManagerSystem.Resource3CostItem','m_CostAmount':{'plainValue':1}}]"));
        UIManager lUI = new GameObject("Game_UI").AddComponent<UIManager>();
        StoreManagerSystem.StoreItem lShield = StoreManagerSystem.StoreDataManager.Instance.GetStorefront("Boosts").GetStoreItem("Shield");
        // The player starts with 2 and 1; Resource3 is set before each attempt.
        User.Instance.SetSetting("Resource1", 2);
        User.Instance.SetSetting("Resource2", 1);
        int lFailed = 0, lPaid = 0;

        // The first cost short stops at once; the last one short fails the same way; neither charges or offers a pack.
        User.Instance.SetSetting("Resource3", 0);
        // First attempt: Resource3 is 0, so the last cost is short.
        lShield.Purchase(i => lPaid++, () => lFailed++);
        User.Instance.SetSetting("Resource1", 1);
        User.Instance.SetSetting("Resource3", 1);
        // Second attempt: Resource1 is 1 of the 2 needed, so the first cost is short.
        lShield.Purchase(i => lPaid++, () => lFailed++);
        Assert.Equal(2, lFailed);
        Assert.Equal(0, lBoosts.Shield.GetBoostQuantity());
        // 1 + 1 + 1 is untouched: a failed purchase charges no cost, even the ones it could
        // afford.
        Assert.Equal(3, Setting("Resource1") + Setting("Resource2") + Setting("Resource3"));
        // No panel was opened, so a shortfall of these resources offers no pack.
        Assert.Null(lUI.TopPanel);

        User.Instance.SetSetting("Resource1", 2);
        lShield.Purchase(i => lPaid++, () => lFailed++);
        Assert.Equal(1, lPaid);
        // With 2, 1 and 1 owned, each cost is taken in full, leaving 0.
        Assert.Equal(0, Setting("Resource1") + Setting("Resource2") + Setting("Resource3"));
        Assert.Equal(1, lBoosts.Shield.GetBoostQuantity());
    }

    [Fact]
    public void LockedBoost_ItsLevelButtonIsOffAndDoesNothing_UnlockedItOpensTheActivationPopup()
    {
        Shield lShield = Hub().Shield;
        GameObject lRoot = new GameObject("Game_UI");
        UIManager lUI = lRoot.AddComponent<UIManager>();
        BoostActivationPopup lActivation = lRoot.Child<BoostActivationPopup>("BoostActivationPopup");
        lActivation.Set("m_BoostNameText", lActivation.gameObject.Child<Text>("Name")).Set("m_BoostDescription", lActivation.gameObject.Child<Text>("Description"))
            .Set("m_BoostQuantity", lActivation.gameObject.Child<Text>("Quantity")).Set("m_BoostImage", lActivation.gameObject.Child<Image>("Image"));
        // The activation popup starts hidden; it should become the top panel only once the boost
        // is unlocked.
        lActivation.gameObject.SetActive(false);
        LevelSelectedPopup lLevel = lRoot.Child<LevelSelectedPopup>("LevelSelectedPopup");
        Image lButton = lLevel.gameObject.Child<Image>("ShieldBoost");
        lButton.gameObject.AddComponent<Button>();
        lLevel.Set("m_ShieldButton", lButton).gameObject.SetActive(false);

        lLevel.SetupShieldButton();
        lLevel.ButtonEvent_ShieldBoost();
        // A locked shield leaves the button not interactable, and pressing it opens nothing.
        Assert.False(lButton.GetComponent<Button>().interactable);
        Assert.Null(lUI.TopPanel);

        lShield.UnlockBoost();
        // SetupShieldButton runs again after the unlock; the button is only checked after this
        // call.
        lLevel.SetupShieldButton();
        lLevel.ButtonEvent_ShieldBoost();
        Assert.True(lButton.GetComponent<Button>().interactable);
        Assert.Same(lActivation, lUI.TopPanel);
    }
}
