// Stand-in for Unity's immediate-mode GUI: nothing is drawn. Each GUI pass lists its controls in
// GUI.drawn ("Button:Disable UI", "Label:Text:", "TextField:...") for the host to read, and the host
// clicks a button by its text with GUI.Click; the next pass's Button of that text returns true.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : ScriptableObject { }

    public sealed class GUILayoutOption
    {
        internal readonly float width;
        internal GUILayoutOption(float width) { this.width = width; }
    }

    public static class GUI
    {
        public static GUISkin skin;

        // What the last GUI pass drew, in order.
        public static readonly List<string> drawn = new List<string>();

        static readonly List<string> pending = new List<string>(), clicks = new List<string>();

        static GUI()
        {
            Engine.BeforeGUI += () =>
            {
                drawn.Clear();
                clicks.Clear();
                clicks.AddRange(pending);
                pending.Clear();
            };
            Engine.OnReset += () =>
            {
                drawn.Clear();
                clicks.Clear();
                pending.Clear();
                skin = null;
            };
        }

        // Host: clicks the button with this text; the next GUI pass reports it.
        public static void Click(string buttonText) { pending.Add(buttonText); }

        internal static void Draw(string kind, string text) { drawn.Add(kind + ":" + text); }

        internal static bool Button(string text)
        {
            Draw("Button", text);
            return clicks.Remove(text);
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("Label", text); }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            GUI.Draw("TextField", text);
            return text;
        }

        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
    }
}
