/*
 * Supplies store front data from a PlayerPrefs cache and refreshes it from the server only when a
 * newer, acceptable revision exists. GetCachedStoreData first seeds the cache from files shipped
 * with the build if those are newer, then asks the server for its version. Every error or "not
 * newer" answer falls back to FetchCurrentlyCachedGetStoreFrontsResponse. Only a successful store
 * fronts download is written back with its revision and passed on. The callback is invoked once on
 * every path.
 */
using UnityEngine;
using EvneDor.Store.Cache;
using BrivaRo.MiniJSON;
using System.Collections.Generic;
using System;
using EvneDor;
using EvneDor.Store.Core;

/// <summary>
/// The store data cache manager handles getting cached store data, and using local data as fallback options.
/// </summary>
public class StoreDataCacheManager
{
  /// <summary>
  /// PlayerPrefs key holding the serialized store fronts response.
  /// </summary>
  private const string CACHED_STORE_DATA_STOREFRONTS_KEY = "CachedStoreData_GetStoreFrontsResponse";
  /// <summary>
  /// PlayerPrefs key holding the revision of that data. Reads default to -1 when it is absent.
  /// </summary>
  private const string CACHED_STORE_DATA_VERSION_KEY = "CachedStoreData_Version";

  /// <summary>
  /// A missing key reads as -1, so on first run any shipped revision of 0 or more is copied in.
  /// Later the shipped data replaces the cache only when its revision is higher: shipped 4 replaces
  /// cached 3 but not a cached 6 fetched from the server.
  /// </summary>
  private static void InitialisedShippedVersionOfCache()
  {
    TextAsset preCachedVersionFile = CacheManager.Instance.LoadCachedFile("PreCached_StoreVersion");

    if (preCachedVersionFile != null)
    {
      var preCachedVersionFileContent = Json.Deserialize(preCachedVersionFile.text) as Dictionary<string, object>;

      GetStoreDataVersionResponse preCachedStoreVersion = new GetStoreDataVersionResponse();
      preCachedStoreVersion.Deserialise(preCachedVersionFileContent);

      int cachedStoreVersionNumber = PlayerPrefs.GetInt(CACHED_STORE_DATA_VERSION_KEY, -1);
      int shippedStoreVersionNumber = preCachedStoreVersion.RevisionNumber;

      if (shippedStoreVersionNumber > cachedStoreVersionNumber)
      {
        TextAsset preCachedStoreFile = CacheManager.Instance.LoadCachedFile("PreCached_StoreFronts");
        PlayerPrefs.SetString(CACHED_STORE_DATA_STOREFRONTS_KEY, preCachedStoreFile.text);
        PlayerPrefs.SetInt(CACHED_STORE_DATA_VERSION_KEY, shippedStoreVersionNumber);
        // Writes the prefs to disk now instead of waiting for Unity to do it on quit.
        PlayerPrefs.Save();
      }
    }
    else
    {
      Debug.LogError("Could not load preCachedVersionFileContent - this should never happen");
    }
  }

  /// <summary>
  /// Rebuilds the response from the cached JSON string, whatever revision it is.
  /// </summary>
  private static GetStoreFrontsResponse FetchCurrentlyCachedGetStoreFrontsResponse()
  {
    int cachedStoreVersionNumber = PlayerPrefs.GetInt(CACHED_STORE_DATA_VERSION_KEY, -1);
    Debug.Log("[StoreDataCacheManager] Using locally cached content at version " + cachedStoreVersionNumber);

    string cachedStoreString = PlayerPrefs.GetString(CACHED_STORE_DATA_STOREFRONTS_KEY, string.Empty);

    var storeDictionary = Json.Deserialize(cachedStoreString) as Dictionary<string, object>;

    var storeResponse = new GetStoreFrontsResponse();
    storeResponse.Deserialise(storeDictionary);

    return storeResponse;
  }

