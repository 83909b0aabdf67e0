/*
 * Drives a face and tongue: a kinematic root slides the tongue in and out, a rigidbody chain is
 * pulled toward or pushed from a follow object, and materials get a flattening plane, hide value,
 * face dullness and an electric flicker. Start caches the face and tongue materials and normalized
 * positions along the chain. Update moves the root and applies forces using those positions;
 * LateUpdate pushes shader values and times the flicker. Other scripts steer it by writing public
 * fields such as tongueOut, hide, followForce, faceDullness and electric.
 */
using UnityEngine;


public class TongueController : MonoBehaviour
{
	public Renderer faceRenderer;
	public int faceMaterialIndex = 0;

	public Renderer tongueRenderer;
	public int tongueMaterialIndex = 0;
	public int tongueOuterMaterialIndex = 1;

	public Renderer tongueBoneRenderer;

	public float globalPlaneZ = 10;
	public float fadeOffset = 0.5f;
	public float fadeDistance = 0.5f;

	/// <summary>
	/// Kept in 0..1 by Update and mapped through tongueMapping to the root's target local z.
	/// </summary>
	public float tongueOut = 0;

	/// <summary>
	/// Passed unchanged to each tongue material's _Hide every LateUpdate.
	/// </summary>
	public float hide = 0;

	[Space]
	[Range(0, 1)]
	public float faceDullness;
	public Gradient faceColors;
	public Gradient lipColors;

	public Material faceElectric;
	public Material tongueElectric1, tongueElectric2;
	public bool electric;

	public float electricTime = 1;
	public float electricFrequency = 10;

	// Simulation stuff

	[Space]
	public Transform followObject;
	public Transform glassLocation;
	public Transform tongueKinematicRoot;
	public Rigidbody[] tongueRigidBodies;
	public float forceAmplification = 1;
	public float glassForceAmplification = 1f;
	public AnimationCurve forceCurve;
	[Space]
	public AnimationCurve tongueMapping;

	[Space]
	public bool useTestKeys;
	public float tongueRetractForce = 0.01f;
	public float tongueOutForce = 0.05f;


	// cached stuff
	Material cachedFaceMaterial;
	Material cachedTongueMaterial;
	Material cachedTongueOuterMaterial;

	//cached stuff for tongue
	public float[] tongueRigidBodiesLengths;

	public float followForce = 0;

	/// <summary>
	/// Added to tongueOut each frame before the retract force is taken off.
	/// </summary>
	public float outForce = 0;

    /// <summary>
    /// Electric value from the previous LateUpdate, used to detect when a flicker starts and ends.
    /// </summary>
    bool wasElectric;
    float electricStartTime;
    void Start()
	{
		if (faceRenderer == null)
		{
			Debug.LogWarning("TongueFlattener: Couldn't find a renderer?", DLogType.Warning);
		}
		else if (faceRenderer.materials == null || faceRenderer.materials.Length <= faceMaterialIndex)
		{
			Debug.LogWarning("TongueFlattener: Your material index is out of range!", DLogType.Warning);
		}
		else
		{
			cachedFaceMaterial = faceRenderer.materials[faceMaterialIndex];
		}

		if (tongueRenderer != null)
		{
			if (tongueRenderer.materials == null || tongueRenderer.materials.Length <= tongueMaterialIndex)
			{
				Debug.LogWarning("TongueFlattener: Your material index for the second renderer is out of range!", DLogType.Warning);
			}
			else
			{
				cachedTongueMaterial = tongueRenderer.materials[tongueMaterialIndex];
			}

			if (tongueRenderer.materials == null || tongueRenderer.materials.Length <= tongueOuterMaterialIndex)
			{
				Debug.LogWarning("TongueFlattener: Your material index for the outer tongue renderer is out of range!", DLogType.Warning);
			}
			else
			{
				cachedTongueOuterMaterial = tongueRenderer.materials[tongueOuterMaterialIndex];
			}
		}

		if (tongueRigidBodies != null && tongueRigidBodies.Length > 0 && forceCurve != null && forceCurve.keys.Length > 0)
		{
			tongueRigidBodiesLengths = new float[tongueRigidBodies.Length];

			// Starting from body 0's own position gives it distance 0, so the chain is measured
			// from the first body.
			Vector3 prevWorldPosition = tongueRigidBodies[0].transform.position;

			float length = 0;

			for (int i = 0; i < tongueRigidBodies.Length; i++)
			{
				// Example: bodies at z 0, 1 and 3 give running lengths 0, 1 and 3, which the next
				// loop divides by 3 into 0, 0.33 and 1.
				length += Vector3.Distance(tongueRigidBodies[i].transform.position, prevWorldPosition);
				tongueRigidBodiesLengths[i] = length;
				prevWorldPosition = tongueRigidBodies[i].transform.position;
			}

			for (int i = 0; i < tongueRigidBodies.Length; i++)
			{
				tongueRigidBodiesLengths[i] /= length;
			}
		}

		// Puts the cached materials in their slots and hides the bone renderer; relies on
		// faceRenderer, tongueRenderer and tongueBoneRenderer being assigned, as ShowUnelectric
		// uses them unchecked.
		ShowUnelectric();

	}

