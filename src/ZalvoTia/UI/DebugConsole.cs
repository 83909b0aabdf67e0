/*
 * Collects logged lines into the text of one static console instance, creating a host GameObject
 * on the first Log if none exists, and draws that text with IMGUI behind a button that hides or
 * shows it.
 */
using UnityEngine;
using System;

namespace ZalvoTia.UI {
public class DebugConsole: MonoBehaviour
{
    static DebugConsole current;

    public GUISkin fb_GUISkin;

    bool UIEnabled = true;

    void Awake()
    {
        // The most recent instance to wake becomes the target of every Log call.
        DebugConsole.current = this;
    }

    string text = string.Empty;

    public static void Log(string text)
    {
        if (DebugConsole.current == null)
        {
            var go = new GameObject("Debug Console");
            DebugConsole.current = go.AddComponent<DebugConsole>();
        }

        DebugConsole.current.text += "\n" + text;

		Debug.Log( text, DLogType.Log );
    }

    void OnGUI()
    {
        GUI.skin = fb_GUISkin;

        if (UIEnabled)
        {
            if (GUILayout.Button("Disable UI"))
            {
                UIEnabled = false;
            }

            GUILayout.BeginHorizontal();
            GUILayout.Label("Text:", GUILayout.Width(Screen.width*0.2f));
            GUILayout.EndHorizontal();

            // Reads the shared instance's text, so every console shows the same accumulated log.
            GUILayout.TextField(DebugConsole.current.text);
            GUILayout.Space(20);
        }
        else
        {
            if (GUILayout.Button("Enable UI"))
            {
                UIEnabled = true;
            }
        }
    }
}
}
