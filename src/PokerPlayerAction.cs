/// <summary>
/// One "poker action success" event: the move a player made, the chips and bet it left them, the
/// pot, and who acts next with the choices that player has.
/// </summary>
public class PokerPlayerAction
{
    public int playerId;
    public int playerDoingActionId;
    public EnumData.PokerPlayerActionType actionType;
    public EnumData.PokerPlayerActionType currentAction;
    public EnumData.PokerPlayerActionType originalAction;
    public long value;
    public long raiseValue;
    public long additionValue;
    public long secondValue;
    public int actionNumber;
    public long playerChip;
    public long playerTotalBet;
    public int isSmallBigBlind;
    public long totalPot;

    // Choices of the next player: -1 marks a move that is not open to them.
    public int nextPlayerId;
    public long check;
    public long call;
    public long raiseMin;
    public long raiseMax;
    public long fold;
    public long all_in;
}
