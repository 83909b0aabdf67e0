/*
 * Oscillates local position, rotation and scale around their values captured in Start, all driven
 * by one shared sine wave so the three stay in phase.
 */
using UnityEngine;

public class AnimateTransformBySine : MonoBehaviour {

    public float frequency = 1.0f;
    public Vector3 translateAmplitude = Vector3.zero;
    public Vector3 rotateAmplitude = Vector3.zero;
    public Vector3 scaleAmplitude = Vector3.zero;

    private Vector3 originalLocalPosition;
    private Vector3 originalLocalRotation;
    private Vector3 originalLocalScale;

    // Cache reference
    private Transform cachedTransform;

    void Start ()
    {
        cachedTransform = GetComponent<Transform>();

        originalLocalPosition = cachedTransform.localPosition;
        originalLocalRotation = cachedTransform.localEulerAngles;
        originalLocalScale = cachedTransform.localScale;
    }
	

	void Update ()
    {
        // frequency is in cycles per second and the sine runs from -1 to 1, so e.g. a scale
        // amplitude of 0.5 swings scale between the original minus 0.5 and the original plus 0.5.
        float sineAmplitude = Mathf.Sin(Time.time * frequency * 2 * Mathf.PI);

        cachedTransform.localPosition = originalLocalPosition + translateAmplitude * sineAmplitude;
        cachedTransform.localEulerAngles = originalLocalRotation + rotateAmplitude * sineAmplitude;
        cachedTransform.localScale = originalLocalScale + scaleAmplitude * sineAmplitude;
	}
}
