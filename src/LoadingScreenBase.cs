/*
 * Generic loading screen that pushes the stored load progress into its progress bar each frame
 * while active. Its screen name is the GameObject's name.
 */
using UnityEngine;

public class LoadingScreenBase<T> : UISingletonScreen<T> where T : UIScreen
{
    [Header("-Setup-"), SerializeField]
    private ClippedProgressBar progressBar;

    [SerializeField]
    protected UILabel m_HintLabel;

    protected float m_LastLoadProgress;

    protected float m_CurrentLoadProgress;

    [SerializeField]
    protected UITexture m_SplashTexture;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void ShowMenu()
    {
        base.ShowMenu();
    }

    public virtual void Update()
    {
        if (base.IsScreenActive)
        {
            this.progressBar.SetValue(this.m_CurrentLoadProgress, 0f);
        }
    }

    public override void HideMenu()
    {
        base.HideMenu();
    }

    /// <summary>
    /// Call before a new load so the bar, which SetLoadingProgress keeps from falling, can start
    /// again from zero.
    /// </summary>
    public void ResetLoadingProgress()
    {
        this.m_LastLoadProgress = 0f;
        this.m_CurrentLoadProgress = 0f;
        this.progressBar.SetValue(0f, 0f);
        this.progressBar.ForceAnimationEnd();
    }

    public void SetLoadingProgress(float value)
    {
        this.m_LastLoadProgress = value;
        // Progress never drops below the bar's current value: with the bar at 0.6, a report of 0.4
        // keeps 0.6, while m_LastLoadProgress still records 0.4.
        this.m_CurrentLoadProgress = Mathf.Max(value, this.progressBar.value);
    }

    protected override string m_ScreenName
    {
        get
        {
            return base.name;
        }
    }
}
