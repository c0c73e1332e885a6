// Stand-in for UnityEngine.GameObject: components, activity, tags, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.roots.Add(transform);
            foreach (var t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        internal GameObject(GameObject original) : this(original.name, original.transform.GetType()) { active = original.active; tag = original.tag; layer = original.layer; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Activation only awakes components not yet awoken, and deactivation sends nothing;
            // Unity also sends OnEnable and OnDisable.
            if (activeInHierarchy) Engine.Activate(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!Get(r.type)) AddComponent(r.type);
            var c = Add(type);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Serializer.Init(c);
            if (c is not Transform) Engine.live.Add(c);
            return c;
        }

        internal Component Get(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Tree(this, includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();

        public static GameObject Find(string name) => Engine.All(false).FirstOrDefault(g => g.name == name);

        /// <summary>
        /// Any tag string is accepted and an unknown one yields an empty array; Unity throws for a
        /// tag not defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All(false).Where(g => g.tag == tag).ToArray();
    }
}
