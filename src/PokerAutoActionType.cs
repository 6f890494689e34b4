/*
 * The auto menu's pre-selected move; empty, the default zero, selects nothing.
 */
namespace EnumData
{
    public enum PokerAutoActionType
    {
        empty,
        call_all,
        check,
        check_fold,
        fold
    }
}
