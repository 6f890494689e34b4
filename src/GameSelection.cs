using UnityEngine;

/// <summary>
/// A game's button on the Game Selection screen.
/// </summary>
public class GameSelection : MonoBehaviour
{
    public void Init(GameAvailableData gameData)
    {
    }
}
