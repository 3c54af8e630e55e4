/*
 * Base for pages whose content depends on being logged in to Facebook. Enabling hides the error
 * and the drag control, then calls _SetupMenu, which shows either the connected or the
 * not-connected group. When logged in, it also shows the loading indicator and calls OnConnected,
 * the hook subclasses override to fill the list. ConnectPressed starts a login whose successful
 * callback also reaches OnConnected, and disabling destroys the grid's children.
 */
using UnityEngine;
using FullSerializer;

public class SocialPageBase : MonoBehaviour 
{
	[Header("-= Online/Offline =-")]
	[SerializeField]
	protected GameObject m_Connected;
	[SerializeField]
	protected GameObject m_NotConnected;
	[SerializeField]
	protected GameObject m_LoadingIndicator;
	[SerializeField]
	protected UILabel m_ErrorLabel;

	[Header("-= Scrolling List List =-")]
    [SerializeField]
    protected GameObject m_ListTemplate;
    [SerializeField]
	protected FFGrid m_FFGrid = null;
	[SerializeField]
	protected UITable m_ItemTable = null;
	[SerializeField]
	protected GameObject m_DragControll = null;
	
	public virtual void OnEnable()
    {
        if( m_ErrorLabel != null )
        {
            m_ErrorLabel.gameObject.SetActive( false );
        }

        m_DragControll.SetActive(false);
        _SetupMenu ();
	}

	public virtual void OnDisable()
	{
		if (m_FFGrid != null)
		{
			Generic.DestroyChildren(m_FFGrid.transform);
		}
	}

	/// <summary>
	/// Hides the loading indicator so that the error replaces it rather than appearing beside it.
	/// </summary>
	protected void _DisplayError ( string lError )
	{
        if( m_LoadingIndicator != null )
        {
            m_LoadingIndicator.SetActive( false );
        }

        if( m_ErrorLabel != null )
        {
            m_ErrorLabel.gameObject.SetActive( true );
            m_ErrorLabel.text = lError;
        }
    }

	protected virtual void _SetupMenu()
	{
		if (!_LoggedIn())
		{
			m_Connected.SetActive(false);
			m_NotConnected.SetActive(true);
            if( m_LoadingIndicator != null )
            {
                m_LoadingIndicator.SetActive( false );
            }
        }
		else
		{
			m_Connected.SetActive(true);
			m_NotConnected.SetActive(false);
            if( m_LoadingIndicator != null )
            {
                m_LoadingIndicator.SetActive( true );
            }
            OnConnected ();
		}
	}

	private bool _LoggedIn()
	{
        return SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn();
	}

	public void ConnectPressed()
	{
		SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.BeginFacebookLogin ( _FacebookCallback, null);
	}
	
	private void _FacebookCallback (bool lSuccess)
	{
		if (lSuccess)
		{
            // Success is rechecked against the manager's login state before OnConnected runs.
            if( SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn() )
			{
				OnConnected ();
			}
		}
		else
		{
			Debug.LogError("FacebookLoginError. ");
		}
	}

	/// <summary>
	/// The base behaviour only swaps the two groups; the loading indicator and the list are left as
	/// they are.
	/// </summary>
	protected virtual void OnConnected()
	{
		m_NotConnected.SetActive(false);
		m_Connected.SetActive(true);
    }
}
