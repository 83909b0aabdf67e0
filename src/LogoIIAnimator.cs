/*
 * Rotates each logo element about its local Y axis by sampling one shared rotation curve, with
 * each element offset in phase along the array. Start stores the base rotations and the curve's
 * cycle length, and Update adds the curve value to them every frame.
 */
using UnityEngine;
using DG.Tweening;

public class LogoIIAnimator : MonoBehaviour {

    public Transform[] logoElements;
    private Vector3[] logoOriginalPositions;
    private Vector3[] logoOriginalRotations;
    private Material[] logoMaterials;

    public int downMaterialIndex;
    public float period = 1f;
    public float amplitude = 0.1f;
    public AnimationCurve downCurve;
    public AnimationCurve rotationCurve;
    private float rotationCurveLength = 1f;

    private AudioSpectrum audioSpectrum;

	// Use this for initialization
	void Start () {

        audioSpectrum = GetComponent<AudioSpectrum>();

        // Needs at least one element and an AudioSpectrum on this GameObject; otherwise no arrays
        // are allocated and Update does nothing.
        if (logoElements == null || logoElements.Length < 1 || audioSpectrum == null )
        {
            Debug.LogWarning("LogoAnimator: Some things are not set up correctly.", DLogType.Warning);
            return;
        }

        logoOriginalPositions = new Vector3[logoElements.Length];
        logoOriginalRotations = new Vector3[logoElements.Length];
        logoMaterials = new Material[logoElements.Length];

        for (int i = 0; i < logoElements.Length; i++)
        {
            logoOriginalPositions[i] = logoElements[i].position;
            logoOriginalRotations[i] = logoElements[i].localEulerAngles;
            logoMaterials[i] = logoElements[i].GetComponent<Renderer>().material;
        }

        // The last key's time becomes the cycle length, so the curve needs at least one key.
        rotationCurveLength = rotationCurve.keys[rotationCurve.length - 1].time;

    }
	
	// Update is called once per frame
	void Update () {

        if (logoElements != null && logoElements.Length > 0 && audioSpectrum != null)
        {

            for (int i = 0; i < logoElements.Length; i++)
            {
                // Element i runs i/N of a cycle ahead: with 4 elements and length 2, element 1 is
                // offset by 0.5, so at time 3 its phase is 3.5 % 2 = 1.5.
                float phase = ((Time.time + ( (float) i / logoElements.Length * rotationCurveLength)) % rotationCurveLength );
                // The offset is added to the stored base rotation rather than the current one, so
                // the angle never drifts.
                logoElements[i].localEulerAngles = logoOriginalRotations[i] + new Vector3(0f, rotationCurve.Evaluate(phase), 0f);
            }

        }

	}
}
