// Stand-in for UnityEngine's physics: box raycasts, trigger messages, Rigidbody motion and a plain WheelCollider rolling model.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct RaycastHit {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Collider : Component {
        public bool isTrigger, enabled = true;
        internal bool Live => !dead && enabled && go.activeInHierarchy;
        public Rigidbody attachedRigidbody {
            get {
                for (var t = transform; t != null; t = t.p) { var r = t.go.GetComponent(typeof(Rigidbody)); if (r != null) return (Rigidbody)r; }
                return null;
            }
        }
        /// <summary>
        /// Colliders other than BoxCollider give zero-size bounds at their transform's position in
        /// this stub, whereas Unity reports each collider's world-space extent.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds {
            get {
                var t = transform; var q = t.rotation; var s = t.lossyScale;
                Vector3 x = q * Vector3.right, y = q * Vector3.up, z = q * Vector3.forward;
                float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2, hz = Math.Abs(size.z * s.z) / 2;
                var e = new Vector3(
                    Math.Abs(x.x) * hx + Math.Abs(y.x) * hy + Math.Abs(z.x) * hz,
                    Math.Abs(x.y) * hx + Math.Abs(y.y) * hy + Math.Abs(z.y) * hz,
                    Math.Abs(x.z) * hx + Math.Abs(y.z) * hy + Math.Abs(z.z) * hz);
                return new Bounds(t.TransformPoint(center), e * 2);
            }
        }
    }

    public class WheelCollider : Collider {
        public float radius = 0.5f, motorTorque, brakeTorque, steerAngle;
        public float rpm { get; internal set; }
    }

    public class Rigidbody : Component {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1;
        public bool isKinematic;
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }

        /// <summary>
        /// Moves the body by its velocity alone, with none of the gravity or collision response
        /// Unity applies. When live wheels sit under the body, a simple rolling model replaces
        /// Unity's wheel simulation.
        /// </summary>
        internal void Move(float dt) {
            var tr = transform;
            List<WheelCollider> ws = null;
            foreach (var c in Engine.colliders)
                if (c is WheelCollider w && w.Live && ReferenceEquals(w.attachedRigidbody, this)) (ws ??= new List<WheelCollider>()).Add(w);
            if (ws == null) { tr.position += velocity * dt; return; }
            var f = tr.forward; f.y = 0; f = f.normalized;
            float v = Vector3.Dot(velocity, f), motor = 0, brake = 0, steer = 0, zMin = float.MaxValue, zMax = float.MinValue;
            int steering = 0;
            foreach (var w in ws) {
                motor += w.motorTorque / w.radius; brake += w.brakeTorque / w.radius;
                if (w.steerAngle != 0) { steer += w.steerAngle; steering++; }
                float z = tr.InverseTransformPoint(w.transform.position).z;
                zMin = Math.Min(zMin, z); zMax = Math.Max(zMax, z);
            }
            float nv = v + motor / mass * dt, b = brake / mass * dt;
            if (v > 0) nv = Math.Max(nv - b, Math.Min(nv, 0)); else if (v < 0) nv = Math.Min(nv + b, Math.Max(nv, 0));
            nv *= Math.Max(0, 1 - 0.05f * dt);
            if (steering > 0) {
                float yaw = nv / Math.Max(1, zMax - zMin) * Mathf.Tan(steer / steering * Mathf.Deg2Rad) * Mathf.Rad2Deg * dt;
                tr.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * tr.rotation;
                f = tr.forward; f.y = 0; f = f.normalized;
            }
            velocity = f * nv;
            tr.position += velocity * dt;
            foreach (var w in ws) w.rpm = nv / (2 * Mathf.PI * w.radius) * 60;
        }
    }

    public static class Physics {
        internal static HashSet<long> contacts = new HashSet<long>();
        static HashSet<long> next = new HashSet<long>();
        static readonly List<(Collider c, Bounds b, Rigidbody r)> live = new List<(Collider, Bounds, Rigidbody)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -5) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        /// <summary>
        /// Only live BoxColliders are tested, and only against their world axis-aligned bounds. A
        /// rotated box is therefore hit on its enclosing box, and the normal always lies along a
        /// world axis. Unity hits every collider type on its true shape.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5) {
            hitInfo = default;
            var d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance; Collider hit = null; int hitAxis = 0;
            foreach (var c in Engine.colliders) {
                if (!(c is BoxCollider) || (layerMask & (1 << c.go.layer)) == 0 || !c.Live) continue;
                var bd = c.bounds;
                if (bd.Contains(origin)) continue;
                Vector3 lo = bd.min, hi = bd.max;
                float tMin = 0, tMax = best; int axis = -1; bool miss = false;
                for (int a = 0; a < 3 && !miss; a++) {
                    float o = origin[a], dd = d[a];
                    if (Math.Abs(dd) < 1e-12f) { miss = o < lo[a] || o > hi[a]; continue; }
                    float t1 = (lo[a] - o) / dd, t2 = (hi[a] - o) / dd;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tMin) { tMin = t1; axis = a; }
                    if (t2 < tMax) tMax = t2;
                    miss = tMin > tMax;
                }
                if (miss || axis < 0 || tMin > best) continue;
                best = tMin; hit = c; hitAxis = axis;
            }
            if (hit == null) return false;
            float sg = -Math.Sign(d[hitAxis]);
            var n = new Vector3(hitAxis == 0 ? sg : 0, hitAxis == 1 ? sg : 0, hitAxis == 2 ? sg : 0);
            hitInfo = new RaycastHit { point = origin + d * best, normal = n, distance = best, collider = hit };
            return true;
        }

        /// <summary>
        /// Sends trigger enter and stay messages between overlapping BoxColliders but never
        /// OnTriggerExit, which Unity sends when a pair stops overlapping.
        /// </summary>
        internal static void Step(float dt) {
            foreach (var r in Engine.bodies) if (!r.dead && !r.isKinematic && r.go.activeInHierarchy) r.Move(dt);
            live.Clear();
            foreach (var c in Engine.colliders) if (c is BoxCollider && c.Live) live.Add((c, c.bounds, c.attachedRigidbody));
            next.Clear();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++) {
                    var (a, ab, ar) = live[i]; var (b, bb, br) = live[j];
                    if (!a.isTrigger && !b.isTrigger || ar is null && br is null || ReferenceEquals(ar, br) || !ab.Intersects(bb)) continue;
                    long key = (long)a.id << 32 | (uint)b.id;
                    next.Add(key);
                    if (!contacts.Contains(key)) { Tell(a, b, true); Tell(b, a, true); }
                    Tell(a, b, false); Tell(b, a, false);
                }
            (contacts, next) = (next, contacts);
        }

        static void Tell(Collider to, Collider other, bool enter) {
            var comps = to.go.comps;
            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour m && m.isOn) {
                    var t = Engine.Msgs.Of(m.GetType());
                    Engine.Send(m, enter ? t.enter : t.stay, other);
                }
        }
    }
}
