/// <summary>
/// One channel of a table: its status, how many players sit there and how many it holds.
/// </summary>
public class GameChannelData
{
    public int zoneId;
    public int channelID;
    public string channelName;
    public int channelStatus;
    public int currentNumber;
    public int thresholdNumber;
    public string socketUrl;
    public GameTableData gameTableData;
}
