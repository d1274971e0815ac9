/// <summary>
/// Why an inventory changed: the category and the action of the change.
/// </summary>
public abstract class EventContext
{
    protected EventContext(EventContextCategory category, EventContextAction action)
    {
        Category = category;
        Action = action;
    }

    public EventContextCategory Category { get; private set; }

    public EventContextAction Action { get; private set; }
}
