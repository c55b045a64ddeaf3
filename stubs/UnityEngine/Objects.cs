// Stand-in for Unity's engine, not the engine: the objects, components and physics that this
// project's scripts call, doing what those scripts expect of them, with no renderer or physics
// simulation. See README.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // An active copy of the original, its components and children, at that place in the level.
        // References in the copy to the original's own parts point at the copy's parts.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here, and passing a component throws
            // InvalidCastException; Unity clones the component's whole object and returns the
            // copied component.
            GameObject copy = ((GameObject)original).Copy(map);
            copy.name += "(Clone)";
            copy.active = true;
            foreach (Component c in map.Values.OfType<Component>())
                c.Remap(map);
            copy.transform.position = position;
            Engine.Add(copy);
            foreach (MonoBehaviour s in map.Values.OfType<MonoBehaviour>())
                if (s.gameObject.active)
                    Engine.Wake(s);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inLevel)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inLevel)
                Engine.level.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here; Unity calls Awake at once when a script
            // is added to an active object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public void SendMessage(string methodName) => Engine.Send(this, methodName);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value);
        /// <summary>
        /// Matches the exact name only; Unity's GameObject.Find also takes a path such as
        /// "parent/child".
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that nothing uses gives null here; Unity throws for a tag that is not defined, and
        /// gives null only for a defined tag that no active object has.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false) { tag = tag, active = active };
            copy.components.Clear();
            map[this] = copy;
            foreach (Component c in components)
                copy.components.Add((Component)(map[c] = c.Clone(copy)));
            foreach (Transform child in transform.children)
                child.gameObject.Copy(map).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public AudioSource audio => gameObject.GetComponent<AudioSource>();

        internal virtual Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }

        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var t = GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Object[] parts)
                    {
                        parts = (Object[])parts.Clone();
                        for (int i = 0; i < parts.Length; i++)
                            if (parts[i] != null && map.TryGetValue(parts[i], out Object p))
                                parts[i] = p;
                        f.SetValue(this, parts);
                    }
                    else if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object part))
                        f.SetValue(this, part);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Clone(GameObject owner)
        {
            var c = (MonoBehaviour)base.Clone(owner);
            c.awoken = c.started = false;
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.pending.Add(new Engine.Pending { script = this, method = methodName, wait = time });
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Pending { script = this, routine = routine });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Positions are world positions; a parent's move carries its children. Rotations are kept as
    // they are set and not composed with the parent's.
    public class Transform : Component
    {
        Vector3 _position;
        Transform _parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get => _position;
            set
            {
                foreach (Transform child in children)
                    child.position += value - _position;
                _position = value;
            }
        }

        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        internal override Component Clone(GameObject owner)
        {
            var t = (Transform)base.Clone(owner);
            t.children = new List<Transform>();
            t._parent = null;
            return t;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing plays, and isPlaying stays true until Stop; in Unity it turns false by itself
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque;
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject other) => gameObject = other;
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest box collider that the ray meets within maxDistance; one it starts inside is
        // passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (BoxCollider box in Engine.Live().SelectMany(g => g.components.OfType<BoxCollider>()))
            {
                Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                    inside &= System.Math.Min(t1, t2) < 0;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (!inside && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }
    }
}
