/*
 * Toggles the frames of one tournament popup. Each Show method turns on the shared popup and one
 * frame. HidePopUp is the only method that switches frames off, and it turns off the popup and all
 * frames.
 */
using UnityEngine;

public class TableTournamentSystem : MonoBehaviour
{
		public GameObject popup;
		public GameObject frameRules;
		public GameObject frameTournamentConfirmCancel;
		public GameObject frameCancelTournament;
		public GameObject frameSuccessRegister;





		public void HidePopUp ()
		{
				popup.SetActive (false);
				frameRules.SetActive (false);
				frameTournamentConfirmCancel.SetActive (false);
				frameCancelTournament.SetActive (false);
				frameSuccessRegister.SetActive (false);
		}


		/// <summary>
		/// Frames already showing are not switched off here, so they stay active alongside this one
		/// unless HidePopUp ran first.
		/// </summary>
		public void ShowFrameRules ()
		{	
				popup.SetActive (true);
				frameRules.SetActive (true);
		}

		public void ShowframeTournamentConfirmCancel ()
		{
				popup.SetActive (true);
				frameTournamentConfirmCancel.SetActive (true);
		}

		public void ShowFramecancelTournament ()
		{
				popup.SetActive (true);
				frameCancelTournament.SetActive (true);
		}
		public void ShowFrameSuccessRegister ()
		{
				popup.SetActive (true);
				frameSuccessRegister.SetActive (true);
		}
}
