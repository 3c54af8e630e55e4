using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using EvneDor;
using EvneDor.CloudDocument.CloudDocumentManager;
using EvneDor.CloudDocument.Core;

/// <summary>
/// The player's saved settings. Every value is kept locally through an IPlayerPrefsAdaptor; the
/// values set with the Cloud calls are also written into the cloud document, which is synchronised
/// with the server. A synchronisation that brings data back, or meets a conflict, leaves an action
/// for the game to resolve (CloudActionRequired); a failed one leaves the local copy as it is.
/// </summary>
public abstract class FFCloudUser : SingletonMonoBehaviour<User>
{
    /// <summary>
    /// What the game must do before the synchronised data is settled.
    /// </summary>
    public enum eCloudActionRequired
    {
        None,
        /// <summary>Data came down from the server and waits to be applied.</summary>
        SyncRequired,
        /// <summary>The local and the server documents differ and the player must pick one.</summary>
        Conflict,
        /// <summary>The server document was written by a newer version of the game.</summary>
        ClientUpdateRequired
    }

    /// <summary>
    /// A cloud key and the type its value must have when it comes down from the server.
    /// </summary>
    public class CloudPref
    {
        public string m_Key;
        public Type m_DataType;
    }

    /// <summary>
    /// The layout version of the cloud document this game writes.
    /// </summary>
    protected const int CLOUD_DATA_VERSION = 1;

    public event Action OnCloudDataDownloaded;
    public event Action OnResetCloudData;

    protected BrivaRo.IPlayerPrefsAdaptor m_PlayerPrefs;
    protected CloudDocumentManager m_CloudDocumentManager;
    protected eCloudActionRequired m_CloudActionRequired = eCloudActionRequired.None;

    // The conflict waiting for the player's choice.
    protected CloudDocument m_ConflictLocal;
    protected CloudDocument m_ConflictRemote;
    protected Action<CloudDocument> m_ConflictAcceptState;

    private Dictionary<string, Type> m_CloudKeyTypes = new Dictionary<string, Type>();
    private List<Action<bool>> m_SyncCallbacks = new List<Action<bool>>();
    private bool m_Synchronising;

    public eCloudActionRequired CloudActionRequired
    {
        get
        {
            return m_CloudActionRequired;
        }
    }

    #region Unity

    /// <summary>
    /// The settings live for the whole run, across scene loads.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        if (m_Instance != this)
        {
            return;
        }

