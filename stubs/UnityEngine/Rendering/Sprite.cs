// Stand-in for the Unity engine's Sprite (engine not shipped): made from a texture; nothing reads it back, so it holds nothing.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // The blank placeholder for sprite art that does not ship.
        internal Sprite()
        {
        }

        /// <summary>pivot is normalised over the rect (0.5, 0.5 = centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite();
        }
    }
}
