// Stand-in for the Unity engine: physics with axis-aligned boxes and no rotation. Colliders make world boxes
// from their object's position and localScale; CharacterController.Move stops at solid boxes; triggers send
// Enter/Stay/Exit after each fixed step; rays find the nearest solid box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Bounds bounds { get { return WorldBounds(); } }

        internal abstract Bounds WorldBounds();

        internal bool Live { get { return this && enabled && gameObject.Live; } }

        internal Bounds Box(Vector3 center, Vector3 size)
        {
            // Scales by the object's own localScale only, while Unity uses the world scale, which
            // includes the parents' scales.
            return new Bounds(transform.position + Vector3.Scale(center, transform.localScale), Vector3.Scale(size, transform.localScale));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Bounds WorldBounds() { return Box(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Bounds WorldBounds() { return Box(center, new Vector3(2 * radius, 2 * radius, 2 * radius)); }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Moves at once, while Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 moveDirection { get; internal set; }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;

        /// <summary> True when the last Move was stopped from below. </summary>
        public bool isGrounded { get; private set; }

        internal override Bounds WorldBounds() { return Box(center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius)); }

        /// <summary>
        /// Moves along y, then x, then z, each axis stopping at the first solid box ahead of it. Each collider
        /// run into is reported once by OnControllerColliderHit.
        /// </summary>
        public void Move(Vector3 motion)
        {
            const float eps = 1e-4f;
            isGrounded = false;
            List<Collider> hits = new List<Collider>();
            List<Collider> solids = Physics.Solids().Where(c => c.gameObject != gameObject).ToList();

            foreach (int axis in new[] { 1, 0, 2 })
            {
                float d = motion[axis];
                if (d == 0) continue;
                Bounds box = bounds;
                float allowed = d, edge = 0;
                List<Collider> stoppers = new List<Collider>();
                foreach (Collider s in solids)
                {
                    Bounds b = s.bounds;
                    bool across = true;
                    for (int other = 0; other < 3; other++)
                        if (other != axis && !(box.min[other] < b.max[other] - eps && box.max[other] > b.min[other] + eps)) across = false;
                    if (!across) continue;
                    float gap = d > 0 ? b.min[axis] - box.max[axis] : b.max[axis] - box.min[axis];
                    bool ahead = d > 0 ? gap >= -eps : gap <= eps;
                    if (!ahead || Math.Abs(gap) > Math.Abs(allowed) + eps) continue;
                    if (stoppers.Count == 0 || Math.Abs(gap) < Math.Abs(allowed) - eps) stoppers.Clear();
                    stoppers.Add(s);
                    allowed = gap;
                    edge = d > 0 ? b.min[axis] : b.max[axis];
                }
                Vector3 p = transform.position;
                if (stoppers.Count == 0) p[axis] += d;
                else
                {
                    // Rests exactly against the box it ran into.
                    p[axis] = edge - (d > 0 ? box.max[axis] : box.min[axis]) + p[axis];
                    hits.AddRange(stoppers.Where(s => !hits.Contains(s)));
                    if (axis == 1 && d < 0) isGrounded = true;
                }
                transform.position = p;
            }

            foreach (Collider c in hits)
                Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized });
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class LayerMask
    {
        /// <summary> The stand-in has no layers; it answers from the layer names the game uses. </summary>
        public static int NameToLayer(string layerName) { return layerName == "Enemy" ? 8 : -1; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Solids()
        {
            return Engine.Objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live && !c.isTrigger);
        }

        /// <summary>
        /// The layer mask is ignored, so any solid collider can be hit, while Unity tests only the
        /// layers in the mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance);
        }

        /// <summary> The nearest solid collider within the distance, not one that holds the origin. </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = float.MaxValue;
            // Triggers are never hit here, while Unity hits them by default because
            // Physics.queriesHitTriggers starts out true.
            foreach (Collider c in Solids())
            {
                Bounds b = c.bounds;
                float enter = 0, exit = float.MaxValue;
                bool inside = true;
                for (int a = 0; a < 3; a++)
                {
                    if (!(origin[a] > b.min[a] && origin[a] < b.max[a])) inside = false;
                    if (Math.Abs(dir[a]) < 1e-7f)
                    {
                        if (origin[a] < b.min[a] || origin[a] > b.max[a]) exit = -1;
                        continue;
                    }
                    float t0 = (b.min[a] - origin[a]) / dir[a], t1 = (b.max[a] - origin[a]) / dir[a];
                    enter = Math.Max(enter, Math.Min(t0, t1));
                    exit = Math.Min(exit, Math.Max(t0, t1));
                }
                if (inside || enter > exit || enter > distance || enter >= nearest) continue;
                nearest = enter;
                hit = new RaycastHit { point = origin + dir * enter, collider = c };
            }
            return hit.collider != null;
        }

        /// <summary>
        /// After each fixed step: a trigger overlapping a collider whose object has a CharacterController or a
        /// Rigidbody sends OnTriggerEnter, then OnTriggerStay, then OnTriggerExit when they part, to both objects.
        /// </summary>
        internal static void TriggerPass()
        {
            List<Collider> live = Engine.Objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live).ToList();
            List<Collider> bodies = live.Where(c => c.GetComponent<CharacterController>() || c.GetComponent<Rigidbody>()).ToList();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            foreach (Collider t in live.Where(c => c.isTrigger))
                foreach (Collider c in bodies)
                    if (c.gameObject != t.gameObject && !now.Contains((c, t)) && t.bounds.Intersects(c.bounds)) now.Add((t, c));

            foreach ((Collider t, Collider c) in touching.Where(p => !now.Contains(p)).ToList())
                if (t.Live && c.Live) Tell("OnTriggerExit", t, c);
            HashSet<(Collider, Collider)> before = touching;
            touching = new HashSet<(Collider, Collider)>(now);
            foreach ((Collider t, Collider c) in now)
                Tell(before.Contains((t, c)) ? "OnTriggerStay" : "OnTriggerEnter", t, c);
        }

        static void Tell(string message, Collider trigger, Collider other)
        {
            Engine.Send(trigger.gameObject, message, other);
            Engine.Send(other.gameObject, message, trigger);
        }
    }
}
