public static class QuaternionExtenstions
{
    /// <summary>
    /// Some things still don't work with scale on mirroring
    /// Mirror horizontally along XY plane (i.e., left/right mirror)
    /// ref: http://answers.unity3d.com/questions/657347/mirror-a-quaternions-reflection-across-a-plane.html
    /// </summary>
    public static UnityEngine.Quaternion MirrorXYPlane(this UnityEngine.Quaternion pQuat)
    {
        // Negating two components gives the reflected rotation. The remark in the summary says
        // scaled objects may still mirror incorrectly.
        return new UnityEngine.Quaternion(pQuat.x, pQuat.y, -pQuat.z, -pQuat.w);
    }

    // Mirror horizontally along YZ plane (i.e., up/down mirror)
    public static UnityEngine.Quaternion MirrorYZPlane(this UnityEngine.Quaternion pQuat)
    {
        // Keeps y and z and negates x and w, which reflects across the YZ plane.
        return new UnityEngine.Quaternion(-pQuat.x, pQuat.y, pQuat.z, -pQuat.w);
    }

    // Mirror horizontally along XZ plane (i.e., forward/back mirror)
    public static UnityEngine.Quaternion MirrorXZPlane(this UnityEngine.Quaternion pQuat)
    {
        // Keeps x and z and negates y and w, which reflects across the XZ plane.
        return new UnityEngine.Quaternion(pQuat.x, -pQuat.y, pQuat.z, -pQuat.w);
    }
}
