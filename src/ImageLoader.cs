/*
 * Downloads an image from a URL into the attached UI Image and reports success or failure through
 * OnLoaded. Load starts a coroutine that greys the image, waits briefly, fetches the texture and
 * wraps it in a sprite. The sprite is cached, so later calls reuse it without downloading,
 * whatever url they pass.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]

public class ImageLoader : MonoBehaviour
{
    public Action<bool> OnLoaded;
    private Sprite loadedsprite;
    private void Start()
    {
    }

    public void Load(string url)
    {
        if (loadedsprite != null)
        {
            setLoadedSprite();
            return;
        }
        StartCoroutine(load(url));
    }
    IEnumerator load(string url)
    {
        GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f, 0.5f);
        GetComponent<Image>().overrideSprite = null;
        yield return new WaitForSeconds(0.2f);
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
        if (url == null || url == string.Empty) { OnLoaded?.Invoke(false); yield break; }

        WWW www = new WWW(url);
        yield return www;
        // A failed download reports failure and leaves the image greyed, as an empty url does.
        if (!string.IsNullOrEmpty(www.error)) { www.Dispose(); OnLoaded?.Invoke(false); yield break; }
        www.LoadImageIntoTexture(tex);
        www.Dispose();
        // The rect spans the whole texture, whose size LoadImageIntoTexture resets to the
        // downloaded image's; the (0.5, 0.5) pivot centres the sprite.
        loadedsprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f));
        setLoadedSprite();
    }

    void setLoadedSprite()
    {
        GetComponent<Image>().overrideSprite = loadedsprite;
        GetComponent<Image>().color = Color.white;
        OnLoaded?.Invoke(true);
    }
}
