/*
 * Holds one mode row (id, location, type and optional fish). It picks localization keys that fall
 * back to a per-type default when no key exists for the mode's own id.
 */
using System;

public struct ModeConfig
{
    public string Id;
    public string LocationId;
    public ModeType Type;
    public string FishId;

    /// <summary>
    /// Validity is checked by comparing ids with this entry's "invalid" id.
    /// </summary>
    public static ModeConfig Invalid = new ModeConfig { Id = "invalid", Type = ModeType.invalid };

    public string GetTitleId()
    {
        // For example, with Id "lakeHunt" and type hunt, "txt_lakeHunt" is used if it exists, and
        // "txt_modeHunt" otherwise.
        string id = "txt_" + this.Id;
        if (LocalizationManager.HasKey(id) == false)
        {
            return "txt_mode" + StringUtil.UppercaseFirst(this.Type.ToString());
        }

        return id;
    }

    public string GetDescriptionId()
    {
        // This follows the same fallback as GetTitleId with a "Descr" suffix, for example
        // "txt_modeHuntDescr".
        string id = "txt_" + this.Id + "Descr";
        if (LocalizationManager.HasKey(id) == false)
        {
            return "txt_mode" + StringUtil.UppercaseFirst(this.Type.ToString()) + "Descr";
        }

        return id;
    }

    public bool IsValid()
    {
        // Any config whose Id is "invalid" counts as invalid, not only the static instance.
        return this.Id != Invalid.Id;
    }
}
