/*
 * Drives the scene's tongue with keys, mouse buttons and scroll and checks the jaw, tongue target,
 * hide, dullness and audio, then checks the tongue controller's physics, material feeds and
 * electric flash, the warnings for bad setup, and the flattener and droop components on bare
 * objects.
 */
using System;
using System.Collections.Generic;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine;
using Xunit;

public class TongueTests
{
    /// <summary>
    /// Expected jaw local y when shut and when open, compared to six decimals by Jaw.
    /// </summary>
    const float Shut = 0.0122f, Open = 0.00974403f;
    UndieTongueController t;
    TongueController tc;

    public TongueTests() { Engine.Reset(); }

    void Scene()
    {
        var s = GameScene.Build();
        t = s.tongue;
        tc = s.tongueController;
        t.randomMovingSize = 0;
        s.Activate(2);
        Engine.Run(2);
    }

    void Jaw(float y) => Assert.Equal(y, t.jaw.localPosition.y, 6);

    void Target(float y, float z, float tolerance = 0.01f)
    {
        // Uses the mouth root's own x, so callers give only the target's y and z; the default
        // tolerance is 0.01.
        Assert.True(Vector3.Distance(new Vector3(t.mouthRoot.position.x, y, z), t.tongueTarget.position) < tolerance);
    }

    static GameObject Inactive(int materials)
    {
        var go = new GameObject("x");
        go.SetActive(false);
        // The int array only supplies the count; 0 materials leaves the object without any
        // renderer.
        if (materials > 0) go.AddComponent<MeshRenderer>().sharedMaterials = Array.ConvertAll(new int[materials], i => new Material((Shader)null));
        return go;
    }

    static Gradient Grad(Color a, Color b) => new Gradient { colorKeys = new[] { new GradientColorKey(a, 0), new GradientColorKey(b, 1) } };

    [Fact]
    public void TonguePlayFollowsBothMice()
    {
        Scene();
        t.Activate();
        var body = tc.tongueRigidBodies[0];
        Input.SetKey(KeyCode.D, true);
        Engine.RunSeconds(1);
        Assert.Equal(0.5f, tc.faceDullness, 3);
        Assert.True(t.mouthRoot.position.x > 0.1f);
        Input.SetKey(KeyCode.D, false);

        // Both buttons put the tongue out: the first body turns non-kinematic, the out clip plays,
        // the jaw opens and hide reads 1 − 7/60 ≈ 0.883.
        InputMouse.SetButtons(0, true, true);
        Engine.Run(6);
        Assert.False(body.isKinematic);
        Assert.True(t.tongueAudio.isPlaying && t.tongueAudio.clip == t.tongueOutClip);
        Jaw(Open);
        Assert.Equal(1 - 7 / 60f, tc.hide, 4);
        Assert.Equal(0f, t.droopController.flow);
        // Scroll 1 for a second gives flow 10 and the target at y 5, z 5; holding S then lowers it
        // to y -1.
        InputMouse.SetScroll(0, 1);
        Engine.RunSeconds(1);
        Assert.Equal(10f, t.droopController.flow);
        Target(5, 5);
        InputMouse.SetScroll(0, 0);
        Input.SetKey(KeyCode.S, true);
        Engine.RunSeconds(1);
        Target(-1, 5);

        // Release reverses it: kinematic body, target at y 1 at the tip's depth, in clip, no flow;
        // hide is near 0.5 at 0.5 s and the jaw shut by 1.2 s.
        InputMouse.SetButtons(0, false, false);
        Engine.Run(1);
        Assert.True(body.isKinematic);
        Target(1, t.tonugeTip.position.z);
        Assert.True(t.tongueAudio.isPlaying && t.tongueAudio.clip == t.tongueInClip);
        Assert.Equal(0f, t.droopController.flow);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0.5f, tc.hide, 1);
        Jaw(Open);
        Engine.RunSeconds(0.7f);
        Jaw(Shut);

