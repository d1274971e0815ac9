/// <summary>
/// What a fish species is like: for now, the food it bites on best.
/// </summary>
public class FishSpecies
{
    public FishSpecies(FishFood favFood)
    {
        FavFood = favFood;
    }

    public FishFood FavFood { get; private set; }
}
