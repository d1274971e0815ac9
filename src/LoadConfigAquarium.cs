/// <summary>
/// Visits someone's aquarium.
/// </summary>
public class LoadConfigAquarium : LoadConfig
{
    /// <summary>
    /// Aquarium and OwnerDisplayName are set once here, and their setters are private.
    /// </summary>
    public LoadConfigAquarium(AquariumProfile aquarium, string ownerDisplayName, string ownerId)
    {
        Aquarium = aquarium;
        OwnerDisplayName = ownerDisplayName;
    }

    public AquariumProfile Aquarium { get; private set; }

    public string OwnerDisplayName { get; private set; }
}
