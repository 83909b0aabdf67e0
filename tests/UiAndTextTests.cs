/*
 * Checks the debug console, HTML-to-rich-text conversion, link clicking, image loading and the UI
 * manager against the simulated engine, GUI and input. The constructor resets the engine and
 * subscribes to Unity's log, so messages logged during a test collect in logs. Dispose
 * unsubscribes so that later tests do not append to this instance's list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalvoTia.UI;
using Selrarel.Demo.DemoScripts;

public class UiAndTextTests : IDisposable
{
    readonly List<string> logs = new List<string>();

    public UiAndTextTests()
    {
        Engine.Reset();
        Application.logMessageReceived += OnLog;
    }

    public void Dispose() { Application.logMessageReceived -= OnLog; }

    void OnLog(string msg, string stack, LogType type) { logs.Add(msg); }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void DebugConsoleLogsAndTogglesItsUI()
    {
        // Logging is expected to create the "Debug Console" object and forward each message to
        // Unity's log.
        DebugConsole.Log("one");
        DebugConsole.Log("two");
        Assert.NotNull(GameObject.Find("Debug Console"));
        Assert.Equal(new[] { "one", "two" }, logs);

        Engine.Run(1);
        // One frame draws the toggle button, a label, and a text field holding every message, each
        // prefixed by a newline.
        Assert.Equal(new[] { "Button:Disable UI", "Label:Text:", "TextField:\none\ntwo" }, GUI.drawn);
        GUI.Click("Disable UI");
        Engine.Run(2);
        // With the UI disabled, only the button with the opposite label is drawn.
        Assert.Equal(new[] { "Button:Enable UI" }, GUI.drawn);
        GUI.Click("Enable UI");
        Engine.Run(2);
        Assert.Equal(3, GUI.drawn.Count);
    }

    [Fact]
    public void HtmlTextConverterMakesRichText()
    {
        var go = Inactive("html");
        var converter = go.AddComponent<HtmlTextConverter>();
        converter.TextMesh = go.AddComponent<TextMeshProUGUI>();
        go.SetActive(true);

        // The first style attribute uses backslash-escaped quotes and is still expected to yield
        // centre alignment. Each paragraph starts a new line and br becomes a newline. The anchor
        // becomes a link tag, while div and class are dropped.
        converter.SetText("<div><p style=\\\"text-align: center;\\\">Hi</p><p class=\"x\">a<br/>b</p><a href=\"u\">t</a></div>");

        Assert.Equal("\n<align=\"center\">Hi</align>\na\nb\n<link=\"u\">t</link>", converter.TextMesh.text);
    }

    [Fact]
    public void LinkClickerOpensTheClickedLink()
    {
        var go = Inactive("text");
        go.AddComponent<TextMeshProUGUI>().text = "<link=\"a\">ab</link>\n<link=\"http://u\">cd</link>";
        go.AddComponent<LinkClicker>();
        go.AddComponent<TextEventHandler>();
        go.SetActive(true);
        Engine.Run(1);

        // Cells are 18 x 36 from the rect's top-left (-50, 50): line 1 holds "cd" at x -50..-14.
        Click(new Vector3(-40, 0, 0));
        // Only the external link is opened, and one message names its index, id and text.
        Assert.Equal(new[] { "http://u" }, Application.openedURLs);
        Assert.Equal(new[] { "LinkClick Index: 1 with ID [http://u] and Text \"cd\" has been selected." }, logs);

        // x -5 is past the end of "cd", so no link is hit and nothing new is opened or logged.
        Click(new Vector3(-5, 0, 0));
        Assert.Single(Application.openedURLs);
        Assert.Single(logs);
    }

    /// <summary>
    /// Holds the button down for one frame and releases it on the next.
    /// </summary>
    static void Click(Vector3 at)
    {
        Input.mousePosition = at;
        Input.SetMouseButton(0, true);
        Engine.Run(1);
        Input.SetMouseButton(0, false);
        Engine.Run(1);
    }

    [Fact]
    public void ImageLoaderShowsTheImageAndReusesIt()
    {
        var path = Path.Combine(Path.GetTempPath(), "ui-test-" + Guid.NewGuid() + ".png");
        File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR42mP4zwAE/wEHAAH/PX2MSQAAAABJRU5ErkJggg=="));
        // The colour shown while loading, and kept when loading fails.
        var grey = new Color(0.4f, 0.4f, 0.4f, 0.5f);
        List<bool> results = new List<bool>(), failed = new List<bool>();
        var loader = Inactive("image").AddComponent<ImageLoader>();
        var empty = Inactive("empty").AddComponent<ImageLoader>();
        loader.OnLoaded = results.Add;
        empty.OnLoaded = failed.Add;
        loader.gameObject.SetActive(true);
        empty.gameObject.SetActive(true);
        var image = loader.GetComponent<Image>();

        loader.Load(new Uri(path).AbsoluteUri);
        // An empty address is expected to fail, report false, and leave the image grey with no
        // sprite.
        empty.Load("");
        Assert.Equal(grey, image.color);
        Engine.RunSeconds(0.5f);
        // The file is deleted here, so the later load of the same address by the empty loader must
        // fail.
        File.Delete(path);

        Assert.Equal(new[] { true }, results);
        Assert.Equal(new[] { false }, failed);
        Assert.Equal(Color.white, image.color);
        var sprite = image.overrideSprite;
        Assert.Equal(2, sprite.texture.width);
        Assert.Equal(1, sprite.texture.height);
        Assert.Equal(grey, empty.GetComponent<Image>().color);
        Assert.Null(empty.GetComponent<Image>().overrideSprite);

        // Loading an empty address on a loader that already holds a sprite still calls OnLoaded
        // and keeps the same sprite.
        loader.Load("");
        Assert.Equal(2, results.Count);
        Assert.Same(sprite, image.overrideSprite);

        empty.Load(new Uri(path).AbsoluteUri);
        Engine.RunSeconds(0.5f);
        Assert.Equal(new[] { false, false }, failed);
        Assert.Null(empty.GetComponent<Image>().overrideSprite);
    }

    [Fact]
    public void UIManagerShowsOneElementAndTogglesTheLight()
    {
        var manager = new GameObject("ui").AddComponent<UIManager>();
        manager.UIElements = new List<GameObject>();
        for (int i = 0; i < 4; i++) manager.UIElements.Add(new GameObject("element" + i));
        manager.Light = new GameObject("light");

        manager.ChangeUI(UIType.Start);
        // UIType.Start is expected to activate only the third element and deactivate the rest.
        Assert.Equal(new[] { false, false, true, false }, manager.UIElements.ConvertAll(e => e.activeSelf));
        manager.ToggleLight(false);
        Assert.False(manager.Light.activeSelf);
        manager.ToggleLight(true);
        Assert.True(manager.Light.activeSelf);
    }
}
