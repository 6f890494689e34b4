namespace EnumData
{
    /// <summary>
    /// none (0) marks a font not yet mapped from its name in the language table.
    /// </summary>
    public enum FontTextType
    {
        none,
        cambria,
        cambriab,
        cambriai,
        cambriaz,
        ebrima,
        ebrimabd,
        fradm,
        georgia,
        georgiab
    }
}
