// Stand-in for the game engine's immediate GUI: nothing is drawn; what each frame draws is recorded
// for the driver, and a button returns true when the driver pressed the button with its text.
using System.Collections.Generic;

namespace UnityEngine {

public static class GUI {
    public delegate void WindowFunction(int id);

    static GUISkin standard = new GUISkin(), current;
    internal static List<string> drawn = new List<string>();
    internal static string pressed;

    // Each script's OnGUI starts with the default skin.
    public static GUISkin skin { get { return current ?? standard; } set { current = value; } }

    public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
        drawn.Add("window: " + text);
        func(id);
        return clientRect;
    }

    public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }

    public static void Label(Rect position, string text) { drawn.Add("label: " + text); }
    public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
    public static void Box(Rect position, string text) { drawn.Add("box: " + text); }
    public static void DrawTexture(Rect position, Texture image) { drawn.Add("texture: " + (image == null ? "" : image.name)); }

    public static bool Button(Rect position, string text) {
        drawn.Add("button: " + text);
        if (pressed != text) return false;
        pressed = null;
        return true;
    }

    public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
}

public sealed class GUISkin : Object {
    public GUIStyle label = new GUIStyle(), button = new GUIStyle();
}

public sealed class GUIStyle {
    public int fontSize;
}
}
