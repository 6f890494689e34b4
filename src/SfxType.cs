namespace EnumData
{
    /// <summary>
    /// 1-based: (int)type - 1 indexes SoundUtility.sfxClip, which holds the clips in this order.
    /// </summary>
    public enum SfxType
    {
        click = 1,
        end,
        popup,
        cardGet,
        chipsBet,
        chipsGet,
        playerTurn,
        timeUp,
        win,
        winCombo,
        winSuper,
        thanks1,
        thanks2
    }
}
