/*
 * Logs in to GameSparks by device once the SDK reports it is available, and logs the result. Every
 * message from the SDK's GameSparksAuthenticated event is also logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

public class GameSparkDeviceAuthenticate : MonoBehaviour
{
    [SerializeField]
    private GameSparksManager m_GameSparksManager;

    private void Start()
    {
        // This handler is attached before the manager check, so it is registered even when no
        // manager is assigned.
        GS.GameSparksAuthenticated +=  delegate(string lMessage)
        {
            Debug.LogError("***" + lMessage);
        };

        if (!m_GameSparksManager)
            return;

        StartCoroutine(GameSparksLogginRequest());
    }

    private IEnumerator GameSparksLogginRequest()
    {         
        // Wait for GameSparks to connect and authenticate
        while (!GS.Available)
            yield return null;

        // Reached only after polling once per frame until GS.Available is true. The callback gets
        // only a success flag.
        m_GameSparksManager.AuthenticateWithDevice(delegate(bool lSuccess)
        {
            if (lSuccess)
                Debug.LogError("Registered with gamesparks!");
            else
                Debug.LogError("Failed to register with gamesparks!");
        });      
    }   
}
