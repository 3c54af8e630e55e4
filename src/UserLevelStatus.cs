/*
 * Records progress in one level. Stars, doodle beans, blue coins and exits are bit masks in which
 * bit i marks item i as done; coins, score and objects are plain counts. Load and Save round-trip
 * the public fields as JSON, using a user setting keyed by the level id.
 */
using UnityEngine;

public class UserLevelStatus
{
    public int m_StarCompleation = 0;
    public int m_DoodleBeanCompleation = 0;
    public int m_CoinCollection = 0;
    public int m_BlueCoinCompleation = 0;
    public int m_Score = 0;
    public int m_ObjectCollection = 0;
    public int m_ExitsCompleation = 0;

    public int GetCoins()
    {
        return m_CoinCollection;
    }

    public int GetScore()
    {
        return m_Score;
    }

    public int GetStars()
    {
        return m_StarCompleation;
    }

    public bool GetStarComplete(int lIndex)
    {
        // With m_StarCompleation = 5 (binary 101), indexes 0 and 2 read true and index 1 reads
        // false. C# masks int shift counts to 0..31, so index 32 reads bit 0.
        return (m_StarCompleation & (1 << lIndex)) == 0 ? false : true;
    }

    public void SetStarComplete(int lIndex)
    {
        // Setting a bit that is already set leaves the mask unchanged, and no method clears a bit.
        m_StarCompleation |= (1 << lIndex);
    }

    public int StarCount()
    {
        int count = 0;

        int tempCount = 0;
        // Only bits 0 to 7 are counted, so a star set at index 8 or higher is stored but not
        // counted. A mask of 5 counts 2.
        while (tempCount < 8)
        {
            if ((m_StarCompleation & (1 << tempCount)) != 0)
            {
                count++;
            }

            tempCount++;
        }

        return count;
    }

    public bool GetDoodleBeanComplete(int lIndex)
    {
        return (m_DoodleBeanCompleation & (1 << lIndex)) == 0 ? false : true;
    }

    public void SetDoodleBeanComplete(int lIndex)
    {
        m_DoodleBeanCompleation |= (1 << lIndex);
    }

    public int DoodleBeanCount()
    {
        int count = 0;

        int tempCount = 0;
        // Doodle beans and blue coins both count bits 0 to 15.
        while (tempCount < 16)
        {
            if ((m_DoodleBeanCompleation & (1 << tempCount)) != 0)
            {
                count++;
            }

            tempCount++;
        }

        return count;
    }

    public bool GetBlueCoinComplete(int lIndex)
    {
        return (m_BlueCoinCompleation & (1 << lIndex)) == 0 ? false : true;
    }

    public void SetBlueCoinComplete(int lIndex)
    {
        m_BlueCoinCompleation |= (1 << lIndex);
    }

    public int BlueCoinCount()
    {
        int count = 0;

        int tempCount = 0;
        while (tempCount < 16)
        {
            if ((m_BlueCoinCompleation & (1 << tempCount)) != 0)
            {
                count++;
            }

            tempCount++;
        }

        return count;
    }

    public bool GetExitComplete(int lIndex)
    {
        return (m_ExitsCompleation & (1 << lIndex)) == 0 ? false : true;
    }

	public bool Completed
	{
		// This reads true once any exit bit is set.
		get { return m_ExitsCompleation > 0; }
	}

    public void SetExitComplete(int lIndex)
    {
        m_ExitsCompleation |= (1 << lIndex);
    }


    public bool Load(string lGUID)
    {
        string result = string.Empty;
        if (User.Instance != null && User.Instance.GetSetting(LevelKey(lGUID), out result))
        {
            // FromJsonOverwrite replaces only the fields found in the JSON. If no setting exists,
            // the current values stay.
            JsonUtility.FromJsonOverwrite(result, this);
        }

        // The method returns false in every case, so its result cannot tell whether data was
        // loaded.
        return false;
    }

    public void Save(string lGUID)
    {
        string level_settings = JsonUtility.ToJson(this);

        if (!string.IsNullOrEmpty(level_settings))
        {
            // Unlike Load, this requires User.Instance to be non-null.
            User.Instance.SetSetting(LevelKey(lGUID), level_settings);
        }
    }

    private string LevelKey(string lGUID)
    {
        // A level id "abc" gives the key "Level_abc".
        return string.Format("Level_{0}", lGUID);
    }

}
