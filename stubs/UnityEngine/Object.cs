// Stand-in for the Unity engine: objects, game objects, components, messages and the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        /// <summary>
        /// Both numbers are dropped in this stub, whereas Unity's attribute keeps them in its
        /// minLines and maxLines fields.
        /// </summary>
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class Object
    {
        // The engine's own state: private fields behind ref properties, so that reflection over a
        // game class (ComponentExtensions.GetCopyOf) does not see it, as in Unity.
        [NonSerialized] bool destroyedField;
        internal ref bool destroyed => ref destroyedField;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Make(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Make(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => (T)Clone.Make(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone.Make(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone.Make(original, parent, false, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null || obj.destroyed) return;
            Scene.pendingDestroy.Add((obj, Time.timeD + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var o in Scene.FindAll(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type) => Scene.FindAll(type).ToArray();
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        /// <summary>
        /// This is a plain field here, so any text is accepted, whereas Unity throws when a tag
        /// that is not defined is set.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any number is kept here, whereas Unity logs an error for a layer outside the range 0 to
        /// 31.
        /// </summary>
        public int layer;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool join)
        {
            this.name = name;
            transform = new Transform { gameObjectRef = this };
            components.Add(transform);
            if (join)
            {
                Scene.objects.Add(this);
                Scene.components.Add(transform);
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Scene.RefreshTree(transform);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Components named by a RequireComponent attribute on the type are not added in this
            // stub, unlike Unity, which adds them along with the new component.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            Scene.components.Add(c);
            Scene.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components)
                for (var t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>
        /// Components on inactive game objects are collected too in this stub, whereas Unity's
        /// overloads without includeInactive skip them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            CollectInChildren(transform, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(Transform t, List<T> found)
        {
            foreach (var c in t.gameObject.components) if (c is T x) found.Add(x);
            foreach (var child in t.children) CollectInChildren(child, found);
        }

        public void SendMessage(string methodName) => Scene.Send(this, methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Scene.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Scene.Send(this, methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Scene.Send(this, methodName, value, options);

        /// <summary>
        /// The name is compared whole, so a name with '/' finds nothing unless an object's own name
        /// holds it, whereas Unity walks such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Scene.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, whereas Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Scene.objects) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject gameObjectField;
        [NonSerialized] bool awokenField, enabledStateField;
        internal ref GameObject gameObjectRef => ref gameObjectField;
        internal ref bool awoken => ref awokenField;
        internal ref bool enabledState => ref enabledStateField;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(string type) => gameObjectRef.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => gameObjectRef.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectRef.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectRef.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectRef.SendMessage(methodName, value, options);

        // Lifetime hooks of the engine's own components; MonoBehaviour turns them into messages.
        internal virtual void OnAwake() { }
        internal virtual void OnEnabled() { }
        internal virtual void OnDisabled() { }
        internal virtual void OnDestroyed() { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool enabledSelfField = true;
        internal ref bool enabledSelf => ref enabledSelfField;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (gameObjectRef != null) Scene.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => enabledSelf && gameObjectRef.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] bool startedField;
        internal ref bool started => ref startedField;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public static void print(object message) => Debug.Log(message);

        internal override void OnAwake() => Scene.Message(this, "Awake");
        internal override void OnEnabled() => Scene.Message(this, "OnEnable");
        internal override void OnDisabled() => Scene.Message(this, "OnDisable");
        internal override void OnDestroyed() => Scene.Message(this, "OnDestroy");
    }

    // The scene: every joined object and component in creation order, lifetime and messages.
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, double time)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Refresh(Component c)
        {
            if (c.destroyed) return;
            var go = c.gameObject;
            if (!go.activeInHierarchy)
            {
                if (c.enabledState) { c.enabledState = false; c.OnDisabled(); }
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                c.OnAwake();
                if (c.destroyed || !go.activeInHierarchy) return;
            }
            bool on = !(c is Behaviour b) || b.enabledSelf;
            if (on && !c.enabledState) { c.enabledState = true; c.OnEnabled(); }
            else if (!on && c.enabledState) { c.enabledState = false; c.OnDisabled(); }
        }

        internal static void RefreshTree(Transform t)
        {
            if (t.gameObject.destroyed || !objects.Contains(t.gameObject)) return;
            foreach (var c in t.gameObject.components.ToArray()) Refresh(c);
            foreach (var child in t.children.ToArray()) RefreshTree(child);
        }

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Object>();
            if (type == typeof(GameObject) || type == typeof(Object))
                foreach (var go in objects) if (go.activeInHierarchy) found.Add(go);
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy) found.Add(c);
            return found;
        }

        // A method by name on the class or its base classes, any visibility, with the given parameter count (-1: any).
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters))
                    {
                        found = m;
                        if (parameters >= 0 || m.GetParameters().Length == 1) break;
                    }
            methods[(type, name, parameters)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            if (result is IEnumerator routine) return target.StartCoroutine(routine);
            return result;
        }

        internal static void Message(MonoBehaviour target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m != null) Call(target, m, null);
        }

        internal static void Message(MonoBehaviour target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m != null) Call(target, m, new[] { arg });
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    var m = FindMethod(mb.GetType(), name, -1);
                    if (m == null) continue;
                    received = true;
                    Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void DestroyDue()
        {
            var due = new List<Object>();
            for (int i = 0; i < pendingDestroy.Count; i++)
                if (pendingDestroy[i].time <= Time.timeD + 1e-6)
                {
                    due.Add(pendingDestroy[i].obj);
                    pendingDestroy.RemoveAt(i--);
                }
            foreach (var o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>();
                foreach (var t in tree)
                    foreach (var c in t.gameObject.components.ToArray())
                        if (c.enabledState) { c.enabledState = false; c.OnDisabled(); }
                foreach (var t in tree)
                    foreach (var c in t.gameObject.components.ToArray())
                        if (c.awoken && !c.destroyed) c.OnDestroyed();
                foreach (var t in tree)
                {
                    foreach (var c in t.gameObject.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                        components.Remove(c);
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity logs an error
                // that this is not permitted.
                if (c is Transform) return;
                if (c.enabledState) { c.enabledState = false; c.OnDisabled(); }
                if (c.awoken) c.OnDestroyed();
                c.destroyed = true;
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void Clear()
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent is null) DestroyNow(go);
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
        }
    }

    // Instantiate: a deep clone of a game object's hierarchy, as the editor's serialization would give it.
    internal static class Clone
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Make(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            // An original that is neither a game object nor a component fails this cast in the
            // stub, whereas Unity can also clone other objects such as a ScriptableObject.
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            var root = Structure(source, map, created);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, typeof(Behaviour), map);
            root.name = source.name + "(Clone)";

            var t = root.transform;
            if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }

            foreach (var go in created)
            {
                Scene.objects.Add(go);
                Scene.components.AddRange(go.components);
            }
            Scene.RefreshTree(t);
            return original is GameObject ? root : map[original];
        }

        static GameObject Structure(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, active = source.active };
            created.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledSelf = b.enabledSelf;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = Structure(child.gameObject, map, created);
                childCopy.transform.parentRef = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        // Copies the fields Unity serializes: public or [SerializeField] ones of the game's classes,
        // all but [NonSerialized] ones of the engine's own.
        static void CopyFields(object source, object target, Type stop, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!own && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType))) continue;
                    f.SetValue(target, Copy(f.GetValue(source), map));
                }
            }
        }

        static bool Serialized(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && Serialized(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
            if (type.Assembly == engine) return true;
            if (type.IsGenericType || typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.Assembly == typeof(object).Assembly) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return value;
                case Delegate _: return value;
                case Array a:
                    if (a.Rank != 1) return a.Clone();
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var newList = (IList)Activator.CreateInstance(type);
                foreach (var item in list) newList.Add(Copy(item, map));
                return newList;
            }
            var instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, typeof(object), map);
            return instance;
        }
    }
}
