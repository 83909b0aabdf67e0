/*
 * Fades a set of spot, foam, splat and droop materials as one inspector value, progression, moves
 * between 0 and 2. Start records each material's starting colour, and the splat wetness vector,
 * once. Every frame Update rebuilds the colours from those stored values, scaling only alpha by
 * the matching curve sampled at progression. Because the originals are kept, alpha is recomputed
 * fresh rather than compounded, so moving progression back restores the earlier look. Each
 * renderer is optional and skipped when unassigned.
 */
using UnityEngine;

public class SpottiesController : MonoBehaviour
{
    [Range(0f, 2f)]
    public float progression;
    public Renderer spottieRenderer;
    public int spotMaterialIndex;
    public int foamMaterialIndex = 1;
    public Renderer splatRenderer;

    public Renderer droopRenderer;

    public AnimationCurve spotAlpha, foamAlpha, splatAlpha, droopAlpha, splatProgression;

    /// <summary>
    /// Starting values captured in Start; Update multiplies their alpha every frame, so these must
    /// stay unmodified.
    /// </summary>
    Color originalSpotColor, originalFoamColor, originalSplatColor;
    Vector4 originalSplatWetness;

    Color originalDroopColor;
    // Start is called before the first frame update
    void Start()
    {
        // Both indices are checked together; if either is out of range neither colour is read, and
        // Update skips both the same way.
        if (spottieRenderer != null && spottieRenderer.materials.Length > spotMaterialIndex && spottieRenderer.materials.Length > foamMaterialIndex)
        {
            originalSpotColor = spottieRenderer.materials[spotMaterialIndex].GetColor("_Color");
            originalFoamColor = spottieRenderer.materials[foamMaterialIndex].GetColor("_Color");
        }
        if (splatRenderer != null)
        {
            originalSplatColor = splatRenderer.material.GetColor("_Color");
            originalSplatWetness = splatRenderer.material.GetVector("_WetnessData");
            // Turns the splat a random angle about its local forward axis once, so instances
            // differ.
            splatRenderer.transform.RotateAroundLocal(Vector3.forward, Random.Range(0f, 360f));
        }

		if (droopRenderer != null)
		{
            originalDroopColor = droopRenderer.material.GetColor("_Color");
		}


	}

    // Update is called once per frame
    void Update()
    {
        if (spottieRenderer != null && spottieRenderer.materials.Length > spotMaterialIndex && spottieRenderer.materials.Length > foamMaterialIndex)
        {
            // Example: original alpha 0.8 and curve value 1.5 give 1.2, clamped to 1; a curve
            // value of 0 hides the spot.
            spottieRenderer.materials[spotMaterialIndex].SetColor("_Color", new Color(originalSpotColor.r, originalSpotColor.g, originalSpotColor.b, Mathf.Clamp01(originalSpotColor.a * spotAlpha.Evaluate(progression))));
            spottieRenderer.materials[foamMaterialIndex].SetColor("_Color", new Color(originalFoamColor.r, originalFoamColor.g, originalFoamColor.b, Mathf.Clamp01(originalFoamColor.a * foamAlpha.Evaluate(progression))));
        }
        if (splatRenderer != null)
        {
            splatRenderer.material.SetColor("_Color", new Color(originalSplatColor.r, originalSplatColor.g, originalSplatColor.b, Mathf.Clamp01(originalSplatColor.a * splatAlpha.Evaluate(progression))));
            // Only the x component of the wetness vector is driven, from splatProgression clamped
            // to 0..1; y, z and w keep their starting values.
            splatRenderer.material.SetVector("_WetnessData", new Vector4(Mathf.Clamp01(splatProgression.Evaluate(progression)), originalSplatWetness.y, originalSplatWetness.z, originalSplatWetness.w));
        }

        if (droopRenderer != null)
        {
            droopRenderer.material.SetColor("_Color", new Color(originalDroopColor.r, originalDroopColor.g, originalDroopColor.b, Mathf.Clamp01(originalDroopColor.a * droopAlpha.Evaluate(progression))));
        }


	}
}
