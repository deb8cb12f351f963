// Stand-in for UnityEngine's 2D physics (Collider2D, CircleCollider2D, BoxCollider2D, Rigidbody2D, Physics2D)
// and the 3D Collider/BoxCollider that are only switched on and off: no forces, only trigger overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        static int _nextId;
        internal readonly int id = ++_nextId;
        internal Vector2[] corners;
        internal Vector2 center;
        internal float radius2D, minX, maxX, minY, maxY;
        protected Collider2D() { all.Add(this); }

        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                // As in Unity, a disabled collider (or one on an inactive object) has empty bounds at the origin.
                if (!Live) return new Bounds(Vector3.zero, Vector3.zero);
                UpdateShape();
                return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0));
            }
        }

        internal abstract void UpdateShape();

        // Length of one local unit along x and y once transformed, so scale through parents counts.
        protected Vector2 WorldScale(Vector2 p)
        {
            Vector3 o = transform.TransformPoint(p);
            return new Vector2((transform.TransformPoint(p + new Vector2(1, 0)) - o).magnitude, (transform.TransformPoint(p + new Vector2(0, 1)) - o).magnitude);
        }

        internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override void UpdateShape()
        {
            Vector2 s = WorldScale(offset);
            center = transform.TransformPoint(offset);
            radius2D = radius * Math.Max(s.x, s.y);
            corners = null;
            minX = center.x - radius2D; maxX = center.x + radius2D; minY = center.y - radius2D; maxY = center.y + radius2D;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void UpdateShape()
        {
            Vector2 h = size / 2;
            corners = new Vector2[] {
                transform.TransformPoint(offset + new Vector2(-h.x, -h.y)), transform.TransformPoint(offset + new Vector2(h.x, -h.y)),
                transform.TransformPoint(offset + new Vector2(h.x, h.y)), transform.TransformPoint(offset + new Vector2(-h.x, h.y)) };
            minX = minY = float.MaxValue; maxX = maxY = float.MinValue;
            foreach (Vector2 c in corners)
            {
                minX = Math.Min(minX, c.x); maxX = Math.Max(maxX, c.x); minY = Math.Min(minY, c.y); maxY = Math.Max(maxY, c.y);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        [NonSerialized] internal Vector2? target;
        public Rigidbody2D() { all.Add(this); }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // Applied at the next physics step, as Unity does.
        public void MovePosition(Vector2 p) { target = p; }
    }

    public static class Physics2D
    {
        static Dictionary<long, Collider2D[]> _contacts = new Dictionary<long, Collider2D[]>();
        static readonly HashSet<int> _ignored = new HashSet<int>();

        // The project's layer collision matrix (a project setting, given by the host): layers that never meet.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            // Unity's version also takes an ignore flag that can switch a layer pair back on. Here
            // nothing removes an entry, so a pair once added stays ignored.
            _ignored.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }

        internal static void Step()
        {
            Rigidbody2D.all.RemoveAll(r => r == null);
            foreach (Rigidbody2D rb in Rigidbody2D.all.ToArray())
                if (rb.target.HasValue)
                {
                    if (rb.gameObject.activeInHierarchy) rb.position = rb.target.Value;
                    rb.target = null;
                }

            Collider2D.all.RemoveAll(c => c == null);
            List<Collider2D> live = Collider2D.all.FindAll(c => c.Live);
            foreach (Collider2D c in live) c.UpdateShape();
            live.Sort((p, q) => p.minX.CompareTo(q.minX));
            Dictionary<Collider2D, Rigidbody2D> bodies = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in live) bodies[c] = c.attachedRigidbody;

            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                for (int j = i + 1; j < live.Count && live[j].minX <= a.maxX; j++)
                {
                    Collider2D b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    if ((ra == null && rb == null) || ra == rb) continue;
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (_ignored.Contains(Math.Min(la, lb) * 32 + Math.Max(la, lb))) continue;
                    if (b.minY > a.maxY || a.minY > b.maxY || !Overlap(a, b)) continue;
                    Collider2D[] pair = a.id < b.id ? new Collider2D[] { a, b } : new Collider2D[] { b, a };
                    now[((long)pair[0].id << 32) | (uint)pair[1].id] = pair;
                }
            }

            Dictionary<long, Collider2D[]> last = _contacts;
            _contacts = new Dictionary<long, Collider2D[]>();
            List<long> keys = new List<long>(now.Keys);
            keys.Sort();
            foreach (long k in keys)
            {
                Collider2D[] p = now[k];
                // Pairs that were already touching keep their entry but get no message. Unity
                // would send OnTriggerStay2D to them at each step, which this stub never does.
                if (last.ContainsKey(k)) { _contacts[k] = p; continue; }
                if (!p[0].Live || !p[1].Live) continue;
                _contacts[k] = p;
                Send(p[0], p[1], "OnTriggerEnter2D");
                if (p[0].Live && p[1].Live) Send(p[1], p[0], "OnTriggerEnter2D");
            }
            keys = new List<long>(last.Keys);
            keys.Sort();
            foreach (long k in keys)
            {
                Collider2D[] p = last[k];
                // A pair whose collider was disabled, deactivated or destroyed is dropped without a message.
                if (now.ContainsKey(k) || !p[0].Live || !p[1].Live) continue;
                Send(p[0], p[1], "OnTriggerExit2D");
                if (p[0].Live && p[1].Live) Send(p[1], p[0], "OnTriggerExit2D");
            }
        }

        // The message goes to the collider's object and, if elsewhere, to its rigidbody's object.
        static void Send(Collider2D to, Collider2D other, string message)
        {
            GameObject go = to.gameObject;
            Rigidbody2D rb = to.attachedRigidbody;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.corners == null && b.corners == null)
                return (a.center - b.center).magnitude < a.radius2D + b.radius2D;
            if (a.corners == null) return CircleBox(a, b.corners);
            if (b.corners == null) return CircleBox(b, a.corners);
            return !Separated(a.corners, b.corners) && !Separated(b.corners, a.corners);
        }

        // Separating axis test over the edge normals of p.
        static bool Separated(Vector2[] p, Vector2[] q)
        {
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 e = p[(i + 1) % p.Length] - p[i];
                Vector2 n = new Vector2(-e.y, e.x);
                if (n.magnitude < 1e-7f) continue;
                float pMin = float.MaxValue, pMax = float.MinValue, qMin = float.MaxValue, qMax = float.MinValue;
                foreach (Vector2 v in p) { float d = v.x * n.x + v.y * n.y; pMin = Math.Min(pMin, d); pMax = Math.Max(pMax, d); }
                foreach (Vector2 v in q) { float d = v.x * n.x + v.y * n.y; qMin = Math.Min(qMin, d); qMax = Math.Max(qMax, d); }
                if (pMax <= qMin || qMax <= pMin) return true;
            }
            return false;
        }

        static bool CircleBox(Collider2D circle, Vector2[] box)
        {
            Vector2 c = circle.center;
            bool inside = true;
            float sign = 0;
            for (int i = 0; i < box.Length; i++)
            {
                Vector2 a = box[i], e = box[(i + 1) % box.Length] - a, d = c - a;
                float cross = e.x * d.y - e.y * d.x;
                if (cross != 0) { if (sign == 0) sign = Math.Sign(cross); else if (Math.Sign(cross) != sign) inside = false; }
                float len2 = e.x * e.x + e.y * e.y;
                float t = len2 > 0 ? Mathf.Clamp01((d.x * e.x + d.y * e.y) / len2) : 0;
                if ((a + e * t - c).magnitude < circle.radius2D) return true;
            }
            return inside && sign != 0;
        }
    }
}
