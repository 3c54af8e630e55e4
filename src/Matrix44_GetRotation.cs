/// <summary>
/// Converts the upper 3x3 of a pure rotation matrix to a quaternion by branching on the trace. When
/// the trace is positive, w comes from sqrt(trace + 1) and x, y and z from off-diagonal
/// differences. Otherwise the largest diagonal entry decides which of x, y or z is computed
/// directly, which keeps the divisor t away from zero. For example, the identity matrix gives trace
/// 3, t = 4, w = 1 and x = y = z = 0. MaxDiff returns the largest component gap between inverse(a)
/// * b and identity.
/// </summary>
public static class Matrix44_GetRotation {

    public static float ErrorThreshold = 0.00001f;

    public static UnityEngine.Quaternion GetRotation(this UnityEngine.Matrix4x4 m) {
        float m00 = m.m00, m11 = m.m11, m22 = m.m22;

        float w, x, y, z;
        float trace = m00 + m11 + m22;
        if (trace > 0) {
            float t = UnityEngine.Mathf.Sqrt(trace + 1f) * 2f;
            w = 0.25f * t;
            x = (m.m21 - m.m12) / t;
            y = (m.m02 - m.m20) / t;
            z = (m.m10 - m.m01) / t;
        } else if ((m00 > m11) && (m00 > m22)) {
            float t = UnityEngine.Mathf.Sqrt(1.0f + m00 - m11 - m22) * 2f;
            w = (m.m21 - m.m12) / t;
            x = 0.25f * t;
            y = (m.m01 + m.m10) / t;
            z = (m.m02 + m.m20) / t;
        } else if (m11 > m22) {
            float t = UnityEngine.Mathf.Sqrt(1.0f + m11 - m00 - m22) * 2f;
            w = (m.m02 - m.m20) / t;
            x = (m.m01 + m.m10) / t;
            y = 0.25f * t;
            z = (m.m12 + m.m21) / t;
        } else {
            float t = UnityEngine.Mathf.Sqrt(1.0f + m22 - m00 - m11) * 2f;
            w = (m.m10 - m.m01) / t;
            x = (m.m02 + m.m20) / t;
            y = (m.m12 + m.m21) / t;
            z = 0.25f * t;
        }

        // The Quaternion constructor takes its arguments as (x, y, z, w), so w goes last.
        return new UnityEngine.Quaternion(x, y, z, w);
    }

    private static float MaxDiff(UnityEngine.Quaternion a, UnityEngine.Quaternion b) {
        UnityEngine.Quaternion c = UnityEngine.Quaternion.Inverse(a) * b;
        UnityEngine.Quaternion id = UnityEngine.Quaternion.identity;
        return UnityEngine.Mathf.Max(
            UnityEngine.Mathf.Abs(c.x - id.x),
            UnityEngine.Mathf.Abs(c.y - id.y),
            UnityEngine.Mathf.Abs(c.z - id.z),
            UnityEngine.Mathf.Abs(c.w - id.w)
            );
    }
}
