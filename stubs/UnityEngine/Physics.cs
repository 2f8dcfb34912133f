// Stand-in for Unity's physics (no simulation): colliders with bounds from their transforms, raycasts against them, trigger messages, bodies and joints holding their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }

        internal Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(true); }
        }

        internal bool Live
        {
            get { return !destroyed && enabledValue && gameObject.InScene && gameObject.activeInHierarchy; }
        }

        // The collider's box in its own transform's space.
        internal virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }

        // World-space box around the local box's corners.
        public Bounds bounds
        {
            get
            {
                return transform.TransformBounds(LocalBounds);
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return Live && Hit(ray, maxDistance, out hitInfo);
        }

        // The ray against the local box (so a turned collider is hit where its box is); a ray starting inside misses it.
        internal bool Hit(Ray ray, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            Transform t = transform;
            Vector3 localOrigin = t.InverseTransformPoint(ray.origin);
            Vector3 localDirection = t.InverseTransformPoint(ray.origin + ray.direction) - localOrigin;
            Bounds box = LocalBounds;
            float along;
            int axis;
            bool inside;
            if (!box.Slabs(localOrigin, localDirection, out along, out axis, out inside))
            {
                return false;
            }
            Vector3 localPoint = localOrigin + localDirection * along;
            Vector3 point = t.TransformPoint(localPoint);
            float distance = Vector3.Distance(ray.origin, point);
            if (distance > maxDistance)
            {
                return false;
            }
            Vector3 scale = t.lossyScale;
            float facing = -Mathf.Sign(Bounds.Axis(localDirection, axis)) * Mathf.Sign(Bounds.Axis(scale, axis));
            Vector3 localNormal = axis == 0 ? new Vector3(facing, 0f, 0f) : axis == 1 ? new Vector3(0f, facing, 0f) : new Vector3(0f, 0f, facing);
            Vector3 size = box.size;
            Vector3 min = box.min;
            // Every collider gets a texture coordinate here; Unity gives one only for a
            // MeshCollider and Vector2.zero for the others.
            Vector3 rel = new Vector3(Fraction(localPoint.x - min.x, size.x), Fraction(localPoint.y - min.y, size.y), Fraction(localPoint.z - min.z, size.z));
            hitInfo.point = point;
            hitInfo.distance = distance;
            hitInfo.normal = (t.rotation * localNormal).normalized;
            hitInfo.collider = this;
            // Texture coordinates across the face hit: x faces (z, y), y faces (x, z), z faces (x, y).
            hitInfo.textureCoord = axis == 0 ? new Vector2(rel.z, rel.y) : axis == 1 ? new Vector2(rel.x, rel.z) : new Vector2(rel.x, rel.y);
            return true;
        }

        private static float Fraction(float offset, float size)
        {
            return Mathf.Abs(size) < 1e-12f ? 0.5f : Mathf.Clamp01(offset / size);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds
        {
            get { return new Bounds(center, size); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds
        {
            // A sphere is hit as the box around it here, unlike Unity, which hits the sphere's
            // round surface, so points and normals are those of a box face.
            get { return new Bounds(center, Vector3.one * radius * 2f); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        // 0 x, 1 y, 2 z: the axis the capsule's height runs along.
        public int direction { get; set; } = 1;

        internal override Bounds LocalBounds
        {
            get
            {
                float d = radius * 2f;
                float h = Mathf.Max(height, d);
                // A capsule is hit as its enclosing box here, unlike Unity, which hits the rounded
                // capsule shape.
                return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
            }
        }
    }

    public class MeshCollider : Collider
    {
        private Mesh meshValue;
        private bool meshSet;

        // Unset, it is the mesh of the object's MeshFilter, as Unity gives a MeshCollider added beside one.
        public Mesh sharedMesh
        {
            get
            {
                if (meshSet)
                {
                    return meshValue;
                }
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
            set
            {
                meshValue = value;
                meshSet = true;
            }
        }

        public bool convex { get; set; }

        internal override Bounds LocalBounds
        {
            get
            {
                Mesh mesh = sharedMesh;
                // Rays hit the mesh's bounding box here, unlike Unity, which tests the mesh's
                // triangles, or its convex hull when convex is set.
                return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Vector2 textureCoord { get; internal set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            // Always the collider's transform here, unlike Unity, which gives the transform of the
            // attached Rigidbody when there is one.
            get { return collider != null ? collider.transform : null; }
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the project's layers whose numbers its code uses (Brick sets 9, "brick"); the project's
        // other layers (engine settings, not written) get free numbers from 8 on as their names are first asked.
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, "brick" };
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        private static int nextLayer = 8;

        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            LayerMask mask = new LayerMask();
            mask.value = value;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            lock (layers)
            {
                if (layers.Count == 0)
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (names[i] != null)
                        {
                            layers[names[i]] = i;
                        }
                    }
                }
                int layer;
                if (string.IsNullOrEmpty(layerName))
                {
                    return -1;
                }
                // A name no layer has gets the next free layer number here, unlike Unity, which
                // gives -1 for it.
                if (!layers.TryGetValue(layerName, out layer))
                {
                    if (nextLayer > 31)
                    {
                        return -1;
                    }
                    while (nextLayer < names.Length && names[nextLayer] != null)
                    {
                        nextLayer++;
                    }
                    layer = nextLayer++;
                    layers[layerName] = layer;
                }
                return layer;
            }
        }
    }

    public static class Physics
    {
        private static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                RaycastHit hit;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, maxDistance, out hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && collider.Live)
                    {
                        found.Add(collider);
                    }
                }
            }
            return found;
        }

        // One physics step: OnTriggerEnter/Stay/Exit for pairs whose world bounds overlap, one a trigger, one with a Rigidbody on itself or a parent.
        // As in Unity, a pair whose collider is disabled, deactivated or destroyed is dropped without OnTriggerExit.
        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            Bounds[] box = live.ConvertAll(c => c.bounds).ToArray();
            Rigidbody[] body = live.ConvertAll(c => c.attachedRigidbody).ToArray();
            List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger)
                    {
                        continue;
                    }
                    if ((body[i] == null && body[j] == null) || (body[i] != null && body[i] == body[j]))
                    {
                        continue;
                    }
                    if (box[i].Intersects(box[j]))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(live[i], live[j]));
                    }
                }
            }
            List<KeyValuePair<Collider, Collider>> before = touching;
            touching = now;
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                Notify(pair, before.Exists(p => Same(p, pair)) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (KeyValuePair<Collider, Collider> pair in before)
            {
                if (!now.Exists(p => Same(p, pair)) && pair.Key.Live && pair.Value.Live)
                {
                    Notify(pair, "OnTriggerExit");
                }
            }
        }

        private static bool Same(KeyValuePair<Collider, Collider> a, KeyValuePair<Collider, Collider> b)
        {
            return (ReferenceEquals(a.Key, b.Key) && ReferenceEquals(a.Value, b.Value)) || (ReferenceEquals(a.Key, b.Value) && ReferenceEquals(a.Value, b.Key));
        }

        private static void Notify(KeyValuePair<Collider, Collider> pair, string message)
        {
            SendTo(pair.Key, message, pair.Value);
            SendTo(pair.Value, message, pair.Key);
        }

        // To the collider's object and, if elsewhere, its Rigidbody's object; disabled behaviours get it too, as in Unity.
        internal static void SendTo(Collider self, string message, object argument)
        {
            if (!self.Live)
            {
                return;
            }
            GameObject own = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            Engine.SendToAll(own, message, argument);
            if (body != null && body.gameObject != own && !self.destroyed)
            {
                Engine.SendToAll(body.gameObject, message, argument);
            }
        }

        internal static void ResetState()
        {
            touching = new List<KeyValuePair<Collider, Collider>>();
        }
    }

    // What OnCollision* messages are given: the other collider and its object (sent by the host, see Host.SendCollision).
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    // Holds its settings; nothing moves it (no simulation).
    public class Rigidbody : Component
    {
        private Vector3 centerOfMassValue;
        private bool centerOfMassSet;

        public bool isKinematic { get; set; }

        public RigidbodyConstraints constraints { get; set; }

        // In the body's own space: as set, or else the middle of the bounds of the colliders attached to it.
        public Vector3 centerOfMass
        {
            get
            {
                if (centerOfMassSet)
                {
                    return centerOfMassValue;
                }
                bool any = false;
                Bounds all = new Bounds();
                foreach (Collider c in GetComponentsInChildren<Collider>(true))
                {
                    if (c.enabled && c.attachedRigidbody == this)
                    {
                        if (any)
                        {
                            all.Encapsulate(c.bounds);
                        }
                        else
                        {
                            all = c.bounds;
                            any = true;
                        }
                    }
                }
                return any ? transform.InverseTransformPoint(all.center) : Vector3.zero;
            }
            set
            {
                centerOfMassValue = value;
                centerOfMassSet = true;
            }
        }

        // Bodies never fall asleep here (nothing is simulated), so there is nothing to wake.
        public void WakeUp()
        {
        }
    }

    // Named only by generated delegate signatures.
    public class Rigidbody2D : Component
    {
    }

    public struct JointMotor
    {
        public float targetVelocity { get; set; }
    }

    // Holds its motor; the joint turns nothing (no simulation).
    public class HingeJoint : Component
    {
        public JointMotor motor { get; set; }

        public Rigidbody connectedBody { get; set; }
    }
}
