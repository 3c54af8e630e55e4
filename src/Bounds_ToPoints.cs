/// <summary>
/// Adds ToPoints to Unity's Bounds, returning a new array of the eight min/max combinations per
/// axis.
/// </summary>
public static class Bounds_ToPoints {
    /// <summary>
    /// The eight corners of the box.
    /// </summary>
    public static UnityEngine.Vector3[] ToPoints(this UnityEngine.Bounds bounds) {
        UnityEngine.Vector3 min = bounds.min;
        UnityEngine.Vector3 max = bounds.max;

        // x changes fastest, then y, then z, so index 0 is min and index 7 is max; a zero-size box
        // gives eight equal points.
        return new UnityEngine.Vector3[] {
            new UnityEngine.Vector3(min.x, min.y, min.z),
            new UnityEngine.Vector3(max.x, min.y, min.z),
            new UnityEngine.Vector3(min.x, max.y, min.z),
            new UnityEngine.Vector3(max.x, max.y, min.z),
            new UnityEngine.Vector3(min.x, min.y, max.z),
            new UnityEngine.Vector3(max.x, min.y, max.z),
            new UnityEngine.Vector3(min.x, max.y, max.z),
            new UnityEngine.Vector3(max.x, max.y, max.z)
        };
    }
}
