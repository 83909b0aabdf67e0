// Stand-in for Unity's PlayableDirector and AudioMixerSnapshot: a director whose time runs while it
// plays (after Update, as Unity's director update does) and stops at its duration; snapshots only
// record which one was transitioned to last.
using System;
using UnityEngine;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        bool graph;

        public double duration { get; set; }
        public double time { get; set; }
        public PlayState state { get; private set; }
        public bool playOnAwake = true;

        public event Action<PlayableDirector> played, paused, stopped;

        static PlayableDirector()
        {
            Engine.AfterUpdate += () =>
            {
                foreach (var go in Engine.Objects())
                {
                    foreach (var d in go.GetComponents<PlayableDirector>())
                    {
                        try
                        {
                            d.Advance();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            };
        }

        // Play on awake: the director plays whenever it is enabled.
        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public void Play()
        {
            state = PlayState.Playing;
            graph = true;
            if (played != null) played(this);
        }

        public void Pause()
        {
            state = PlayState.Paused;
            if (paused != null) paused(this);
        }

        // Back to time 0, paused; raises stopped if it had been played.
        public void Stop()
        {
            time = 0;
            state = PlayState.Paused;
            if (!graph) return;
            graph = false;
            if (stopped != null) stopped(this);
        }

        void Advance()
        {
            if (state != PlayState.Playing || !isActiveAndEnabled) return;
            time += Time.deltaTime;
            if (time >= duration - 1e-6) Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }

    public class AudioMixerSnapshot : Object
    {
        static AudioMixerSnapshot()
        {
            Engine.OnReset += () => current = null;
        }

        // The snapshot last transitioned to, and the time that transition was given.
        public static AudioMixerSnapshot current { get; private set; }
        public static float transitionTime { get; private set; }

        public AudioMixer audioMixer { get; set; }

        public void TransitionTo(float timeToReach)
        {
            current = this;
            transitionTime = timeToReach;
        }
    }
}
