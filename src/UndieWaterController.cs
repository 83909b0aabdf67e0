/*
 * Feeds a water shader from one progression value, evaluating curves for rise height and alpha and
 * packing texture and wave settings into two vectors; it also runs in the editor, so moving the
 * slider updates the view.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UndieWaterController : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float            progression;

    [Header("Rise & texture")]
    public AnimationCurve   riseCurve;
    public AnimationCurve   alphaCurve;
    private Renderer        waterRenderer;
    public float            textureScale = 12.0f;
    public float            textureScroll = 1.0f;
    public float            sharpness = 20.0f;

    [Header("Waves")]
    public float            waveFrequency1 = 211.3f;
    public float            waveAmplitude1 = 0.025f;
    public float            waveFrequency2 = 100.0f;
    public float            waveAmplitude2 = 0.05f;

    // Use this for initialization
    void Start ()
    {
        waterRenderer = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update ()
    {
        if( waterRenderer && waterRenderer.sharedMaterials.Length > 0 )
        {
            // Packs rise, texture tiling, scroll per tile and alpha; textureScale 12 with
            // textureScroll 1 gives about 0.083 for both middle values.
            Vector4 waterData1 = new Vector4(riseCurve.Evaluate(progression), 1.0f / textureScale, textureScroll / textureScale, alphaCurve.Evaluate(progression));
            Vector4 waterData2 = new Vector4(waveFrequency1, waveAmplitude1, waveFrequency2, waveAmplitude2);

            for(int i = 0; i < waterRenderer.sharedMaterials.Length; ++i)
            {
                // sharedMaterials writes to the shared assets, so every renderer using them sees
                // the change.
                waterRenderer.sharedMaterials[i].SetVector("_WaterData1", waterData1);
                waterRenderer.sharedMaterials[i].SetVector("_WaterData2", waterData2);
            }
        }
    }

}
