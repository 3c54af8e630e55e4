// Stand-in for the P2T plugin (not shipped): the files only name its namespace in a using directive, so it holds one internal empty class that lets the directive compile.
namespace P2T
{
    internal static class NamespaceAnchor
    {
    }
}
