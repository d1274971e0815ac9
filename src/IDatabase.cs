/*
 * Contract for a config database: it names its config, then parses that config string.
 */
using UnityEngine;

public interface IDatabase
{
    string GetConfigName();
    void   ParseConfig(string config);
}
