/// <summary>
/// A lazily created shared instance that builds paths to pre-cached files, grouped by client build
/// type. When no build type is passed, the BuildConfig "ClientBuildType" value is used. For
/// example, type "Default" and file "items" give the Resources path "PreCache/Default/items". The
/// Load methods cast the loaded asset to TextAsset, while the data-path methods point at the same
/// folder under Application.dataPath/PreCached/Resources.
/// </summary>
public class CacheManager {
    public string[] clientBuildTypes = { "Default" };

    static CacheManager _Instance;

    public static CacheManager Instance { 
        get {
            if (_Instance == null) {
                _Instance = new CacheManager();
            }
            return _Instance;
        }
    }

    public CacheManager () {

    }

    public UnityEngine.TextAsset LoadCachedFile(string fileName) {
        return (UnityEngine.TextAsset)UnityEngine.Resources.Load(GetFileResourcePath(BuildConfig.GetData("ClientBuildType"), fileName));
    }

    public UnityEngine.TextAsset LoadCachedFile(string clientBuildType, string fileName) {
        return (UnityEngine.TextAsset)UnityEngine.Resources.Load(GetFileResourcePath(clientBuildType, fileName));
    }

    public string GetFileResourcePath(string fileName) {
        return GetFileResourcePath(BuildConfig.GetData("ClientBuildType"), fileName);
    }

    public string GetFileResourcePath(string clientBuildType, string fileName) {
        return "PreCache/" + clientBuildType + "/" + fileName;
    }

    public string GetFileDataPath(string fileName) {
        return GetFileDataPath(BuildConfig.GetData("ClientBuildType"), fileName);
    }

    public string GetFileDataPath(string clientBuildType, string fileName) {
        return UnityEngine.Application.dataPath + "/PreCached/Resources/PreCache/" + clientBuildType + "/" + fileName;
    }
}
