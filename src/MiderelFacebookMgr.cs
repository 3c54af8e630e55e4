/*
 * Wraps a FacebookLoginManager on the same object, runs Facebook logins as a queue of operations
 * and reacts when a login succeeds. BeginFacebookLogin adds an operation to a list, and Update
 * advances that list each frame, head first. A successful login runs FacebookConnected, which
 * records the first-ever login in a cached, cloud-saved setting, posts the best score once, and
 * refreshes push registration and bulletins. Each time connectivity returns, the stored session is
 * restored.
 */
using EvneDor;
using EvneDor.Facebook.SignIn;

using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(FacebookLoginManager))]
public class MiderelFacebookMgr : SingletonMonoBehaviour<MiderelFacebookMgr>, IGameFacebookManager
{
	private List<FacebookLoginOperation> m_RunningFacebookOperations = new List<FacebookLoginOperation>();
    private FacebookLoginManager m_LoginMgr;
    
    private bool? m_HasFBLoggedInEver;
	public bool HasFBLoggedInEver
	{
		get
		{
			// The setting is read once, on first access, and cached; a failed read counts as
			// false.
			if(m_HasFBLoggedInEver == null)
			{
				//LOAD
				bool lResult = false;
                if(User.Instance.GetSetting<bool>("FacebookLoggedIn", out lResult))
				{
					m_HasFBLoggedInEver = lResult;
				}
				else
				{
					m_HasFBLoggedInEver = false;
				}
			}
			return m_HasFBLoggedInEver.Value;
		}
		set
		{
			// Writes to cloud settings only when the value changes; in FacebookConnected the
			// getter has already run, which loads the cached value this compares against.
			if(value != m_HasFBLoggedInEver.Value)
			{
				m_HasFBLoggedInEver = value;
				//SAVE
                User.Instance.SetSettingCloud("FacebookLoggedIn", value);
			}
		}
	}

    private void Start()
    {
        m_LoginMgr = GetComponent<FacebookLoginManager>();
        InitialiseFacebook();
    }

    private void Update()
    {
        UpdateFacebookOperations();
    }
    
    private void InitialiseFacebook()
    {
        m_LoginMgr.FacebookLoginCancelled += () =>
        {
		};
		m_LoginMgr.FacebookLoginComplete += (ConnectFacebook request) =>
        {
        };

        // The session restore is attempted again each time the connection comes up; its callback
        // only logs.
        ConnectivityMonitor.Primary.OnConnectionUp += (fuzznet) =>
        {
            m_LoginMgr.RestoreFacebookSession(GameController.Instance.fuzzNetter, (facebookRequest) =>
            {
                Debug.Log("[Facebook] RestoreFacebookSession callback was called.");
            });
        };
    }

    public void BeginFacebookLogin(FacebookLoginOperation.LoginCompleteHandler lCompleteHandler = null, System.Action lOnWaitingForCloudActionsHint = null)
    {
        // Wraps the caller's handler so that FacebookConnected runs before it on success; the
        // caller's handler is still called on failure.
        FacebookLoginOperation.LoginCompleteHandler lOwnCompleteHandler = delegate(bool lSuccess) 
        {
            if (lSuccess)
            {
                FacebookConnected();
            }

            if (lCompleteHandler != null)
            {
                lCompleteHandler (lSuccess);
            }
        };
        
        m_RunningFacebookOperations.Add(new FacebookLoginOperation(m_LoginMgr, lOwnCompleteHandler, lOnWaitingForCloudActionsHint));
    }

    private void UpdateFacebookOperations()
    {
        // Operations run one at a time in queue order: a true result from Update keeps the head
        // and stops until the next frame, while false removes it and advances the next operation
        // in the same frame.
        while(m_RunningFacebookOperations.Count > 0)
        {
            if(m_RunningFacebookOperations[0].Update())
            {
                break;
            }

            m_RunningFacebookOperations.RemoveAt(0);
        }
    }

    public void FacebookConnected()
    {
        MoonBug.Log("[Facebook] Connected");

        if (!HasFBLoggedInEver)
		{
            HasFBLoggedInEver = true;
        }

        bool loggedConnect = false;
		User.Instance.GetSetting("LoggedFacebookConnect", out loggedConnect);
        // The flag is saved before the score is sent, so the one-time post is not repeated even if
        // the request reports an error.
        if (!loggedConnect)
        {
            User.Instance.SetSettingCloud("LoggedFacebookConnect", true);

            // Submits the user's best score to the leaderboard keyed by the name of
            // LeaderboardType.All.
            EvneDor.MiderelTrollRace2.LeaderboardOverride.SubmitScore lSubmitScore = new EvneDor.MiderelTrollRace2.LeaderboardOverride.SubmitScore();
            lSubmitScore.LeaderboardKey = EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType.All.ToString();
            lSubmitScore.Score = User.Instance.BestScore;

            lSubmitScore.fuzznetRequestCompleteCallback = (EvneDor.FuzzNetRequest lRequest) =>
            {
                if (lRequest.fuzznetError == null)
                {
                    Debug.Log("No error, BestScore posted to server for new facebook login");
                }
                else
                {
                    Debug.LogError("An error occurred posting the BestScore to the server for the first facebook login.");
                }
            };

            GameController.Instance.fuzzNetter.Send(lSubmitScore);
        }
                
		Debug.Log("[Facebook] ConnectFacebookRequest succeeded.");
		// Unlike the one-time steps above, these refreshes run on every successful connection.
		StartCoroutine(GameController.Instance.UpdatePushNotificaitonRegistration());
		BulletinManager.Instance.RequestBulletins();		
	}

    public bool IsLoggedIn()
    {
        return m_LoginMgr.IsLoggedIn();
    }
    
    public bool HasFacebookAccount()
    {
        return m_LoginMgr.HasFacebookAccount();
    }
    
    public void DisconnectFacebook(System.Action<bool> lCallback)
    {
        m_LoginMgr.DisconnectFacebook(GameController.Instance.fuzzNetter, lCallback);
    }
}
