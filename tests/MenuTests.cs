/*
 * Drives the menu side of a built scene and checks what it shows over time: the splash and fader
 * sequence, the mouse tutorial states under InputMouse and raw input, the delayed start of the
 * intro, the join screen, camera rig moves, the log panel and the VFX trigger. Each test resets
 * the engine, feeds input, advances time with Engine.Run or Engine.RunSeconds and asserts on
 * component state.
 */
using System;
using System.Collections.Generic;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine;
using UnityEngine.Audio;
using static UnityEngine.Playables.PlayState;
using Xunit;
using S = MouseTutController.States;

public class MenuTests : IDisposable
{
    /// <summary>
    /// Filled by OnLog as "type:message", so a plain GotoGame log is matched as "Log:GotoGame" and
    /// a warning as "Warning:..." text.
    /// </summary>
    readonly List<string> logs = new List<string>();

    public MenuTests()
    {
        Engine.Reset();
        Application.logMessageReceived += OnLog;
    }

    /// <summary>
    /// logMessageReceived is a static event, so without unsubscribing here this instance's list
    /// would keep collecting messages from later tests.
    /// </summary>
    public void Dispose() { Application.logMessageReceived -= OnLog; }

    void OnLog(string msg, string stack, LogType type) { logs.Add(type + ":" + msg); }

    static GameScene Scene(int mice)
    {
        var s = GameScene.Build();
        s.Activate(mice);
        Engine.Run(3);
        return s;
    }

    static void Is(S state, MouseTutController t) { Assert.Equal(state, t.GetCurrentState()); }

    static float Fill(MouseTutController t, string name) { return t.mouseImage.material.GetFloat(name); }

    [Fact]
    public void MenuFlowShowsSplashThenSceneAndHoldsTheIntro()
    {
        var s = Scene(1);
        var cc = s.cameraController;
        Is(S.Attract, s.tutorials[0]);
        Is(S.Init, s.tutorials[1]);
        Assert.Same(s.flow.menuSnapshot, AudioMixerSnapshot.current);
        Assert.Equal("Not enough mice connected", cc.logText.text);

        // Expected timeline: splash and log fully shown at 4 s, splash mid-fade at 6 s, splash
        // gone and fader mid-fade at 8 s, fader and log gone at 10 s with the intro still paused
        // at its start.
        Engine.RunSeconds(4);
        Assert.Equal(1f, cc.splashCanvasGroup.alpha);
        Assert.Equal(1f, cc.logCanvasGroup.alpha);
        Engine.RunSeconds(2);
        Assert.InRange(cc.splashCanvasGroup.alpha, 0.01f, 0.99f);
        Engine.RunSeconds(2);
        Assert.Equal(0f, cc.splashCanvasGroup.alpha);
        Assert.InRange(cc.faderCanvasGroup.alpha, 0.01f, 0.99f);
        Engine.RunSeconds(2);
        Assert.Equal(0f, cc.faderCanvasGroup.alpha);
        Assert.Equal(0f, cc.logCanvasGroup.alpha);
        Assert.Equal(Paused, s.intro.state);
        Assert.InRange(s.intro.time, 0, 0.05);
    }

    [Fact]
    public void TutorialFillsTheGaugeThenTheWheelAndEnds()
    {
        var s = Scene(2);
        var tut = s.tutorials[0];
        int done = 0;
        tut.StartTutorial(() => done++);
        // Holding both buttons of mouse 0 half-fills the gauge in 1 s and reaches HoldSuccess by
        // 2.05 s, so a full hold takes about 2 s.
        InputMouse.SetButtons(0, true, true);
        Engine.RunSeconds(1);
        Assert.InRange(Fill(tut, "_Fill"), 0.4f, 0.6f);
        Engine.RunSeconds(1.05f);
        Is(S.HoldSuccess, tut);
        Assert.Equal(1, tut.yes.particleSystems[0].playCount);
        Engine.RunSeconds(3);
        Is(S.ScrollPrompt, tut);

        // One scroll unit per step reads 0.3–0.5 on _Fill2 after 10 steps and succeeds by 25; the
        // callback runs exactly once.
        InputMouse.SetScroll(0, 1);
        Engine.Run(10);
        Assert.InRange(Fill(tut, "_Fill2"), 0.3f, 0.5f);
        Engine.Run(15);
        Is(S.ScrollSuccess, tut);
        Assert.Equal(1, done);

        tut.EndTutorial();
        Engine.Run(5);
        Is(S.Done, tut);
        Assert.False(tut.mainParent.activeSelf);
        Assert.Equal(0f, tut.scrollSuccessCanvasGroup.alpha);

        // A fade still running when the state changes does not bring its image back.
        tut.StartTutorial();
        Engine.Run(1);
        tut.EndTutorial();
        Engine.RunSeconds(1);
        Assert.Equal(0f, tut.mouseImageCanvasGroup.alpha);
    }

