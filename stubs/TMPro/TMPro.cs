// Stand-in for TextMesh Pro: text components that work out the <link="id">text</link> spans of
// their text, and a hit test of a point against those links. Nothing is drawn; the layout is a
// plain one: every visible character takes a cell fontSize * 0.5 wide and fontSize high, laid out
// from the top-left corner of the RectTransform's rect (its position plus its rect, scale ignored),
// a new line at each '\n'. Rich-text tags take no cells.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : MonoBehaviour
    {
        static readonly Regex tag = new Regex("\\G<(/?)([a-zA-Z#][^<>]*)>");
        static readonly Regex linkOpen = new Regex("^link=[\"']?(.*?)[\"']?$");

        string m_text = string.Empty;
        TMP_TextInfo m_textInfo;

        // Height of a line; a character cell is half as wide.
        public float fontSize = 36f;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; m_textInfo = null; }
        }

        public TMP_TextInfo textInfo { get { return m_textInfo ?? (m_textInfo = Parse(m_text)); } }

        static TMP_TextInfo Parse(string s)
        {
            var info = new TMP_TextInfo();
            var links = new List<TMP_LinkInfo>();
            int line = 0, column = 0, open = -1;
            for (int i = 0; i < s.Length; i++)
            {
                var m = tag.Match(s, i);
                if (m.Success)
                {
                    i += m.Length - 1;
                    var name = m.Groups[2].Value;
                    if (m.Groups[1].Value == "/" && name == "link") open = -1;
                    else if (m.Groups[1].Value == "" && linkOpen.IsMatch(name))
                    {
                        open = links.Count;
                        links.Add(new TMP_LinkInfo { id = linkOpen.Match(name).Groups[1].Value, text = string.Empty });
                    }
                    continue;
                }
                char c = s[i];
                if (c == '\n') { line++; column = 0; continue; }
                if (c == '\r') continue;
                info.cells.Add(new TMP_TextInfo.Cell { line = line, column = column++, link = open });
                if (open >= 0)
                {
                    var l = links[open];
                    l.text += c;
                    links[open] = l;
                }
            }
            info.linkInfo = links.ToArray();
            info.linkCount = links.Count;
            return info;
        }
    }

    public class TextMeshPro : TMP_Text { }

    [RequireComponent(typeof(RectTransform))]
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        internal struct Cell
        {
            public int line, column, link;
        }

        internal readonly List<Cell> cells = new List<Cell>();

        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public struct TMP_LinkInfo
    {
        internal string id, text;

        public string GetLinkID() { return id; }
        public string GetLinkText() { return text; }
    }

    public static class TMP_TextUtilities
    {
        // The index of the link whose characters' cells hold the position, or -1. The camera is
        // unused: positions are taken as world (overlay canvas) coordinates.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            var rt = text.transform as RectTransform;
            Vector3 origin = text.transform.position;
            float left = origin.x + (rt != null ? rt.rect.xMin : 0f);
            float top = origin.y + (rt != null ? rt.rect.yMax : 0f);
            float x = (position.x - left) / (text.fontSize * 0.5f), y = (top - position.y) / text.fontSize;
            if (x < 0f || y < 0f) return -1;
            foreach (var cell in text.textInfo.cells)
            {
                if (cell.link >= 0 && cell.line == (int)y && cell.column == (int)x) return cell.link;
            }
            return -1;
        }
    }
}
