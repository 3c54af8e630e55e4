// What the ship hub's Bolt graph does for sector rewards (no graph assets ship): each time the ship HUD shows, Check
// Sector Complete; on True, Show the Sector Reward Popup; on its Continue (the popup's OK), Give Sector Reward.
using Bolt;
using BrivaRo.Flow.Reward;
using BrivaRo.Flow.UI;
using UnityEngine;

public class SectorRewards : MonoBehaviour
{
    readonly CheckIfSectorComplete m_Check = new CheckIfSectorComplete();
    readonly ShowSectorRewardPopup m_Show = new ShowSectorRewardPopup();
    readonly SectorReward m_Reward = new SectorReward();

    bool m_Shown;

    void Awake()
    {
        m_Check.Define();
        m_Show.Define();
        m_Reward.Define();
        m_Check.True.ConnectToValid(m_Show.Enter);
        m_Show.Exit.ConnectToValid(m_Reward.Enter);
    }

    // Pushing the ship HUD enables it; the graph runs on the next frame, once the push is done.
    void OnEnable()
    {
        m_Shown = true;
    }

    void Update()
    {
        if (m_Shown)
        {
            m_Shown = false;
            Flow.New().Run(m_Check.Enter);
        }
    }
}
