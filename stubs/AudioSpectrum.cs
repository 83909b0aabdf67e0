// Stand-in for the audio spectrum analyser component: only looked up with GetComponent, so it has no members.
using UnityEngine;

public class AudioSpectrum : MonoBehaviour
{
}
