/// <summary>
/// Serializable record of a collectible's id, name and 64-bit value.
/// </summary>
[System.Serializable]
public class CollectibleData
{
	public int id;
	public string name;
	public long value;
	
}
