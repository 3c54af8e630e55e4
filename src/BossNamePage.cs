/*
 * Singleton screen that writes a boss name and subtitle into its labels, then shows itself; a
 * label left unassigned in the inspector is skipped.
 */
using UnityEngine;

public class BossNamePage : UISingletonScreen<BossNamePage>
{
    //
    // -- Private Variables --------------------------
    //
    [SerializeField]
    private UILabel m_BossNameLabel;
    [SerializeField]
    private UILabel m_BossSubNameLabel;

    //
    // -- Screen Overrides --------------------------
    //
    protected override string m_ScreenName
    {
        get
        {
            return "BossNameInternal";
        }
    }

    public void ShowMenu(string lBossName, string lBossSubName)
    {
        // Initialise.
        if (m_BossNameLabel != null)
            m_BossNameLabel.text = lBossName;
        if (m_BossSubNameLabel != null)
            m_BossSubNameLabel.text = lBossSubName;

        // The labels are filled before the base show, so the screen already holds the new text
        // when it appears.
        base.ShowMenu();
    }
}
