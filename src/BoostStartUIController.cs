/*
 * Shows two boost buttons and their usage gauges for a short window, and allows each boost up to
 * three uses per activation while stock remains. SetState controls what is visible: Active resets
 * the per-run counts and reads stock from user settings, Panel also shows the gauges and restarts
 * the window after a use, and Inactive hides everything. While the window runs, Update counts it
 * down to Inactive and enables or dims each button from its stock and use count. Game state
 * changes send the panel back to Inactive. Start must run before anything calls SetState, because
 * Start looks up every object reference those methods use.
 */
using UnityEngine;

//Class to control the boost UI
public class BoostStartUIController : SingletonMonoBehaviour<BoostStartUIController>
{
    /// <summary>
    /// Inactive hides the buttons and the gauge panel, Active shows only the buttons, and Panel
    /// shows both.
    /// </summary>
    public enum PanelState
    {
        Inactive,
        Active,
        Panel,
    }

    GameObject m_BoostPanelGauge = null;

    [SerializeField]
    float m_StartTime = 2.0f;
    [SerializeField]
    float m_RepeatTime = 2.0f;
        
    GameObject m_BoostRoot = null;
    
    /// <summary>
    /// Current state; Update returns at once while it is Inactive.
    /// </summary>
    PanelState panelState;
    
    bool m_UnpauseNextFrame = false;
    /// <summary>
    /// Seconds left in the selectable window; when Update takes it to zero or below, the panel goes
    /// Inactive.
    /// </summary>
    float m_SelectabilityCountdown = 0;
    
    #region Boost Start
    BoxCollider2D m_BoostStartBoxCollider2D = null;
    UIWidget m_BoostStartUIWidget = null;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_BoostStartInventory = 0;

    
    GameObject m_LabelBoostStarts = null;

    /// <summary>
    /// Boost Start uses since the last Active; at 3 the button is dimmed even if stock remains.
    /// </summary>
    int m_BoostsStartUsedThisRun = 0;

    [SerializeField]
    GameObject[] m_BoostStartGuages = null;
    #endregion
    
    #region Boost Coin
    BoxCollider2D m_BoostScoreBoxCollider2D = null;
    UIWidget m_BoostScoreUIWidget = null;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_BoostScoreInventory = 0;

    
    int m_BoostsScoreUsedThisRun = 0;

    [SerializeField]
    GameObject[] m_BoostScoreGuages = null;
    #endregion

    void Start()
    {
        base.Awake();
        
        m_BoostRoot = Transform_FindInChildren.FindInChildren(transform, "BottomLeft").gameObject;
        m_BoostPanelGauge = SingletonMonoBehaviour<UI>.Instance.GetPanel("BoostStartGauge").gameObject;
        
        GameObject boostObject = Transform_FindInChildren.FindInChildren(transform, "BoostStart").gameObject;
        m_BoostStartBoxCollider2D = boostObject.GetComponent<BoxCollider2D>();
        m_BoostStartUIWidget = boostObject.GetComponent<UIWidget>();
        
        boostObject = Transform_FindInChildren.FindInChildren(transform, "BoostScore").gameObject;
        m_BoostScoreBoxCollider2D = boostObject.GetComponent<BoxCollider2D>();
        m_BoostScoreUIWidget = boostObject.GetComponent<UIWidget>();
        
        // Starts hidden, which relies on m_BoostRoot and m_BoostPanelGauge having just been looked
        // up.
        SetState(PanelState.Inactive);

    }
    
