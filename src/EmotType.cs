namespace EnumData
{
    /// <summary>
    /// Sent to the table as emoticonType.
    /// </summary>
    public enum EmotType
    {
        Emot = 1,
        Gift,
        Item
    }
}
