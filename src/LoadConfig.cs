/// <summary>
/// What LoadingManager.Load opens.
/// </summary>
public abstract class LoadConfig
{
}
