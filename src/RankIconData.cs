/// <summary>
/// One serializable rank icon entry: a numeric id and a name.
/// </summary>
[System.Serializable]
public class RankIconData
{
	public int id;
	public string name;
}
