/*
 * Drives the full-screen fade and flash panels. FadeScreen sets the fade sprite's colour and
 * starting alpha. For a zero duration it snaps the panel on or off; otherwise it queues a FadeIn
 * or FadeOut state, optionally behind a Delay state, and Update starts the queued tween on a later
 * frame. FadeCallback runs the stored callback once and hides the panel after a FadeOut. Start
 * must have found the Fade panel, sprite and tween before any fade is requested.
 */
using UnityEngine;

public class ScreenFade : SingletonMonoBehaviour<ScreenFade>
{
    public delegate void UICallback ();
    
    private TweenAlpha   m_ScreenFade;
    private UICallback   m_FadeCallback;
    
    private eFadeState   m_FadeState;
    private eFadeState   m_NextFadeState;
    private float        m_FadeStateDelay;
    
    private UIPanel      m_Panel;
    
    private GameObject   m_FadePanelGameObject;
    private bool         m_DisableFadePanelOnComplete;

    private UISprite     m_FadeSprite;

    private enum eFadeState
    {
        None,
        FadeIn,
        FadeOut,
        Delay,
    };
	
    // Use this for initialization
	public void	Start()
	{
        m_Panel = SingletonMonoBehaviour<UI>.Instance.GetPanel ("Fade");
        if (null == m_Panel)
        {
            MoonBug.LogError ( "Fade panel came back as null", false );
            return;
        }
        
        m_FadePanelGameObject = m_Panel.gameObject;
        m_FadeSprite = SingletonMonoBehaviour<UI>.Instance.GetSprite( "ManagedSprite Fade" );
        m_ScreenFade = m_FadeSprite.gameObject.GetComponent<TweenAlpha>();
	}
	
	void	Update()
	{
        // Frames longer than 0.2 s leave the state untouched, so a pending fade starts on the next
        // shorter frame.
        if (Time.deltaTime < 0.2)
        {
            switch(m_FadeState)
            {
                case eFadeState.None:
                    {
                        break;
                    }
                case eFadeState.Delay:
                    {
                        // Unscaled time keeps the delay counting while the time scale is zero: a
                        // 0.3 s delay passes after about 0.3 real seconds, and the queued state
                        // then runs on the next frame.
                        m_FadeStateDelay -= Time.unscaledDeltaTime;
                        if (m_FadeStateDelay <= 0)
                        {
                            m_FadeState = m_NextFadeState;
                        }
                        break;
                    }
                case eFadeState.FadeIn:
                    {
                        if (!m_FadePanelGameObject.activeSelf)
                        {
                            m_FadePanelGameObject.SetActive(true);
                        }
                        
                        m_FadeState = eFadeState.None;
                        // The first PlayReverse sets the direction, so ResetToBeginning rewinds to
                        // the reverse start before the tween plays again.
                        m_ScreenFade.PlayReverse();
                        m_ScreenFade.ResetToBeginning();
                        m_ScreenFade.PlayReverse();
                        m_DisableFadePanelOnComplete = false;

                        break;
                    }
                case eFadeState.FadeOut:
                    {
                        if (!m_FadePanelGameObject.activeSelf)
                        {
                            m_FadePanelGameObject.SetActive(true);
                        }     
                        
                        m_FadeState = eFadeState.None;
                        m_ScreenFade.PlayForward();
                        m_ScreenFade.ResetToBeginning();
                        m_ScreenFade.PlayForward();
                        // FadeIn clears this mark, so FadeCallback hides the panel only after a
                        // FadeOut tween.
                        m_DisableFadePanelOnComplete = true;
                        
                        break;
                    }
            }
        }
	}
    
    public void FadeScreen(bool lFadeIn, Color lColor, UICallback lCallback, float lDelay = 0.0f, float lTime = 0.5f)
    {   
        m_FadeCallback = lCallback;
        // The tween is stopped and its duration set before any state change, so a fade already in
        // progress is replaced rather than finished.
        m_ScreenFade.enabled = false;
        m_ScreenFade.duration = lTime;
        m_ScreenFade.delay = 0.001f; //hax
        m_FadeState = eFadeState.None;
        
        // A zero time applies the end state at once with no tween: fade-in sets full alpha and
        // shows the panel, and fade-out sets zero alpha and hides it.
        if (lFadeIn)
        {
            if (lTime > 0.0f)
            {
                lColor.a = 0.01f; //this is a bit of a hax to fix a bug where a black box would sometimes open, this way TweenAlpha can't find a starting point.
                m_FadeState = eFadeState.FadeIn;
            }
            else
            {
                lColor.a = 1.0f;
                if (!m_FadePanelGameObject.activeSelf)
                {
                    m_FadePanelGameObject.SetActive(true);
                }
            }
            m_FadeSprite.color = lColor;
        }
        else
        {
            if (lTime > 0.0f)
            {
                lColor.a = 1.0f;
                m_FadeState = eFadeState.FadeOut;
                if (!m_FadePanelGameObject.activeSelf)
                {
                    m_FadePanelGameObject.SetActive(true);
                }
            }
            else
            {
                lColor.a = 0.0f;
                if (m_FadePanelGameObject.activeSelf)
                {
                    m_FadePanelGameObject.SetActive(false);
                }
            }
            m_FadeSprite.color = lColor;
        }
        
        m_ScreenFade.value = lColor.a;
        
        // With a delay, the chosen state is parked in m_NextFadeState; for a zero-time fade that
        // state is None, so the delay just returns to idle.
        if (lDelay > 0.0f)
        {
            m_FadeStateDelay = lDelay;
            m_NextFadeState = m_FadeState;
            m_FadeState = eFadeState.Delay;
        }
        
        if (m_FadePanelGameObject.activeSelf)
        {//required when visualizing on a single line.
            NGUITools.ImmediatelyCreateDrawCalls(m_FadePanelGameObject);
        }
    }
    
    public void FadeCallback()
    {
        if (m_FadeCallback != null)
        {
            // The callback is cleared before it runs, so a callback that starts a new fade can
            // store its own callback without it being wiped.
            UICallback lCopyPointer = m_FadeCallback;
            m_FadeCallback = null;
            lCopyPointer();
        }
        
        if (m_DisableFadePanelOnComplete)
        {
            m_FadePanelGameObject.SetActive(false);
            
        }
    }

    public void Flash()
    {
        SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Flash", true);
    }
    
    public void FlashCallback()
    {
        UIPanel lFlashPanel = SingletonMonoBehaviour<UI>.Instance.GetPanel("Flash");
        lFlashPanel.gameObject.SetActive(false);
    }
    
    public void FlashDeath()
    {
        // A white FadeOut over one second, with no delay or callback.
        FadeScreen(false, Color.white, null, 0.0f, 1.0f);
    }

	public void ResetAll()
	{
        SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Flash", false);
	}
}
