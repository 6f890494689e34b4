using System.Collections.Generic;

/// <summary>
/// A poker table (zone) as the table lists give it: blinds, buy-in, fees, tip and currencies.
/// </summary>
public class GameTableData
{
    public int zoneID;
    public string zoneName;
    public int channelID;
    public EnumData.CurrencyType blindCurrencyId;
    public EnumData.CurrencyType feeCurrencyId;
    public EnumData.CurrencyType rewardCurrencyId;
    public int blind_Small;
    public int blind_Big;
    public long buy_In;
    public long tip_Value;
    public long fee_join;
    public long fee_service;
    public List<string> listRewards = new List<string>();
    public string tableSocketUrl;
}