        // Mouse 1 steers too: its scroll of ±50 leaves the mouth at x ±8, and dullness rises to
        // 0.75.
        InputMouse.SetButtons(1, true, true);
        InputMouse.SetScroll(1, 50);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0.75f, tc.faceDullness, 3);
        Assert.Equal(8f, t.mouthRoot.position.x);
        InputMouse.SetScroll(1, -50);
        Engine.RunSeconds(1);
        Assert.Equal(-8f, t.mouthRoot.position.x);
    }

    [Fact]
    public void LifecycleHangsRetractsResetsAndZaps()
    {
        Scene();
        // Within a second: hangingDisabled, hide 0.45–0.5, jaw open and the target at y 1 near the
        // tip.
        t.DisableHanging();
        t.tongueTarget.position = Vector3.zero;
        Engine.RunSeconds(1);
        Assert.Equal(UndieTongueState.hangingDisabled, t.state);
        Assert.InRange(tc.hide, 0.45f, 0.5f);
        Jaw(Open);
        Target(1, t.tonugeTip.position.z, 0.05f);

        t.Activate();
        InputMouse.SetButtons(0, true, true);
        Engine.RunSeconds(0.5f);
        // Retract pulls the tongue fully in despite the held buttons; a release and a new press
        // bring it out again.
        t.Retract();
        Engine.RunSeconds(0.6f);
        Assert.Equal(1f, tc.hide);
        InputMouse.SetButtons(0, false, false);
        Engine.Run(10);
        InputMouse.SetButtons(0, true, true);
        Engine.RunSeconds(0.5f);
        Assert.True(tc.hide < 0.6f);

        t.Disable();
        Assert.Equal(UndieTongueState.insideDisabled, t.state);
        Engine.RunSeconds(1.2f);
        Jaw(Shut);
        // MoveHeadBack brings the mouth root from x 3 to within 0.02 of the origin.
        t.mouthRoot.position = new Vector3(3, 0, 0);
        t.MoveHeadBack();
        Engine.RunSeconds(10);
        Assert.True(t.mouthRoot.position.magnitude < 0.02f);

        t.Activate();
        t.mouthRoot.position = Vector3.one;
        tc.faceDullness = 1;
        tc.faceColors = Grad(Color.cyan, Color.cyan);
        // Puts the mouth back at the origin, zeroes dullness and reapplies the face gradient, here
        // all cyan.
        t.ResetTongue();
        Assert.Equal(Vector3.zero, t.mouthRoot.position);
        Assert.Equal(0f, tc.faceDullness);
        Assert.Equal(Color.cyan, tc.faceRenderer.materials[0].GetColor("_Color1"));
        t.Zap();
        Assert.True(tc.electric);
    }

    [Fact]
    public void TongueControllerFeedsMaterialsAndMovesTheTongue()
    {
        Scene();
        var b = tc.tongueRigidBodies;
        t.wall.position = new Vector3(0, 0, 0.75f);
        foreach (var body in b) { body.isKinematic = false; body.velocity = Vector3.forward; }
        Engine.Run(2);
        // With the wall at z 0.75, body 0's forward speed drops to 1 − 1/60 in two steps while
        // body 3 keeps 1.
        Assert.Equal(1 - 1 / 60f, b[0].velocity.z, 4);
        Assert.Equal(1f, b[3].velocity.z);

        tc.useTestKeys = true;
        Input.SetKey("left", true);
        Input.SetKey("up", true);
        Engine.Run(2);
        var c = tc.forceCurve;
        var at = tc.tongueRigidBodiesLengths;
        Assert.Equal(0f, at[0]);
        Assert.Equal(1f, at[3], 4);
        // Lengths run from 0 to 1 along the bodies, and upward speeds scale with forceCurve at
        // each length.
        Assert.Equal(c.Evaluate(at[3]) / c.Evaluate(at[0]), b[3].velocity.y / b[0].velocity.y, 3);
        Engine.RunSeconds(1);
        Assert.Equal(4f, tc.tongueKinematicRoot.localPosition.z, 1);
        Input.SetKey("left", false);
        Input.SetKey("right", true);
        Engine.RunSeconds(1);
        Assert.Equal(0f, tc.tongueKinematicRoot.localPosition.z, 1);

        tc.hide = 0.25f;
        tc.faceDullness = 0.4f;
        Engine.Run(1);
        var mats = tc.tongueRenderer.materials;
        // Hide and the plane reach both tongue material instances and both electric materials
        // alike.
        foreach (var m in new[] { mats[0], mats[1], tc.tongueElectric1, tc.tongueElectric2 })
        {
            Assert.Equal(new Vector4(10, 10, 10.5f, -2), m.GetVector("_Plane"));
            Assert.Equal(0.25f, m.GetFloat("_Hide"));
        }
        var face = tc.faceRenderer.materials[0];
        Assert.Equal(0.4f, face.GetFloat("_Dullness"));

        // Electric swaps in the electric materials and bone renderer; the face reverts six steps
        // later, the tongue when electric clears within a further second.
        tc.electric = true;
        Engine.Run(3);
        Assert.Equal(new[] { tc.tongueElectric1, tc.tongueElectric2 }, tc.tongueRenderer.sharedMaterials);
        Assert.Same(tc.faceElectric, tc.faceRenderer.sharedMaterial);
        Assert.True(tc.tongueBoneRenderer.enabled);
        Engine.Run(6);
        Assert.Same(face, tc.faceRenderer.sharedMaterial);
        Engine.RunSeconds(1);
        Assert.False(tc.electric);
        Assert.Equal(mats, tc.tongueRenderer.sharedMaterials);
        Assert.Same(face, tc.faceRenderer.sharedMaterial);
        Assert.False(tc.tongueBoneRenderer.enabled);

        UnityEngine.Random.InitState(3);
        tc.faceColors = Grad(Color.white, Color.cyan);
        tc.lipColors = Grad(Color.cyan, Color.white);
        tc.randomizeFaceColors();
        float r = face.GetColor("_Color1").r;
        Assert.InRange(r, 0.01f, 0.99f);
        // White→cyan has red 1 − t and cyan→white red t, so a sum of 1 fits both colours being
        // sampled at one seeded t.
        Assert.Equal(1f, r + face.GetColor("_Color2").r, 4);
    }

    [Fact]
    public void OutOfRangeIndicesAndMissingRenderersWarn()
    {
        var warnings = new List<string>();
        Application.LogCallback log = (m, st, type) => { if (type == LogType.Warning) warnings.Add(m); };
        Application.logMessageReceived += log;
        var go = Inactive(1);
        var tc = go.AddComponent<TongueController>();
        tc.faceRenderer = tc.tongueRenderer = tc.tongueBoneRenderer = go.GetComponent<Renderer>();
        tc.faceMaterialIndex = tc.tongueMaterialIndex = tc.tongueOuterMaterialIndex = 1;
        var flat = Inactive(1);
        flat.AddComponent<TongueFlattener>().materialIndex = 1;
        var bare = Inactive(0);
        bare.AddComponent<TongueFlattener>();
        bare.AddComponent<DroopController>();
        foreach (var o in new[] { go, flat, bare }) o.SetActive(true);
        Engine.Run(1);
        Application.logMessageReceived -= log;
        // Four "range!" warnings match the three controller indices and the flattener's, each 1 on
        // a one-material renderer; two more come with the renderer-less object.
        Assert.Equal(6, warnings.Count);
        Assert.Equal(4, warnings.FindAll(w => w.EndsWith("range!")).Count);
    }

    [Fact]
    public void TongueFlattenerWritesThePlane()
    {
        var go = Inactive(2);
        go.AddComponent<TongueFlattener>().materialIndex = 1;
        go.SetActive(true);
        Engine.Run(1);
        // The move to z 7 is written on the next step, into material 1 only.
        go.transform.position = new Vector3(0, 0, 7);
        Engine.Run(1);
        var mats = go.GetComponent<Renderer>().materials;
        Assert.Equal(new Vector4(10, 3, 10.5f, -2), mats[1].GetVector("_Plane"));
        Assert.False(mats[0].HasProperty("_Plane"));
    }

    [Fact]
    public void DroopControllerScrollsAndEasesItsRotation()
    {
        var go = Inactive(1);
        var droop = go.AddComponent<DroopController>();
        go.transform.position = new Vector3(1, 2, 3);
        go.SetActive(true);
        // The direction is the position plus (0, -100, 0), with forward as up; the first step
        // eases halfway there, 20 more reach it, and _Scroll's y takes the flow of 3.
        var target = Quaternion.LookRotation(new Vector3(1, -98, 3), Vector3.forward);
        Engine.Run(1);
        Assert.True(Quaternion.Lerp(Quaternion.identity, target, 0.5f) == go.transform.rotation);
        droop.flow = 3;
        Engine.Run(20);
        Assert.True(target == go.transform.rotation);
        Assert.Equal(new Vector4(0, 3, 0, 0), go.GetComponent<Renderer>().material.GetVector("_Scroll"));
    }
}
