// A plain stand-in for the Unity engine: objects, game objects, components, transforms and behaviours,
// with the life cycle that Unity gives them (Awake, Start, Update, coroutines, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies an object. A GameObject is copied with its whole hierarchy: each component's public
        /// and [SerializeField] fields are copied, pointing at the copies of the objects they point at
        /// inside the hierarchy; the others start at their defaults. Awake then runs on the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject o = original as GameObject;
            // Any other object is copied shallowly here, its arrays shared with the original;
            // Unity's Instantiate of a Mesh gives a mesh with its own data.
            if(o == null)
                return (Object)original.MemberwiseClone();

            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = GameObject.Copy(o, null, copies);
            copy.name = o.name + "(Clone)";
            foreach(KeyValuePair<Object, Object> pair in copies)
            {
                if(pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, copies);
            }
            copy.WakeAll();
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for(Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), copies));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object o = value as Object;
            if(o != null && copies.ContainsKey(o))
                return copies[o];

            // Arrays and instances of [Serializable] classes stay shared with the original in this
            // stub, and objects inside arrays are not remapped; Unity's Instantiate copies such
            // values.
            IList list = value as IList;
            if(list == null || value is Array)
                return value;

            IList copy = (IList)Activator.CreateInstance(value.GetType());
            foreach(object item in list)
            {
                copy.Add(CopyValue(item, copies));
            }
            return copy;
        }

        /// <summary>
        /// Every component of that type on the objects active in the scene.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Host.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                .Where(type.IsInstanceOfType).ToArray<Object>();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public Transform transform{ get; private set; }
        public bool activeSelf{ get; private set; }

        internal bool activeInHierarchy{
            get{ return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)Attach(typeof(Transform));
            Host.scene.Add(this);
        }

        /// <summary>
        /// Adds the components that [RequireComponent] names first, then this one, which wakes at once
        /// when the object is active, else when it is activated.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach(Type t in required.types)
                {
                    if(GetComponent(t) == null)
                        AddComponent(t);
                }
            }

            Component c = Attach(type);
            if(c is MonoBehaviour && activeInHierarchy)
                ((MonoBehaviour)c).Wake();
            return c;
        }

        private Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        private Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            // Only Awake reaches the behaviours here, and deactivating sends nothing; Unity also
            // sends OnEnable and OnDisable when the active state changes.
            activeSelf = value;
            WakeAll();
        }

        internal void WakeAll()
        {
            if(!activeInHierarchy)
                return;

            foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Wake();
            }
            foreach(Transform child in transform)
            {
                child.gameObject.WakeAll();
            }
        }

        /// <summary>
        /// Calls the method of that name on every behaviour of this object and of its active
        /// descendants: the one whose single parameter takes the argument, else one with none.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Send(methodName, parameter);
            }
            foreach(Transform child in transform.Cast<Transform>().ToList())
            {
                if(child.gameObject.activeSelf)
                    child.gameObject.BroadcastMessage(methodName, parameter, options);
            }
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;

            foreach(Component c in original.components.Where(c => !(c is Transform)))
            {
                copies[c] = copy.Attach(c.GetType());
            }
            foreach(Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject{ get; internal set; }
        public Transform transform{ get{ return gameObject.transform; } }
        public Renderer renderer{ get{ return GetComponent<Renderer>(); } }
        public AudioSource audio{ get{ return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position and scale; no rotation. Its children are what enumerating it gives.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 lossyScale{
            get{
                if(_parent == null)
                    return localScale;
                Vector3 s = _parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Vector3 position{
            get{
                if(_parent == null)
                    return localPosition;
                Vector3 p = _parent.position, s = _parent.lossyScale;
                return new Vector3(p.x + s.x * localPosition.x, p.y + s.y * localPosition.y, p.z + s.z * localPosition.z);
            }
            set{
                if(_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = _parent.position, s = _parent.lossyScale;
                localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
            }
        }

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent{
            get{ return _parent; }
            set{
                Vector3 p = position;
                if(_parent != null)
                    _parent._children.Remove(this);
                _parent = value;
                if(_parent != null)
                    _parent._children.Add(this);
                position = p;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        private bool _awoken;
        private bool _started;
        private List<IEnumerator> _coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs the coroutine to its first yield, then a step each frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Each yield waits exactly one frame here, whatever is yielded; Unity honours values
            // such as WaitForSeconds or a nested coroutine, and its StartCoroutine returns a
            // Coroutine.
            if(routine.MoveNext())
                _coroutines.Add(routine);
        }

        public void StopAllCoroutines()
        {
            _coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach(IEnumerator routine in _coroutines.ToList())
            {
                if(!routine.MoveNext())
                    _coroutines.Remove(routine);
            }
        }

        internal void Wake()
        {
            if(!_awoken)
            {
                _awoken = true;
                Send("Awake");
            }
        }

        internal void StartOnce()
        {
            if(!_started)
            {
                _started = true;
                Send("Start");
            }
        }

        /// <summary>
        /// Calls this behaviour's method of that name, private or not: the one whose single parameter
        /// takes the argument, else one with none.
        /// </summary>
        internal void Send(string methodName, object parameter = null)
        {
            MethodInfo[] methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == methodName).ToArray();
            MethodInfo method = methods.FirstOrDefault(m => parameter != null && m.GetParameters().Length == 1
                                                            && m.GetParameters()[0].ParameterType.IsInstanceOfType(parameter));
            if(method != null)
            {
                method.Invoke(this, new object[]{ parameter });
                return;
            }

            method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if(method != null)
                method.Invoke(this, null);
        }
    }
}
