// Stand-in for WhiteCat's Tween types (plugin not shipped): only named by generated Bolt code, so the types are empty.
using System;

namespace WhiteCat.Tween
{
    [Serializable]
    public class Interpolator
    {
    }

    [Serializable]
    public class MaterialProperty
    {
    }

    [Serializable]
    public class MaterialColorProperty
    {
    }

    [Serializable]
    public class MaterialFloatProperty
    {
    }

    [Serializable]
    public class MaterialRangeProperty
    {
    }

    [Serializable]
    public class MaterialTextureProperty
    {
    }

    [Serializable]
    public class MaterialVectorProperty
    {
    }
}
