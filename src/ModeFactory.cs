using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Entry point for instantiating modes based on mode type.
/// Adding a new mode requires the following changes.
/// 1) Create the mode subclass with the name "Mode" + ModeType
///    ex: enum ModeType { BigFish, HighScore }; class ModeBigFish : Mode { ... }
/// 2) Add a case to the switch statement in Create(ModeType...) with the proper subclass constructor call
/// 3) Add the mode to the Mode config database file
/// </summary>
public class ModeFactory
{
    public static Mode Create(ModeConfig config)
    {
        // The class is found by name, e.g. type hunt resolves to ModeHunt; a renamed class makes
        // this return null.
        Type type = Type.GetType("Mode" + StringUtil.UppercaseFirst(config.Type.ToString()));
        if (type != null)
        {
            Mode mode = ModeFactory.Create(type, config);
            if (mode != null)
            {
                return mode;
            }
        }

        Debug.LogWarning("Unable to find class for mode : " + config.Id);
        return null;
    }

    private static Mode Create(Type type, ModeConfig config)
    {
        // Needs a constructor taking a ModeConfig; a type without one makes Activator throw.
        object mode = Activator.CreateInstance(type, config);
        if ((mode != null) && (mode is Mode))
        {
            return (Mode)mode;
        }

        return null; 
    }

    /// <summary>
    /// Loading from saved data goes through the explicit switch below, not reflection, so new modes
    /// need a case there too.
    /// </summary>
    public static Mode Create(Hashtable ht)
    {
        ModeConfig config = Databases.ModeDB.GetModeConfig(JsonUtil.ExtractString(ht, "Id"));
        if (config.IsValid())
        {
            return ModeFactory.Create(config.Type, ht);
        }
        else
        {
            Debug.LogWarning("Invalid type. Unable to process mode.");
        }

        return null;
    }

    private static Mode Create(ModeType type, Hashtable ht)
    {
        Mode mode = null;
        switch (type)
        {
            case ModeType.hunt: mode = new ModeHunt(ht);
                break;
            default:
                Debug.LogWarning(string.Format("{0} mode not supported", type.ToString()));
                break;
        }

        return mode;
    }
}
