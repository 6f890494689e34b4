namespace EnumData
{
    /// <summary>
    /// The 1-based language ids stored in PlayerPrefs "choosenLanguage"; id - 1 is the index of a
    /// keyword's translation in the language table.
    /// </summary>
    public enum Language
    {
        english = 1,
        bahasa,
        chinese_simple,
        chinese_trad
    }
}
