namespace EnumData
{
    /// <summary>
    /// Sent to the server by name (ToString) as login_type.
    /// </summary>
    public enum LoginType
    {
        guest,
        facebook,
        google_plus,
        ixmezo,
        phone
    }
}
