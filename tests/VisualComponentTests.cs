/*
 * Checks animation, material, logo, spawner and depth-of-field components on the simulated engine.
 * Make builds a component on an inactive object so its fields are set before On activates it. Rot
 * compares a transform's local rotation with Euler angles, to within 0.05 degrees.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class VisualComponentTests
{
    public VisualComponentTests() { Engine.Reset(); }

    static T Make<T>() where T : Component { var g = new GameObject(); g.SetActive(false); return g.AddComponent<T>(); }

    static void On(params Component[] cs) { foreach (var c in cs) c.gameObject.SetActive(true); }

    static void Rot(Vector3 e, Transform t) { Assert.True(Quaternion.Angle(Quaternion.Euler(e), t.localRotation) < 0.05f); }

    [Fact]
    public void AnimationsRunFromTheStartPose()
    {
        var lin = Make<AnimateRotationLinearly>();
        var sine = Make<AnimateTransformBySine>();
        var start = lin.transform.localEulerAngles = sine.transform.localEulerAngles = new Vector3(10, 20, 30);
        lin.rotateRate = new Vector3(30, 90, 45);
        sine.frequency = 0.2f;
        sine.translateAmplitude = Vector3.up * 2;
        sine.rotateAmplitude = Vector3.forward * 40;
        sine.scaleAmplitude = Vector3.right / 2;
        On(lin, sine);
        Engine.Run(250);

        // The linear rotation is expected to add time times rate to the start angles. The sine
        // component offsets rotation, position and scale by sin(2π·0.2·t) times each amplitude.
        float t = Time.time, s = Mathf.Sin(2 * Mathf.PI * 0.2f * t);
        Rot(start + t * lin.rotateRate, lin.transform);
        var tr = sine.transform;
        Rot(start + sine.rotateAmplitude * s, tr);
        Assert.True(tr.localPosition == Vector3.up * 2 * s && tr.localScale == Vector3.one + Vector3.right * s / 2);
        // Disabling the linear animator is expected to restore the start pose.
        lin.enabled = false;
        Rot(start, lin.transform);
    }

    [Fact]
    public void SettersWriteTheirOwnMaterial()
    {
        var shared = new Material(Shader.Find("s"));
        var r = Make<MeshRenderer>();
        // Both slots share one material, so each setter has to write to the renderer's own copies
        // and leave shared untouched.
        r.sharedMaterials = new[] { shared, shared };
        var col = r.gameObject.AddComponent<SetMaterialColor>();
        col.propertyName = "_C";
        var fl = Make<SetMaterialFloat>();
        // This setter lives on another object and targets slot 1 of r.
        fl.targetRenderer = r;
        fl.materialIndex = 1;
        fl.propertyName = "_F";
        // A second float setter on r, left unconfigured and expected to write nothing.
        r.gameObject.AddComponent<SetMaterialFloat>();
        On(r, fl);
        // Values change only after two frames, so the setters must pick up changes made after
        // start-up.
        Engine.Run(2);
        col.color = Color.green;
        fl.value = 2;
        Engine.Run(1);

        var own = r.materials;
        Assert.Equal(Color.green, own[0].GetColor("_C"));
        Assert.Equal(2f, own[1].GetFloat("_F"));
        // Each property lands only in its own slot, and the shared material never gains _C.
        Assert.False(own[0].HasProperty("_F") || own[0].HasProperty("") || shared.HasProperty("_C"));
    }

    [Fact]
    public void MissingPartsWarnAndSetNothing()
    {
        var seen = "";
        Application.LogCallback log = (m, _, t) => seen += t;
        Application.logMessageReceived += log;
        var logo = Make<LogoIIAnimator>();
        var e = logo.logoElements = new[] { new GameObject().transform };
        // The logo animator has no AudioSpectrum, the colour setter no renderer, and the float
        // setter a renderer but nothing else configured.
        On(logo, Make<SetMaterialColor>(), Make<MeshRenderer>().gameObject.AddComponent<SetMaterialFloat>());
        Engine.Run(30);
        Application.logMessageReceived -= log;

        // Each logs exactly one warning over 30 frames, and the logo element stays unrotated.
        Assert.Equal("WarningWarningWarning", seen);
        Rot(Vector3.zero, e[0]);
    }

    [Fact]
    public void LogoElementsTurnPhaseShifted()
    {
        var logo = Make<LogoIIAnimator>();
        logo.gameObject.AddComponent<AudioSpectrum>();
        // The curve turns from 0 to 90 degrees over 2 seconds.
        var curve = logo.rotationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 90));
        var els = logo.logoElements = new Transform[3];
        for (int i = 0; i < 3; i++) (els[i] = Make<MeshRenderer>().transform).localEulerAngles = Vector3.up * 10 * i;
        On(logo);
        Engine.Run(100);

        // Element i keeps its base angle of 10·i. It adds the curve value at a time shifted by i
        // thirds of the 2-second cycle, wrapped by % 2.
        for (int i = 0; i < 3; i++) Rot(Vector3.up * (10 * i + curve.Evaluate((Time.time + i / 3f * 2) % 2)), els[i]);
    }

    [Fact]
    public void SpawnerAddsScaledCopiesUpToNumber()
    {
        // A fixed seed makes the random scales repeat.
        Random.InitState(3);
        var sp = Make<SpottiesTextureSpawner>();
        sp.prototype = new GameObject().transform;
        sp.number = 3;
        On(sp);
        var k = sp.transform;
        Engine.RunSeconds(0.6f);
        // After 0.6 seconds two copies exist. Two more seconds stop at number, which is 3.
        Assert.Equal(2, k.childCount);
        Engine.RunSeconds(2);

        Assert.Equal(3, k.childCount);
        // Each copy has a uniform scale between 0.5 and 2, and the first two differ.
        foreach (Transform c in k) Assert.True(c.localScale == Vector3.one * Mathf.Clamp(c.localScale.x, 0.5f, 2));
        Assert.NotEqual(k.GetChild(0).localScale, k.GetChild(1).localScale);
    }

    [Fact]
    public void DOFVolumeFocusesAndGoesOnDestroy()
    {
        var dof = Make<DOFTracker>();
        dof.trackCamera = new GameObject().transform;
        dof.trackOjbect = new GameObject().transform;
        On(dof);
        Engine.Run(1);
        // The tracked object moves after the first frame. (3, 4, 12) is 13 units from the camera
        // at the origin.
        dof.trackOjbect.position = new Vector3(3, 4, 12);
        Engine.Run(1);

        var vol = Object.FindObjectOfType<PostProcessVolume>();
        vol.profile.TryGetSettings(out DepthOfField s);
        Assert.Equal(13f, s.focusDistance.value, 4);
        Assert.True(s.enabled.value && s.focusDistance.overrideState);
        // Only focus distance is overridden; aperture, focal length and kernel size are left
        // without an override.
        Assert.False(s.aperture.overrideState || s.focalLength.overrideState || s.kernelSize.overrideState);
        var (p, go) = (vol.profile, vol.gameObject);
        Object.Destroy(dof.gameObject);
        // Destroying the tracker's object also removes the volume, its profile and its object.
        // Unity's == null reports destroyed objects as null.
        Assert.True(vol == null && p == null && go == null);
    }
}
