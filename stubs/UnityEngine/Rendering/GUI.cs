// Stand-in for the Unity engine's immediate-mode GUI (engine not shipped): nothing is shown or clicked, so buttons answer false and fields keep their values.
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled { get; set; } = true;

        public static void DragWindow() { }
    }

    public class GUILayout
    {
        /// <summary>Runs the window's contents and returns its rectangle unchanged (nothing is dragged).</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text)
        {
            func(id);
            return screenRect;
        }

        public static void BeginVertical(string style) { }
        public static void EndVertical() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Label(string text) { }
        public static void Space(float pixels) { }
        public static bool Button(string text) { return false; }
        public static string TextField(string text) { return text; }
        public static int SelectionGrid(int selected, string[] texts, int xCount) { return selected; }
    }
}
