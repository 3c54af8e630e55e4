// Stand-in for the Unity engine's Graphics, GL and Gizmos (engine not shipped): nothing is drawn, so the draw calls do nothing; the settings are kept.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }

    public static class GL
    {
        public static bool wireframe { get; set; }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
