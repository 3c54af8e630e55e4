/// <summary>
/// SignedAngle returns the unsigned angle between a and b in degrees, negated when a x b points
/// away from normal; because Mathf.Sign(0) is 1, a perpendicular cross product stays positive.
/// </summary>
public class Vector3Utilities {

    public Vector3Utilities () {}

    public static float SignedAngle(UnityEngine.Vector3 a, UnityEngine.Vector3 b, UnityEngine.Vector3 normal) {
        var angle = UnityEngine.Vector3.Angle(a, b);
        var sign = UnityEngine.Mathf.Sign( UnityEngine.Vector3.Dot( normal, UnityEngine.Vector3.Cross( a, b ) ) );
        return angle * sign;
    }
}
