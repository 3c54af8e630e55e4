// Stand-in for the Unity editor's UnityEditor and UnityEditor.SceneManagement namespaces (editor not shipped): the game build names them only in using directives, so each holds one internal empty class.
namespace UnityEditor
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEditor.SceneManagement
{
    internal static class NamespaceAnchor
    {
    }
}
