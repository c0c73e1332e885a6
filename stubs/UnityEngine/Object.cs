// Stand-in for UnityEngine.Object: names, destroyed objects equal to null, Instantiate, Destroy, FindObjectOfType.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;

        public string name
        {
            // A destroyed object still returns its name here; Unity throws
            // MissingReferenceException when a destroyed object's name is read.
            get => this is Component c ? c.gameObject.objName : objName;
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? b && ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Serializer.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Serializer.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Serializer.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Serializer.Clone(original, parent, position, rotation);

        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.All(false).SelectMany(g => g.components).OfType<T>().ToArray();
    }
}
