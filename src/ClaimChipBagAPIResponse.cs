/*
 * Holds a chip-bag claim reply: the maximum remaining seconds and a list of currency entries.
 */
using System.Collections.Generic;

internal class ClaimChipBagAPIResponse : APIResponse
{
    public int maxRemainSecond;
    /// <summary>
    /// Set to an empty list rather than null when the object is created.
    /// </summary>
    public List<CurrencyData> listChip = new List<CurrencyData>();
}
