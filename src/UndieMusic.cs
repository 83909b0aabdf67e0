/*
 * Gathers every AudioClipRandomizer under this object at Start. RandomizeClips then asks each one
 * to pick a random clip.
 */
using UnityEngine;

public class UndieMusic : MonoBehaviour
{
    ZalvoTia.Audio.AudioClipRandomizer[] randomizers;
    // Start is called before the first frame update
    void Start()
    {
        randomizers = GetComponentsInChildren<ZalvoTia.Audio.AudioClipRandomizer>();
        
    }

    public void RandomizeClips()
    {
        foreach (var randomizer in randomizers)
        {
            randomizer.SetRandomClip();
        }
    }
}
