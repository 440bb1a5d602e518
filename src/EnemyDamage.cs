using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Deforms car meshes on hard hits and, while repairNow is set after damage, eases vertices back
/// toward the originals stored at start.
/// </summary>
public class EnemyDamage : MonoBehaviour {

	public bool useDamage;
	public MeshFilter[] deformableMeshFilters;
	public Transform FrontLeftWheelTransform;
	public Transform FrontRightWheelTransform;
	public Transform RearLeftWheelTransform;
	public Transform RearRightWheelTransform;

	Vector3 localVector;
	originalMeshVerts[] originalMeshData;
	Quaternion rot = Quaternion.identity;
	/// <summary>
	/// Repair keeps running while any vertex is at least this far from its original; below that the
	/// mesh counts as restored.
	/// </summary>
	float minimumVertDistanceForDamagedMesh = 0.002f;
	float minimumCollisionForce = 5f;

	[HideInInspector]
	public bool sleep = true;
	public bool repairNow;

	public float damageMultiplier = 1f;
	public float damageRadius = .5f;
	public float randomizeVertices = 1f;
	public float maximumDamage = .5f;

	void Start(){
		//Only setup damages if damage is required
		if (useDamage) {
			DamageInit ();
		}
	}

	void Update() {
		//if damage is required, then calculate damage and damage all meshes
		if (useDamage) {
			Damage ();
		}
	}

	/// <summary>
	/// Runs once from Start. An empty deformableMeshFilters list is filled from the children,
	/// skipping anything under a wheel and anything tagged "Health".
	/// </summary>
	void DamageInit () {
		//Find all MeshFilter objects attached to this gameobject and child gameobjects
		if (deformableMeshFilters.Length == 0) {
			MeshFilter[] unfilteredMeshFilters = GetComponentsInChildren<MeshFilter> ();
			List<MeshFilter> filteredMeshFilters = new List<MeshFilter> ();

			//these 2nd loop checks MeshFilters and allows us to exclude any objects attached to the wheels. adding wheels might cause glitches with OnCollisionEnter.
			//Also, exclude healthBar object from damage....
			foreach (MeshFilter meshfilter in unfilteredMeshFilters) {
				if(meshfilter.transform.IsChildOf(FrontLeftWheelTransform) || meshfilter.transform.IsChildOf(FrontRightWheelTransform) || meshfilter.transform.IsChildOf(RearLeftWheelTransform) || meshfilter.transform.IsChildOf(RearRightWheelTransform) || meshfilter.gameObject.tag == "Health")
					continue;

				filteredMeshFilters.Add(meshfilter);
			}
			deformableMeshFilters = filteredMeshFilters.ToArray();
		}

		LoadOriginalMeshData ();
	}

	void LoadOriginalMeshData () {
		// Originals are stored by index, so deformableMeshFilters must keep the same order and
		// meshes afterwards.
		originalMeshData = new originalMeshVerts[deformableMeshFilters.Length];
		for (int i = 0; i < deformableMeshFilters.Length; i++) {
			originalMeshData [i].meshVerts = deformableMeshFilters [i].mesh.vertices;
		}
	}


	void Damage(){
		// sleep is cleared only by a qualifying collision, so repair does nothing until something
		// has been dented.
		if (!sleep && repairNow) {
			sleep = true;

			for (int j = 0; j < deformableMeshFilters.Length; j++) {
				Vector3[] vertices = deformableMeshFilters [j].mesh.vertices;

				if (originalMeshData == null) {
					LoadOriginalMeshData ();
				}

				for (int i = 0; i < vertices.Length; i++) {
					// Each frame closes deltaTime*2 of the remaining gap. At 50 fps that is 4% per
					// frame, so vertices approach the original without snapping to it.
					vertices [i] += (originalMeshData [j].meshVerts [i] - vertices [i]) * (Time.deltaTime * 2f);
					if ((originalMeshData [j].meshVerts [i] - vertices [i]).magnitude >= minimumVertDistanceForDamagedMesh)
						sleep = false;
				}

				deformableMeshFilters [j].mesh.vertices = vertices;
				deformableMeshFilters [j].mesh.RecalculateNormals ();
				deformableMeshFilters [j].mesh.RecalculateBounds ();
			}

			if (sleep)
				repairNow = false;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		//register collisions only if contact count is 1 or higher
		if (collision.contacts.Length < 1)
			return;

		if(collision.relativeVelocity.magnitude < minimumCollisionForce)
			return;

		if (useDamage) {
			//if the collision velocity magnitude is lower than minimumCollisionForce set by user, then don't damage

			//calculate collision velocity
			Vector3 velocity = collision.relativeVelocity;

			//multiply rate/speed of damage by calculating dot product to collision normal. if velocity direction is parallel to normal, then the divisor is greater than 1.
			//return only value between 0f and 1f
			velocity *= 1 - Mathf.Abs (Vector3.Dot (transform.up, collision.contacts [0].normal));
			float cos = Mathf.Abs (Vector3.Dot (collision.contacts [0].normal, velocity.normalized));

			if (velocity.magnitude * cos >= minimumCollisionForce) {

				sleep = false;
				// The divide by 50 keeps dents small: a 10 m/s local velocity with multiplier 1
				// gives a 0.2 unit push before falloff.
				localVector = transform.InverseTransformDirection(velocity) * (damageMultiplier / 50f);

				if (originalMeshData == null)
					LoadOriginalMeshData ();

				for (int i = 0; i < deformableMeshFilters.Length; i++) {
					DeformMesh(deformableMeshFilters[i].mesh, originalMeshData[i].meshVerts, collision, cos, deformableMeshFilters[i].transform, rot);
				}
			}
		}
	}

	void DeformMesh(Mesh mesh, Vector3[] originalMesh, Collision collision, float cos, Transform meshTransform, Quaternion rot){
		Vector3[] vertices = mesh.vertices;

		foreach (ContactPoint contact in collision.contacts) {

			Vector3 point = meshTransform.InverseTransformPoint(contact.point);

			for (int i = 0; i < vertices.Length; i++) {

				if ((point - vertices [i]).magnitude < damageRadius) {

					// The push is full at the contact point and falls to zero at damageRadius,
					// scaled by cos, plus a small random jitter of randomizeVertices/500.
					vertices [i] += rot * ((localVector * (damageRadius - ((point - vertices [i]).magnitude)) / damageRadius * cos) + (Random.onUnitSphere * (randomizeVertices / 500f)));

					if (maximumDamage > 0f) {
						// Limits each vertex to within maximumDamage of its original position; a
						// value of 0 or less turns the limit off.
						if ((vertices [i] - originalMesh [i]).magnitude > maximumDamage) {
							vertices [i] = originalMesh [i] + ((vertices [i] - originalMesh [i]).normalized * maximumDamage);
						}
					}
				}
			}
		}

		mesh.vertices = vertices;
		// Only bounds are recalculated here; normals are rebuilt during repair.
		mesh.RecalculateBounds ();
	}

	struct originalMeshVerts{
		public Vector3[] meshVerts;
	}
}
