/// <summary>
/// Loot or gear given to the player.
/// </summary>
public abstract class EventContextIncome : EventContext
{
}
