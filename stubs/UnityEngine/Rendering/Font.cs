// Stand-in for the Unity engine's Font (engine not shipped): a named font; no glyphs are rasterised.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        // The blank placeholder for font files that do not ship.
        internal Font() { }

        /// <summary>Unity renders the glyphs into the font texture; there is no texture here.</summary>
        public void RequestCharactersInTexture(string characters, int size) { }
    }
}
