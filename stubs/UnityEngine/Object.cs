// Stand-in for the Unity engine, which can't run here: objects, components and behaviours as src/ uses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // equality stays by reference; == also treats a destroyed object as null
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// A live copy of original's object in the scene: same name, tag, layer and scale, a copy of each
        /// component whose references to the original point at the copy, and lists of its own.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [source] = copy, [source.transform] = copy.transform };
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        object value = f.GetValue(pair.Key);
                        if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
                        else if (value is IList list) value = Activator.CreateInstance(list.GetType(), list);
                        f.SetValue(pair.Value, value);
                    }
            }
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        /// <summary>Removes obj at the end of the frame that is t seconds from now.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        /// <summary>Stand-in only: a prefab is kept out of the running scene, as an asset is.</summary>
        public bool isPrefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>A public List field is left as an empty list, as Unity's serializer does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(component) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(component, Activator.CreateInstance(f.FieldType));
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();

        /// <summary>Runs the routine to its first yield; the engine resumes it when its wait is over.</summary>
        public void StartCoroutine(IEnumerator routine) => Step(routine);

        internal void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2)));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>A child keeps its offset from its parent, so it moves with it; turns are about z only.</summary>
    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        public Vector3 up
        {
            get
            {
                double angle = rotation.eulerAngles.z * Math.PI / 180;
                return new Vector3((float)-Math.Sin(angle), (float)Math.Cos(angle), 0);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Vector3 e = rotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle);
            rotation.eulerAngles = new Vector3(e.x % 360, e.y % 360, (e.z % 360 + 360) % 360);
        }
    }
}
