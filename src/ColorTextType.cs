namespace EnumData
{
    /// <summary>
    /// Values run 0 to 3 in declaration order, with white first.
    /// </summary>
    public enum ColorTextType
    {
        white,
        gold,
        lightGold,
        green
    }
}