	// Simulation/control
	void Update()
	{
		if (tongueKinematicRoot != null)
		{

			if (useTestKeys)
			{
				// Test keys overwrite outForce each frame: left extends, right pushes in, neither
				// gives 0.
				if (Input.GetKey("left"))
				{
					outForce = tongueOutForce;
				}
				else if (Input.GetKey("right"))
				{
					outForce = tongueOutForce * -1;
				}
				else
				{
					outForce = 0;
				}
			}

			// The retract force is subtracted every frame, so with defaults holding left nets 0.05
			// - 0.01 = 0.04 per frame and releasing nets -0.01.
			tongueOut = Mathf.Clamp01(tongueOut + outForce - tongueRetractForce);
			// Eases local z one eighth of the way per frame toward the mapped value.
			float z = Mathf.Lerp(tongueKinematicRoot.localPosition.z, tongueMapping.Evaluate(tongueOut), 0.125f);


			tongueKinematicRoot.localPosition = new Vector3(tongueKinematicRoot.localPosition.x, tongueKinematicRoot.localPosition.y, z);

		}

		if (followObject != null && tongueRigidBodies != null && tongueRigidBodies.Length > 0 && forceCurve != null && forceCurve.keys.Length > 0)
		{
			if (useTestKeys)
			{
				// Up gives -1, pulling bodies toward the follow object; down gives 1, pushing them
				// away.
				if (Input.GetKey("up"))
				{
					followForce = -1;
				}
				else if (Input.GetKey("down"))
				{
					followForce = 1;
				}
				else
				{
					followForce = 0;
				}
			}

			for (int i = 0; i < tongueRigidBodies.Length; i++)
			{
				Vector3 newForce = Vector3.zero;
				if (glassLocation != null)
				{
					// While a body's z is below glassLocation's z, the z force opposes its z
					// velocity, scaled by glassForceAmplification; otherwise this term is 0.
					newForce.z = tongueRigidBodies[i].transform.position.z < glassLocation.position.z ? tongueRigidBodies[i].velocity.z * -1 * glassForceAmplification : 0;
				}

				// Example: offset (0,2,0) from the follow object, curve value 0.5, amplification 1
				// and followForce -1 give (0,-1,0) plus the glass term.
				tongueRigidBodies[i].AddForce(((tongueRigidBodies[i].transform.position - followObject.position) *
								   (forceCurve.Evaluate(tongueRigidBodiesLengths[i]) *
								   forceAmplification * followForce)) +
								  newForce,
								  ForceMode.Force);
			}
		}
	}

