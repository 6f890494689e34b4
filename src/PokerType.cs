/*
 * The kinds of poker game; regular is zero, the default value.
 */
namespace EnumData
{
    public enum PokerType
    {
        regular,
        sit_n_go,
        tournament
    }
}
