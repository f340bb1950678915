// Stand-in for the Unity engine: objects, components, transforms and the MonoBehaviour lifecycle.
// Only what the game's scripts call, in the plainest form that behaves as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model in simplified form. A GameObject keeps its components in a
    /// list whose first entry is its transform, and EngineLoop.objects records every GameObject
    /// made. Activation, coroutines and parenting run from these lists.
    /// </summary>
    public class Object
    {
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A deep copy of a GameObject: its components' fields and its children, made a root object.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be passed. A component throws InvalidCastException here, where
            // Unity would clone its GameObject and return the copied component. The copy also
            // keeps the name without Unity's "(Clone)" suffix and gets no Awake or OnEnable call.
            return (T)(Object)((GameObject)(Object)original).Clone();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = (GameObject)(Object)copy;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroys at once rather than at the end of the frame as Unity does. Components are
            // ignored, where Unity would remove them from their object.
            if (obj is GameObject go)
            {
                go.Destroy();
            }
        }

        /// <summary>
        /// Does nothing, unlike Unity, which keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public override string ToString()
        {
            // Gives just the name, where Unity adds the type in brackets.
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool destroyed;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; here it is a RectTransform.
            Attach(new RectTransform());
            EngineLoop.objects.Add(this);
        }

        GameObject()
        {
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Activating runs Awake and OnEnable on what becomes active; deactivating runs OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            foreach (MonoBehaviour behaviour in transform.Behaviours())
            {
                if (value)
                {
                    behaviour.Wake();
                }
                else
                {
                    behaviour.Sleep();
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            // Unity runs Awake and OnEnable at once when the object is active; here only Attached
            // runs.
            component.Attached();
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject();
            copy.name = name;
            copy.tag = tag;
            copy.active = active;
            foreach (Component component in components)
            {
                copy.Attach(component.Copy());
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.Clone();
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal void Destroy()
        {
            if (destroyed)
            {
                return;
            }
            SetActive(false);
            transform.SetParent(null);
            foreach (Transform t in transform.Descendants())
            {
                t.gameObject.destroyed = true;
            }
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        internal virtual void Attached()
        {
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(c => c.routine == routine);
        }

        /// <summary>Runs a coroutine to its next yield; WaitForSeconds counts game time, anything else waits a frame.</summary>
        internal void Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                routines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeTime = Time.time + (wait != null ? wait.seconds : 0);
            coroutine.resumeFrame = EngineLoop.frameCount + 1;
        }

        internal void Wake()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Call(this, "Awake");
            }
            if (enabled && !enabledCalled)
            {
                enabledCalled = true;
                EngineLoop.Call(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (enabledCalled && !gameObject.activeInHierarchy)
            {
                enabledCalled = false;
                routines.Clear();
                EngineLoop.Call(this, "OnDisable");
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = copy.enabledCalled = false;
            copy.routines = new List<Coroutine>();
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Only the parent's position is added. Unity would also apply the parent's rotation
            // and scale to the local position.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        /// <summary>Keeps the world position and rotation, as the engine does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
        }

        public void SetSiblingIndex(int index)
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(index, this);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        internal IEnumerable<Transform> Descendants()
        {
            foreach (Transform child in children.ToArray())
            {
                yield return child;
                foreach (Transform t in child.Descendants())
                {
                    yield return t;
                }
            }
        }

        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            List<Transform> all = new List<Transform> { this };
            all.AddRange(Descendants());
            foreach (Transform t in all)
            {
                foreach (MonoBehaviour behaviour in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    yield return behaviour;
                }
            }
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
