namespace EnumData
{
    /// <summary>
    /// Cast from the id of a translation in the language table; the same ids as Language.
    /// </summary>
    public enum LanguageType
    {
        english = 1,
        bahasa,
        chinese_simple,
        chinese_trad
    }
}
