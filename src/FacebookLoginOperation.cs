/*
 * Runs a Facebook sign-in as a state machine that its owner advances by calling Update each frame
 * until it returns false. The first Update calls Start, which subscribes to the login manager's
 * complete, cancelled and conflict events and starts the login; the complete or cancelled event
 * then unsubscribes all three. A successful login forces a cloud sync, then waits for pending
 * cloud actions to clear and for the Facebook reward to be received. Finish then hides the Wait
 * panel, marks the operation Completed and reports the result to the optional handler.
 */
using System;
using UnityEngine;
using EvneDor;
using EvneDor.Facebook.SignIn;

public class FacebookLoginOperation
{
	public enum eState
	{
		None = 0,
		FacebookLogin = 1,
		FacebookAccountConflict = 2,
		WaitForSync = 3,
		WaitForCloudActions = 4,
		WaitForFacebookReward = 5,
		Completed = 6
	}

	private enum eResult
	{
		Success = 0,
		Error = 1,
		Cancelled = 2
	}

	public delegate void LoginCompleteHandler(bool lSuccess);

	private FacebookLoginManager m_FacebookLoginMgr;

	private Action m_OnWaitingForCloudActionsHint;

	private LoginCompleteHandler m_ExternalCompleteHandler;

	/// <summary>
	/// Starts at 0, so the first waiting log in WaitForCloudActions is written once more than five
	/// seconds have passed since level load.
	/// </summary>
	private float m_LastLoggedWaitingState;

	public eState State { get; private set; }

	public FacebookLoginOperation(FacebookLoginManager lFacebookLoginMgr, LoginCompleteHandler lCompleteHandler = null, Action lOnWaitingForCloudActionsHint = null)
	{
		m_FacebookLoginMgr = lFacebookLoginMgr;
		m_ExternalCompleteHandler = lCompleteHandler;
		m_OnWaitingForCloudActionsHint = lOnWaitingForCloudActionsHint;
		State = eState.None;
	}

	private void Start()
	{
		State = eState.FacebookLogin;
		// The three handlers are declared as null first so each delegate body can refer to all
		// three when unsubscribing.
		FacebookLoginManager.FacebookLoginCompleteHandler lInternalCompleteHandler = null;
		FacebookLoginManager.FacebookLoginCancelledHandler lInternalCancelledHandler = null;
		FacebookLoginManager.FacebookLoginPreviousAccountConflictHandler lInternalConflictHandler = null;
		// A previous-account conflict switches accounts as the game's cloud sync job, whose end
		// finishes the login.
		lInternalConflictHandler = delegate(Action<bool> lContinueWithFacebookLogin)
		{
			State = eState.FacebookAccountConflict;
			SingletonMonoBehaviour<GameController>.Instance.StartCloudSync(new CloudSyncScreens.SyncSwitchFacebookAccountsState(m_FacebookLoginMgr, () => lContinueWithFacebookLogin(true), Finish));
		};
		lInternalCompleteHandler = delegate(ConnectFacebook lConnectFacebookRequest)
		{
			m_FacebookLoginMgr.FacebookLoginComplete -= lInternalCompleteHandler;
			m_FacebookLoginMgr.FacebookLoginCancelled -= lInternalCancelledHandler;
			m_FacebookLoginMgr.FacebookLoginPreviousAccountConflict -= lInternalConflictHandler;
			// In the conflict path State has moved to FacebookAccountConflict, so a later complete
			// event only unsubscribes and leaves ending the operation to the sync job.
			if (State == eState.FacebookLogin)
			{
				// A ConnectFacebook request with any fuzznet error counts as Error; only a null
				// error counts as Success.
				FinaliseFacebookLogin((lConnectFacebookRequest.fuzznetError == null) ? eResult.Success : eResult.Error);
			}
		};
		lInternalCancelledHandler = delegate
		{
			m_FacebookLoginMgr.FacebookLoginComplete -= lInternalCompleteHandler;
			m_FacebookLoginMgr.FacebookLoginCancelled -= lInternalCancelledHandler;
			m_FacebookLoginMgr.FacebookLoginPreviousAccountConflict -= lInternalConflictHandler;
			FinaliseFacebookLogin(eResult.Cancelled);
		};
		m_FacebookLoginMgr.FacebookLoginComplete += lInternalCompleteHandler;
		m_FacebookLoginMgr.FacebookLoginCancelled += lInternalCancelledHandler;
		m_FacebookLoginMgr.FacebookLoginPreviousAccountConflict += lInternalConflictHandler;
		m_FacebookLoginMgr.Login(SingletonMonoBehaviour<GameController>.Instance.fuzzNetter);
	}

