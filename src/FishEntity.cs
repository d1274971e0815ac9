using UnityEngine;

/// <summary>
/// A fish in the running location, made from its profile.
/// </summary>
public class FishEntity : Entity
{
    public FishProfile Profile { get; private set; }

    public FishConfig Config
    {
        get { return Profile.Config; }
    }

    public FishEntity Setup(FishProfile profile)
    {
        Profile = profile;
        return this;
    }
}
