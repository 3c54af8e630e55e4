using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Facebook.Unity;
#if !UNITY_3_5
using System.Collections.Generic;
#endif

public class FacebookLoginManager : MonoBehaviour
{
    public string facebookAppId = string.Empty;

    [NonSerialized]
    public string facebookConnectedUserId = string.Empty;
    [NonSerialized]
    public string facebookConnectedAuthToken = string.Empty;

    [SerializeField]
    string[] permissions;

    public delegate void FacebookLoginCompleteHandler(EvneDor.Facebook.SignIn.ConnectFacebook request);
    public event FacebookLoginCompleteHandler FacebookLoginComplete;

    public delegate void FacebookLoginCancelledHandler();
    public event FacebookLoginCancelledHandler FacebookLoginCancelled;

    public delegate void FacebookLoginPreviousAccountConflictHandler(Action<bool> continueWithFacebookLogin);
    public event FacebookLoginPreviousAccountConflictHandler FacebookLoginPreviousAccountConflict;

    private EvneDor.BasicFuzzNetter _fuzznet;

    public enum eLoginResult
    {
        Failed,
        Cancelled,
        Success
    }

    void Awake()
    {
        if (!UnityEngine.Application.isEditor)
        {
            facebookConnectedUserId = null;
            facebookConnectedAuthToken = null;
        }
    }

    void Start()
    {
        Activate();

        MoonBug.AddFunction(-1, "Test GetAppLink", delegate
        {
            FB.GetAppLink(_AppLinkCallback);
        });
        MoonBug.AddFunction(-1, "Test FetchDeferredAppLinkData", delegate
        {
            FB.Mobile.FetchDeferredAppLinkData(_DeferredAppLinkCallback);
        });
    }

    public void OnApplicationPause(bool pause)
    {
        // We know that onApplicationPause gets called when we start up the application for the first time.
        // Although we don't really want to erroneously activate as this is Facebook's job and not ours,
        // this is just a quick fix and we should eventually work out a more robust manner of activating FB when needed.
        if (Time.frameCount == 0)
        {
            Debug.Log("[Facebook] Ignored OnApplication pause message on start of game.");
            return;
        }

        if (!pause)
        {
            Activate();
        }
    }

    private void Activate()
    {
        if (FB.IsInitialized)
        {
            Debug.Log("[Facebook] Activated");
            FB.ActivateApp();
        }
        else
        {
            FB.Init(delegate
            {
                Debug.Log("[Facebook] Activated");
                FB.ActivateApp();
            });
        }
    }

    public bool IsLoggedIn()
    {
        return !string.IsNullOrEmpty(facebookConnectedAuthToken);
    }

    public static bool IsInitialized()
    {
        return FB.IsInitialized;
    }

    public bool HasFacebookAccount()
    {
        string facebookUserId = PlayerPrefs.GetString("FacebookUserId");
        return !string.IsNullOrEmpty(facebookUserId) && facebookUserId != "none";
    }

    private string GetPermisssionsAsString()
    {
        StringBuilder permissionsString = new StringBuilder();
        for (int i = 0; i < permissions.Length; i++)
        {
            if (i > 0)
                permissionsString.Append(",");

            permissionsString.Append(permissions[i]);
        }

        return permissionsString.ToString();
    }

    private UI.WaitBackButtonPressedDelegate cancelButtonCallback;

    public void Login(EvneDor.BasicFuzzNetter fuzznet)
	{
		UI.Instance.DisplayWaitPanelWithCancelButton(true);

        if (cancelButtonCallback == null)
        {
            cancelButtonCallback = delegate
            {
                Debug.Log("Running FacebookLoginManager.cancelButtonCallback");
                UI.Instance.DisplayWaitPanelWithCancelButton(false);
                UI.Instance.OnWaitBackButtonPressed -= cancelButtonCallback;
                CancelFacebookLogin();
            };
        }

        UI.Instance.OnWaitBackButtonPressed += cancelButtonCallback;

		_fuzznet = fuzznet;

		if(FB.IsLoggedIn)
		{
			MoonBug.Log("[Facebook] FB.Login called - signed in to SDK, calling callback directly.");
			FBLoginCallback();
		}
		else
		{
            MoonBug.Log("[Facebook] FB.Login called - not signed in yet, invoking login");
			FB.LogInWithReadPermissions(permissions, FBLoginCallback);
		}
	}

