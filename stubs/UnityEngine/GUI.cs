// Stand-in for UnityEngine (Unity 5.4 API): GUI (immediate-mode GUI; OnGUI is never called here, so these do nothing).
namespace UnityEngine
{
    public static class GUI
    {
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static string TextArea(Rect position, string text)
        {
            return text;
        }
    }
}
