/// <summary>
/// Serializable pairing of a language's numeric id with its name.
/// </summary>
[System.Serializable]
public class LanguageData
{
	public int id;
	public string name;
}
