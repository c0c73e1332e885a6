// Stands in for the cloud balance download: balance CloudBalanceId is the folder Data/<CloudBalanceId>/, "downloaded" on the first frame.
using System;
using System.IO;
using UnityEngine;

public class CMDataUpdate : MonoBehaviour
{
    public string CloudBalanceId = "Balance";

    private bool? loaded;
    private Action<bool> onLoad;

    /// <summary>Calls back with whether the balance could be read: at once when that is known, else on the first frame.</summary>
    public void AddOnLoadListener(Action<bool> listener)
    {
        if (loaded.HasValue)
        {
            listener(loaded.Value);
        }
        else
        {
            onLoad += listener;
        }
    }

    private void Start()
    {
        loaded = Directory.Exists(CMBalanceManager.BalanceFolder(CloudBalanceId));
        onLoad?.Invoke(loaded.Value);
        onLoad = null;
    }
}
