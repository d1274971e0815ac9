/// <summary>
/// An int range, from min to max.
/// </summary>
public struct RandomRange
{
    public RandomRange(int min, int max)
    {
        Min = min;
        Max = max;
    }

    public int Min { get; private set; }

    public int Max { get; private set; }
}
