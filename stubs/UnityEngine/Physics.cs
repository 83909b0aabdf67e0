// Stand-in for Unity's cameras, layers and ray casts: screen rays from a pinhole (or orthographic)
// camera, cast against the scene's box and sphere colliders (3D) and boxes (2D). Nothing collides
// by itself; a host hands collisions in with SendMessage("OnCollisionEnter", new Collision(...)).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (var cam in go.GetComponents<Camera>()) if (cam.enabled) return cam;
                }
                return null;
            }
        }

        // Screen origin bottom-left; fieldOfView is the vertical angle, the aspect Screen's.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)Screen.width / Screen.height;
            float x = 2f * pos.x / Screen.width - 1f, y = 2f * pos.y / Screen.height - 1f;
            Transform t = transform;
            if (orthographic)
            {
                // Unity starts an orthographic ray on the near plane, nearClipPlane in front of
                // the camera. Here it starts in the camera's own plane, and the whole screen
                // stands in for the camera's viewport.
                return new Ray(t.position + t.right * (x * orthographicSize * aspect) + t.up * (y * orthographicSize), t.forward);
            }
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            // The perspective ray starts at the camera position here, not on the near plane as in
            // Unity, so nearClipPlane is not used and the point's z is ignored.
            return new Ray(t.position, t.rotation * new Vector3(x * tan * aspect, y * tan, 1f));
        }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<int, string> userLayers = new Dictionary<int, string>();
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        // Stand-in host call: names a user layer (8..31) as the project's settings do. Kept across resets.
        public static void DefineLayer(int layer, string layerName) { userLayers[layer] = layerName; }

        public static string LayerToName(int layer)
        {
            string n;
            if (userLayers.TryGetValue(layer, out n)) return n;
            return layer >= 0 && layer < names.Length ? names[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++) if (LayerToName(i) == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Unity gives the Transform of the attached Rigidbody when there is one; this stub always
        /// gives the collider's own Transform.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        // Entry distance and normal along a ray with a unit direction; rays starting inside miss.
        internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        // World centre of a local centre offset: scaled, turned and moved by the transform.
        internal Vector3 WorldCenter(Vector3 center)
        {
            return transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
        }

        // Slab test of o + t d against the box |p[i]| <= h[i] over the first `axes` axes: the entry and
        // exit distances and the axis entered through (-1 when the ray starts inside on every axis).
        internal static bool Slabs(Vector3 o, Vector3 d, Vector3 h, int axes, out float enter, out float exit, out int axis)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            axis = -1;
            for (int i = 0; i < axes; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (Mathf.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > enter) { enter = t1; axis = i; }
                if (t2 < exit) exit = t2;
                if (enter > exit) return false;
            }
            return exit >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Quaternion rot = transform.rotation, inv = Quaternion.Inverse(rot);
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            Vector3 h = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
            Vector3 o = inv * (ray.origin - WorldCenter(center)), d = inv * ray.direction;
            float exit;
            int axis;
            normal = Vector3.zero;
            if (!Slabs(o, d, h, 3, out distance, out exit, out axis) || distance < 0f) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            normal = rot * n;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 ls = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(ls.x), Mathf.Max(Mathf.Abs(ls.y), Mathf.Abs(ls.z)));
            Vector3 c = WorldCenter(center), oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
            distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
            normal = Vector3.zero;
            if (cc <= 0f || disc < 0f || distance < 0f) return false;
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var hit in RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
                found = true;
            }
            return found;
        }

        // Every enabled collider on an active object in the mask that the ray enters within
        // maxDistance; trigger colliders only with QueryTriggerInteraction.Collide.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in Engine.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<Collider>())
                {
                    // A trigger is hit only with Collide here, so UseGlobal skips triggers. In
                    // Unity, UseGlobal follows Physics.queriesHitTriggers, which is true by
                    // default, so triggers are hit.
                    if (!c.enabled || c.isTrigger && queryTriggerInteraction != QueryTriggerInteraction.Collide) continue;
                    float distance;
                    Vector3 normal;
                    if (!c.Cast(ray, out distance, out normal) || distance > maxDistance) continue;
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(distance), normal = normal, distance = distance });
                }
            }
            return hits.ToArray();
        }
    }

    // Built by the host and handed to OnCollisionEnter; the collider defaults to the object's own.
    public class Collision
    {
        public GameObject gameObject { get; set; }
        public Collider collider { get; set; }
        public Vector3 relativeVelocity { get; set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }

        public Collision() { }

        public Collision(GameObject gameObject, Vector3 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
            collider = gameObject != null ? gameObject.GetComponent<Collider>() : null;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;
    }

    // An axis-aligned box: the transform's rotation is ignored.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = Physics.DefaultRaycastLayers;

        // The nearest enabled box on an active object in the mask that the ray meets within distance;
        // a ray starting inside a box meets it at distance 0, as with Unity's default settings.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (var go in Engine.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var box in go.GetComponents<BoxCollider2D>())
                {
                    if (!box.enabled) continue;
                    Vector3 ls = box.transform.lossyScale;
                    Vector2 c = (Vector2)box.transform.position + Vector2.Scale(box.offset, ls);
                    Vector2 s = Vector2.Scale(box.size, ls);
                    float enter, exit;
                    int axis;
                    Vector3 h = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f) * 0.5f;
                    if (!Collider.Slabs(origin - c, d, h, 2, out enter, out exit, out axis)) continue;
                    float t = Mathf.Max(enter, 0f);
                    if (t > distance || best.collider != null && t >= best.distance) continue;
                    Vector2 n = -d;
                    if (enter >= 0f && axis >= 0)
                    {
                        n = Vector2.zero;
                        n[axis] = d[axis] > 0f ? -1f : 1f;
                    }
                    best = new RaycastHit2D { collider = box, point = origin + d * t, normal = n, distance = t };
                }
            }
            return best;
        }
    }

    // Built by the host and handed to OnCollisionEnter2D; the collider defaults to the object's own.
    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Collider2D collider { get; set; }
        public Vector2 relativeVelocity { get; set; }

        public Collision2D() { }

        public Collision2D(GameObject gameObject, Vector2 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
            collider = gameObject != null ? gameObject.GetComponent<Collider2D>() : null;
        }
    }
}
