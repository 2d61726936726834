// Stand-in for the Unity engine's API, not the engine: objects, components and scripts, only as far as
// the game's scripts and the player in example/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static T Instantiate<T>(T original) where T : Object
        {
            // A component passed in throws InvalidCastException here, where Unity clones the
            // component's object and returns the copy's component.
            var source = (GameObject)(Object)original;
            return (T)(Object)source.Clone(null, source.transform.position);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)(Object)((GameObject)(Object)original).Clone(parent, position);

        /// <summary>Takes the object out of the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour)
                Engine.Call(component, "Awake");
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method on each script of the object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
            {
                var method = script.GetType().GetMethod(methodName, Engine.Methods);
                if (method == null)
                    continue;
                received = true;
                var parameters = method.GetParameters();
                Engine.Invoke(script, method, parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) });
            }
            if (!received)
                Console.WriteLine($"Error: SendMessage {methodName} has no receiver!");
        }

        /// <summary>
        /// Exact name only; Unity also reads a name with slashes as a path and skips inactive
        /// objects.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();

        /// <summary>A copy with its children and components: public fields copied, private ones fresh.</summary>
        internal GameObject Clone(Transform parent, Vector3 position)
        {
            var clone = Copy(name + "(Clone)");
            clone.transform.SetParent(parent, false);
            clone.transform.position = position;
            return clone;
        }

        GameObject Copy(string copyName)
        {
            var copy = new GameObject(copyName, transform.GetType()) { tag = tag };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var twin = (Component)Activator.CreateInstance(component.GetType());
                // Only public fields are copied, and references are shared, so a field pointing
                // into the original's hierarchy still points there. Unity also copies private
                // SerializeField fields and points such references at the copy's own objects.
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(twin, field.GetValue(component));
                copy.Attach(twin);
            }
            foreach (var child in transform.children)
                child.gameObject.Copy(child.name).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the first step now and the next ones once a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step(0))
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float wait;

        /// <summary>False once the routine has ended.</summary>
        internal bool Step(float elapsed)
        {
            if ((wait -= elapsed) > 0)
                return true;
            if (!routine.MoveNext())
                return false;
            // A yielded IEnumerator or Coroutine is only a one-frame wait here; Unity waits for
            // that nested routine to end.
            wait = routine.Current is WaitForSeconds pause ? pause.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => parentTransform;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale, (a, b) => a * b);

        /// <summary>The parents' positions and scales composed, without rotation.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition, (a, b) => a * b);
            set => localPosition = parent == null ? value : Scale(parent.lossyScale, value - parent.position, (a, b) => a == 0 ? 0 : b / a);
        }

        static Vector3 Scale(Vector3 scale, Vector3 v, Func<float, float, float> f) => new Vector3(f(scale.x, v.x), f(scale.y, v.y), f(scale.z, v.z));
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>For an orthographic camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((point.x - Screen.width / 2f) * unit, (point.y - Screen.height / 2f) * unit, point.z);
        }
    }

    /// <summary>A blank placeholder for the art.</summary>
    public class Sprite : Object
    {
    }
}