	void LateUpdate()
	{
		// Packs the plane z, its z distance from this object, the fade start (plane z plus offset)
		// and the negative reciprocal of fadeDistance, so 0.5 gives -2.
		Vector4 vect = new Vector4(globalPlaneZ, globalPlaneZ - transform.position.z, globalPlaneZ + fadeOffset, 1.0f / fadeDistance * -1);
		SetFlatteningAndHide(cachedTongueMaterial, vect, hide);
		SetFlatteningAndHide(cachedTongueOuterMaterial, vect, hide);

		// Electric materials get the same values so swapping them in keeps the same flattening.
		SetFlatteningAndHide(tongueElectric1, vect, hide);
		SetFlatteningAndHide(tongueElectric2, vect, hide);


		if (cachedFaceMaterial != null)
		{
			cachedFaceMaterial.SetFloat("_Dullness", faceDullness);
		}

		if (electric)
		{
			if (!wasElectric)
			{
				// The first electric frame only stamps the start time; the timeout check begins
				// next frame.
				electricStartTime = Time.time;
			}
			else
			{
				if (Time.time >= electricStartTime + electricTime)
				{
					// Clearing electric here is caught by the check below in this same frame,
					// which restores the normal materials.
					electric = false;
				}
			}
			// Alternates every 1/electricFrequency seconds: with frequency 10, 0 to 0.1 s shows
			// electric, 0.1 to 0.2 s normal, and so on.
			if (Mathf.Floor((Time.time - electricStartTime) * electricFrequency) % 2 < 1f)
			{
				ShowElectric();
			}
			else
			{
				ShowUnelectric();
			}
		}

		if (!electric && wasElectric)
		{
			ShowUnelectric();
		}
		wasElectric = electric;
	}

	void ShowElectric()
	{
		// materials returns a copy of the array, so the slot is changed in that copy and the whole
		// array assigned back.
		var mats = faceRenderer.materials;
		for (int i = 0; i < mats.Length; i++)
		{
			if (i == faceMaterialIndex)
			{
				mats[i] = faceElectric;
			}
		}
		faceRenderer.materials = mats;

		mats = tongueRenderer.materials;
		for (int i = 0; i < mats.Length; i++)
		{
			if (i == tongueMaterialIndex)
			{
				mats[i] = tongueElectric1;
			}
			else if (i == tongueOuterMaterialIndex)
			{
				mats[i] = tongueElectric2;
			}
		}
		tongueRenderer.materials = mats;

		tongueBoneRenderer.enabled = true;
	}

	void ShowUnelectric()
	{
		var mats = faceRenderer.materials;
		for (int i = 0; i < mats.Length; i++)
		{
			if (i == faceMaterialIndex)
			{
				mats[i] = cachedFaceMaterial;
			}
		}
		faceRenderer.materials = mats;

		mats = tongueRenderer.materials;
		for (int i = 0; i < mats.Length; i++)
		{
			if (i == tongueMaterialIndex)
			{
				mats[i] = cachedTongueMaterial;
			}
			else if (i == tongueOuterMaterialIndex)
			{
				mats[i] = cachedTongueOuterMaterial;
			}
		}
		tongueRenderer.materials = mats;

		tongueBoneRenderer.enabled = false;
	}

	void SetFlatteningAndHide(Material mat, Vector4 vect, float hide)
	{
		if (mat != null)
		{
			mat.SetVector("_Plane", vect);
			mat.SetFloat("_Hide", hide);
		}
	}
	/// <summary>
	/// One random sample feeds both gradients, so face and lip colours come from the same position.
	/// </summary>
	[ContextMenu("Randomize colors")]
	public void randomizeFaceColors()
	{
		if (cachedFaceMaterial != null)
		{
			var rand = Random.value;
			cachedFaceMaterial.SetColor("_Color1", faceColors.Evaluate(rand));
			cachedFaceMaterial.SetColor("_Color2", lipColors.Evaluate(rand));
		}
	}
}
