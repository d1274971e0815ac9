/// <summary>
/// Loot or gear given to the player.
/// </summary>
public abstract class EventContextIncome : EventContext
{
    protected EventContextIncome(EventContextAction action, EventContextCategory category = EventContextCategory.inGameIncome)
        : base(category, action)
    {
    }
}
