namespace EnumData
{
    /// <summary>
    /// The value is the platform id sent with every request (NetworkUtility.GetPlatformId).
    /// </summary>
    public enum PlatformType
    {
        ios = 1,
        android
    }
}
