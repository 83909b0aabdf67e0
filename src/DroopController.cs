/*
 * Scrolls this object's own material at a fixed rate and, after other updates, turns the object
 * half of the remaining way each frame toward looking along its position plus an offset.
 */
using UnityEngine;

public class DroopController : MonoBehaviour
{
    public float flow = 10.0f;
    public Vector3 offset = new Vector3(0, -100, 0);
    public Vector3 up = new Vector3(0, 0, 1);

    private Material cachedMaterial;
    private Transform cachedTransform;
    private Transform myTransform
    {
        get
        {
            if ( cachedTransform == null )
            {
                cachedTransform = GetComponent<Transform>();
            }
            return cachedTransform;
        }
    }

    // Use this for initialization
    void Start ()
    {
        Renderer rend = GetComponent<Renderer>();

        if(rend == null)
        {
            Debug.LogWarning("DroopController: Couldn't find a renderer?", DLogType.Warning);
            return;
        }

        // Renderer.material hands back this renderer's own copy, so the scroll set in Update
        // touches no other object.
        cachedMaterial = rend.material;
    }

    // Update is called once per frame
    void Update ()
    {
        if ( cachedMaterial != null)
            cachedMaterial.SetVector("_Scroll", new Vector4(0, flow, 0, 0));
    }

    void LateUpdate()
    {
        Vector3 vectorToTarget = myTransform.position + offset;
        // The sum is used as a direction, not a point; for an object at the origin the default
        // offset points straight down.
        Quaternion targetRotation = Quaternion.LookRotation(vectorToTarget, up);
        myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRotation, 0.5f);        
    }
}
