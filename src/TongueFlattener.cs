/*
 * Feeds this object's material at materialIndex a _Plane vector each LateUpdate, packed like
 * TongueController's: plane z, z distance to this object, fade start, negative reciprocal fade
 * distance. The material is cached in Start; with no renderer or a bad index it stays null and
 * nothing is set.
 */
using UnityEngine;


public class TongueFlattener : MonoBehaviour
{
	public int materialIndex = 0;

	public float globalPlaneZ = 10;
	public float fadeOffset = 0.5f;
	public float fadeDistance = 0.5f;

	Material cachedMaterial;
	void Start()
	{
		var renderer = GetComponent<Renderer>();
		if (renderer == null)
		{
			Debug.LogWarning("TongueFlattener: Couldn't find a renderer?", DLogType.Warning);
		}
		else if (renderer.materials == null || renderer.materials.Length <= materialIndex)
		{
			Debug.LogWarning("TongueFlattener: Your material index is out of range!", DLogType.Warning);
		}
		else
		{
			cachedMaterial = renderer.materials[materialIndex];
		}
	}

	void LateUpdate()
	{
		if (cachedMaterial != null)
		{
			cachedMaterial.SetVector("_Plane", new Vector4(globalPlaneZ, globalPlaneZ - transform.position.z, globalPlaneZ + fadeOffset, 1.0f / fadeDistance * -1));
		}
	}
}
