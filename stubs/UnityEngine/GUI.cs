// Stand-in for UnityEngine's immediate-mode GUI: it draws nothing and records, for the frame, what
// was drawn, so that the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, LowerLeft }

    public class GUIStyle
    {
        public TextAnchor alignment;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static Color color = Color.white;

        // What OnGUI drew in the last frame, a line each.
        public static List<string> drawn = new List<string>();

        public static void Box(Rect position, string text)
        {
            drawn.Add("Box " + position + " " + color + " " + text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawn.Add("Label " + position + " " + style.alignment + " " + text);
        }
    }
}
