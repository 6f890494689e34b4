namespace EnumData
{
    /// <summary>
    /// Cast from the assetType of an asset entry; no member is named by the code.
    /// </summary>
    public enum AssetType
    {
    }
}