    /// <summary>
    /// Main login hook method - all paths exit out here.
    /// </summary>
    /// <param name="result"> Result from FB SDK, will be null if we're restoring sim</param>
    void FBLoginCallback(ILoginResult result = null)
	{
        if (FacebookLoginPreviousAccountConflict == null)
        {
            Debug.LogError("[Facebook] Expected FacebookLoginPreviousAccountConflict to have a delegate assigned. We won't be able to handle account switching without one.");
        }

        Debug.Log("[Facebook] FBLoginCallback");

        if (result != null && result.Error != null)
		{
            Debug.Log("[Facebook] FB.LoginCallback, error has occurred.");

            UI.Instance.DisplayWaitPanelWithCancelButton(false);
            UI.Instance.OnWaitBackButtonPressed -= cancelButtonCallback;

            // we'll reuse some network code for this. 
            EvneDor.Facebook.SignIn.ConnectFacebook connectResponse = new EvneDor.Facebook.SignIn.ConnectFacebook(null, null);
            connectResponse.fuzznetError = new EvneDor.FuzzNetError();
            connectResponse.fuzznetError.message = "FacebookLoginManager error: " + result.Error;

            if (FacebookLoginComplete != null)
                FacebookLoginComplete(connectResponse);

            return;
        }

        if (!FB.IsLoggedIn)
		{
            Debug.Log("[Facebook] FB.LoginCallback, IsLoggedIn is false, likely canceled.");
			CancelFacebookLogin();
			return;
		}

        Debug.Log("[Facebook] FB.LoginCallback, success, continue with login flow.");

        string oldFbUserId = PlayerPrefs.GetString("PreviousFacebookUserId", "none");
        if (oldFbUserId == "none" || oldFbUserId == AccessToken.CurrentAccessToken.UserId)
        {
            LoginToFacebookWithAuthToken(AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, null);
        }
        else
        {
            if (FacebookLoginPreviousAccountConflict != null)
            {
                FacebookLoginPreviousAccountConflict(delegate (bool shouldContinue)
                {
                    if (shouldContinue)
                    {
                        EvneDor.AnonymousIdentifierManager.OnSocialNetworkLogout(
                            delegate
                            {
                                LoginToFacebookWithAuthToken(AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, null);
                            }
                        );
                    }
                    else
                    {
                        FB.LogOut();
                        CancelFacebookLogin();
                    }
                });
            }
            else
            {
                Debug.LogError("[Facebook] YOU MUST ASSIGN A LISTENER FOR FacebookLoginAccountConflict EVENTS! Facebook Login flow terminated.");
            }
        }
	}

	public void RestoreFacebookSession(EvneDor.AuthenticatedFuzzNetter fuzznet, Action<EvneDor.Facebook.SignIn.ConnectFacebook> callback)
	{
        _fuzznet = fuzznet;

        Debug.Log("[Facebook] RestoreFacebookSession called");
		if(FB.IsInitialized)
		{
            string facebookUserId = PlayerPrefs.GetString("FacebookUserId", "none");
			if (FB.IsLoggedIn)
			{
                // We've seen some strange bugs where the probability of the userId being "none" when we're logged in by facebook is higher than we were hoping.
                if (facebookUserId == "none")
                {
                    facebookUserId = AccessToken.CurrentAccessToken.UserId;
                }

                Debug.Log("[Facebook] Session is restorable, begin restoration. Existing Fbuid: " + facebookUserId);
				LoginToFacebookWithAuthToken(AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, callback);
			}
			else
			{
                Debug.Log("[Facebook] Session is not to be restored. FB.IsLoggedIn: " + FB.IsLoggedIn + " FacebookUserId: " + facebookUserId);
				callback(null);
			}
		}
		else
		{
			Debug.Log("[Facebook] FB.Init not complete, deferring session restoration.");
			FB.Init(delegate
			{
                Activate();
                RestoreFacebookSession(fuzznet, callback);
			});
		}
	}