    [Fact]
    public void LettingGoFallsBackToHoldPromptWithRawInput()
    {
        var s = Scene(2);
        var tut = s.tutorials[1];
        // With useRawInput the tutorial is driven through Input's mouse buttons and scroll axis
        // rather than InputMouse.
        tut.useRawInput = true;
        tut.StartTutorial();
        Action<bool> hold = down => { Input.SetMouseButton(0, down); Input.SetMouseButton(1, down); };
        hold(true);
        Engine.RunSeconds(2.05f);
        Is(S.HoldSuccess, tut);
        hold(false);
        Engine.RunSeconds(0.2f);
        Is(S.HoldPrompt, tut);

        hold(true);
        Engine.RunSeconds(3.2f);
        Is(S.ScrollPrompt, tut);
        // An axis of 0.5 gives 0.1–0.3 after 10 steps, below the 0.3–0.5 a scroll of 1 gives in
        // the test above; zeroing it before letting go makes the fall back to HoldPrompt come from
        // the release alone.
        Input.SetAxis("Mouse ScrollWheel", 0.5f);
        Engine.Run(10);
        Assert.InRange(Fill(tut, "_Fill2"), 0.1f, 0.3f);
        Input.SetAxis("Mouse ScrollWheel", 0);
        hold(false);
        Engine.RunSeconds(1.1f);
        Is(S.HoldPrompt, tut);
    }

    [Fact]
    public void BothTutorialsDonePlayTheIntroAfterTheDelay()
    {
        var s = Scene(2);
        s.PlayTutorial(0);
        Is(S.ScrollSuccess, s.tutorials[0]);
        Is(S.Attract, s.tutorials[1]);
        s.PlayTutorial(1);
        // The intro starts between 0.9 s and 1.1 s after the second tutorial ends.
        Engine.RunSeconds(0.9f);
        Assert.Equal(Paused, s.intro.state);
        Engine.RunSeconds(0.2f);
        Assert.Equal(Playing, s.intro.state);
        Assert.InRange(s.intro.time, 0, 0.2);
        Assert.Contains("Log:GotoGame", logs);
    }

    [Fact]
    public void SpaceGoesToGameAtOnceButNothingWhileARoundRuns()
    {
        var s = Scene(2);
        // While gameStarted is set, Space together with mouse 0's left button is expected to
        // change nothing.
        s.game.gameStarted = true;
        Input.SetKey(KeyCode.Space, true);
        InputMouse.SetButtons(0, true, false);
        Engine.Run(2);
        Assert.Equal(Paused, s.intro.state);
        Is(S.Attract, s.tutorials[0]);

        s.game.gameStarted = false;
        InputMouse.SetButtons(0, false, false);
        // Space is released for a step so the next press is a new one, not the key still held from
        // before.
        Input.SetKey(KeyCode.Space, false);
        Engine.Run(1);
        Input.SetKey(KeyCode.Space, true);
        Engine.Run(1);
        Assert.Equal(Playing, s.intro.state);
        Assert.Contains("Log:GotoGame", logs);
    }

