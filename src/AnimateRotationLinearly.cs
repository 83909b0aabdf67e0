/*
 * Spins the object at a constant rate per axis, in degrees per second, on top of the local
 * rotation captured in Start, and restores that rotation when disabled.
 */
using UnityEngine;

public class AnimateRotationLinearly : MonoBehaviour {

    public Vector3 rotateRate = Vector3.zero;

    private Vector3 originalLocalRotation;

    private Transform cachedTransform;

    void Start()
    {
        cachedTransform = GetComponent<Transform>();
        originalLocalRotation = cachedTransform.localEulerAngles;
    }

    void Update ()
    {
        // Angles follow Time.time, so they count from game start; e.g. rate 90 on y at 5 s gives
        // 450 % 360 = 90 degrees added.
        cachedTransform.localEulerAngles = originalLocalRotation + new Vector3((Time.time*rotateRate.x % 360), (Time.time*rotateRate.y % 360), (Time.time*rotateRate.z % 360) );
    }

    void OnDisable()
    {
        if( cachedTransform != null )
        {
            cachedTransform.localEulerAngles = originalLocalRotation;
        }
    }
}