	public void DisconnectFacebook(EvneDor.AuthenticatedFuzzNetter fuzznet, Action<bool> callback)
	{
		EvneDor.Facebook.SignIn.DisconnectFacebook request = new EvneDor.Facebook.SignIn.DisconnectFacebook();
        request.UserId = facebookConnectedUserId;

		request.fuzznetRequestCompleteCallback = delegate(EvneDor.FuzzNetRequest req)
		{
			if((req.fuzznetError == null) || (req.fuzznetError is EvneDor.Facebook.SignIn.FacebookRequiresLogin))
			{
				Debug.Log("[Facebook] Logged out successfully");
				PlayerPrefs.SetString("PreviousFacebookUserId", facebookConnectedUserId);
				PlayerPrefs.SetString("FacebookUserId", "none");
				PlayerPrefs.Save();

				facebookConnectedAuthToken = null;
				facebookConnectedUserId = null;

				callback(true);
			}
			else
			{
                Debug.LogError("[Facebook] Failed to log out with error: " + req.fuzznetError.message);
				callback(false);
			}
		};

        fuzznet.Send(request);
		FB.LogOut();
    }
	
	public void LoginToFacebookWithAuthToken(string facebookUserId, string facebookAccessToken, Action<EvneDor.Facebook.SignIn.ConnectFacebook> onComplete = null)
	{
		EvneDor.Facebook.SignIn.ConnectFacebook request = new EvneDor.Facebook.SignIn.ConnectFacebook(facebookUserId, facebookAccessToken);
		request.fuzznetRequestCompleteCallback = delegate(EvneDor.FuzzNetRequest req)
		{
			CompleteFacebookLogin((EvneDor.Facebook.SignIn.ConnectFacebook)req, onComplete);
		};

		_fuzznet.Send(request);
	}

	protected void CompleteFacebookLogin(EvneDor.Facebook.SignIn.ConnectFacebook connectFacebook, Action<EvneDor.Facebook.SignIn.ConnectFacebook> onComplete)
	{
		if ((connectFacebook.fuzznetResponse != null) && (connectFacebook.fuzznetResponse is EvneDor.Facebook.SignIn.ConnectFacebookResponse))
		{
			Debug.Log("[Facebook] Success, storing facebook details in PlayerPrefs");

			PlayerPrefs.SetString("FacebookUserId", connectFacebook.UserId);
			PlayerPrefs.SetString("FacebookName", ((EvneDor.Facebook.SignIn.ConnectFacebookResponse)connectFacebook.fuzznetResponse).DisplayName);
			PlayerPrefs.Save();

			Debug.Log("[Facebook] PlayerPrefs saved.");

			facebookConnectedUserId = connectFacebook.UserId;
			facebookConnectedAuthToken = ((EvneDor.Facebook.SignIn.ConnectFacebookResponse)connectFacebook.fuzznetResponse).NewAccessToken;

            Debug.Log("[Facebook] Updating IdentifierManager");
            EvneDor.AnonymousIdentifierManager.OnSocialNetworkLogin(((EvneDor.Facebook.SignIn.ConnectFacebookResponse)connectFacebook.fuzznetResponse).ExistingIdentifier, delegate
            {
                UI.Instance.DisplayWaitPanelWithCancelButton(false);
                UI.Instance.OnWaitBackButtonPressed -= cancelButtonCallback;

                FireFacebookLoginComplete(connectFacebook);

                if (onComplete != null)
                {
                    onComplete(connectFacebook);
                }
            });
        }
        else
        {
            UI.Instance.DisplayWaitPanelWithCancelButton(false);
            UI.Instance.OnWaitBackButtonPressed -= cancelButtonCallback;

            FireFacebookLoginComplete(connectFacebook);

            if (onComplete != null)
            {
                onComplete(connectFacebook);
            }
        }
    }

