// Stand-in for Unity's cameras and physics queries: Camera projections, Physics.Raycast against
// box colliders and flat quad mesh colliders (with texture coordinates), and a small 2D step
// (Rigidbody2D forces and velocity, circle contacts with boxes and circles sending
// OnCollisionEnter2D), written from Unity's documented API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        /// <summary>The viewport, as fractions of the screen.</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { return pixelRect.height == 0 ? 1f : pixelRect.width / pixelRect.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        Vector2 Ndc(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector2((p.x - r.x) / r.width * 2f - 1f, (p.y - r.y) / r.height * 2f - 1f);
        }
        Vector3 ViewOffset(Vector2 ndc, float z)
        {
            if (orthographic) return new Vector3(ndc.x * orthographicSize * aspect, ndc.y * orthographicSize, z);
            return new Vector3(ndc.x * TanHalf * aspect * z, ndc.y * TanHalf * z, z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 ndc = Ndc(position);
            Quaternion rot = transform.rotation;
            Vector3 near = transform.position + rot * ViewOffset(ndc, nearClipPlane);
            if (orthographic) return new Ray(near, rot * Vector3.forward);
            return new Ray(near, near - transform.position);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewOffset(Ndc(position), position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx, ny;
            if (orthographic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
            else { nx = v.x / (v.z * TanHalf * aspect); ny = v.y / (v.z * TanHalf); }
            Rect r = pixelRect;
            return new Vector3(r.x + (nx + 1f) / 2f * r.width, r.y + (ny + 1f) / 2f * r.height, v.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Always the collider's own Transform in this stub; Unity gives the Transform of the
        /// attached Rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }


    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }

        /// <summary>Where a ray meets this collider, if it does: the ray parameter, normal and uv.</summary>
        internal abstract bool Intersect(Ray ray, out float t, out Vector3 normal, out Vector2 uv);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Intersect(ray, out float t, out Vector3 n, out Vector2 uv) || t > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, textureCoord = uv, collider = this };
            return true;
        }

        protected static bool LocalRay(Transform tr, Ray ray, out Vector3 o, out Vector3 d)
        {
            o = tr.InverseTransformPoint(ray.origin);
            d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
            return d.sqrMagnitude > 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>The world axis-aligned box around the turned, scaled box.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 ext = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 half = Vector3.zero;
                    half[i] = size[i] / 2f;
                    Vector3 w = transform.TransformVector(half);
                    ext += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z));
                }
                return new Bounds(transform.TransformPoint(center), ext * 2f);
            }
        }
        internal override bool Intersect(Ray ray, out float t, out Vector3 normal, out Vector2 uv)
        {
            t = 0; normal = Vector3.zero; uv = Vector2.zero;
            if (!LocalRay(transform, ray, out Vector3 o, out Vector3 d)) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - size[i] / 2f, max = center[i] + size[i] / 2f;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            // A ray that starts inside the box hits it at distance 0 here, unlike Unity, whose
            // Physics.Raycast doesn't detect colliders that contain the ray's origin.
            t = Math.Max(tmin, 0f);
            Vector3 ln = Vector3.zero;
            ln[axis] = sign;
            normal = transform.TransformDirection(ln).normalized;
            return true;
        }
    }

    /// <summary>A mesh collider taken as the unit quad in its local XY plane (the painted panels):
    /// uv (0,0) at (-0.5,-0.5) and (1,1) at (0.5,0.5).</summary>
    public class MeshCollider : Collider
    {
        public override Bounds bounds
        {
            get
            {
                // These bounds ignore the rotation and give the quad no depth; Unity's bounds
                // enclose the turned mesh.
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
            }
        }
        internal override bool Intersect(Ray ray, out float t, out Vector3 normal, out Vector2 uv)
        {
            t = 0; normal = Vector3.zero; uv = Vector2.zero;
            // Both faces of the quad are hit here, with the normal along local -Z either way;
            // Unity hits a mesh's back faces only when Physics.queriesHitBackfaces is on, which is
            // not the default.
            if (!LocalRay(transform, ray, out Vector3 o, out Vector3 d) || Math.Abs(d.z) < 1e-9f) return false;
            t = -o.z / d.z;
            if (t < 0) return false;
            Vector3 p = o + d * t;
            if (p.x < -0.5f || p.x > 0.5f || p.y < -0.5f || p.y > 0.5f) return false;
            uv = new Vector2(p.x + 0.5f, p.y + 0.5f);
            normal = transform.TransformDirection(Vector3.back).normalized;
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        /// <summary>Every active, enabled, non-trigger collider the ray meets, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && !c.isTrigger && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            }
            // Hits are sorted nearest first here; Unity's RaycastAll leaves their order undefined.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    // ---- 2D ----
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        Vector2 force;
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            // Impulses change velocity for every bodyType here, so a Kinematic body starts moving;
            // in Unity, AddForce has no effect on Kinematic or Static bodies.
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }
        public void AddRelativeForce(Vector2 f) { AddRelativeForce(f, ForceMode2D.Force); }
        public void AddRelativeForce(Vector2 f, ForceMode2D mode) { AddForce(transform.rotation * (Vector3)f, mode); }

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (force / mass + (Vector2)Physics2D.gravity * gravityScale) * dt;
                velocity *= 1f / (1f + dt * drag);
            }
            force = Vector2.zero;
            if (bodyType != RigidbodyType2D.Static) transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal Vector2 Center { get { return (Vector2)transform.TransformPoint(offset); } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        /// <summary>
        /// The box stays axis-aligned in world space, ignoring the Transform's rotation, unlike
        /// Unity's BoxCollider2D, which turns with it.
        /// </summary>
        internal Vector2 WorldHalf { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x * size.x) / 2f, Math.Abs(s.y * size.y) / 2f); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { contacts.Clear(); gravity = new Vector2(0, -9.81f); }

        static bool Live(Collider2D c) { return c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>Moves the bodies one fixed step, then finds circle contacts: a new contact
        /// stops the circle's motion into the other and sends OnCollisionEnter2D to both.</summary>
        internal static void Step(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody2D rb && rb.simulated && !rb.destroyed) bodies.Add(rb);
                    // Triggers are left out and no trigger message such as OnTriggerEnter2D is
                    // sent in this stub, unlike Unity.
                    if (c is Collider2D col && Live(col) && !col.isTrigger) colliders.Add(col);
                }
            }
            foreach (Rigidbody2D rb in bodies) rb.Integrate(dt);

            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D, Vector2)>();
            // Every pair has a circle on one side, so two boxes never collide here, and only entry
            // is reported, while Unity also sends OnCollisionStay2D and OnCollisionExit2D.
            foreach (CircleCollider2D circle in colliders.OfType<CircleCollider2D>())
            {
                foreach (Collider2D other in colliders)
                {
                    if (other == circle || other.gameObject == circle.gameObject) continue;
                    if (other is CircleCollider2D oc && oc.GetInstanceID() < circle.GetInstanceID()) continue;
                    if (!Overlap(circle, other, out Vector2 normal)) continue;
                    var key = (circle, other);
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    entered.Add((circle, other, normal));
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (circle, other, normal) in entered)
            {
                StopInto(circle.attachedRigidbody, normal);
                if (other is CircleCollider2D) StopInto(other.attachedRigidbody, -normal);
                // Messages go out for any new overlap, even where neither object has a
                // Rigidbody2D; Unity reports no collision between two colliders without one.
                circle.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = other, otherCollider = circle }, SendMessageOptions.DontRequireReceiver);
                other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = circle, otherCollider = other }, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>With no bounciness, the velocity into the contact is taken away.</summary>
        static void StopInto(Rigidbody2D rb, Vector2 normal)
        {
            if (rb == null || rb.bodyType != RigidbodyType2D.Dynamic) return;
            float into = Vector2.Dot(rb.velocity, normal);
            // Only velocity changes; overlapping shapes are not pushed apart here, whereas Unity's
            // solver also resolves the overlap.
            if (into < 0) rb.velocity -= normal * into;
        }

        /// <summary>The contact normal points from the other collider toward the circle.</summary>
        static bool Overlap(CircleCollider2D circle, Collider2D other, out Vector2 normal)
        {
            Vector2 c = circle.Center;
            float r = circle.WorldRadius;
            normal = Vector2.zero;
            if (other is CircleCollider2D oc)
            {
                Vector2 d = c - oc.Center;
                if (d.magnitude > r + oc.WorldRadius) return false;
                normal = d.magnitude > 0 ? d.normalized : Vector2.up;
                return true;
            }
            var box = (BoxCollider2D)other;
            Vector2 bc = box.Center, half = box.WorldHalf;
            Vector2 closest = new Vector2(Mathf.Clamp(c.x, bc.x - half.x, bc.x + half.x), Mathf.Clamp(c.y, bc.y - half.y, bc.y + half.y));
            Vector2 diff = c - closest;
            if (diff.magnitude > r) return false;
            if (diff.sqrMagnitude > 0) normal = diff.normalized;
            else
            {
                Vector2 inside = c - bc;
                normal = Math.Abs(inside.x) / half.x > Math.Abs(inside.y) / half.y ? new Vector2(Math.Sign(inside.x), 0) : new Vector2(0, Math.Sign(inside.y));
            }
            return true;
        }
    }
}
