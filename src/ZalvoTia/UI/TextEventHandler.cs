using System;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace ZalvoTia.UI {
/// <summary>
/// Raises onLinkClick with the link's id, text and index when the mouse button goes down over a
/// link of the text beside it.
/// </summary>
public class TextEventHandler : MonoBehaviour
{
    [Serializable]
    public class LinkSelectionEvent : UnityEvent<string, string, int> { }

    public LinkSelectionEvent onLinkClick = new LinkSelectionEvent();

    private TMP_Text textComponent;

    void Awake()
    {
        textComponent = GetComponent<TMP_Text>();
    }

    void Update()
    {
        if (textComponent == null || !Input.GetMouseButtonDown(0))
            return;

        // The camera is null for text on a screen-space overlay canvas.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(textComponent, Input.mousePosition, null);
        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = textComponent.textInfo.linkInfo[linkIndex];
            onLinkClick.Invoke(linkInfo.GetLinkID(), linkInfo.GetLinkText(), linkIndex);
        }
    }
}
}
