/*
 * Drives touch, pointer, navigation, collision-audio and ground-projection components through the
 * simulated Engine, Input and physics, then checks what each one reports back. Every test starts
 * from Engine.Reset and builds its objects inactive with Off, so fields are wired before the
 * components start. It then switches them on, feeds input or messages, and advances frames with
 * Engine.Run or Engine.RunSeconds.
 */
using Game.General.Navigation;
using UnityEngine;
using Xunit;
using ZalvoTia;
using ZalvoTia.Audio;
using ZalvoTia.Utility;

public class TouchAndPhysicsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset clears engine state left by the
    /// previous test.
    /// </summary>
    public TouchAndPhysicsTests() { Engine.Reset(); }

    /// <summary>
    /// Objects start inactive so the test can set fields and add components before Awake and
    /// OnEnable run on SetActive(true).
    /// </summary>
    static T Off<T>(string name, Vector3 at = default) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = at;
        return go.AddComponent<T>();
    }

    static AudioClip Clip() => AudioClip.Create("a", 1, 1, 1, false);
    /// <summary>
    /// Every touch sits at y 540; only the finger id, x and phase vary.
    /// </summary>
    static Touch At(int id, float x, TouchPhase phase) => new Touch { fingerId = id, position = new(x, 540), phase = phase };

    [Fact]
    public void TouchEventsFireByPhaseOnThisObjectsCollider()
    {
        var cam = Off<Camera>("cam");
        cam.tag = "MainCamera";
        cam.gameObject.SetActive(true);
        // A second collider to the right of the pad, so a touch landing on it must not fire the
        // pad's events.
        Off<BoxCollider>("other", new(2.5f, 0, 5)).gameObject.SetActive(true);
        var trigger = Off<SpriteTouchEventTrigger>("pad", new(0, 0, 5));
        trigger.gameObject.AddComponent<BoxCollider>();
        var log = "";
        trigger.TouchBegin.AddListener(() => log += "B");
        trigger.TouchDrag.AddListener(() => log += "D");
        trigger.TouchEnded.AddListener(() => log += "E");
        trigger.gameObject.SetActive(true);

        // The Began touch at x 1440 aims away from the pad, toward the other collider. The three
        // touches at x 960 hit the pad and are expected to add B, D and E in order, one per phase.
        Input.touches = new[] { At(3, 1440, TouchPhase.Began), At(0, 960, TouchPhase.Began), At(1, 960, TouchPhase.Moved), At(2, 960, TouchPhase.Ended) };
        Engine.Run(1);

        Assert.Equal("BDE", log);
        // InputHelper reports all four touches and indexes them in array order. For an index past
        // the end it returns a default Touch.
        Assert.Equal(4, InputHelper.touchCount);
        Assert.Equal(TouchPhase.Ended, InputHelper.GetTouch(2).phase);
        Assert.Equal(default(Touch), InputHelper.GetTouch(9));
    }

    [Fact]
    public void NavMeshFollowerArrivesOnceAndNullTargetStops()
    {
        var agent = Off<UnityEngine.AI.NavMeshAgent>("npc");
        var follower = agent.gameObject.AddComponent<NavMeshFollower>();
        follower.Agent = agent;
        int arrived = 0;
        follower.OnArrive = f => arrived++;
        agent.gameObject.SetActive(true);

        // The goal lies 5 units from the origin (a 3-4-5 triangle), so one frame is too short but
        // two seconds are expected to be enough.
        var goal = new Vector3(4, 0, 3);
        follower.Target = new GameObject { transform = { position = goal } }.transform;
        Engine.Run(1);
        Assert.Equal(0, arrived);
        Engine.RunSeconds(2);
        Assert.Equal(goal, agent.transform.position);
        // Arrival fires exactly once and disables the agent.
        Assert.Equal(1, arrived);
        Assert.False(agent.enabled);

        // Assigning any target re-enables the agent, and a null target disables it again.
        follower.Target = agent.transform;
        Assert.True(agent.enabled);
        follower.Target = null;
        Assert.False(agent.enabled);
    }

    /// <summary>
    /// Records only what the assertions need: the order of down, up and leave events, the last
    /// hover sender and the last rub vector.
    /// </summary>
    class Rec : TouchableRelayble
    {
        public string log = "";
        public GameObject sender;
        public Vector3 rub;
        public override void OnMouseOver(GameObject s) { sender = s; }
        public override void OnMouseDown(GameObject s) { log += "D"; }
        public override void OnMouseUp(GameObject s) { log += "U"; }
        public override void OnMouseLeave(GameObject s) { log += "L"; }
        public override void OnRubbed(GameObject s, Vector3 v) { rub = v; }
    }

    [Fact]
    public void TouchManagerSendsMouseEventsThroughARelay()
    {
        var cam = Off<Camera>("cam");
        // Only layer 8 is interactive, matching the layer given to the relay collider below.
        cam.gameObject.AddComponent<TouchManager>().InteractiveLayers = 1 << 8;
        var rec = Off<Rec>("top");
        var box = Off<BoxCollider>("relay", new(0, 0, 5));
        // The relay collider sits two levels under rec, with a bare object between them, so the
        // events have to reach a grandparent.
        box.transform.parent = new GameObject { transform = { parent = rec.transform } }.transform;
        box.gameObject.layer = 8;
        box.isTrigger = true;
        box.gameObject.AddComponent<TouchRelay>();
        foreach (Component c in new Component[] { cam, rec, box }) c.gameObject.SetActive(true);

        Input.mousePosition = new Vector3(960, 540, 0);
        Input.SetMouseButton(0, true);
        // The pointer moves up 1.08 pixels after each of 21 frames with the button held. The last
        // rub vector is expected to have a y of -0.06.
        for (int i = 0; i < 21; i++, Input.mousePosition += new Vector3(0, 1.08f, 0)) Engine.Run(1);
        Assert.Equal(-0.06f, rec.rub.y, 3);
        Input.SetMouseButton(0, false);
        Engine.Run(1);
        // Moving the pointer off the collider and running three frames is expected to produce the
        // leave event.
        Input.mousePosition = Vector3.zero;
        Engine.Run(3);

        Assert.Equal("DUL", rec.log);
        // The receiver is given the relay collider's object as sender, not its own.
        Assert.Equal(box.gameObject, rec.sender);
    }

    [Fact]
    public void CollisionWithTheTagPlaysAClipBySpeed()
    {
        var on3D = Off<PlayAudioOnCollision>("ball");
        var on2D = on3D.gameObject.AddComponent<PlayAudioOnCollision2D>();
        // The 3D and 2D components sit on one object and share one clip array.
        on3D.CollisionWithTag = on2D.CollisionWithTag = "Player";
        var clips = on3D.collisionSounds = on2D.collisionSounds = new[] { Clip(), Clip() };
        on3D.useRandomPitch = true;
        on3D.lowPitchRange = 2;
        on3D.highPitchRange = 3;
        on2D.useVelocityAsVolume = false;
        on3D.gameObject.SetActive(true);
        var source = on3D.GetComponent<AudioSource>();
        var player = new GameObject { tag = "Player" };

        // A relative velocity of (6, 8, 0) has speed 10. It is expected to play a clip from the
        // array at volume 2, with pitch drawn from the 2 to 3 range.
        on3D.SendMessage("OnCollisionEnter", new Collision(player, new(6, 8, 0)));
        Assert.Contains(source.lastOneShotClip, clips);
        Assert.Equal(2f, source.lastOneShotVolume, 3);
        Assert.InRange(source.pitch, 2f, 3f);
        // useVelocityAsVolume is off for the 2D component, so speed 50 still gives volume 1.
        on3D.SendMessage("OnCollisionEnter2D", new Collision2D(player, new(30, 40)));
        Assert.Equal(1f, source.lastOneShotVolume);
    }

    [Fact]
    public void AnotherTagOrNoClipsPlaysNothing()
    {
        var on3D = Off<PlayAudioOnCollision>("ball");
        var on2D = on3D.gameObject.AddComponent<PlayAudioOnCollision2D>();
        on3D.CollisionWithTag = on2D.CollisionWithTag = "Player";
        on3D.collisionSounds = on2D.collisionSounds = new AudioClip[0];
        on3D.useRandomPitch = on2D.useRandomPitch = true;
        on3D.gameObject.SetActive(true);
        // The first pass is a Player hit with no clips. The clips are then filled, and the second
        // pass hits the ball's own untagged object. Neither pass may play anything or change the
        // pitch.
        foreach (var other in new[] { new GameObject { tag = "Player" }, on3D.gameObject })
        {
            on3D.SendMessage("OnCollisionEnter", new Collision(other, Vector3.one));
            on3D.SendMessage("OnCollisionEnter2D", new Collision2D(other, Vector2.one));
            on3D.collisionSounds = on2D.collisionSounds = new[] { Clip() };
        }
        var source = on3D.GetComponent<AudioSource>();
        Assert.Equal(0, source.oneShotCount);
        Assert.Equal(1f, source.pitch);
    }

    [Fact]
    public void ProjectOnGroundEasesDownAndHidesOutOfRange()
    {
        LayerMask.DefineLayer(8, "Ground");
        // The ground's top edge is at y 0.5, so with offset 0.1 the marker rests at y 0.6.
        new GameObject("ground") { layer = 8 }.AddComponent<BoxCollider2D>().size = new Vector2(9, 1);
        var target = new GameObject { transform = { position = new Vector3(0, 1.5f, 0) } }.transform;
        var rend = Off<SpriteRenderer>("mark", new(0, 5, 0));
        var marker = rend.gameObject.AddComponent<ProjectOnGround>();
        marker.target = target;
        marker.offset = new Vector2(0, 0.1f);
        rend.enabled = false;
        rend.gameObject.SetActive(true);

        Engine.Run(1);
        // The marker starts at y 5, which is 4.4 above the rest point, and one frame covers a
        // sixth of that gap. With the target 1.5 high, the expected scale x is 0.75.
        Assert.Equal(5 - 4.4f / 6, rend.transform.position.y, 3);
        Assert.Equal(0.75f, rend.transform.localScale.x, 3);
        Assert.True(rend.enabled);
        // At height 4 the target is out of range: the marker is expected at y 0.6 with its
        // renderer turned off.
        target.position = new Vector3(0, 4, 0);
        Engine.Run(1);
        Assert.Equal(0.6f, rend.transform.position.y, 3);
        Assert.False(rend.enabled);
    }
}
