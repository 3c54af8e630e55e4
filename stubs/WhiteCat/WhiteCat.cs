// Stand-in for WhiteCat's shared types (plugin not shipped): the time/update modes and base classes the files name.
using System;
using UnityEngine;

namespace WhiteCat
{
    public enum TimeMode
    {
        deltaTime,
        unscaledDeltaTime
    }

    public enum UpdateMode
    {
        Update,
        LateUpdate,
        FixedUpdate
    }

    public class ScriptableComponentWithEditor : MonoBehaviour
    {
    }

    [Serializable]
    public class SerializableClassWithEditor
    {
    }
}
