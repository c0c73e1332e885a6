/*
 * Gives each component type T one static instance. Instance returns the cached one, else finds one
 * in the scene, else adds T to a new GameObject. In play mode, Awake replaces the cache with this
 * object.
 */
using UnityEngine;

// if you need awake, start use protected override void
public class Singleton<T> : MonoBehaviour
    where T : Component
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    GameObject gameObject = new GameObject();
                    _instance = gameObject.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (!Application.isPlaying) return;

        _instance = this as T;
    }
}