    [Fact]
    public void JoinScreenClaimsTwoMiceAndPlaysTheIntro()
    {
        var s = GameScene.Build();
        // Wired by hand before Activate, so the title has its references when the scene starts.
        var go = new GameObject("Title");
        go.transform.parent = s.root.transform;
        var title = go.AddComponent<UndieTitle>();
        title.menuSnapshot = s.flow.menuSnapshot;
        title.PlayDirector = s.intro;
        title.HappyParticle = s.flow.HappyParticle;
        title.notEnoughMiceCanvas = s.flow.notEnoughMiceCanvas;
        s.Activate(1);
        Assert.True(title.notEnoughMiceCanvas.gameObject.activeSelf);
        InputMouse.SetupDevices(2);
        Assert.False(title.notEnoughMiceCanvas.gameObject.activeSelf);
        Engine.Run(3);

        InputMouse.SetButtons(1, true, true);
        Engine.Run(1);
        Assert.Equal(1, InputMouse.Instance.Player1Index);
        Assert.Equal(-1, InputMouse.Instance.Player2Index);
        // Renaming the first clone means the next Find can only match a clone spawned by the
        // second claim.
        GameObject.Find("HappyParticle(Clone)").name = "first";
        InputMouse.SetButtons(0, true, true);
        Engine.Run(1);
        Assert.Equal(0, InputMouse.Instance.Player2Index);
        Assert.NotNull(GameObject.Find("HappyParticle(Clone)"));
        Assert.Equal(Paused, s.intro.state);
        Engine.RunSeconds(1.1f);
        Assert.Equal(Playing, s.intro.state);
    }

    [Fact]
    public void CameraRigTweensToAViewpointThenEasesItsLook()
    {
        var s = Scene(2);
        var cc = s.cameraController;
        var rig = cc.transform;
        var cam = cc.controlledCamera;
        GameObject logo = s.titlePosition.objectsToEnable[0], hud = s.gamePosition.objectsToEnable[0];
        Assert.Equal(new Vector3(0, 1, -12), rig.position);
        Assert.Equal(Vector3.zero, cam.localPosition);
        s.gamePosition.shakeAmplitude = 0.5f;

        cc.GotoPosition(s.gamePosition, 2);
        Engine.RunSeconds(0.5f);
        // A quarter into the 2 s move the rig has covered 0.25 of the 4 units from z -12 to -8,
        // one sixteenth, as a quadratic ease-in gives at t = 0.25.
        Assert.Equal(-11.75f, rig.position.z, 2);
        Engine.RunSeconds(0.45f);
        // The two viewpoints' objects swap between 0.95 s and 1.05 s, around the middle of the
        // move.
        Assert.True(logo.activeSelf && !hud.activeSelf);
        Engine.RunSeconds(0.1f);
        Assert.True(!logo.activeSelf && hud.activeSelf);
        Engine.RunSeconds(1);
        Assert.Equal(new Vector3(0, 0, -8), rig.position);
        Assert.Equal(Quaternion.identity, rig.rotation);
        // The 0.5 shake keeps the camera offset nonzero and under 0.87, just above √3 × 0.5 ≈
        // 0.866.
        Assert.InRange(cam.localPosition.magnitude, 0.01f, 0.87f);

        cc.lookatTransform.position = new Vector3(100, 0, -8);
        Engine.RunSeconds(1);
        Assert.InRange(cam.forward.x, 0.3f, 0.9f);

        cc.GotoPosition(s.titlePosition);
        Engine.RunSeconds(1.05f);
        Assert.Equal(new Vector3(0, 1, -12), rig.position);

        // A move begun before the last one ends keeps the look-at locked until it ends itself.
        cc.GotoPosition(s.gamePosition, 2);
        Engine.RunSeconds(1);
        // The second move starts 1 s into the first; its look stays fixed for 1.5 s and the rig
        // arrives 2.05 s after the call.
        cc.GotoPosition(s.titlePosition, 2);
        var look = cam.localRotation;
        Engine.RunSeconds(1.5f);
        Assert.True(look == cam.localRotation);
        Engine.RunSeconds(0.55f);
        Assert.Equal(new Vector3(0, 1, -12), rig.position);
    }

