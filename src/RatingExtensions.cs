/// <summary>
/// Rating helpers.
/// </summary>
public static class RatingExtensions
{
    /// <summary>
    /// A fish's part of the fisher score: D 1 up to S 5, None 0.
    /// </summary>
    public static int GetFisherScoreValue(this Rating rating)
    {
        return rating == Rating.None ? 0 : (int)rating + 1;
    }
}
