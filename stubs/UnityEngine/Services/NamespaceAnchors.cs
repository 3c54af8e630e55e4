// Stand-in for Unity namespaces that the files only name in using directives (UnityEngine.Analytics, Assertions, Scripting, Subsystems, XR.iOS, XR.iOS.Providers): each holds one internal empty class so the directive compiles.
namespace UnityEngine.Analytics
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.Scripting
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.Subsystems
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.XR.iOS
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.XR.iOS.Providers
{
    internal static class NamespaceAnchor
    {
    }
}
