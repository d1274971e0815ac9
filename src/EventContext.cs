/// <summary>
/// Why an inventory changed, passed along with the change. Nothing reads a context's details, so
/// the subclasses keep none of the values their callers give them.
/// </summary>
public abstract class EventContext
{
}
