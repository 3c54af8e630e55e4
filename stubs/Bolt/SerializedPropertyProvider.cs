// Stand-in for Ludiq's serialized property providers (Bolt visual scripting not shipped): an asset per value type, for the inspector; nothing reads a value from it.
using System;
using UnityEngine;

namespace Ludiq
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SerializedPropertyProviderAttribute : Attribute
    {
        public SerializedPropertyProviderAttribute(Type type)
        {
            this.type = type;
        }

        public Type type { get; private set; }
    }

    public abstract class SerializedPropertyProvider<T> : ScriptableObject
    {
    }
}
