/*
 * Gives typed read access to the key/value dictionary held by the FuzzNetGlobalConfig base. Each
 * accessor checks that ConfigKeyValues exists and holds its key, then converts the stored object
 * (a list, a dictionary or a number) into a game type. If the check fails, it falls back to a
 * per-accessor default: null, an empty array, 0 or 1. Replacing the dictionary through the setter
 * also calls ClearCache after the new value is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class HTR2GlobalConfig : FuzzNetGlobalConfig<HTR2GlobalConfig>
{
    protected override Dictionary<string, object> ConfigKeyValues
    {
        get
        {
            return base.ConfigKeyValues;
        }

        set
        {
            base.ConfigKeyValues = value;

            // ClearCache runs only after the base assignment, so it sees the new dictionary.
            ClearCache();
        }
    }

    protected override void OnConfigKeyValuesUpdated()
    {
        base.OnConfigKeyValuesUpdated();

    }

    public void ClearCache()
    {
        
    }

    // Config Data Access

    public Dictionary<string, object> MessageManagementData
    {
        get
        {
            // The result is null, with a log message, when the key is missing. The "as" cast also
            // yields null if the stored value is not a Dictionary<string, object>.
            if (ConfigKeyValues != null && ConfigKeyValues.ContainsKey("MessageManagement"))
            {
                return ConfigKeyValues["MessageManagement"] as Dictionary<string, object>;
            }
            else
            {
                Debug.Log("Config values not present, or MessageManagement key not found.");

                return null;
            }
        }
    }

    public FacebookReward.FacebookSigninRewards[] FacebookRewards()
    {
        List<FacebookReward.FacebookSigninRewards> rewards = null;

        if (ConfigKeyValues != null && ConfigKeyValues.ContainsKey("FacebookRewards"))
        {
            // Every entry must be a Dictionary<string, object> holding "quantity" and
            // "rewardType". A missing key, a wrong type or an unknown enum name throws instead of
            // skipping that entry.
            List<object> config_rewards = (List<object>)ConfigKeyValues["FacebookRewards"];
            rewards = new List<FacebookReward.FacebookSigninRewards>();
            FacebookReward.FacebookSigninRewards single_reward = null;
            for (int count = 0; count < config_rewards.Count; count++)
            {
                single_reward = new FacebookReward.FacebookSigninRewards();

                single_reward.quantity = System.Convert.ToInt32(((Dictionary<string, object>)config_rewards[count])["quantity"]);
                // The third argument true makes the enum name match case-insensitively, so "coins"
                // and "Coins" parse alike.
                single_reward.rewardType = (FacebookReward.ERewardType)System.Enum.Parse(typeof(FacebookReward.ERewardType), (string)((Dictionary<string, object>)config_rewards[count])["rewardType"], true);

                rewards.Add(single_reward);
            }

            return rewards.ToArray();
        }

        // A missing key is logged as an error and gives an empty array, not null, so callers can
        // still loop over the result.
        Debug.LogError("Expected to get FacebookRewards from ConfigKeyValues");
        return new FacebookReward.FacebookSigninRewards[] { };
    }

    public int MaxFreeVideos()
    {
        if (ConfigKeyValues != null && ConfigKeyValues.ContainsKey("MaxFreeVideos"))
        {
            return System.Convert.ToInt32(ConfigKeyValues["MaxFreeVideos"]);
        }

        return 0;
    }

    public int MaxSaveMeVideos()
    {
        if (ConfigKeyValues != null && ConfigKeyValues.ContainsKey("MaxSaveMeVideos"))
        {
            return System.Convert.ToInt32(ConfigKeyValues["MaxSaveMeVideos"]);
        }

        // The fallback here is 1, while MaxFreeVideos falls back to 0.
        return 1;
    }

    public List<int> ItempPromoList()
    {
        List<int> return_list = null;

        // Unlike FacebookRewards, a missing key gives null here, not an empty list. Each element
        // goes through Convert.ToInt32, so a stored long 3 and a double 3.0 both become 3.
        if (ConfigKeyValues != null && ConfigKeyValues.ContainsKey("ItemPromo"))
        {
            return_list = new List<int>();
            List<object> value_list = (List<object>)ConfigKeyValues["ItemPromo"];
            int tempCnt = 0;

            while (tempCnt < value_list.Count)
            {
                return_list.Add(System.Convert.ToInt32(value_list[tempCnt]));

                tempCnt++;
            }
        }

        return return_list;
    }

    public int NewContentVersion()
    {
        if (ConfigKeyValues != null && ConfigKeyValues.ContainsKey("NewContentVersion"))
        {
            return System.Convert.ToInt32(ConfigKeyValues["NewContentVersion"]);
        }

        return 0;
    }
}
