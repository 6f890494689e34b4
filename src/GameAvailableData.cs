/// <summary>
/// A game of the Game Selection screen; only available ones get a button.
/// </summary>
[System.Serializable]
public class GameAvailableData
{
	public bool isAvailable;
}
