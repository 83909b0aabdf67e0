using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Viewpoint settings read by CameraController: its ease, look-at rate, shake, and objects shown
/// only while it is active.
/// </summary>
public class CameraPosition : MonoBehaviour
{
    // Allows this object to set the global fade/zoom values.
    [Header("Basics")]
    public Transform targetLookat = null;

    [HideInInspector]
    public bool fitFOVToRenderer = false;
    public float FOV = 60;

    // For optimisation we cna enable and disable objects
    [Header("Optimisation")]
        public GameObject [] objectsToEnable;

    // Animation is a best guess as to what we want, but they can override these
    [Header("Animation")]
    public Ease tweenType = Ease.InOutCubic;
    public float FOVChangeRate = 1.0f;

    // Constant screenshake
    [Header("Always on shake")]
    public float shakeFrequency = 1.0f;
    public float shakeAmplitude;

    // Overrides for fancy screenshake
    [Header("Screenshake")]
    public float screenShakeFrequency = 1.0f;
    public AnimationCurve screenshakeAmplitude;

    // Use this for initialization
    void Start()
    {

        // Objects start hidden. CameraController shows them when this viewpoint becomes current.
        SetObjectsActive(false);

    }

    /// <summary>
    /// The delay lets the swap happen partway through a camera move rather than at its start.
    /// </summary>
    public IEnumerator SetObjectsActiveAfter(bool activeState, float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        SetObjectsActive(activeState);
    }

    public void SetObjectsActive(bool activeState)
    {

        // A null or empty array does nothing. Every entry in the array must be assigned.
        if( objectsToEnable != null && objectsToEnable.Length > 0 )
        {
            for (int i = 0; i < objectsToEnable.Length; i++)
            {
                objectsToEnable[i].SetActive(activeState);
            }

        }
    }
}