    // Update is called once per frame 
    void Update() 
    {        
        if (panelState == PanelState.Inactive)
        {
            return;
        }

        // The flag is cleared the first frame it is seen, and the game is unpaused only if time is
        // actually stopped.
        if(m_UnpauseNextFrame)
        {
            if (Time.timeScale <= 0)
            {
                SingletonMonoBehaviour<UI>.Instance.Unpause(true);
            }
            m_UnpauseNextFrame = false;
        }

        // Time.deltaTime is scaled by timeScale, so the window does not run down while the game is
        // paused.
        m_SelectabilityCountdown -= Time.deltaTime;
        if (m_SelectabilityCountdown <= 0)
        {
            SetState(PanelState.Inactive);
            return;
        }
        
        // While paused, the gauges are hidden and the buttons stay visible with whatever collider
        // and alpha they already have.
        if (Time.timeScale <= 0)
        {
            m_BoostPanelGauge.SetActive(false);
            m_BoostRoot.SetActive(true);
        }
        else
        {
            // A button is usable only with stock above 0 and fewer than 3 uses, so stock 4 with 3
            // uses still dims it to 0.5. The collider is changed only when its state differs, so
            // alpha is not rewritten every frame.
            if (m_BoostStartInventory > 0 && m_BoostsStartUsedThisRun < 3)
            {
                if (m_BoostStartBoxCollider2D.enabled == false)
                {
                    m_BoostStartBoxCollider2D.enabled = true;
                    m_BoostStartUIWidget.alpha = 1.0f;
                }
            }
            else
            {
                if (m_BoostStartBoxCollider2D.enabled == true)
                {
                    m_BoostStartBoxCollider2D.enabled = false;
                    m_BoostStartUIWidget.alpha = 0.5f;
                }
            }
            
            if (m_BoostScoreInventory > 0 && m_BoostsScoreUsedThisRun < 3)
            {
                if (m_BoostScoreBoxCollider2D.enabled == false)
                {
                    m_BoostScoreBoxCollider2D.enabled = true;
                    m_BoostScoreUIWidget.alpha = 1.0f;
                }
            }
            else
            {
                if (m_BoostScoreBoxCollider2D.enabled == true)
                {
                    m_BoostScoreBoxCollider2D.enabled = false;
                    m_BoostScoreUIWidget.alpha = 0.5f;
                }
            }
        }
    }

    public void SetState(PanelState pNewState)
    {
        switch (pNewState)
        {
        // Use counts are reset before the button refresh, so each new window starts with all three
        // uses.
        case PanelState.Active:
            m_SelectabilityCountdown = 5.0f;
            m_BoostsStartUsedThisRun = 0;
            m_BoostsScoreUsedThisRun = 0;
            m_BoostRoot.SetActive(true);
            m_BoostPanelGauge.SetActive(false);
            UpdateBoostStartButton();
            UpdateBoostScoreButton();
            
            // The window length for this activation comes from the inspector value.
            m_SelectabilityCountdown = m_StartTime;
            break;
        // Gauges are refreshed from the current use counts before they are shown, and the window
        // restarts at m_RepeatTime.
        case PanelState.Panel:
            UpdateBoostStartPanelGauge();
            UpdateBoostScorePanelGauge();
            m_SelectabilityCountdown = m_RepeatTime;
            m_BoostRoot.SetActive(true);
            m_BoostPanelGauge.SetActive(true);
            break;
        case PanelState.Inactive:
            m_BoostRoot.SetActive(false);
            m_BoostPanelGauge.SetActive(false);
            break;
        }
        
        // Stored after the switch, so each case's set-up runs while panelState still holds the
        // previous state.
        panelState = pNewState;
    }

    public void TriggerBoostStartCallback()
    {
    }
    
