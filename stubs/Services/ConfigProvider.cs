// Stands in for the remote config service: values come from Data/RemoteConfig.csv, one "key,value" a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ConfigProvider
{
    /// <summary>The float value of key; a key the file lacks logs an error and gives 0. The flag is not used here.</summary>
    public static float GetDelay(string key, bool flag)
    {
        string[] pair = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "RemoteConfig.csv"))
            .Select(line => line.Split(','))
            .FirstOrDefault(cells => cells[0].Trim() == key);
        if (pair == null)
        {
            Debug.LogError("Remote config has no key " + key);
            return 0;
        }
        return float.Parse(pair[1], CultureInfo.InvariantCulture);
    }
}
