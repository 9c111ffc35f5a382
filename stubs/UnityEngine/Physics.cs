// Stand-in for the Unity engine (not available here): box colliders, rigidbodies that move by their
// velocity (no gravity, no contacts), trigger messages and Physics.CheckBox.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the object's localScale around its position.</summary>
    public class Collider : Behaviour
    {
        internal bool Overlaps(Vector3 center, Vector3 halfExtents)
        {
            Vector3 p = transform.position, s = transform.localScale;
            return Mathf.Abs(p.x - center.x) < halfExtents.x + s.x / 2f
                && Mathf.Abs(p.y - center.y) < halfExtents.y + s.y / 2f
                && Mathf.Abs(p.z - center.z) < halfExtents.z + s.z / 2f;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
        }

        static List<Collider> Colliders()
        {
            return Host.Scene().SelectMany(go => go.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            // The orientation is ignored here and boxes are never turned, unlike Unity.
            return Colliders().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(center, halfExtents));
        }

        /// <summary>
        /// Moves the rigidbodies, then sends OnTriggerEnter to both objects of each pair that began
        /// to overlap, where one of them has a Rigidbody.
        /// </summary>
        internal static void Step()
        {
            // Bodies move only by their velocity: useGravity is ignored, unlike in Unity, and
            // nothing stops them at contacts.
            foreach (var rb in Host.Scene().SelectMany(go => go.components).OfType<Rigidbody>().Where(r => !r.isKinematic).ToList())
            {
                rb.transform.position += rb.velocity * Time.deltaTime;
            }

            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
            {
                foreach (var b in colliders)
                {
                    if (a.gameObject == b.gameObject || !a.Overlaps(b.transform.position, b.transform.localScale / 2f)) continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    // Any overlap counts as a trigger here. Unity needs isTrigger on a collider,
                    // and it also sends OnTriggerStay, OnTriggerExit and collision messages, which
                    // are never sent here.
                    if (now.Add(pair) && !touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = now;

            foreach (var (a, b) in entered)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider self, Collider other)
        {
            if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.enabled) Host.Send(mb, "OnTriggerEnter", other);
            }
        }
    }
}
