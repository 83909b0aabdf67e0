/*
 * Plays one randomly chosen clip through the attached AudioSource when this object's 3D collider
 * first touches an object carrying the configured tag. Awake caches the source, and each
 * OnCollisionEnter then can set a random pitch and plays the clip with a volume taken either from
 * the impact speed or at full scale.
 */
using UnityEngine;

namespace ZalvoTia.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public class PlayAudioOnCollision : MonoBehaviour
    {
        public AudioClip[] collisionSounds;
        public string      CollisionWithTag;
        private AudioSource source;
        public  bool        useRandomPitch;
        public  float       lowPitchRange      = 0.75f;
        public  float       highPitchRange     = 1.5f;
        public  bool        useVelocityAsVolume = true;
        public  float       velToVol            = 0.2f;
        public  float       velocityClipSplit   = 10f;

        private void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (!collision.gameObject.CompareTag(CollisionWithTag))
                return;

            // With no clips assigned the collision stays silent, so the random index below always
            // has at least one element to pick from.
            if (collisionSounds.Length == 0)
                return;

            if (useRandomPitch)
                source.pitch = Random.Range(lowPitchRange, highPitchRange);

            if (useVelocityAsVolume)
            {
                // Volume grows linearly with impact speed: at the default factor 0.2, a relative
                // speed of 5 gives 1.0 and a speed of 2 gives 0.4.
                var volume = collision.relativeVelocity.magnitude * velToVol;
                if (collision.relativeVelocity.magnitude < velocityClipSplit)
                    source.PlayOneShot(collisionSounds[Random.Range(0, collisionSounds.Length)],volume);
                else
                    source.PlayOneShot(collisionSounds[Random.Range(0, collisionSounds.Length)], volume);
            }
            else
            {
                source.PlayOneShot(collisionSounds[Random.Range(0, collisionSounds.Length)],1f);
            }
        }
    }
}