    [Fact]
    public void FadesTweenTheGroupsAndLogShowsThenHides()
    {
        var cc = Scene(2).cameraController;
        // A zero duration sets the fader opaque at once; -1 gives a fade still mid-way at 1 s and
        // done by 2.05 s, while -0.005 on the splash clears it at once.
        cc.fadeOut(0);
        Assert.Equal(1f, cc.faderCanvasGroup.alpha);
        cc.fadeIn(-1);
        Engine.RunSeconds(1);
        Assert.InRange(cc.faderCanvasGroup.alpha, 0.01f, 0.99f);
        Engine.RunSeconds(1.05f);
        Assert.Equal(0f, cc.faderCanvasGroup.alpha);
        cc.fadeOutSplash(-0.005f);
        Assert.Equal(0f, cc.splashCanvasGroup.alpha);

        cc.Log("hello", 1, 0.5f);
        Engine.RunSeconds(2.9f);
        Assert.Equal(1f, cc.logCanvasGroup.alpha);
        Engine.RunSeconds(0.7f);
        Assert.Equal(0f, cc.logCanvasGroup.alpha);
    }

    [Fact]
    public void NewLogCancelsTheHideZeroFadeKeepsItAndNoGroupWarns()
    {
        var cc = Scene(2).cameraController;
        var log = cc.logCanvasGroup;
        // The second call at 2 s cancels the first one's hide: the panel is still up at 4 s and
        // clears 3.6 s after the second call.
        cc.Log("a", 1, 0.5f);
        Engine.RunSeconds(2);
        cc.Log("b", 1, 0.5f);
        Engine.RunSeconds(2);
        Assert.Equal(1f, log.alpha);
        Engine.RunSeconds(1.6f);
        Assert.Equal(0f, log.alpha);

        // A last argument of 0 keeps the log up until HideLog; HideLog() is still mid-fade after 1
        // s, while HideLog(0) clears it at once.
        cc.Log("c", 1, 0);
        Assert.Equal(1f, log.alpha);
        Engine.RunSeconds(10);
        Assert.Equal(1f, log.alpha);
        cc.HideLog();
        Engine.RunSeconds(1);
        Assert.InRange(log.alpha, 0.01f, 0.99f);
        cc.HideLog(0);
        Assert.Equal(0f, log.alpha);

        // Without a canvas group Log leaves the text as it was and warns with a message starting
        // "Trying to log".
        cc.logCanvasGroup = null;
        cc.Log("d");
        Assert.Equal("c", cc.logText.text);
        Assert.Contains(logs, l => l.StartsWith("Warning:Trying to log"));
    }

    [Fact]
    public void VFXTriggerPlaysAndRevertsAfterRuntime()
    {
        var go = new GameObject("vfx");
        // Kept inactive until its fields are set, so the trigger's startup sees them; after
        // Engine.Run(1) the child is expected hidden.
        go.SetActive(false);
        var vfx = go.AddComponent<VFXTrigger>();
        var child = new GameObject("sprite");
        child.transform.parent = go.transform;
        var anim = go.AddComponent<Animation>();
        var particles = go.AddComponent<ParticleSystem>();
        vfx.gameObjects = new[] { child };
        vfx.animations = new[] { anim };
        vfx.particleSystems = new[] { particles };
        go.SetActive(true);
        Engine.Run(1);
        Assert.False(child.activeSelf);

        // Trigger acts at once, before any step; about a second later everything is reverted and
        // isRunning is false.
        vfx.Trigger();
        Assert.True(child.activeSelf && anim.isPlaying);
        Assert.Equal(1, anim.rewindCount);
        Assert.Equal(1, particles.playCount);
        Engine.RunSeconds(1.05f);
        Assert.False(child.activeSelf || anim.isPlaying || vfx.isRunning);

        // The update loop consumes testTrigger, clearing it and playing the particles a second
        // time.
        vfx.testTrigger = true;
        Engine.RunSeconds(2);
        Assert.False(vfx.testTrigger);
        Assert.Equal(2, particles.playCount);
    }
}
