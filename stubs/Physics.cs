// Stand-in for the engine's (Unity's) physics and camera, plain: in each fixed step non-kinematic
// Rigidbodies get gravity, lose their frozen velocity parts, move by their velocity and stop at the
// ground plane y = 0; axis-aligned box colliders that start to overlap get OnTriggerEnter or
// OnCollisionEnter. Raycasts hit the nearest box; cameras are orthographic; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        const float Gravity = -9.81f;
        static HashSet<(BoxCollider, BoxCollider)> overlapping = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Clear() => overlapping = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes() =>
            Engine.SceneObjects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();

        static bool HasBody(GameObject go)
        {
            for (Transform t = go.transform; t is not null; t = t.parentTransform)
                if (t.gameObject.GetComponent<Rigidbody>() is not null) return true;
            return false;
        }

        /// <summary>
        /// The box takes only its object's position, center and size, so it ignores rotation and
        /// scale; Unity's box collider turns and scales with its transform.
        /// </summary>
        static (Vector3 min, Vector3 max) Bounds(BoxCollider b)
        {
            Vector3 c = b.transform.position + b.center, half = b.size * 0.5f;
            return (c - half, c + half);
        }

        internal static void Step(float dt)
        {
            foreach (var go in Engine.SceneObjects.ToList())
            {
                var rb = go.GetComponent<Rigidbody>();
                if (rb is null || rb.isKinematic || !go.activeInHierarchy) continue;
                Vector3 v = rb.velocity;
                if (rb.useGravity) v.y += Gravity * dt;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                Vector3 p = go.transform.position + v * dt;
                // Unity has no built-in floor; there a body stops only on a collider.
                if (p.y < 0f) { p.y = 0f; if (v.y < 0f) v.y = 0f; }
                rb.velocity = v;
                go.transform.position = p;
            }

            var boxes = Boxes();
            var bodied = boxes.Select(b => HasBody(b.gameObject)).ToList();
            var bounds = boxes.Select(Bounds).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var starting = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // A kinematic Rigidbody counts too, so a kinematic body meeting a box with no
                    // Rigidbody gets OnCollisionEnter; Unity sends no collision message for a
                    // kinematic body against a static collider.
                    if (a.gameObject == b.gameObject || !(bodied[i] || bodied[j])) continue;
                    var (amin, amax) = bounds[i];
                    var (bmin, bmax) = bounds[j];
                    if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y || amin.z >= bmax.z || bmin.z >= amax.z) continue;
                    now.Add((a, b));
                    if (!overlapping.Contains((a, b))) starting.Add((a, b));
                }
            overlapping = now;

            // Overlapping solid boxes are not pushed apart, and only enter messages are sent;
            // Unity separates them and also sends stay and exit messages.
            foreach (var (a, b) in starting)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", Contact(a, b));
                    Engine.Send(b.gameObject, "OnCollisionEnter", Contact(b, a));
                }
            }
        }

        /// <summary>The collision as the first box sees it: the other object, one contact point and its normal.</summary>
        static Collision Contact(BoxCollider self, BoxCollider other)
        {
            var (smin, smax) = Bounds(self);
            var (omin, omax) = Bounds(other);
            Vector3 lo = new Vector3(Math.Max(smin.x, omin.x), Math.Max(smin.y, omin.y), Math.Max(smin.z, omin.z));
            Vector3 hi = new Vector3(Math.Min(smax.x, omax.x), Math.Min(smax.y, omax.y), Math.Min(smax.z, omax.z));
            Vector3 depth = hi - lo, away = (smin + smax) * 0.5f - (omin + omax) * 0.5f;
            Vector3 normal = depth.x <= depth.y && depth.x <= depth.z ? new Vector3(Math.Sign(away.x), 0, 0)
                : depth.y <= depth.z ? new Vector3(0, Math.Sign(away.y), 0) : new Vector3(0, 0, Math.Sign(away.z));
            return new Collision
            {
                gameObject = other.gameObject,
                contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal } }
            };
        }

        /// <summary>The nearest enabled collider box on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var box in Boxes())
            {
                var (min, max) = Bounds(box);
                // Starting tmin at 0 lets a ray that begins inside a box hit it at distance 0;
                // Unity's raycast does not detect a collider the ray starts inside.
                float tmin = 0f, tmax = float.MaxValue;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                    float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (miss || tmin >= best) continue;
                best = tmin;
                hitInfo = new RaycastHit { collider = box, point = ray.origin + ray.direction * tmin, distance = tmin };
            }
            return best < float.MaxValue;
        }
    }

    /// <summary>Orthographic: orthographicSize is half the view height in world units, the screen's centre on the forward axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float farClipPlane = 1000f;

        public Ray ScreenPointToRay(Vector3 position)
        {
            float unitsPerPixel = orthographicSize / (Screen.height * 0.5f);
            Quaternion rot = transform.rotation;
            Vector3 origin = transform.position
                + rot * Vector3.right * ((position.x - Screen.width * 0.5f) * unitsPerPixel)
                + rot * Vector3.up * ((position.y - Screen.height * 0.5f) * unitsPerPixel);
            return new Ray(origin, rot * Vector3.forward);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var o) ? o : default;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;

        /// <summary>True while the object lies in front of an enabled camera, within its farClipPlane.</summary>
        public bool isVisible
        {
            get
            {
                if (!gameObject.activeInHierarchy) return false;
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    // Only the depth along the camera's forward axis is tested, so an object far
                    // off to the side still counts as visible; Unity tests the renderer's bounds
                    // against the camera's view.
                    float d = Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward);
                    if (d > 0f && d <= cam.farClipPlane) return true;
                }
                return false;
            }
        }
    }
}
