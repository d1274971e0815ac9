/// <summary>
/// A mission of a location.
/// </summary>
public struct MissionConfig
{
    public string Id;
    public string LocationId;

    /// <summary>
    /// A static field whose Id is "invalid"; IsValid rejects that id as well as a null or empty
    /// one.
    /// </summary>
    public static MissionConfig Invalid = new MissionConfig { Id = "invalid" };

    public LocationConfig Location
    {
        // Looked up in the database on every access.
        get { return Databases.LocationDB.GetLocationConfig(LocationId); }
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
