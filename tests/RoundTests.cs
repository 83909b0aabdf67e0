/*
 * Plays a built scene through the menu into a round and checks scoring, spot hits and the round's
 * end, then puts single components on fresh objects to check what the spot, timer, water and music
 * code writes to materials, text and audio sources. Objects stay inactive while their fields are
 * set and are activated afterwards, so the components start up with those fields filled.
 */
using System.Collections.Generic;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    readonly List<string> log = new List<string>();

    public RoundTests() { Engine.Reset(); }

    // The menu played through to the round's start, as the start program does.
    GameScene StartRound()
    {
        var scene = GameScene.Build();
        scene.Activate();
        Engine.RunSeconds(1);
        scene.PlayTutorial(0);
        scene.PlayTutorial(1);
        // The 1.2 s covers the intro's start delay of about a second, and the intro's duration
        // runs it to its end.
        Engine.RunSeconds(1.2f + (float)scene.intro.duration);
        return scene;
    }

    [Fact]
    public void RoundStartsScoresAndEnds()
    {
        var scene = StartRound();
        var game = scene.game;
        Assert.True(game.gameStarted);
        Assert.Equal(UndieTongueState.active, scene.tongue.state);
        var home = scene.spots[0].transform.position;

        // Licking spot 0 scores one and sends the spot back home; precision 1 means progression
        // rounds to 0.0, so it is under 0.05.
        scene.Lick(scene.spots[0]);
        Assert.Equal(1, game.score);
        Assert.Equal(home, scene.spots[0].transform.position);
        Assert.Equal(0f, scene.spots[0].GetComponent<SpottiesController>().progression, 1);

        // Licking spot 2 takes the score back to 0 and makes the tongue electric.
        scene.Lick(scene.spots[2]);
        Assert.Equal(0, game.score);
        Assert.True(scene.tongueController.electric);

        // An unlicked spot fades out, is reported missed and comes back to fade in again.
        var missed = scene.spots[1].GetComponent<SpottiesController>();
        Assert.True(missed.progression > 1);
        Engine.RunSeconds(2);
        Assert.InRange(missed.progression, 0f, 0.5f);
        Assert.Equal(0, game.score);

        // The round has ended by now: the log shows "Score: 0", the tongue is disabled inside, the
        // first tutorial is back in Attract and licks no longer score.
        Engine.RunSeconds(60);
        Assert.False(game.gameStarted);
        Assert.Equal("Score: 0", scene.cameraController.logText.text);
        Assert.Equal(UndieTongueState.insideDisabled, scene.tongue.state);
        Assert.Equal(MouseTutController.States.Attract, scene.tutorials[0].GetCurrentState());
        scene.Lick(scene.spots[0]);
        Assert.Equal(0, game.score);
    }

    [Fact]
    public void SpotCountsTenHitsOnceFullyShown()
    {
        var scene = StartRound();
        var spot = scene.spots[0];
        var controller = spot.GetComponent<SpottiesController>();
        Engine.Run(1);
        // The first hit leaves progression under 0.2; after 2 s nine more reach 1.8–2.1 without
        // scoring, and the next one scores and moves the spot to (1000, 1000, 0).
        spot.SendMessage("OnTriggerEnter", scene.tongueTip);
        Assert.InRange(controller.progression, 0f, 0.2f);

        Engine.RunSeconds(2);
        for (int i = 0; i < 9; i++) spot.SendMessage("OnTriggerEnter", scene.tongueTip);
        Assert.InRange(controller.progression, 1.8f, 2.1f);
        Assert.Equal(0, scene.game.score);
        spot.SendMessage("OnTriggerEnter", scene.tongueTip);
        Assert.Equal(1, scene.game.score);
        Assert.Equal(new Vector3(1000, 1000, 0), spot.transform.position);
    }

    [Fact]
    public void SpottiesControllerFollowsItsCurves()
    {
        var go = new GameObject("Spot");
        go.SetActive(false);
        var spots = go.AddComponent<SpottiesController>();
        spots.spottieRenderer = go.AddComponent<MeshRenderer>();
        var spot = new Material((Shader)null);
        spot.SetColor("_Color", new Color(1, 0, 0, 0.8f));
        spots.spottieRenderer.sharedMaterials = new[] { spot, new Material(spot) };
        spots.splatRenderer = new GameObject("Splat").AddComponent<MeshRenderer>();
        spots.splatRenderer.transform.parent = go.transform;
        var splat = new Material(spot);
        splat.SetVector("_WetnessData", new Vector4(0, 2, 3, 4));
        spots.splatRenderer.sharedMaterial = splat;
        // At progression 1 the spot curve gives 0.5, so material 0's alpha of 0.8 becomes 0.4
        // while material 1 keeps 0.8; _WetnessData's x becomes 1, the value every other curve
        // gives, while y, z and w keep 2, 3 and 4.
        spots.spotAlpha = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f));
        spots.foamAlpha = spots.splatAlpha = spots.droopAlpha = spots.splatProgression = new AnimationCurve(new Keyframe(0, 1));
        spots.progression = 1;
        Random.InitState(3);
        go.SetActive(true);
        Engine.Run(1);

        Assert.Equal(new Color(1, 0, 0, 0.4f), spots.spottieRenderer.materials[0].GetColor("_Color"));
        Assert.Equal(new Color(1, 0, 0, 0.8f), spots.spottieRenderer.materials[1].GetColor("_Color"));
        Assert.Equal(new Vector4(1, 2, 3, 4), spots.splatRenderer.material.GetVector("_WetnessData"));
        // The source material is unchanged, so the controller writes to instances, not the shared
        // material; the seed makes the splat's nonzero random z rotation repeatable.
        Assert.Equal(new Color(1, 0, 0, 0.8f), spot.GetColor("_Color"));
        Assert.NotEqual(0f, spots.splatRenderer.transform.localEulerAngles.z);
    }

    [Fact]
    public void GameTimerCountsAndEndsOnce()
    {
        var go = new GameObject("Timer");
        go.SetActive(false);
        var timer = go.AddComponent<GameTimer>();
        // Fetched after AddComponent, so the timer's object must already carry a Text.
        var text = go.GetComponent<Text>();
        int ended = 0;
        timer.TimerEnded += () => ended++;
        timer.ResetTimer(90);
        go.SetActive(true);
        // 90 s reads 01:30; after 30.5 s, 59.5 s remain and read 01:00.
        Assert.Equal("01:30", text.text);
        timer.StartTimer();
        Engine.RunSeconds(30.5f);
        Assert.Equal("01:00", text.text);
        timer.PauseTimer();
        Engine.RunSeconds(5);
        Assert.Equal("01:00", text.text);
        timer.showMs = true;
        Engine.Run(1);
        // With showMs the same 59.5 s read 59:50, seconds then hundredths; counting on, the
        // display stops at 00:00 and TimerEnded fires once.
        Assert.Equal("59:50", text.text);
        timer.StartTimer();
        Engine.RunSeconds(61);
        Assert.Equal("00:00", text.text);
        Assert.Equal(1, ended);

        timer.ResetTimerTo60();
        Assert.Equal(60, timer.targetTime);
        timer.countDown = false;
        timer.showMs = false;
        timer.StartTimer();
        // Counting up for 69.5 s reads 01:10, and with showMs 09:50, the seconds past the minute
        // and the hundredths; passing the 60 s target does not fire TimerEnded again.
        Engine.RunSeconds(69.5f);
        Assert.Equal("01:10", text.text);
        timer.PauseTimer();
        timer.showMs = true;
        Engine.Run(1);
        Assert.Equal("09:50", text.text);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void WaterControllerFeedsTheSharedMaterials()
    {
        var go = new GameObject("Water");
        go.SetActive(false);
        var water = go.AddComponent<UndieWaterController>();
        var renderer = go.AddComponent<MeshRenderer>();
        var materials = new[] { new Material((Shader)null), new Material((Shader)null) };
        renderer.sharedMaterials = materials;
        // At progression 1 the curves give rise 2 and alpha 1; scale 4 and scroll 2 show as their
        // reciprocals 0.25 and 0.5 in _WaterData1, on both shared materials alike.
        water.riseCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 2));
        water.alphaCurve = new AnimationCurve(new Keyframe(0, 1));
        water.progression = 1;
        water.textureScale = 4;
        water.textureScroll = 2;
        go.SetActive(true);
        Engine.Run(1);

        foreach (var m in materials)
        {
            Assert.Equal(new Vector4(2, 0.25f, 0.5f, 1), m.GetVector("_WaterData1"));
            Assert.Equal(new Vector4(211.3f, 0.025f, 100, 0.05f), m.GetVector("_WaterData2"));
        }
    }

    [Fact]
    public void MusicGivesEachRandomizerOneOfItsClips()
    {
        var go = new GameObject("Music");
        go.SetActive(false);
        var music = go.AddComponent<UndieMusic>();
        var sources = new List<AudioSource>();
        var clips = new List<AudioClip[]>();
        for (int i = 0; i < 2; i++)
        {
            var child = new GameObject("Track" + i);
            child.transform.parent = go.transform;
            var randomizer = child.AddComponent<ZalvoTia.Audio.AudioClipRandomizer>();
            // Two one-second mono clips per track; the AudioSource is fetched after the randomizer
            // is added, and RandomizeClips must give each source one of its own clips and start
            // it.
            randomizer.clips = new[] { AudioClip.Create("a" + i, 44100, 1, 44100, false), AudioClip.Create("b" + i, 44100, 1, 44100, false) };
            clips.Add(randomizer.clips);
            sources.Add(child.GetComponent<AudioSource>());
        }
        go.SetActive(true);
        Engine.Run(1);
        music.RandomizeClips();

        for (int i = 0; i < 2; i++)
        {
            Assert.Contains(sources[i].clip, clips[i]);
            Assert.True(sources[i].isPlaying);
        }
    }
}
