// Stand-in for Boomlagoon's JSON library (not shipped): the files only name its namespace in a using directive, so it holds one internal empty class that lets the directive compile.
namespace Boomlagoon.JSON
{
    internal static class NamespaceAnchor
    {
    }
}