    void FireFacebookLoginComplete(EvneDor.Facebook.SignIn.ConnectFacebook connectFacebook)
    {
        if (FacebookLoginComplete != null)
        {
            Debug.Log("[Facebook] Invoking FacebookLoginComplete delegate");
            FacebookLoginComplete(connectFacebook);
        }
        else
        {
            Debug.LogWarning("[Facebook] No callback assigned to FacebookLoginComplete delegate.");
        }
    }

    public void CancelFacebookLogin()
    {
        facebookConnectedAuthToken = null;
        facebookConnectedUserId = null;

        UI.Instance.DisplayWaitPanelWithCancelButton(false);
        UI.Instance.OnWaitBackButtonPressed -= cancelButtonCallback;

        if (FacebookLoginCancelled != null)
        {
            FacebookLoginCancelled();
        }
    }

    public static IEnumerator LoadSocialNetworkProfilePictureAsync(String url, UITexture texture, Action OnProfilePictureReady, string lName)
    {
        // bulletproof code if no facebook texture was reported
        if (url == null)
        {
            yield break;
        }

        WWW getImageWWW = new WWW(url);
        yield return getImageWWW;

        if (!string.IsNullOrEmpty(getImageWWW.error))
        {
            MoonBug.Log("[UI] Error downloading image at url:" + url + "  error: " + getImageWWW.error);
        }
        else
        {
            texture.mainTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            getImageWWW.LoadImageIntoTexture((Texture2D)texture.mainTexture);
            texture.mainTexture.name = lName + url.Replace("http://graph.facebook.com/", "_ProfilePic_").Split(new char[] { '?' })[0];

            yield return null;

            if (OnProfilePictureReady != null)
                OnProfilePictureReady();
        }
        getImageWWW.Dispose();
        getImageWWW = null;
    }

    public static void DeleteProfielPicture(UITexture lTexture)
    {
        if (lTexture != null && lTexture.mainTexture != null)
        {
            DestroyImmediate(lTexture.mainTexture);
            lTexture.mainTexture = null;
        }
    }

    public static void CheckForDeferredDeepLink(Action<IAppLinkResult> lCallback)
    {
        FacebookDelegate<IAppLinkResult> lMyCallback = delegate (IAppLinkResult lResult)
        {
            _DeferredAppLinkCallback(lResult);
            lCallback(lResult);
        };

        FB.Mobile.FetchDeferredAppLinkData(lMyCallback);
    }

    public static void CheckForAppLinks(Action<IAppLinkResult> lCallback)
    {
        FacebookDelegate<IAppLinkResult> lMyCallback = delegate (IAppLinkResult lResult)
        {
            _AppLinkCallback(lResult);
            lCallback(lResult);
        };

        FB.GetAppLink(lMyCallback);
    }

    private static void _DeferredAppLinkCallback(IAppLinkResult lAppLinkData)
    {
        if (string.IsNullOrEmpty(lAppLinkData.Error))
        {
            Debug.Log("_DeferredAppLinkCallback: Url = " + lAppLinkData.Url);
            Debug.Log("_DeferredAppLinkCallback: TargetUrl = " + lAppLinkData.TargetUrl);
            Debug.Log("_DeferredAppLinkCallback: Extras = " + lAppLinkData.Extras);
        }
        else
        {
            Debug.Log("_DeferredAppLinkCallback: Error = " + lAppLinkData.Error);
        }
    }

    private static void _AppLinkCallback(IAppLinkResult lAppLinkData)
    {
        if (string.IsNullOrEmpty(lAppLinkData.Error))
        {
            Debug.Log("_AppLinkCallback: Url = " + lAppLinkData.Url);
            Debug.Log("_AppLinkCallback: TargetUrl = " + lAppLinkData.TargetUrl);
            Debug.Log("_AppLinkCallback: Extras = " + lAppLinkData.Extras);
        }
        else
        {
            Debug.Log("_AppLinkCallback: Error = " + lAppLinkData.Error);
        }
    }
}
