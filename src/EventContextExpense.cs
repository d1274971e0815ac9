/// <summary>
/// Loot spent by the player.
/// </summary>
public abstract class EventContextExpense : EventContext
{
}