        DontDestroyOnLoad(gameObject);
        m_PlayerPrefs = new ObscuredPrefsAdaptor(false);
        InitialiseCloud(CreateCloudDocumentManager());
    }

    protected virtual void Start()
    {
        CloudSync();
    }

    protected virtual void OnApplicationPause(bool lPaused)
    {
        if (lPaused)
        {
            m_PlayerPrefs.Save();
        }
    }

    protected virtual void OnApplicationQuit()
    {
        m_PlayerPrefs.Save();
    }

    #endregion

    #region Local Settings

    /// <summary>
    /// Answers whether the key exists; when it does not, the value is the type's default.
    /// </summary>
    public bool GetSetting(string lKey, out bool lValue)
    {
        lValue = m_PlayerPrefs.HasKey(lKey) && m_PlayerPrefs.GetBool(lKey);
        return m_PlayerPrefs.HasKey(lKey);
    }

    public bool GetSetting(string lKey, out int lValue)
    {
        lValue = m_PlayerPrefs.HasKey(lKey) ? m_PlayerPrefs.GetInt(lKey) : 0;
        return m_PlayerPrefs.HasKey(lKey);
    }

    public bool GetSetting(string lKey, out long lValue)
    {
        lValue = m_PlayerPrefs.HasKey(lKey) ? m_PlayerPrefs.GetLong(lKey) : 0;
        return m_PlayerPrefs.HasKey(lKey);
    }

    public bool GetSetting(string lKey, out float lValue)
    {
        lValue = m_PlayerPrefs.HasKey(lKey) ? m_PlayerPrefs.GetFloat(lKey) : 0.0f;
        return m_PlayerPrefs.HasKey(lKey);
    }

    public bool GetSetting(string lKey, out string lValue)
    {
        lValue = m_PlayerPrefs.HasKey(lKey) ? m_PlayerPrefs.GetString(lKey) : null;
        return m_PlayerPrefs.HasKey(lKey);
    }

    /// <summary>
    /// The typed forms above, picked by the type argument.
    /// </summary>
    public bool GetSetting<T>(string lKey, out T lValue)
    {
        object lStored;
        bool lFound;
        if (typeof(T) == typeof(bool))
        {
            bool lBool;
            lFound = GetSetting(lKey, out lBool);
            lStored = lBool;
        }
        else if (typeof(T) == typeof(int))
        {
            int lInt;
            lFound = GetSetting(lKey, out lInt);
            lStored = lInt;
        }
        else if (typeof(T) == typeof(long))
        {
            long lLong;
            lFound = GetSetting(lKey, out lLong);
            lStored = lLong;
        }
        else if (typeof(T) == typeof(float))
        {
            float lFloat;
            lFound = GetSetting(lKey, out lFloat);
            lStored = lFloat;
        }
        else if (typeof(T) == typeof(string))
        {
            string lString;
            lFound = GetSetting(lKey, out lString);
            lStored = lString;
        }
        else
        {
            throw new NotSupportedException("[User] Settings of type " + typeof(T).Name + " are not kept.");
        }

        lValue = (T)lStored;
        return lFound;
    }

    public void SetSetting(string lKey, bool lValue)
    {
        m_PlayerPrefs.SetBool(lKey, lValue);
    }

    public void SetSetting(string lKey, int lValue)
    {
        m_PlayerPrefs.SetInt(lKey, lValue);
    }

    public void SetSetting(string lKey, long lValue)
    {
        m_PlayerPrefs.SetLong(lKey, lValue);
    }

    public void SetSetting(string lKey, float lValue)
    {
        m_PlayerPrefs.SetFloat(lKey, lValue);
    }

    public void SetSetting(string lKey, string lValue)
    {
        m_PlayerPrefs.SetString(lKey, lValue);
    }

    /// <summary>
    /// Adds to the stored int (a missing key counts as 0) and answers the new value.
    /// </summary>
    public int IncrementSetting(string lKey, int lAmount = 1)
    {
        int lValue;
        GetSetting(lKey, out lValue);
        lValue += lAmount;
        SetSetting(lKey, lValue);
        return lValue;
    }

    public int DecrementSetting(string lKey, int lAmount = 1)
    {
        return IncrementSetting(lKey, -lAmount);
    }

    public bool HasKey(string lKey)
    {
        return m_PlayerPrefs.HasKey(lKey);
    }

    /// <summary>
    /// Removes the key locally and from the cloud document.
    /// </summary>
    public void DeleteKey(string lKey)
    {
        m_PlayerPrefs.DeleteKey(lKey);

        if (m_CloudDocumentManager != null && m_CloudDocumentManager.Document.Content.Remove(lKey))
        {
            StampCloudDocument();
        }
    }

    #endregion

    #region Cloud Settings

    /// <summary>
    /// Sets the value locally and in the cloud document.
    /// </summary>
    public void SetSettingCloud(string lKey, bool lValue)
    {
        SetSetting(lKey, lValue);
        SetCloudValue(lKey, lValue);
    }

    public void SetSettingCloud(string lKey, int lValue)
    {
        SetSetting(lKey, lValue);
        SetCloudValue(lKey, lValue);
    }

    public void SetSettingCloud(string lKey, long lValue)
    {
        SetSetting(lKey, lValue);
        SetCloudValue(lKey, lValue);
    }

    public void SetSettingCloud(string lKey, float lValue)
    {
        SetSetting(lKey, lValue);
        SetCloudValue(lKey, lValue);
    }

    public void SetSettingCloud(string lKey, string lValue)
    {
        SetSetting(lKey, lValue);
        SetCloudValue(lKey, lValue);
    }

    public int IncrementSettingCloud(string lKey, int lAmount)
    {
        int lValue;
        GetSetting(lKey, out lValue);
        lValue += lAmount;
        SetSettingCloud(lKey, lValue);
        return lValue;
    }

    public int DecrementSettingCloud(string lKey, int lAmount)
    {
        return IncrementSettingCloud(lKey, -lAmount);
    }

    public bool IsKeyInCloudDocument(string lKey)
    {
        return m_CloudDocumentManager != null && m_CloudDocumentManager.Document.Content.ContainsKey(lKey);
    }

    /// <summary>
    /// Names the type that the key's value must have when it comes down from the server; a value
    /// that cannot be read as that type is not applied.
    /// </summary>
    public void AddCloudKeyValidation(CloudPref lCloudPref)
    {
        m_CloudKeyTypes[lCloudPref.m_Key] = lCloudPref.m_DataType;
    }

    private void SetCloudValue(string lKey, object lValue)
    {
        if (m_CloudDocumentManager == null)
        {
            return;
        }

        m_CloudDocumentManager.Document.Content[lKey] = lValue;
        StampCloudDocument();
    }

    private void StampCloudDocument()
    {
        m_CloudDocumentManager.Document.Timestamp = FuzzNetTime.DateTimeToEpoch(FuzzNetTime.UtcNow, false);
    }

    #endregion

    #region Cloud Synchronisation

    public CloudDocumentManager CreateCloudDocumentManager()
    {
        return new CloudDocumentManager(FuzzNetterManager.Instance["Default"], CLOUD_DATA_VERSION);
    }

    /// <summary>
    /// Makes the manager the one the settings are synchronised through.
    /// </summary>
    public void InitialiseCloud(CloudDocumentManager lCloudDocumentManager)
    {
        if (m_CloudDocumentManager != null)
        {
            DeinitialiseCloud();
        }

        m_CloudDocumentManager = lCloudDocumentManager;
        m_CloudDocumentManager.OnSynchronisationComplete += OnCloudSyncComplete;
        m_CloudDocumentManager.OnSynchronisationError += OnCloudSyncError;
        m_CloudDocumentManager.OnConflictOccurred += OnCloudConflict;
        m_CloudDocumentManager.OnDataRequiresUpgrade += OnCloudDataRequiresUpgrade;
    }

    /// <summary>
    /// Lets go of the manager; a waiting action is dropped and a waiting CloudSyncForce hears
    /// that the synchronisation failed.
    /// </summary>
    public void DeinitialiseCloud()
    {
        if (m_CloudDocumentManager != null)
        {
            m_CloudDocumentManager.OnSynchronisationComplete -= OnCloudSyncComplete;
            m_CloudDocumentManager.OnSynchronisationError -= OnCloudSyncError;
            m_CloudDocumentManager.OnConflictOccurred -= OnCloudConflict;
            m_CloudDocumentManager.OnDataRequiresUpgrade -= OnCloudDataRequiresUpgrade;
            m_CloudDocumentManager = null;
        }

        SetCloudActionRequired(eCloudActionRequired.None);
        m_ConflictLocal = null;
        m_ConflictRemote = null;
        m_ConflictAcceptState = null;
        FinishSync(false);
    }

    /// <summary>
    /// Synchronises now and calls back with whether the synchronisation succeeded.
    /// </summary>
    public void CloudSyncForce(Action<bool> lCallback)
    {
        if (lCallback != null)
        {
            m_SyncCallbacks.Add(lCallback);
        }

        CloudSync();
    }

    /// <summary>
    /// Copies the cloud document into the local settings, settles the waiting action and tells
    /// the listeners that the data changed.
    /// </summary>
    public void ApplyDownloadedData()
    {
        if (m_CloudDocumentManager != null)
        {
            foreach (KeyValuePair<string, object> lEntry in m_CloudDocumentManager.Document.Content)
            {
                ApplyCloudValue(lEntry.Key, lEntry.Value);
            }
            m_PlayerPrefs.Save();
        }

        SetCloudActionRequired(eCloudActionRequired.None);

        if (OnCloudDataDownloaded != null)
        {
            OnCloudDataDownloaded();
        }
    }

    /// <summary>
    /// Tells the listeners that the local data was wiped.
    /// </summary>
    protected void ResetCloudData()
    {
        if (OnResetCloudData != null)
        {
            OnResetCloudData();
        }
    }

    /// <summary>
    /// The player's pick in a conflict: the synchronisation goes on with that document.
    /// </summary>
    protected void AcceptConflictState(CloudDocument lAcceptedDocument)
    {
        Action<CloudDocument> lAcceptState = m_ConflictAcceptState;
        m_ConflictLocal = null;
        m_ConflictRemote = null;
        m_ConflictAcceptState = null;
        SetCloudActionRequired(eCloudActionRequired.None);

        if (lAcceptState != null)
        {
            lAcceptState(lAcceptedDocument);
        }
    }

    protected virtual void SetCloudActionRequired(eCloudActionRequired lAction)
    {
        m_CloudActionRequired = lAction;
    }

    private void CloudSync()
    {
        if (m_CloudDocumentManager == null)
        {
            FinishSync(false);
            return;
        }

        // One synchronisation at a time; a forced one asked for meanwhile hears its result.
        if (m_Synchronising)
        {
            return;
        }

        m_Synchronising = true;
        m_CloudDocumentManager.Synchronise();
    }

    private void FinishSync(bool lSuccess)
    {
        m_Synchronising = false;

        List<Action<bool>> lCallbacks = new List<Action<bool>>(m_SyncCallbacks);
        m_SyncCallbacks.Clear();
        for (int i = 0; i < lCallbacks.Count; i++)
        {
            lCallbacks[i](lSuccess);
        }
    }

    private void OnCloudSyncComplete(bool lHasChanges)
    {
        if (lHasChanges)
        {
            if (m_CloudDocumentManager.Document.Version > CLOUD_DATA_VERSION)
            {
                SetCloudActionRequired(eCloudActionRequired.ClientUpdateRequired);
            }
            else
            {
                SetCloudActionRequired(eCloudActionRequired.SyncRequired);
            }
        }

        FinishSync(true);
    }

    private void OnCloudSyncError(FuzzNetError lError)
    {
        Debug.LogWarning("[User] Cloud synchronisation failed, the local settings stand: " + lError.message);
        FinishSync(false);
    }

    private void OnCloudConflict(CloudDocument lLocal, CloudDocument lRemote, Action<CloudDocument> lAcceptState)
    {
        m_ConflictLocal = lLocal;
        m_ConflictRemote = lRemote;
        m_ConflictAcceptState = lAcceptState;
        SetCloudActionRequired(eCloudActionRequired.Conflict);
    }

    /// <summary>
    /// No layout has changed since the first version, so older content is kept as it is.
    /// </summary>
    protected void OnCloudDataRequiresUpgrade(int lSavedVersion, Dictionary<string, object> lContent, Action<Dictionary<string, object>> lStoreUpgradedDocument)
    {
        lStoreUpgradedDocument(lContent);
    }

    protected void OnCloudServerError(FuzzNetError lError)
    {
        Debug.LogWarning("[User] Cloud server error: " + lError.message);
    }

    /// <summary>
    /// Writes one downloaded value locally, as the type registered for its key or else as the
    /// value's own type.
    /// </summary>
    private void ApplyCloudValue(string lKey, object lValue)
    {
        if (lValue == null)
        {
            return;
        }

        Type lType;
        if (!m_CloudKeyTypes.TryGetValue(lKey, out lType))
        {
            lType = lValue.GetType();
        }

        try
        {
            if (lType == typeof(bool))
            {
                SetSetting(lKey, Convert.ToBoolean(lValue, CultureInfo.InvariantCulture));
            }
            else if (lType == typeof(int))
            {
                SetSetting(lKey, Convert.ToInt32(lValue, CultureInfo.InvariantCulture));
            }
            else if (lType == typeof(long))
            {
                SetSetting(lKey, Convert.ToInt64(lValue, CultureInfo.InvariantCulture));
            }
            else if (lType == typeof(float) || lType == typeof(double))
            {
                SetSetting(lKey, Convert.ToSingle(lValue, CultureInfo.InvariantCulture));
            }
            else if (lType == typeof(string) && lValue is string)
            {
                SetSetting(lKey, (string)lValue);
            }
            else
            {
                Debug.LogError(string.Format("[User] Cloud value of {0} is a {1}, which is not kept; the local value stands.", lKey, lValue.GetType().Name));
            }
        }
        catch (Exception lException)
        {
            Debug.LogError(string.Format("[User] Cloud value of {0} is not a {1}; the local value stands. {2}", lKey, lType.Name, lException.Message));
        }
    }

    #endregion
}
