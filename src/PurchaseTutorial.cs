using System;
using UnityEngine;

/// <summary>
/// The screen that walks a new player through a first purchase, one step at a time. A
/// tutorial with no steps has nothing to teach and counts as complete.
/// </summary>
public class PurchaseTutorial : UISingletonScreen<PurchaseTutorial>
{
    /// <summary>
    /// One step of the walk-through.
    /// </summary>
    [Serializable]
    public class TutorialStep
    {
    }

    /// <summary>
    /// A UI object a step points at, found through its PurchaseTutorialIdentifier.
    /// </summary>
    [Serializable]
    public class TutorialUIRef
    {
    }

    private const string c_CompleteSetting = "PurchaseTutorialComplete";

    [SerializeField]
    private TutorialStep[] m_Steps = new TutorialStep[0];

    protected override string m_ScreenName { get { return "PurchaseTutorial"; } }

    /// <summary>
    /// True once the player has finished the walk-through (saved with the user's settings), or
    /// when there are no steps to walk through.
    /// </summary>
    public bool IsTutorialComplete()
    {
        if (m_Steps == null || m_Steps.Length == 0)
        {
            return true;
        }

        bool lComplete;
        return User.Instance.GetSetting(c_CompleteSetting, out lComplete) && lComplete;
    }
}
