// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Create(typeof(T));

        internal static ScriptableObject Create(Type type)
        {
            var s = (ScriptableObject)Activator.CreateInstance(type, true);
            s.name = "";
            Serializer.Init(s);
            return s;
        }
    }
}
