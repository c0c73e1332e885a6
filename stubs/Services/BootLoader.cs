// Stands in for the boot loader: boot ends on the loader's first frame.
using UnityEngine;
using UnityEngine.Events;

public class BootLoader : MonoBehaviour
{
    private static BootLoader instance;

    public static BootLoader Instance =>
        instance ? instance : instance = FindObjectOfType<BootLoader>() ?? new GameObject(nameof(BootLoader)).AddComponent<BootLoader>();

    public UnityEvent OnLoaded;

    public bool IsLoaded { get; private set; }

    private void Start()
    {
        IsLoaded = true;
        OnLoaded.Invoke();
    }
}
