/*
 * Writes a float into one named shader property of one of a renderer's materials every frame,
 * taking the renderer from targetRenderer or, if unset, from this object.
 */
using UnityEngine;

public class SetMaterialFloat : MonoBehaviour {

    public Renderer targetRenderer = null;
    public int materialIndex = 0;
    public float value;
    public string propertyName = string.Empty;

    private Material targetMaterial;
    void Start()
    {

        Renderer renderer;
        if( targetRenderer == null )
        {
            renderer = GetComponent<Renderer>();
        }
        else
        {
            renderer = targetRenderer;
        }

        if( renderer == null)
        {
            Debug.LogWarning("SetMaterialFloat: Can't find a renderer -", DLogType.Warning);
            return;
        }

        if( renderer.materials.Length <= materialIndex)
        {

            Debug.LogWarning("SetMaterialFloat: Your material index is out of range", DLogType.Warning);
            return;

        }

        targetMaterial = renderer.materials[materialIndex];

    }

    void Update ()
    {
        // Setting the value every frame lets changes to value take effect; with no material found
        // or an empty propertyName nothing is written.
        if (targetMaterial != null && propertyName != string.Empty)
        {
            targetMaterial.SetFloat(propertyName, value);
        }
               
    }
}
