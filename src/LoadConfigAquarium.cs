/// <summary>
/// Visits someone's aquarium.
/// </summary>
public class LoadConfigAquarium : LoadConfig
{
    public LoadConfigAquarium(AquariumProfile aquarium, string ownerDisplayName, string ownerId)
    {
        Aquarium = aquarium;
        OwnerDisplayName = ownerDisplayName;
        OwnerId = ownerId;
    }

    public AquariumProfile Aquarium { get; private set; }

    public string OwnerDisplayName { get; private set; }

    public string OwnerId { get; private set; }
}
