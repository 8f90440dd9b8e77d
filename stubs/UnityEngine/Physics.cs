// Stand-in for the Unity engine: rigidbodies, colliders, gravity landing and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity physics without simulating it: Gravity and Triggers each make one pass over
    /// the scene, and Triggers compares box overlaps with its previous pass to send enter, stay and
    /// exit messages.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        // The world box: a unit box (BoxCollider: center and size) times lossyScale; rotation ignored.
        // A disabled collider, or one on an inactive object, has empty bounds, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!isActiveAndEnabled) return new Bounds(Vector3.zero, Vector3.zero);
                var scale = transform.lossyScale;
                var center = Vector3.zero;
                var size = Vector3.one;
                if (this is BoxCollider box) { center = box.center; size = box.size; }
                var s = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// Measured as a unit box here, where Unity uses the shape of its mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    internal static class Physics
    {
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Clear() => touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Gravity()
        {
            foreach (var c in Scene.components.ToArray())
                if (c is Rigidbody rb && !rb.destroyed && rb.gameObject.activeInHierarchy && rb.transform.parent is null
                    && rb.useGravity && (rb.constraints & RigidbodyConstraints.FreezePositionY) == 0)
                {
                    var p = rb.transform.position;
                    // Lands in one step here, where Unity lets bodies fall with acceleration.
                    if (p.y != 0) rb.transform.position = new Vector3(p.x, 0, p.z);
                }
        }

        internal static void Triggers()
        {
            var live = new List<Collider>();
            foreach (var c in Scene.components)
                if (c is Collider col && col.enabledState) live.Add(col);
            var boxes = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) boxes[i] = live[i].bounds;

            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && !SameBody(live[i], live[j]) && Overlap(boxes[i], boxes[j]))
                        now[(live[i], live[j])] = true;

            foreach (var pair in now.Keys)
                Notify(pair, touching.ContainsKey(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Keys)
                if (!now.ContainsKey(pair)) Notify(pair, "OnTriggerExit");
            touching = now;
        }

        // Colliders of one object, or of one Rigidbody (its object and children without their own), never meet.
        static bool SameBody(Collider a, Collider b)
        {
            if (a.gameObject == b.gameObject) return true;
            var body = Body(a);
            return body != null && body == Body(b);
        }

        static Rigidbody Body(Collider c)
        {
            for (var t = c.transform; !(t is null); t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
            return null;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        // To every MonoBehaviour of the collider's object, and, when that object has no Rigidbody,
        // to the nearest ancestor that has one.
        static void Deliver(Collider self, Collider other, string message)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            var go = self.gameObject;
            SendTo(go, message, other);
            if (go.GetComponent<Rigidbody>() != null) return;
            for (var t = go.transform.parent; !(t is null); t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>() != null) { SendTo(t.gameObject, message, other); return; }
        }

        static void SendTo(GameObject go, string message, Collider other)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Scene.Message(mb, message, other);
        }
    }
}
