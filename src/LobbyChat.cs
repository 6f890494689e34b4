/*
 * Controls the lobby chat panel: it opens and closes it, switches between the global and system
 * views from the toggles, and passes non-empty input to LobbySystem. The static instance stays
 * null until Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyChat : MonoBehaviour 
{
	public static LobbyChat instance;

	public InputField writeMessage;

	public GameObject panelChat;
	public GameObject panelChatGlobal;
	public GameObject panelChatSystem;

	public Toggle togGlobal;
	public Toggle togSystem;


	// Use this for initialization
	void Start () 
	{
		instance = this;
	}

	public void PanelChatOpen()
	{
		panelChat.SetActive (true);
	}

	/// <summary>
	/// If neither toggle is on, both views keep their current state.
	/// </summary>
	public void InitToggle ()
	{
		if (togGlobal.isOn == true) {

			panelChatGlobal.SetActive (true);

			panelChatSystem.SetActive (false);
		} else if (togSystem.isOn == true) {

			panelChatGlobal.SetActive (false);

			panelChatSystem.SetActive (true);
		}
	}

	public void PanelChatClose()
	{
		panelChat.SetActive (false);
	}

	public void ClearChatMessage()
	{
		writeMessage.text = string.Empty;
	}

	public void BtnSendChat()
	{
		// Sending leaves the field's text as it is; ClearChatMessage empties it.
		if(!string.IsNullOrEmpty(writeMessage.text) && LobbySystem.instance != null)
		{
			LobbySystem.instance.SendChatToServer(writeMessage.text);
		}
	}


}
