/// <summary>
/// Reads typed values from a parsed-JSON dictionary. When the key exists, each SafeTryGet overload
/// writes the ref value and returns true; otherwise it leaves the value untouched, logs an error
/// only if lRequired and returns false. Numbers go through GetAsFloat, which accepts only a boxed
/// double or long and returns lDefault for null; any other boxed type throws InvalidCastException.
/// The int overload truncates toward zero, e.g. 2.9 becomes 2. The string overload yields null for
/// non-string values, and the bool overload parses ToString(), so a present null value throws.
/// </summary>
public static class JSONDictHelper
{
    public static bool SafeTryGet(System.Collections.Generic.Dictionary<string, object> lDictionary, string lKey, ref string lValue, bool lRequired)
    {
        object lObject;
        if (lDictionary.TryGetValue(lKey, out lObject))
        {
            lValue = lObject as string;
            return true;
        }

        if (lRequired)
            UnityEngine.Debug.LogError("Expected dictionary to have key: " + lKey);
        return false;
    }

    public static bool SafeTryGet(System.Collections.Generic.Dictionary<string, object> lDictionary, string lKey, ref float lValue, bool lRequired)
    {
        object lObject;
        if (lDictionary.TryGetValue(lKey, out lObject))
        {
            lValue = JSONDictHelper.GetAsFloat(lObject);
            return true;
        }

        if (lRequired)
            UnityEngine.Debug.LogError("Expected dictionary to have key: " + lKey);
        return false;
    }

    public static bool SafeTryGet(System.Collections.Generic.Dictionary<string, object> lDictionary, string lKey, ref int lValue, bool lRequired)
    {
        object lObject;
        if (lDictionary.TryGetValue(lKey, out lObject))
        {
            lValue = (int)JSONDictHelper.GetAsFloat(lObject);
            return true;
        }

        if (lRequired)
            UnityEngine.Debug.LogError("Expected dictionary to have key: " + lKey);
        return false;
    }

    public static bool SafeTryGet(System.Collections.Generic.Dictionary<string, object> lDictionary, string lKey, ref bool lValue, bool lRequired)
    {
        object lObject;
        if (lDictionary.TryGetValue(lKey, out lObject))
        {
            lValue = bool.Parse(lObject.ToString());
            return true;
        }

        if (lRequired)
            UnityEngine.Debug.LogError(" Expected dictionary to have key: " + lKey);
        return false;
    }

    public static float GetAsFloat(object lObject, float lDefault = 0f)
    {
        if (lObject == null)
            return lDefault;

        double lResult = (lObject.GetType() == typeof(double)) ?
            (double)lObject :
            (long)lObject;
        return (float)lResult;
    }
}