    #region Boost Speed
    /// <summary>
    /// Activates the gauge for the latest use with its scale tween restarted, hides gauges above
    /// the use count, and leaves lower ones as they are. With 2 uses, index 1 is activated and
    /// tweened if it was hidden, index 2 is hidden, and index 0 is untouched. With 0 uses, all
    /// three are hidden.
    /// </summary>
    void UpdateBoostStartPanelGauge()
    {
        for (int i = 1; i <= 3; ++i)
        {
            if (i == m_BoostsStartUsedThisRun && !m_BoostStartGuages[i - 1].activeSelf)
            {
                TweenScale scaleComp = m_BoostStartGuages[i - 1].transform.GetChild(0).GetComponent<TweenScale>();
                scaleComp.ResetToBeginning();
                scaleComp.enabled = true;
                m_BoostStartGuages[i - 1].SetActive(i == m_BoostsStartUsedThisRun);
            }
            else if (i > m_BoostsStartUsedThisRun)
            {
                m_BoostStartGuages[i - 1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads stock from the user setting, copies it into this field and the UI singleton, and
    /// writes the count label. It then enables the button at full alpha or disables it at half
    /// alpha; unlike Update, it ignores the use count.
    /// </summary>
    void UpdateBoostStartButton()
    {
        int boostStart = 0;
        SingletonMonoBehaviour<User>.Instance.GetSetting("Boost_BoostStart", out boostStart);
        m_BoostStartInventory = SingletonMonoBehaviour<UI>.Instance.m_BoostStarts = boostStart;
        SingletonMonoBehaviour<UI>.Instance.GetLabel("ManagedLabel BoostStartCount").text = boostStart.ToString();

        if (m_BoostStartInventory <= 0)
        {
            m_BoostStartBoxCollider2D.enabled = false;
            m_BoostStartUIWidget.alpha = 0.5f;
        }
        else
        {
            m_BoostStartBoxCollider2D.enabled = true;
            m_BoostStartUIWidget.alpha = 1.0f;
        }
    }


    #endregion
    
    #region Boost Score
    /// <summary>
    /// The count is raised before SetState(Panel) so the gauge shows the new use. The setting is
    /// decremented before the button refresh so the displayed stock drops by one.
    /// </summary>
    public void TriggerBoostScoreCallback()
    {
        ++m_BoostsScoreUsedThisRun;
        SetState(PanelState.Panel);
        SingletonMonoBehaviour<User>.Instance.DecrementSettingCloud("Boost_BoostScore", 1);
        UpdateBoostScoreButton();
    }


    #region Boost Speed
    /// <summary>
    /// Same rules as the Boost Start gauge, driven by the score use count.
    /// </summary>
    void UpdateBoostScorePanelGauge()
    {
        for (int i = 1; i <= 3; ++i)
        {
            if (i == m_BoostsScoreUsedThisRun && !m_BoostScoreGuages[i - 1].activeSelf)
            {
                TweenScale scaleComp = m_BoostScoreGuages[i - 1].transform.GetChild(0).GetComponent<TweenScale>();
                scaleComp.ResetToBeginning();
                scaleComp.enabled = true;
                m_BoostScoreGuages[i - 1].SetActive(i == m_BoostsScoreUsedThisRun);
            }
            else if (i > m_BoostsScoreUsedThisRun)
            {
                m_BoostScoreGuages[i - 1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same pattern as the Boost Start button, reading "Boost_BoostScore" and writing the UI
    /// singleton's m_BoostsScore.
    /// </summary>
    void UpdateBoostScoreButton()
    {
        int boostScore = 0;
        SingletonMonoBehaviour<User>.Instance.GetSetting("Boost_BoostScore", out boostScore);
        m_BoostScoreInventory = SingletonMonoBehaviour<UI>.Instance.m_BoostsScore = boostScore;
        SingletonMonoBehaviour<UI>.Instance.GetLabel("ManagedLabel BoostScoreCount").text = boostScore.ToString();

        if (m_BoostScoreInventory <= 0)
        {
            m_BoostScoreBoxCollider2D.enabled = false;
            m_BoostScoreUIWidget.alpha = 0.5f;
        }
        else
        {
            m_BoostScoreBoxCollider2D.enabled = true;
            m_BoostScoreUIWidget.alpha = 1.0f;
        }
    }

    #endregion
    #endregion
    #region Callbacks
    /// <summary>
    /// Entering gameplay from Intro keeps the current state. Entering gameplay from any other
    /// state, or entering any other state while the panel is showing, sets it Inactive.
    /// </summary>
    void OnGameStateChanged(GameController.State pPrev, GameController.State pNewState)
    {
        switch (pNewState)
        {
        case GameController.State.LevelGameplay:
            switch (pPrev)
            {
            case GameController.State.Intro: //Automatically moves to Intro or Death, OnTransitionToNewGame will cause Death -> Intro if you re-start
                break;
            default:
                SetState(PanelState.Inactive);
                break;
            }
            break;
        default:
            if (panelState != PanelState.Inactive)
            {
                SetState(PanelState.Inactive);
            }
            break;
        }
    }
    #endregion
}