  /// <summary>
  /// Writes the data and its revision together before saving, so the stored revision always
  /// describes the stored data.
  /// </summary>
  private static void UpdateCurrentlyCachedGetStoreFrontsResponse(GetStoreFrontsResponse response, int versionNumber)
  {
    string serialisedGetStoreFrontsResponse = response.Serialise();
    PlayerPrefs.SetString(CACHED_STORE_DATA_STOREFRONTS_KEY, serialisedGetStoreFrontsResponse);
    PlayerPrefs.SetInt(CACHED_STORE_DATA_VERSION_KEY, versionNumber);
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Checks to see if it is ok to accept the response for FuzzNet. It will check to see if a major version number 
  /// increase has occurred, and if not it will check to see if the new cache is higher than the currently 
  /// cached version.
  /// </summary>
  /// <param name="onlineVersions"></param>
  /// <returns></returns>
  private static bool CheckOnlineVersionIsNewerAndAcceptable(GetStoreDataVersionResponse onlineVersions)
  {
    // The shipped version file sets the CriticalVersion this build accepts. A server
    // CriticalVersion above it is refused whatever its revision.
    TextAsset preCachedVersionFile = CacheManager.Instance.LoadCachedFile("PreCached_StoreVersion");

    var preCachedVersionFileContent = Json.Deserialize(preCachedVersionFile.text) as Dictionary<string, object>;

    GetStoreDataVersionResponse preCachedStoreVersion = new GetStoreDataVersionResponse();
    preCachedStoreVersion.Deserialise(preCachedVersionFileContent);

    if (onlineVersions.CriticalVersion > preCachedStoreVersion.CriticalVersion)
    {
      return false;
    }

    // Otherwise only a revision above the cached one is accepted. Cached 5 accepts 7 but not 5,
    // and with nothing cached (-1) any revision from 0 up is accepted.
    int existingRevision = PlayerPrefs.GetInt(CACHED_STORE_DATA_VERSION_KEY, -1);
    return existingRevision < onlineVersions.RevisionNumber;
  }

  public static void GetCachedStoreData(BasicFuzzNetter fuzzNetter, Action<GetStoreFrontsResponse> callback)
  {
    // Runs on every call, so a build shipping newer data than the cache takes effect before any
    // network use.
    InitialisedShippedVersionOfCache();

    var getCurrentCacheVersion = new GetStoreDataVersion();

    if (fuzzNetter != null)
    {
      fuzzNetter.Send(getCurrentCacheVersion, new BasicFuzzNetter.Options { networkErrorAsFuzzNetError = true });
    }
    else
    {
      // Without a sender the cache is served at once and no request is made.
      callback.Invoke(FetchCurrentlyCachedGetStoreFrontsResponse());
      // Failed to create fuzznetter - user probably signed out
      return;
    }

    // Version handler: an error or an unacceptable version serves the cache; otherwise the full
    // store fronts are requested.
    getCurrentCacheVersion.fuzznetRequestCompleteCallback = (cacheRequest) =>
    {
      if (cacheRequest.fuzznetError != null)
      {
        // An issue occurred, so we will just return the cached data.
        callback.Invoke(FetchCurrentlyCachedGetStoreFrontsResponse());
        return;
      }

      var versionResponse = (GetStoreDataVersionResponse)cacheRequest.fuzznetResponse;

      bool doesOnlineRemoteVersionNeedUpdatingLocally = CheckOnlineVersionIsNewerAndAcceptable(versionResponse);

      if (!doesOnlineRemoteVersionNeedUpdatingLocally)
      {
        // No need to refetch - the network providing the version number will confirm we need not update.
        // This stops the network from having to send payloads all the time.
        callback.Invoke(FetchCurrentlyCachedGetStoreFrontsResponse());
        return;
      }

      // Ok we now need to update the cache
      var getStoreFronts = new GetStoreFronts();
      fuzzNetter.Send(getStoreFronts, new BasicFuzzNetter.Options { networkErrorAsFuzzNetError = true });
      // On error the existing cache is served and left untouched. On success the data is stored
      // under the revision from the version response, not one from the store fronts response.
      getStoreFronts.fuzznetRequestCompleteCallback = (request) =>
      {
        // Serve cached copy
        if (request.fuzznetError != null)
        {
          callback.Invoke(FetchCurrentlyCachedGetStoreFrontsResponse());
          return;
        }

        var storeFrontsResponse = (GetStoreFrontsResponse)request.fuzznetResponse;

        UpdateCurrentlyCachedGetStoreFrontsResponse(storeFrontsResponse, versionResponse.RevisionNumber);

        callback.Invoke(storeFrontsResponse);
      };
      return;
    };
  }
}
