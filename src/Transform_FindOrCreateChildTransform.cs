/// <summary>
/// Walks a slash-separated path below source and creates each missing segment as a GameObject with
/// identity local position, rotation and scale. For "a/b" it finds or creates a, then recurses with
/// "/b"; the recursive call strips the leading slash and trims the rest. An empty path throws at
/// path[0].
/// </summary>
public static class Transform_FindOrCreateChildTransform {
    public static UnityEngine.Transform FindOrCreateChildTransform(this UnityEngine.Transform source, string path) {
        if (path[0] == '/') {
            path = path.Substring(1).Trim();
        }

        var splitIndex = path.IndexOf('/');
        string first, sub;
        if (splitIndex == -1) {
            first = path;
            sub = string.Empty;
        } else {
            first = path.Substring(0, splitIndex);
            sub = path.Substring(splitIndex);
        }

        var child = source.Find(first);
        if (child == null) {
            child = new UnityEngine.GameObject(first).transform;
            child.parent = source.transform;
            child.transform.localPosition = UnityEngine.Vector3.zero;
            child.transform.localRotation = UnityEngine.Quaternion.identity;
            child.transform.localScale = UnityEngine.Vector3.one;
        }

        if (!string.IsNullOrEmpty(sub)) {
            return child.FindOrCreateChildTransform(sub);
        }

        return child;
    }
}
