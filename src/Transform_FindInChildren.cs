/// <summary>
/// Searches a transform's hierarchy by name; source itself is never matched. FindInChildren first
/// tries Transform.Find, then recurses depth-first through the children in order and returns the
/// first hit or null. FindManyInChildren collects every descendant with exactly that name, each
/// parent before its own descendants. FindManyComponentsInChildren takes the first T at or below
/// each match, including inactive objects, so a match with no T below it throws
/// IndexOutOfRangeException.
/// </summary>
public static class Transform_FindInChildren
{
    public static UnityEngine.Transform FindInChildren(this UnityEngine.Transform source, string name)
    {
        var result = source.Find(name);
        if (result == null)
        {
            for (int i = 0; i < source.childCount; ++i)
            {
                var targetTrans = source.GetChild(i);
                result = FindInChildren(targetTrans, name);
                if (result !=null){ return result; }
            }
        }
        return result;
    }

    public static UnityEngine.Transform[] FindManyInChildren(this UnityEngine.Transform source, string name)
    {
        var list = new System.Collections.Generic.List<UnityEngine.Transform>(8);
        FindManyInChildren(source, name, ref list);
        return list.ToArray();
    }

    public static T[] FindManyComponentsInChildren<T>(this UnityEngine.Transform source, string name) where T : UnityEngine.Component
    {
        return GetArrayComponents<T>(FindManyInChildren(source, name));
    }

    public static T[] GetArrayComponents<T>(UnityEngine.Transform[] trans) where T : UnityEngine.Component
    {
        var array = new T[trans.Length];
        for (int i = 0; i < trans.Length; ++i)
        {
            array[i] = trans[i].GetComponentsInChildren<T>(true)[0];
        }
        return array;
    }

    public static void FindManyInChildren(this UnityEngine.Transform source, string name, ref System.Collections.Generic.List<UnityEngine.Transform> found)
    {
        for (int i = 0; i < source.childCount; ++i)
        {
            if (source.GetChild(i).name == name)
            {
                found.Add(source.GetChild(i));
            }
            FindManyInChildren(source.GetChild(i), name, ref found);
        }
    }
}
