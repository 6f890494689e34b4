/*
 * Builds the Sit & Go table list and its entry confirmation. The lobby requests the tables on
 * Start and instantiates one row per table. Selecting a row either shows a not-enough-chips notice
 * or fills SitAndGoTableSelectionPopup with the table's rewards, blind, fees and the player's
 * balances. Enter runs a callback that records the zone and table in StaticData and loads the
 * Poker scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Widgets for one reward place in the confirmation; only imgChip and txtReward are filled here.
/// </summary>
[System.Serializable]
public class SitAndGoRewardUI
{
	public Image imgChip;
	public Image imgRank;
	public Image imgFrameReward;
	public Text txtReward;
}
[System.Serializable]
public class SitAndGoCurrentChipUI
{
	public Image imgBackground;
	public Image imgChip;
	public Text txtChip;
}

public class SitAndGoTableSelectionPopup : MonoBehaviour
{
	public GameObject confirm;

	public Button btnOverlay;
	public Image imgConfirmBackground;
	public Text txtConfirmTitle;
	public Text txtConfirmTitleSmallBlind;
	public Text txtConfirmTitleRegistrationFee;
	public Text txtConfirmTitleServiceFee;
	public Text txtConfirmSmallBlind;
	public Text txtConfirmRegistrationFee;
	public Text txtConfirmServiceFee;
	public Text txtConfirmTitleCurrentChip;
	public Text txtConfirmNotice;
	public Button btnConfirmClose;
	public Button btnConfirmEnter;

	public List<SitAndGoRewardUI> listConfirmReward = new List<SitAndGoRewardUI> ();
	public List<SitAndGoCurrentChipUI> listConfirmCurrentChip = new List<SitAndGoCurrentChipUI> ();

	/// <summary>
	/// Both are replaced on each ShowTableConfirm call.
	/// </summary>
	GameTableData sagData;
	System.Action callback;

	/// <summary>
	/// The overlay shows and hides together with the confirmation; its click handler BtnOverlay is
	/// empty, so tapping it does not close the dialog.
	/// </summary>
	public void SetOverlay (bool value)
	{
		btnOverlay.gameObject.SetActive (value);
	}

	public void ShowTableConfirm (GameTableData data, System.Action act)
	{
		sagData = data;
		callback = act;
		var valueText = string.Empty;

		txtConfirmTitle.text = sagData.zoneName;

		// Reward slot i gets chip stack 3 - i, so the first place shows stack 3 and the third
		// shows stack 1; listRewards needs at least as many entries as there are slots.
		var size = listConfirmReward.Count;
		for (int i = 0; i < size; i++) {
			GlobalSystem.instance.SpriteStackChipFormatter (listConfirmReward [i].imgChip, 3 - i, sagData.rewardCurrencyId);
			valueText = sagData.listRewards [i];
			listConfirmReward [i].txtReward.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.gold, valueText);
		}

		valueText = GlobalUtility.CurrencyFormater (sagData.blind_Small);
		txtConfirmSmallBlind.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, valueText);
		valueText = GlobalUtility.CurrencyFormater (sagData.fee_join);
		txtConfirmRegistrationFee.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, valueText);
		valueText = GlobalUtility.CurrencyFormater (sagData.fee_service);
		txtConfirmServiceFee.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, valueText);

		// Balance line i shows StaticData.listStaticCurrency[i], so both lists must share the same
		// currency order.
		size = listConfirmCurrentChip.Count;
		for (int i = 0; i < size; i++) {
			valueText = "" + GlobalUtility.CurrencyFormater (StaticData.listStaticCurrency [i].value);
			listConfirmCurrentChip [i].txtChip.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, valueText);
		}

		SetOverlay (true);
		confirm.SetActive (true);
			
	}

	public void HideTableConfirm ()
	{
		SetOverlay (false);
		confirm.SetActive (false);
	}

	public void BtnOverlay ()
	{
	}

	public void BtnTableConfirmClose ()
	{
		HideTableConfirm ();
	}

	/// <summary>
	/// Enter does not hide the dialog; the lobby's callback changes scene instead.
	/// </summary>
	public void BtnTableConfirmEnter ()
	{
		if (callback != null) {
			callback.Invoke ();
		}
	}
}

/// <summary>
/// The Sit & Go table selection screen: lists the tables; a table's entry confirmation takes the
/// player to its Sit & Go, where the server seats them.
/// </summary>
public class SitAndGoLobbySystem : MonoBehaviour
{
	public SitAndGoTableSelectionPopup tableConfirm;
	public GameObject prefabTable;
	public Transform parentTable;

	void Start ()
	{
		ListGameAPI.Instance.SendRequest (CreateListTable);
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !GlobalSystem.instance.isLoading) {
			SceneUtility.BackToPreviousScene ();
		}
	}

	void CreateListTable (List<GameTableData> listTable)
	{
		// A null list builds nothing; rows are added under parentTable in list order.
		for (int i = 0; listTable != null && i < listTable.Count; i++) {
			GameObject table = Instantiate (prefabTable);
			table.transform.SetParent (parentTable);
			table.transform.localScale = Vector3.one;
			table.GetComponent<ListRegular> ().Init (listTable [i], SelectTable);
		}
	}

	/// <summary>
	/// A table whose buy-in the balance can't pay is refused, as on the regular tables.
	/// </summary>
	void SelectTable (GameTableData data, bool isSuccess)
	{
		if (!isSuccess) {
			GlobalSystem.instance.SetPopupSingleBtn ("Notice", "Your chips are not enough for this table", null);
			return;
		}
		// Zone and table are stored only on Enter, so closing the dialog leaves the earlier
		// selection in StaticData.
		tableConfirm.ShowTableConfirm (data, () => {
			StaticData.zoneIdSNG = data.zoneID;
			StaticData.selectedTableData = data;
			SceneUtility.ChangeScene ("Poker");
		});
	}
}
