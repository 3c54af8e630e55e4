/// <summary>
/// Compares each point's GetSide result with the first point's and returns false at the first
/// mismatch; an empty array counts as one side, so IntersectsBounds then reports no intersection.
/// </summary>
public static class Plane_SameSideArray {
    public static bool SameSide(this UnityEngine.Plane plane, UnityEngine.Vector3[] points) {
        if (points.Length == 0)
        {
            return true;
        }

        bool initialSide = plane.GetSide(points[0]);
        
        for (int i=1; i<points.Length; i++)
        {
            if (plane.GetSide(points[i]) != initialSide)
            {
                return false;
            }
        }

        return true;
    }
}
