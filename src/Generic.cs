using UnityEngine;

/// <summary>
/// Hierarchy helpers, callable as statics or as extensions.
/// </summary>
public static class Generic
{
    /// <summary>
    /// Parents the child under the parent with an identity local pose and unit scale.
    /// </summary>
    public static void ObjectAttach(this Transform lChild, Transform lParent)
    {
        lChild.SetParent(lParent, false);
        lChild.localPosition = Vector3.zero;
        lChild.localRotation = Quaternion.identity;
        lChild.localScale = Vector3.one;
    }

    /// <summary>
    /// Sets the layer on the object and on every object below it.
    /// </summary>
    public static void ForceLayer(this GameObject lObject, int lLayer)
    {
        lObject.layer = lLayer;

        foreach (Transform lChild in lObject.transform)
        {
            ForceLayer(lChild.gameObject, lLayer);
        }
    }

    public static void DestroyChildren(GameObject lObject)
    {
        DestroyChildren(lObject.transform);
    }

    /// <summary>
    /// Destroys every child; they go at the frame's end, so they are unparented now to leave the
    /// transform empty at once.
    /// </summary>
    public static void DestroyChildren(Transform lTransform)
    {
        for (int l = lTransform.childCount - 1; l >= 0; l--)
        {
            Transform lChild = lTransform.GetChild(l);
            lChild.SetParent(null, false);
            Object.Destroy(lChild.gameObject);
        }
    }

    /// <summary>
    /// Shows or hides every child.
    /// </summary>
    public static void HideChildren(Transform lTransform, bool lShow)
    {
        foreach (Transform lChild in lTransform)
        {
            lChild.gameObject.SetActive(lShow);
        }
    }

    /// <summary>
    /// The object's path from its root, as GameObject.Find takes it ("/Root/Child/Object").
    /// </summary>
    public static string GameObjectPath(GameObject lObject)
    {
        string lPath = "/" + lObject.name;
        for (Transform lParent = lObject.transform.parent; lParent != null; lParent = lParent.parent)
        {
            lPath = "/" + lParent.name + lPath;
        }
        return lPath;
    }
}
