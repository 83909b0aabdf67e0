/*
 * While enabled, listens for link clicks from a TextEventHandler, opens the clicked link's id as a
 * URL and logs its index, id and text.
 */
using UnityEngine;
using TMPro;

namespace ZalvoTia.UI {
public class LinkClicker : MonoBehaviour
{
	public TextEventHandler TextEventHandler;


	private void Awake()
	{
	    if (TextEventHandler == null) TextEventHandler = GetComponent<TextEventHandler>();
        if (TextEventHandler == null) Debug.LogError("Must have a TextEventHandler to work");

        
    }
	void OnEnable()
	{
	    if (TextEventHandler != null)
	    {
	        // Pairing this with the removal in OnDisable means a disabled object opens no links.
	        TextEventHandler.onLinkClick.AddListener(onLinkClick);
	    }
	}

	void OnDisable()
	{
	    if (TextEventHandler != null)
	    {
	        TextEventHandler.onLinkClick.RemoveListener(onLinkClick);
	    }
	}

	void onLinkClick(string linkID, string linkText, int linkIndex)
	{
        Application.OpenURL(linkID);
		Debug.Log("LinkClick Index: " + linkIndex + " with ID [" + linkID + "] and Text \"" + linkText + "\" has been selected.");
	}

}
}
