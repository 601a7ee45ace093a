// Stand-in for Unity's 2D physics: plain integration, overlap messages by bounds, no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] internal bool m_Simulated = true;
        [SerializeField] internal float m_Mass = 1f;
        [SerializeField] internal float m_GravityScale = 1f;
        [SerializeField] internal float m_AngularDrag = 0.05f;
        [SerializeField] internal RigidbodyType2D m_BodyType;
        Vector2 _Force;
        float _Torque;

        public bool simulated { get => m_Simulated; set => m_Simulated = value; }
        public float mass { get => m_Mass; set => m_Mass = Mathf.Max(value, 0.0001f); }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        /// <summary>
        /// The value comes from the transform's Euler z, which Wrap keeps between 0 and 360, and it
        /// cannot be set; Unity's Rigidbody2D.rotation can be set and is not wrapped into that
        /// range.
        /// </summary>
        public float rotation => transform.eulerAngles.z;

        /// <summary>From the first box or circle on the body; a unit box without one.</summary>
        public float inertia
        {
            get
            {
                var c = GetComponent<Collider2D>();
                var s = Vector3.Scale(transform.lossyScale, Vector3.one);
                if (c is CircleCollider2D circle) { var r = circle.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return 0.5f * m_Mass * r * r; }
                var size = c is BoxCollider2D box ? Vector2.Scale(box.size, s) : Vector2.one;
                return Mathf.Max(m_Mass * (size.x * size.x + size.y * size.y) / 12f, 0.0001f);
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!m_Simulated || m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / m_Mass; else _Force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!m_Simulated || m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / inertia * Mathf.Rad2Deg; else _Torque += torque;
        }

        internal void Integrate(float dt)
        {
            if (m_BodyType == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0f; return; }
            if (m_BodyType == RigidbodyType2D.Kinematic && velocity == Vector2.zero && angularVelocity == 0f) return;
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * m_GravityScale + _Force / m_Mass) * dt;
                angularVelocity += _Torque / inertia * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + dt * m_AngularDrag);
            }
            _Force = Vector2.zero;
            _Torque = 0f;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.rotation = Quaternion.Euler(0f, 0f, rotation + angularVelocity * dt);
        }
    }

    /// <summary>The 3D body: the game only names it; 3D physics is not simulated.</summary>
    public sealed class Rigidbody : Component { }

    public abstract class Collider2D : Behaviour
    {
        static int _NextId;
        internal readonly int Id = ++_NextId;
        [SerializeField] internal bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody2D attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) { var b = t.GetComponent<Rigidbody2D>(); if (b != null) return b; } return null; } }
        public abstract Bounds bounds { get; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] internal Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }

        /// <summary>The world box around the four turned corners.</summary>
        public override Bounds bounds
        {
            get
            {
                var (pos, rot, scale) = (transform.position, transform.rotation, transform.lossyScale);
                var min = new Vector2(float.MaxValue, float.MaxValue);
                var max = new Vector2(float.MinValue, float.MinValue);
                for (int i = 0; i < 4; i++)
                {
                    var corner = new Vector2((i & 1) == 0 ? -0.5f : 0.5f, i < 2 ? -0.5f : 0.5f);
                    var p = (Vector2)(pos + rot * Vector3.Scale(scale, Vector2.Scale(corner, m_Size)));
                    min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                    max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] internal float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Bounds(transform.position, new Vector3(r * 2f, r * 2f, 0f));
            }
        }
    }

    public sealed class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    [Serializable]
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public class Joint2D : Behaviour
    {
        [SerializeField] internal Rigidbody2D m_ConnectedBody;
        public Rigidbody2D connectedBody { get => m_ConnectedBody; set => m_ConnectedBody = value; }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    /// <summary>Keeps its limits and motor and reports the two bodies' relative angle and speed; it does not drive them.</summary>
    public sealed class HingeJoint2D : Joint2D
    {
        [SerializeField] internal JointAngleLimits2D m_AngleLimits;
        [SerializeField] internal JointMotor2D m_Motor;
        [SerializeField] internal bool m_UseMotor, m_UseLimits;

        public JointAngleLimits2D limits { get => m_AngleLimits; set => m_AngleLimits = value; }
        public JointMotor2D motor { get => m_Motor; set => m_Motor = value; }
        public bool useMotor { get => m_UseMotor; set => m_UseMotor = value; }
        public bool useLimits { get => m_UseLimits; set => m_UseLimits = value; }
        public float jointAngle => (attachedRigidbody?.rotation ?? 0f) - (connectedBody != null ? connectedBody.rotation : 0f);
        public float jointSpeed => (attachedRigidbody?.angularVelocity ?? 0f) - (connectedBody != null ? connectedBody.angularVelocity : 0f);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static readonly HashSet<(int, int)> _Ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> _Contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        static (int, int) Key(Collider2D a, Collider2D b) => a.Id < b.Id ? (a.Id, b.Id) : (b.Id, a.Id);

        internal static void Reset() { gravity = new Vector2(0f, -9.81f); _Ignored.Clear(); _Contacts.Clear(); }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) _Ignored.Add(Key(collider1, collider2)); else _Ignored.Remove(Key(collider1, collider2));
        }

        static IEnumerable<(Collider2D c, Rigidbody2D body)> LiveColliders() =>
            World.OfType<Collider2D>()
                .Where(c => c.isActiveAndEnabled && c.gameObject.InScene)
                .Select(c => (c, c.attachedRigidbody))
                .Where(x => x.Item2 == null || (x.Item2.simulated && x.Item2.gameObject.activeInHierarchy))
                .ToList();

        /// <summary>The collider under the point (the ray's direction is not followed).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // distance is never read, and the first live collider in list order whose bounds hold
            // the origin is returned, not the nearest hit along the ray that Unity returns.
            foreach (var (c, _) in LiveColliders())
                if (((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.Contains(origin))
                    return new RaycastHit2D { collider = c, point = origin };
            return default;
        }

        static bool Joined(Rigidbody2D a, Rigidbody2D b) =>
            a != null && b != null &&
            (a.GetComponents<Joint2D>().Any(j => j.enabled && j.connectedBody == b) || b.GetComponents<Joint2D>().Any(j => j.enabled && j.connectedBody == a));

        static bool Dynamic(Rigidbody2D b) => b != null && b.bodyType == RigidbodyType2D.Dynamic;

        /// <summary>Integrates the bodies, then sends the messages of overlaps that began or ended. As in Box2D, only a pair with a dynamic body makes contact.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in World.OfType<Rigidbody2D>().Where(b => b.m_Simulated && b.gameObject.activeInHierarchy && b.gameObject.InScene).ToList())
                body.Integrate(dt);

            var live = LiveColliders().ToList();
            var bounds = new Bounds?[live.Count];
            Bounds Box(int k) => bounds[k] ??= live[k].c.bounds;
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < live.Count; i++)
            {
                var (a, ba) = live[i];
                if (!Dynamic(ba)) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    var (b, bb) = live[j];
                    if (j == i || (Dynamic(bb) && j < i) || ba == bb) continue;
                    if (!Box(i).Intersects2D(Box(j)) || _Ignored.Contains(Key(a, b)) || Joined(ba, bb)) continue;
                    now[Key(a, b)] = (a, b, a.isTrigger || b.isTrigger);
                }
            }

            var before = _Contacts;
            _Contacts = now;
            foreach (var kv in now.Where(kv => !before.ContainsKey(kv.Key)).ToList())
            {
                var (a, b, trigger) = kv.Value;
                if (trigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                else { Send(a, "OnCollisionEnter2D", new Collision2D { collider = b }); Send(b, "OnCollisionEnter2D", new Collision2D { collider = a }); }
            }
            // Only trigger pairs get an exit message: a collision pair that separates sends no
            // OnCollisionExit2D, and no Stay messages are sent on any step, while Unity sends
            // both.
            foreach (var kv in before.Where(kv => !now.ContainsKey(kv.Key) && kv.Value.trigger).ToList())
            {
                var (a, b, _) = kv.Value;
                if (a._Destroyed || b._Destroyed) continue;
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
        }

        /// <summary>Sends to the collider's object and to its body's object when that is another one.</summary>
        static void Send(Collider2D self, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb._Awoken && go.activeInHierarchy) Messages.Send(mb, message, arg);
        }
    }
}
