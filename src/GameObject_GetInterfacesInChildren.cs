public static class GameObject_GetInterfacesInChildren {
    /// <summary>
    /// Builds, once per interface type, the list of every loaded Component type that implements it,
    /// and caches it in interfaceTypeMap. Later calls return the cached list, so types loaded
    /// afterwards are not picked up.
    /// </summary>
    private static System.Collections.Generic.List<System.Type> GetOrBuildTypes(System.Type interfaceType) {
        System.Collections.Generic.List<System.Type> types;
        if (!interfaceTypeMap.TryGetValue(interfaceType, out types)) {
            System.Type compType = typeof(UnityEngine.Component);
            // GetTypes runs over every loaded assembly, which makes the first call for each
            // interface the expensive one.
            System.Collections.Generic.IEnumerable<System.Type> allTypes = System.Linq.Enumerable.SelectMany(
                System.AppDomain.CurrentDomain.GetAssemblies(),
                (System.Reflection.Assembly assembly) => assembly.GetTypes());
            System.Collections.Generic.IEnumerable<System.Type> matching = System.Linq.Enumerable.Where(
                allTypes,
                (System.Type type) => interfaceType.IsAssignableFrom(type) && compType.IsAssignableFrom(type));
            types = new System.Collections.Generic.List<System.Type>(matching);
            interfaceTypeMap.Add(interfaceType, types);
        }
        return types;
    }

    public static System.Collections.Generic.Dictionary<System.Type, System.Collections.Generic.List<System.Type>> interfaceTypeMap = new System.Collections.Generic.Dictionary<System.Type, System.Collections.Generic.List<System.Type>>();

    /// <summary>
    /// Gets all components of type `T`, including those on `source` itself.
    /// </summary>
    /// <typeparam name="T">The type of component to match.</typeparam>
    /// <param name="source">The parent object of the `Component`s.</param>
    /// <param name="includeInactive">Whether or not components on inactive objects should be included.</param>
    /// <returns>A list of all components that matched `T` in the object's children.</returns>
    public static System.Collections.Generic.List<T> GetInterfacesInChildren<T>(this UnityEngine.GameObject source, bool includeInactive) where T : class
    {
        // Get all and populate with matching Components only:
        UnityEngine.Component[] children = source.GetComponentsInChildren<UnityEngine.MonoBehaviour>(includeInactive);
        System.Collections.Generic.List<T> matches = new System.Collections.Generic.List<T>(16);
        {
            int i = 0;
            T match;
            for (; i < children.Length; ++i)
            {
                // The "as" cast skips components that do not implement T and keeps the matching
                // ones in hierarchy order.
                match = children[i] as T;
                if (match != null)
                    matches.Add(match);
            }
        }

        return matches;
    }

    /// <summary>
    /// Returns the specified 'T' interface from this game object, or null
    /// </summary>
    /// <typeparam name="T">The interface to get</typeparam>
    /// <param name="source">The game object to get the interface from</param>
    /// <returns>The found script, T, or null</returns>
    public static T GetInterface<T>(this UnityEngine.GameObject source) where T : class
    {
        // retrieve all runtime scripts
        UnityEngine.Component[] components = source.GetComponents(typeof(UnityEngine.MonoBehaviour));
        T retInterface = null;
        for (int i = 0; i < components.Length; ++i)
        {
            // Components whose script is missing show up as null entries, and casting them would
            // add nothing.
            if (components[i] == null)
                continue;

            retInterface = components[i] as T;
            if (retInterface != null)
                return retInterface;
        }
        return null;
    }

    /// <summary>
    /// Gets all instances of 'T' interface from this game object.
    /// </summary>
    public static System.Collections.Generic.List<T> GetInterfaces<T>(this UnityEngine.GameObject source) where T : class
    {
        // retrieve all runtime scripts on source
        UnityEngine.Component[] components = source.GetComponents(typeof(UnityEngine.MonoBehaviour));

        System.Collections.Generic.List<T> retList = new System.Collections.Generic.List<T>(components.Length);

        T retInterface = null;
        for (int i = 0; i < components.Length; ++i)
        {
            if (components[i] == null)
                continue;

            retInterface = components[i] as T;
            // Only components that pass the "is T" check are added, so the list never holds nulls.
            if (components[i] is T)
                retList.Add(retInterface);
        }

        return retList;
    }

    /// <summary>
    /// Searches the source and all its ancestors, to return the interface.
    /// </summary>
    public static T GetInterfaceInParent<T>(this UnityEngine.GameObject source) where T : class
    {
        T retInterface = source.transform.GetInterfaceInParent<T>();
        return retInterface;
    }

    /// <summary>
    /// Searches the source and all its ancestors, to return the interface.
    /// </summary>
    public static T GetInterfaceInParent<T>(this UnityEngine.Transform source) where T : class
    {
        // Walks up from source through each parent and returns the first match. The search checks
        // source itself first and stops at the root.
        while (source != null)
        {
            T script = source.gameObject.GetInterface<T>();
            if (script != null)
                return script;

            source = source.parent;
        }

        return default(T);
    }
}