	private void FinaliseFacebookLogin(eResult lResult)
	{
		if (lResult == eResult.Cancelled)
		{
			Finish(false);
			return;
		}
		if (lResult == eResult.Error)
		{
			Debug.Log("[Facebook] ConnectFacebookRequest failed.");
			Finish(false);
			return;
		}
		SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Wait", true);
		State = eState.WaitForSync;
		SingletonMonoBehaviour<User>.Instance.CloudSyncForce(delegate (bool lSyncSuccess)
		{
			if (lSyncSuccess)
			{
				State = eState.WaitForCloudActions;
			}
			else
			{
				Debug.LogError("Facebook Login Operation: Facebook logged in, but Cloud sync failed. Cloud sync will occur again later, but may trigger conflicts");
				// Finish(true) because the Facebook login itself succeeded, so success is reported
				// even though the sync did not.
				Finish(true);
			}
		});
	}

	private void Finish(bool lSuccess)
	{
		SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Wait", false);
		State = eState.Completed;
		if (m_ExternalCompleteHandler != null)
		{
			m_ExternalCompleteHandler(lSuccess);
		}
	}

	public bool Update()
	{
		// While the game controller is cloud syncing, for example during the account-switch job,
		// the Wait panel is hidden on every frame.
		if (SingletonMonoBehaviour<GameController>.Instance.state == GameController.State.CloudSyncing)
		{
			SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Wait", false);
		}
		switch (State)
		{
		case eState.None:
			Start();
			break;
		case eState.FacebookLogin:
		case eState.FacebookAccountConflict:
			break;
		case eState.WaitForSync:
			// A successful sync callback also moves to WaitForCloudActions; this check moves on
			// sooner when a cloud action is already pending, firing the hint first.
			if (SingletonMonoBehaviour<User>.Instance.CloudActionRequired != 0)
			{
				Debug.Log("[User] Waiting for User.CloudActionRequired to be resolved by game code: " + SingletonMonoBehaviour<User>.Instance.CloudActionRequired);
				if (m_OnWaitingForCloudActionsHint != null)
				{
					// Clearing the hint after its call means it fires at most once, whether from
					// here or from the WaitForCloudActions branch.
					m_OnWaitingForCloudActionsHint();
					m_OnWaitingForCloudActionsHint = null;
				}
				State = eState.WaitForCloudActions;
			}
			break;
		case eState.WaitForCloudActions:
			if (SingletonMonoBehaviour<User>.Instance.CloudActionRequired == FFCloudUser.eCloudActionRequired.None)
			{
				// With no cloud action pending, the reward screen is shown only when no reward has
				// been received yet; otherwise the operation finishes at once.
				if (!UISingletonScreen<FacebookReward>.Instance.RewardReceived)
				{
					State = eState.WaitForFacebookReward;
					UISingletonScreen<FacebookReward>.Instance.ShowMenu();
				}
				else
				{
					Finish(true);
				}
			}
			else
			{
				if (Time.timeSinceLevelLoad - m_LastLoggedWaitingState > 5f)
				{
					Debug.Log("[User] Waiting for User.CloudActionRequired to be resolved by game code: " + SingletonMonoBehaviour<User>.Instance.CloudActionRequired);
					m_LastLoggedWaitingState = Time.timeSinceLevelLoad;
				}
				if (m_OnWaitingForCloudActionsHint != null)
				{
					m_OnWaitingForCloudActionsHint();
					m_OnWaitingForCloudActionsHint = null;
				}
			}
			break;
		case eState.WaitForFacebookReward:
			if (UISingletonScreen<FacebookReward>.Instance.RewardReceived)
			{
				Finish(true);
			}
			break;
		}
		return State != eState.Completed;
	}
}
