using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using GameSparks.Api.Messages;

/// <summary> 
/// This class is the single point GameSparks manager.
/// It holds the authentication data and gives access to the submodules that manage the different features of the game
/// </summary>
public class GameSparksManager : MonoBehaviour
{


    public delegate void AuthenticationCallback(bool lSuccess);

    [SerializeField] bool m_VerboseLogs = false;

    //The Realtime Session Info
    public RealtimeSessionInfo sessionInfo { get; private set; }

    //The GameSparksRTUnity instance
    public GameSparksRTUnity gameSparksRTUnity { get; private set; }

    /// <summary>
    /// Setting this with verbose logs on writes the response's JSON to the Unity log.
    /// </summary>
    private GameSparks.Api.Responses.AuthenticationResponse m_AuthenticationData;
    public GameSparks.Api.Responses.AuthenticationResponse authenticationData
    {
        get{ return m_AuthenticationData; }
        set
        {
            m_AuthenticationData = value;
            if (m_VerboseLogs)
                UnityEngine.Debug.Log("Set new authentication data: " + m_AuthenticationData.JSONString);
        }
    }

    //versioning for matchmaking
    [SerializeField] int m_MatchmakingVersion = 0; // the current version of our matchmaking system
    public int MatchmakingVersion
    {
        get{ return m_MatchmakingVersion; }
    }
    //a dictionary of all the Game Sparks game modules
    Dictionary<Type, MonoBehaviour> m_Submodules;

    // authnicate with device
    public void AuthenticateWithDevice(Action<bool> lCallback){

        if (m_VerboseLogs)
        {
            Log("Sending DeviceAuthenticationRequest Request to GameSparks");
        }

        // follin order of operation. 1. send authenticate request 2. perform action based on response
        // send device authenticate request 
        new GameSparks.Api.Requests.DeviceAuthenticationRequest().Send((lResponse) => {

            // On failure the previous authenticationData is kept; only a successful response
            // replaces it.
            if (lResponse.HasErrors)
            {
                LogError ("Authentication Error: " + lResponse.Errors.JSON);

                // The callback is optional; a null callback still lets authentication complete.
                if (lCallback != null)
                    lCallback(false);
            }
            else
            {
                authenticationData = lResponse;
                if (lCallback != null)
                    lCallback(true);
            }

        });
    }


    //global game sparks manager message
    private void Log(string lMessage) { if (m_VerboseLogs) UnityEngine.Debug.Log(string.Format("[GameSparksManager] {0}", lMessage)); }
    private void LogWarning(string lMessage) { if (m_VerboseLogs) UnityEngine.Debug.LogWarning(string.Format("[GameSparksManager] {0}", lMessage)); }
    /// <summary>
    /// Errors are logged even when m_VerboseLogs is off, unlike Log and LogWarning.
    /// </summary>
    private void LogError(string lMessage) { UnityEngine.Debug.LogError(string.Format("[GameSparksManager] {0}", lMessage)); }

    /// <summary>
    /// Retrieve a SubModule from the GameSparks Mananger, such as GSMatchmaking or GSRPCManager.  Caches results for faster re-use later.
    /// </summary>
    public T GetModule<T>() where T : MonoBehaviour
    {
        // The cache is keyed by the exact requested type, so asking for a base type and a derived
        // type makes separate lookups.
        Type lType = typeof(T);
        if (m_Submodules != null && m_Submodules.ContainsKey(lType))
            return (T)m_Submodules[lType];
        
        //if not in dictionary, add it
        T lComponent = (T)GetComponent(lType);
        // Only found components are cached, so a missing module is searched for again on every
        // call.
        if (lComponent != null)
        {
            //initialize dictionary if not done already
            if (m_Submodules == null)
                 m_Submodules = new Dictionary<Type, MonoBehaviour>();

            m_Submodules[lType] = (MonoBehaviour)lComponent;
        }

        return lComponent;
    }
    
}
