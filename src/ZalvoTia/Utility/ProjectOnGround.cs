/*
 * Each physics step, casts a ray straight down from a target onto the Ground layer and moves this
 * object to the hit point. Within maxDistance it eases position and tilt toward the surface,
 * shrinks with height and shows its renderer. Otherwise it snaps to any ground further below and
 * hides.
 */
using UnityEngine;

namespace ZalvoTia.Utility
{
    public class ProjectOnGround : MonoBehaviour
    {
        public Transform target;
        public float moveSpeed = 10f;
        public Vector2 offset;
        public float distanceScale = 0.5f;
        public float maxDistance = 2;
        public Transform internalRotationObject;
        /// <summary>
        /// FixedUpdate scales relative to this value captured in Awake, so scaling never compounds
        /// across steps.
        /// </summary>
        private Vector3 origScale;
        public Renderer rend;

        void Awake()
        {
            origScale = transform.localScale;
            if (rend == null)
                rend = gameObject.GetComponentInChildren<Renderer>();
        }

        void FixedUpdate()
        {
            // does the ray hit anything on the ground layer
            RaycastHit2D[] hits = new RaycastHit2D[1];
            hits[0] = Physics2D.Raycast(target.position, -Vector2.up, maxDistance, 1 << LayerMask.NameToLayer("Ground"));

            float closestDist = 6f;
            int foundcomp = -1;
            for (int i = 0; i < hits.Length; i++) { if (hits[i].collider != null) { if (hits[i].distance <= closestDist && hits[i].collider) { foundcomp = i; closestDist = hits[i].distance; } } }
            if (foundcomp >= 0)
            {

                Quaternion rot = Quaternion.FromToRotation(Vector3.up, hits[foundcomp].normal);
                // The blend factor is fixedDeltaTime * moveSpeed; for example, 0.02 * 10 = 0.2
                // closes a fifth of the gap each step.
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.fixedDeltaTime * moveSpeed);
                Vector3 finalTarget = hits[foundcomp].point + offset;
                transform.position = Vector3.Lerp(transform.position, finalTarget, Time.fixedDeltaTime * moveSpeed);
                // Scale falls linearly with height: at hit distance 1 with maxDistance 2 and
                // distanceScale 0.5, it becomes origScale * 0.75.
                transform.localScale = Vector3.Lerp(origScale, origScale * distanceScale, hits[foundcomp].distance / maxDistance);
                rend.enabled = true;

                if (internalRotationObject != null)
                {
                    // Sets the child's local rotation to the inverse of the target's rotation,
                    // turned a further 180 degrees about Z.
                    internalRotationObject.localRotation = Quaternion.Inverse(target.rotation) * Quaternion.Euler(0, 0, -180);
                }

                Debug.DrawLine(target.position, new Vector3(hits[foundcomp].point.x, hits[foundcomp].point.y, 0), Color.cyan);
            }
            else
            {
                // Out of range, a 1000-unit ray still finds the ground below, so the hidden object
                // keeps tracking it.
                hits[0] = Physics2D.Raycast(target.position, -Vector2.up, 1000, 1 << LayerMask.NameToLayer("Ground"));

                if (hits[0].collider != null)
                {
                    if (hits[0].collider)
                    {

                        Vector3 finalTarget = hits[0].point + offset;
                        transform.position = finalTarget;
                    }
                }
                rend.enabled = false;
            }
        }
    }
}
