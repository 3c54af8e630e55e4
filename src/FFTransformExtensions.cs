/// <summary>
/// Walks self's parent chain upward and returns true when it meets target; self itself doesn't
/// count, and a null target returns true.
/// </summary>
public static class FFTransformExtensions
{
    public static bool IsDescendantOf(this UnityEngine.Transform self, UnityEngine.Transform target) {
        if( target == null )
            return true;
        for (UnityEngine.Transform parent = self.parent; parent != null; parent = parent.parent) {
            if (parent == target) {
                return true;
            }
        }
        return false;
    }
}
