/// <summary>
/// The table's yes/no popup (stand up, back to lobby, change table, buy chips). It is the same
/// popup as the global one: title, question, two translated button labels and their actions.
/// </summary>
public class PokerIngameConfirm : PokerGlobalConfirm {
}
