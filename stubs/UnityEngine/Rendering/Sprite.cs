// Stand-in for the Unity engine's Sprite (engine not shipped): a rectangle of a texture with a pivot and its bounds in world units.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;

        // The blank placeholder for sprite art that does not ship: 1x1 pixel, no texture.
        internal Sprite()
        {
            m_Rect = new Rect(0f, 0f, 1f, 1f);
            m_Pivot = new Vector2(0.5f, 0.5f);
        }

        /// <summary>pivot is normalised over the rect (0.5, 0.5 = centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite lSprite = new Sprite();
            lSprite.m_Texture = texture;
            lSprite.m_Rect = rect;
            lSprite.m_Pivot = pivot;
            lSprite.m_PixelsPerUnit = pixelsPerUnit;
            return lSprite;
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        /// <summary>Local bounds in world units, with the pivot at the origin.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 lSize = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                Vector3 lCenter = new Vector3((0.5f - m_Pivot.x) * lSize.x, (0.5f - m_Pivot.y) * lSize.y, 0f);
                return new Bounds(lCenter, lSize);
            }
        }
    }
}
