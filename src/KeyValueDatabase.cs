using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Tuning values, one string cell per key, converted to the type asked for.
/// </summary>
public class KeyValueDatabase : IDatabase
{
    private Dictionary<string, string> _keyValueDatabase = new Dictionary<string, string>();

    public string GetConfigName() { return "KeyValue"; }

    public void ParseConfig(string config)
    {
        _keyValueDatabase = new Dictionary<string, string>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string key = csv.GetString(i, "Key");
            if (key != string.Empty)
            {
                _keyValueDatabase[key] = csv.GetString(i, "Value");
            }
        }
    }

    /// <summary>
    /// The default when the key is absent or its value does not convert to T.
    /// </summary>
    public T Get<T>(string key, T defaultValue)
    {
        string value;
        if (key != null && _keyValueDatabase.TryGetValue(key, out value))
        {
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                Debug.LogWarning(string.Format("KeyValue '{0}' is not a {1}: {2}", key, typeof(T).Name, value));
            }
        }
        return defaultValue;
    }
}
