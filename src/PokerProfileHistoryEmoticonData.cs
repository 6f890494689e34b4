/// <summary>
/// One received emoticon; ProfilePlayerHistoryEmoticon matches the image id against
/// StaticData.listEmotItem ids and shows the counter.
/// </summary>
[System.Serializable]
public class PokerProfileHistoryEmoticonData
{
	public int receivedEmoticonImageID;
	public int emoticonUsedCounter;
}
