// Stand-in for the Unity engine (namespace UnityEngine): a plain stand-in, not a rebuilt engine. It
// holds only the members that the game's scripts call; Engine.cs runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == follows Unity (a destroyed object equals null); Equals stays by reference
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive { get { return !destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }
        /// <summary>
        /// Only a GameObject can be destroyed in this stub; Unity's Destroy takes any Object, a
        /// single component included.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(GameObject target) { target.kept = true; }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        /// <summary>The first component that is a T, subclasses included.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        /// <summary>
        /// A component counts as dead only when its GameObject is dead, so it equals null only
        /// then; in Unity, a component destroyed on its own also equals null.
        /// </summary>
        internal override bool Alive { get { return gameObject.Alive; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles = Vector3.zero;
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform is object)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is object)
                    value.children.Add(this);
            }
        }

        /// <summary>The parents' positions added up; rotation and scale of the parents are left out.</summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
        }

        /// <summary>
        /// Here and in up, only the local z angle is used, ignoring the parents' rotation and the x
        /// and y angles; in Unity, right and up are world-space axes.
        /// </summary>
        public Vector3 right
        {
            get { double z = localEulerAngles.z * Math.PI / 180; return new Vector3((float)Math.Cos(z), (float)Math.Sin(z), 0); }
        }

        public Vector3 up
        {
            get { double z = localEulerAngles.z * Math.PI / 180; return new Vector3((float)-Math.Sin(z), (float)Math.Cos(z), 0); }
        }

        /// <summary>
        /// Only a direct child with exactly that name is found; Unity's Transform.Find also accepts
        /// a path such as "a/b".
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in children)
                if (child.gameObject.name == n)
                    return child;
            return null;
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled box collider on an active object that the ray enters within
        /// maxDistance. A box that holds the origin is passed over, and so is one that the ray only
        /// grazes at an edge or corner.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            double length = Math.Sqrt((double)direction.x * direction.x + (double)direction.y * direction.y + (double)direction.z * direction.z);
            double[] d = { direction.x / length, direction.y / length, direction.z / length };
            double best = maxDistance;
            foreach (GameObject go in Engine.Objects())
            {
                // Only the object's first BoxCollider is tested, as an axis-aligned box at the
                // object's position with its size unscaled. Unity also tests other collider types
                // and applies the box's center, rotation and scale.
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy)
                    continue;
                Vector3 c = go.transform.position;
                double[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z };
                double[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                double enter = double.MinValue, exit = double.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (Math.Abs(o[i]) > half[i])
                            exit = double.MinValue;
                        continue;
                    }
                    double t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter < exit && enter <= best)
                {
                    best = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider is object;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt((double)d.x * d.x + (double)d.y * d.y + (double)d.z * d.z);
        }

        /// <summary>Degrees between the two, worked in double so that grid vectors give exactly 0, 90 or 180.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            double norms = Math.Sqrt(((double)from.x * from.x + (double)from.y * from.y + (double)from.z * from.z) * ((double)to.x * to.x + (double)to.y * to.y + (double)to.z * to.z));
            if (norms < 1e-15)
                return 0;
            double cos = ((double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z) / norms;
            return (float)(Math.Acos(Math.Max(-1, Math.Min(1, cos))) * 180 / Math.PI);
        }

        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        /// <summary>t is clamped to 0..1.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Max(0, Math.Min(1, t));
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Kept in a file of key=value lines, so progress outlives a run; Engine.PrefsFile points it elsewhere.</summary>
    public static class PlayerPrefs
    {
        internal static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs.txt");
        internal static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class Resources
    {
        /// <summary>The prefab asset that the host registered under path.</summary>
        public static Object Load(string path) { return Engine.Prefab(path); }
    }

    public class AudioClip : Object { }

    /// <summary>Sound is a device: nothing is heard, but each clip asked for goes into Engine.Sounds.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() { Engine.Sounds.Add(clip.name + (loop ? " (loop)" : "")); }
        public void PlayOneShot(AudioClip oneShot) { Engine.Sounds.Add(oneShot.name); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
