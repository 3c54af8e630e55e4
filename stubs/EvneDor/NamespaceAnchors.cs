// Stand-in for EvneDor/FuzzNet SDK namespaces that the files only name in using directives (EvneDor.Cloud, EvneDor.Achievements, EvneDor.MiderelTrollRace2.Users/SubPackages/Flourish, FuzzNet, FuzzyNet.StaticDataAPI.Collections/FieldObjects): each holds one internal empty class so the directive compiles.
namespace FuzzNet
{
    internal static class NamespaceAnchor
    {
    }
}

namespace FuzzyNet.StaticDataAPI.Collections
{
    internal static class NamespaceAnchor
    {
    }
}

namespace FuzzyNet.StaticDataAPI.FieldObjects
{
    internal static class NamespaceAnchor
    {
    }
}

namespace EvneDor.Cloud
{
    internal static class NamespaceAnchor
    {
    }
}

namespace EvneDor.Achievements
{
    internal static class NamespaceAnchor
    {
    }
}

namespace EvneDor.MiderelTrollRace2.Users
{
    internal static class NamespaceAnchor
    {
    }
}

namespace EvneDor.MiderelTrollRace2.SubPackages
{
    internal static class NamespaceAnchor
    {
    }
}

namespace EvneDor.MiderelTrollRace2.Flourish
{
    internal static class NamespaceAnchor
    {
    }
}
