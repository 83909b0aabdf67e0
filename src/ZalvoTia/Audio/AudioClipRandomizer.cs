using UnityEngine;

namespace ZalvoTia.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioClipRandomizer : MonoBehaviour
    {
        public AudioClip[] clips;
        private AudioSource source;

        private void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Puts one of the clips, picked at random, on the source and plays it.
        /// </summary>
        public void SetRandomClip()
        {
            if (clips == null || clips.Length == 0)
                return;

            source.clip = clips[Random.Range(0, clips.Length)];
            source.Play();
        }
    }
}
