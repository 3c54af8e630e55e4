using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.Adverts
{
/// <summary>
/// This class is used to detect if the app has crashed on the previous run as a result of the WebView initialisation performed by advert providers.
/// A check flag is set before the risky initialisation and cleared again afterwards; if it is still set on the next start, a crash occurred.
/// </summary>
public class WebViewCrashDetector : SingletonMonoBehaviour<WebViewCrashDetector>
{
    /// <summary>
    /// Crash handling works by index. Checks run only while the local trigger index is below the
    /// server index, and a server index of 0 turns everything off.
    /// </summary>
    private const bool DEFAULT_WHITELIST_RESPONSE = true;
    private const string CHECK_FLAG_KEY = "CrashCheckActive";
    private const string LOCAL_TRIGGER_INDEX_KEY = "LocalTriggerIndex";
    private const int CHECK_DELAY_SECONDS = 5;

    private List<string> _whiteList;

    //True if crash detected in the previous check
    private bool _whitelistActive = false;

    private bool _isDisabledByServer = false;

    private int _serverTriggerIndex = -1;
    private int _localTriggerIndex = -1;

    public void Start()
    {

        DontDestroyOnLoad(this.gameObject);

        // -1 sits below any positive server index, so a fresh install will run a check.
        if (!User.Instance.GetSetting(LOCAL_TRIGGER_INDEX_KEY, out _localTriggerIndex))
        {
            _localTriggerIndex = -1; //invalid default
        }

        Debug.Log("WebViewCrashDetector: LocalTriggerIndex is " + _localTriggerIndex);

        bool checkFlag = false;
        // If the flag was still true at startup, the last check never reached its delayed clear.
        // That run is treated as a crash, and providers are limited to the whitelist.
        if (User.Instance.GetSetting(CHECK_FLAG_KEY, out checkFlag))
        {
            if (checkFlag)
            {
                Debug.Log("WebViewCrashDetector: Check flag is still set. Crash detected. Hold on to your hats! She's going down!");
                _whitelistActive = true;
            }
            else
            {
                Debug.Log("WebViewCrashDetector: Check flag is deactivated. A crash did not occur during a previous check."); //Probably not needed to distinguish and log but currently left in for deeper debugging
                _whitelistActive = false;
            }
        }
        else
        {
            Debug.Log("WebViewCrashDetector: Check flag was never set. Must be a clean install/data clear/update from 1.02"); //Again, probably not needed but useful for debug
        }


    }

    /// <summary>
    /// Server callback for handling the whitelist string from the element flags sent back with priority list.
    /// 
    /// </summary>
    /// <param name="serverFlag"></param>
    public void setWhitelist(string serverFlag)
    {
        if (_whiteList == null)
        {
            _whiteList = new List<string>();
        }

        _whiteList.Clear();

        // The first '|' segment is the tag and is removed. Entries are not lower-cased here, while
        // isWhitelisted lower-cases its input, so mixed-case entries never match.
        _whiteList.AddRange(serverFlag.Split('|'));
        _whiteList.RemoveAt(0); //First element is the flag identifier and is always CRASH_TEST_WHITELIST
    }

    public void setServerTriggerIndex(int index)
    {
        // Index 0 disables checks and whitelisting and clears any pending flag.
        if (index == 0)
        {
            _isDisabledByServer = true;
            _localTriggerIndex = 0;
            _serverTriggerIndex = 0;
            User.Instance.SetSetting(CHECK_FLAG_KEY, false);
        }
        else
        {
            _serverTriggerIndex = index;

            // A newer server index gives a fresh start. Earlier crash results are dropped so the
            // new check can run.
            if (_serverTriggerIndex > _localTriggerIndex)
            {
                _whitelistActive = false;
                User.Instance.SetSetting(CHECK_FLAG_KEY, false);
            }
        }
    }



    /// <summary>
    /// Checks if providers are whitelisted to be initialized in the case of a previous crash
    /// </summary>
    public bool isWhitelisted(string item)
    {
        // If there has been no crash, no whitelist, or the server has disabled checks, every
        // provider is allowed.
        if (!_isDisabledByServer && _whitelistActive && _whiteList != null) //Make sure the whitelist check is activated (meaning we had a previous crash)
        {
            return (_whiteList.Contains(item.ToLower()));
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Call this before the risky initialisation. It records the server index locally, so each
    /// index triggers at most one check.
    /// </summary>
    public void setCheckFlag()
    {
        if (_localTriggerIndex < _serverTriggerIndex && !_isDisabledByServer)//The whole "should whitelist" should probably be further separated from the "should perform a crashtest"
        {
            _localTriggerIndex = _serverTriggerIndex;
            User.Instance.SetSetting(LOCAL_TRIGGER_INDEX_KEY, _localTriggerIndex);
            User.Instance.SetSetting(CHECK_FLAG_KEY, true);
        }
    }

    #region Crash test

    /// <summary>
    /// This uses the same condition as setCheckFlag. If setCheckFlag has already raised the local
    /// index, it no longer holds, so this must be called first.
    /// </summary>
    public void beginCheck()
    {
        if (_localTriggerIndex < _serverTriggerIndex && !_isDisabledByServer)//The whole "should whitelist" should probably be further separated from the "should perform a crashtest"
        {
            StartCoroutine(delayedFlagCheck());
        }
    }

    private System.Collections.IEnumerator delayedFlagCheck()
    {
        // The flag is cleared only if the app survives CHECK_DELAY_SECONDS. A crash within that
        // window leaves the flag set for the next start.
        yield return new WaitForSeconds(CHECK_DELAY_SECONDS);
        User.Instance.SetSetting(CHECK_FLAG_KEY, false);
    }

    #endregion
}
}
