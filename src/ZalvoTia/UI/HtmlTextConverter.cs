/*
 * Converts a limited HTML fragment into TextMeshPro rich text and assigns the result to the
 * referenced text component.
 */
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;

namespace ZalvoTia.UI {
public class HtmlTextConverter : MonoBehaviour {

    public TMP_Text TextMesh;
    public string inputString = string.Empty;

    private string linkPattern = @"<a[\/\s]*?href=[\""'](.*?)[\""'][?=>](.*?)<\/a>";
    private string linkSubstitute = "<link=\"$1\">$2</link>";

	// Use this for initialization
	void Start () {
        
	}

	// Update is called once per frame
	void Update () {
 
	}

    public void SetText(string text)
    {
        text = text.Replace("\\\"", "\"");

        // Centred paragraphs become align tags on their own lines, e.g. <p
        // style="text-align:center">Hi</p> becomes newline, <align="center">Hi</align>, newline.
        // This runs before the generic </p> replacement.
        text = Regex.Replace(text, @"(<p style=""text-align:\s?center;?"">)(.*?)(</p>)", System.Environment.NewLine + "<align=\"center\">$2</align>" + System.Environment.NewLine);
        

        text = text.Replace("</p>", System.Environment.NewLine);
        text = text.Replace("<br/>", System.Environment.NewLine);


        text = text.Replace("<div>", string.Empty);
        text = text.Replace("</div>", string.Empty);

        text = Regex.Replace(text, "<[p][^>]*>", string.Empty);
        text = Regex.Replace(text, "<p[^>]*>", string.Empty);

        
        Regex regex = new Regex(linkPattern);
        // Anchors become link tags, e.g. <a href="x">y</a> becomes <link="x">y</link>.
        text = regex.Replace(text, linkSubstitute);

        TextMesh.text = text;
    }
}
}
