using UnityEngine;

/// <summary>
/// Singleton over a scene component: the scene's object when there is one, else a new GameObject
/// holding one. Subclasses put their wake-time setup in Init instead of Awake.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<T>();

                if (!instance)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
    }
}
