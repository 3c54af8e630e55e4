/// <summary>
/// Returns true when the points Bounds_ToPoints yields for the bounds lie on both sides of the
/// plane.
/// </summary>
public static class Plane_IntersectsBounds {
    public static bool IntersectsBounds(this UnityEngine.Plane plane, UnityEngine.Bounds bounds) {
        return(!Plane_SameSideArray.SameSide(plane, Bounds_ToPoints.ToPoints(bounds)));
    }
}
