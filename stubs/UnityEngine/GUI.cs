// Stand-in for Unity's immediate-mode GUI (GUILayout, GUILayoutOption) and Screen: nothing is
// drawn; the host presses a button by its label with GUILayout.Press and sets the screen size.
using System;

namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        static string pressed;

        // A press lasts for the next frame: the frame loop drops it after OnGUI.
        static GUILayout() { Engine.AfterOnGUI = () => pressed = null; }

        // The host's click: the next Button call with this label returns true, once.
        public static void Press(string label) { pressed = label; }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (text != pressed) return false;
            pressed = null;
            Console.WriteLine("[gui] button " + text);
            return true;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    // The screen size in pixels; the host may set it.
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
