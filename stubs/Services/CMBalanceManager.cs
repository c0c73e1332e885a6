// Stands in for the cloud balance sheets: sheet S of balance B is the CSV file Data/B/S.csv, its first row naming T's public fields.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class CMBalanceManager : MonoBehaviour
{
    internal static string BalanceFolder(string balanceId) => Path.Combine(AppContext.BaseDirectory, "Data", balanceId);

    /// <summary>The sheet's rows, each cell converted to its field's type; null (and an error) when there is no such sheet.</summary>
    public T[] ReadSheet<T>(string balanceId, string sheetName) where T : new()
    {
        string path = Path.Combine(BalanceFolder(balanceId), sheetName + ".csv");
        if (!File.Exists(path))
        {
            Debug.LogError("No balance sheet " + path);
            return null;
        }

        string[][] rows = File.ReadAllLines(path).Where(line => line.Trim() != "").Select(line => line.Split(',')).ToArray();
        FieldInfo[] fields = rows[0].Select(name => typeof(T).GetField(name.Trim())
            ?? throw new InvalidDataException($"{path}: {typeof(T).Name} has no field {name}")).ToArray();

        return rows.Skip(1).Select(cells =>
        {
            object row = new T();
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetValue(row, Convert.ChangeType(cells[i].Trim(), fields[i].FieldType, CultureInfo.InvariantCulture));
            }
            return (T)row;
        }).ToArray();
    }
}
