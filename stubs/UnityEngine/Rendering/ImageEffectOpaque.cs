// Stand-in for the Unity engine's ImageEffectOpaque attribute (engine not shipped): a marker for image effects; nothing is drawn.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ImageEffectOpaque : Attribute
    {
    }
}
