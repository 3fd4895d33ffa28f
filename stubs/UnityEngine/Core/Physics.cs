// Stand-in for the Unity engine: Physics queries, trigger and collision messages, and the mouse's OnMouse messages.
// No forces, gravity or solver: colliders are their world axis-aligned bounds (Collider.bounds); rays and overlaps test
// them, and after each fixed step bodies move by their velocity and the pairs whose bounds meet get their messages (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        /// <summary>
        /// Queried treats UseGlobal the same as Collide, because this stub has no
        /// Physics.queriesHitTriggers setting to consult; in Unity, UseGlobal follows that setting,
        /// which defaults to true.
        /// </summary>
        UseGlobal,
        Ignore,
        Collide
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        static readonly bool[] s_IgnoredLayers = new bool[32 * 32];

        // The enabled colliders of active objects in a scene.
        static List<Collider> Live()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed || c.m_GameObject is null || c.m_GameObject.m_Destroyed);
            return s_Colliders.FindAll(c => c.m_Enabled && c.m_GameObject.IsInScene && c.m_GameObject.activeInHierarchy);
        }

        static bool Queried(Collider c, int layerMask, QueryTriggerInteraction q)
            => (layerMask & (1 << c.m_GameObject.layer)) != 0
               && (!c.isTrigger || q != QueryTriggerInteraction.Ignore); // the engine's default: queries hit triggers

        static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits;
            foreach (Collider c in Live())
            {
                if (!Queried(c, layerMask, q)) continue;
                float t = c.RayEnter(origin, dir, maxDistance);
                if (t > 0f) hits.Add(new RaycastHit { point = origin + dir * t, distance = t, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = Hits(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        /// <summary>
        /// The hits come back sorted nearest first because Hits sorts them, whereas Unity leaves
        /// the order of RaycastAll results undefined.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Hits(origin, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Linecast(start, end, out _, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, queryTriggerInteraction);

        static List<Collider> Overlapping(Bounds area, Vector3 sphereCenter, float radius, int layerMask, QueryTriggerInteraction q)
        {
            var found = new List<Collider>();
            foreach (Collider c in Live())
            {
                if (!Queried(c, layerMask, q)) continue;
                Bounds b = c.bounds;
                if (!Meet(b, area)) continue;
                if (radius >= 0f && (Vector3.Max(b.min, Vector3.Min(sphereCenter, b.max)) - sphereCenter).sqrMagnitude > radius * radius) continue;
                found.Add(c);
            }
            return found;
        }

        static bool Meet(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Overlapping(new Bounds(position, Vector3.one * (radius * 2f)), position, radius, layerMask, queryTriggerInteraction).Count > 0;

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> found = Overlapping(new Bounds(position, Vector3.one * (radius * 2f)), position, radius, layerMask, queryTriggerInteraction);
            int n = Mathf.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, n);
            return n;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds area = Collider.Hull(Matrix4x4.TRS(center, orientation, Vector3.one), new Bounds(Vector3.zero, halfExtents * 2f));
            return Overlapping(area, center, -1f, layerMask, queryTriggerInteraction).ToArray();
        }

        /// <summary>
        /// The layers are not range-checked here. With layer1 0 and layer2 40, the first write sets
        /// cell 40, which is the pair 1 and 8, and the second write then throws
        /// IndexOutOfRangeException. Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            s_IgnoredLayers[layer1 * 32 + layer2] = ignore;
            s_IgnoredLayers[layer2 * 32 + layer1] = ignore;
        }

        // ---- trigger and collision messages, after each fixed step ----

        sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        static Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();

        internal static void Step()
        {
            // A body that is not kinematic goes where the game's velocity takes it (no forces act).
            foreach (Rigidbody body in s_Bodies.ToArray())
                if (!body.m_Destroyed && !body.isKinematic && body.linearVelocity != Vector3.zero && body.m_GameObject.IsInScene && body.m_GameObject.activeInHierarchy)
                    body.transform.position += body.linearVelocity * Time.fixedDeltaTime;
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            List<Collider> live = Live();
            var bounds = new Bounds[live.Count];
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                bounds[i] = live[i].bounds;
                bodies[i] = live[i].attachedRigidbody;
            }
            var now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                if (bodies[i] is null) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    if (i == j || (bodies[j] is not null && (j < i || ReferenceEquals(bodies[i], bodies[j])))) continue;
                    Collider a = live[i], b = live[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodies[i].isKinematic && (bodies[j] is null || bodies[j].isKinematic)) continue;
                    if (s_IgnoredLayers[a.m_GameObject.layer * 32 + b.m_GameObject.layer] || !Meet(bounds[i], bounds[j])) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now[key] = new Contact { a = a, b = b, trigger = trigger };
                }
            }
            Dictionary<(int, int), Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (var p in before)
                if (!now.ContainsKey(p.Key)) Send(p.Value, p.Value.trigger ? "OnTriggerExit" : "OnCollisionExit");
            foreach (var p in now)
            {
                bool stays = before.ContainsKey(p.Key);
                Send(p.Value, p.Value.trigger ? stays ? "OnTriggerStay" : "OnTriggerEnter" : stays ? "OnCollisionStay" : "OnCollisionEnter");
            }
        }

        static void Send(Contact c, string message)
        {
            SendPair(c.a, c.b, message, c.trigger);
            SendPair(c.b, c.a, message, c.trigger);
        }

        // The message reaches the scripts of the collider's object and of its rigidbody's object, disabled ones too.
        static void SendPair(Collider self, Collider other, string message, bool trigger)
        {
            if (self.m_Destroyed || self.m_GameObject.m_Destroyed || !self.m_GameObject.activeInHierarchy) return;
            object arg = trigger ? other : new Collision { collider = other };
            SendTo(self.m_GameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body is not null && !ReferenceEquals(body.m_GameObject, self.m_GameObject)) SendTo(body.m_GameObject, message, arg);
        }

        internal static void SendTo(GameObject go, string message, object arg)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed && c is MonoBehaviour) Lifecycle.CallMessage(c, message, arg);
        }

        // ---- the mouse, before Update ----

        static GameObject s_Hovered, s_Pressed;

        internal static void SendMouseEvents()
        {
            Camera cam = Camera.main;
            GameObject hovered = null;
            // Only Camera.main is cast through here, whereas Unity's mouse messages try each of
            // its cameras.
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, DefaultRaycastLayers)) hovered = hit.collider.m_GameObject;
            if (s_Hovered != null && !ReferenceEquals(s_Hovered, hovered)) SendTo(s_Hovered, "OnMouseExit", null);
            if (hovered != null && !ReferenceEquals(s_Hovered, hovered)) SendTo(hovered, "OnMouseEnter", null);
            s_Hovered = hovered;
            if (hovered != null) SendTo(hovered, "OnMouseOver", null);
            if (Input.GetMouseButtonDown(0) && hovered != null)
            {
                s_Pressed = hovered;
                SendTo(hovered, "OnMouseDown", null);
            }
            if (s_Pressed != null && Input.GetMouseButton(0)) SendTo(s_Pressed, "OnMouseDrag", null);
            if (Input.GetMouseButtonUp(0) && s_Pressed != null)
            {
                GameObject pressed = s_Pressed;
                s_Pressed = null;
                SendTo(pressed, "OnMouseUp", null);
                if (ReferenceEquals(pressed, hovered)) SendTo(pressed, "OnMouseUpAsButton", null);
            }
        }
    }
}
