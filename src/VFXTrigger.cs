/*
 * Plays a group of effects for a set time and then reverts them: Trigger rewinds and plays
 * animations, activates objects and plays particles, and Update calls Revert once runtime has
 * passed. Start reverts at once, so the objects begin inactive.
 */
using UnityEngine;

/// <summary>
/// A simple class that makes it simple to trigger things like a simple on/off flashing light, or a knocking down toppling object
/// </summary>
public class VFXTrigger : MonoBehaviour {

	/// <summary>
	/// Inspector test switch: turning it on while idle triggers once, and Revert turns it off
	/// again.
	/// </summary>
	public bool			testTrigger;

    public GameObject[] gameObjects;
	public Animation[]  animations;
    public ParticleSystem[]  particleSystems;
    
    private bool		running;
    private float       endTime;

    private bool        wasTestTrigger;

    public float        runtime = 1.0f;
    public bool         isRunning
    {
        get
        {
            return running;
        }
    }

	void Start ()
	{
        Revert();
	}
	
	void Update ()
	{
        if ( running )
        {
            // With runtime 1 and a trigger at time 5, the first frame at time 6 or later reverts.
            if(Time.time >= endTime)
            {
                Revert();
            }
        }
        else
        {
            if ( testTrigger && !wasTestTrigger )
            {
                Trigger();
            }
            // Stored only while idle, so the switch acts on its rising edge.
            wasTestTrigger = testTrigger;
        }
	}

    public void Trigger()
    {
        running = true;
        // A trigger while running pushes the end time out from now.
        endTime = Time.time + runtime;

        if ( animations != null && animations.Length > 0 )
        {
            for ( int i = 0; i < animations.Length; ++i )
            {
                animations[i].Rewind();
                animations[i].Play();
            }
        }

        if ( gameObjects != null && gameObjects.Length > 0 )
        {
            for ( int i = 0; i < gameObjects.Length; ++i )
            {
                gameObjects[i].SetActiveRecursively( true );
            }
        }

        if ( particleSystems != null && particleSystems.Length > 0 )
        {
            for ( int i = 0; i < particleSystems.Length; ++i )
            {
                particleSystems[i].Play();
            }
        }
    }
    
    private void OnEnable()
    {
    }

    public void Revert()
    {
        // Revert stops animations and hides objects but does not touch particle systems.
        running = false;
        testTrigger = false;

        if ( animations != null && animations.Length > 0 )
        {
            for ( int i = 0; i < animations.Length; ++i )
            {
                animations[i].Stop();
            }
        }

        if ( gameObjects != null && gameObjects.Length > 0 )
        {
            for ( int i = 0; i < gameObjects.Length; ++i )
            {
                gameObjects[i].SetActiveRecursively( false );
            }
        }
    }
}
