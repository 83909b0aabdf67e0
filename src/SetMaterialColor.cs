/*
 * Writes a color into one named shader property of one of a renderer's materials every frame,
 * taking the renderer from targetRenderer or, if unset, from this object.
 */
using UnityEngine;

public class SetMaterialColor : MonoBehaviour {

    public Renderer targetRenderer = null;
    public int materialIndex = 0;
    public Color color;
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

        // renderer.materials returns per-renderer instances, so only this renderer changes; an
        // index at or past the length leaves targetMaterial null and Update does nothing.
        targetMaterial = renderer.materials[materialIndex];

    }

    void Update ()
    {
        if (targetMaterial != null && propertyName != string.Empty)
        {
            targetMaterial.SetColor(propertyName, color);
        }
               
    }
}
