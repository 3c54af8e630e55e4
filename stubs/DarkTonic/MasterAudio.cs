// Stand-in for DarkTonic's Master Audio plugin (not shipped): the files only name its namespace in a using directive, so it holds one internal empty class that lets the directive compile.
namespace DarkTonic.MasterAudio
{
    internal static class NamespaceAnchor
    {
    }
}
