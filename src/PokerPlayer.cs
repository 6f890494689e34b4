using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// One seat at the table for another player (the local player sits in PokerIngamePlayerFrame):
/// name, chips, bet, status, cards, dealer icon, gift, turn glow and chip animations. An empty
/// seat shows its "sit here" button when the table offers it.
/// </summary>
public class PokerPlayer : MonoBehaviour {
	public Button btnSitHere;
	public Text txtSitHere;
	public Image profilePicture;
	public Image iconGlow;
	public Image iconDealer;
	public Image iconGift;
	public Image imgCard1, imgCard2;
	public Image coverCard1, coverCard2;
	public GameObject playerChip;
	public GameObject frameBet;
	public Text txtName;
	public Text txtChip;
	public Text txtBet;
	public Text txtStatus;
	public Text txtHover;

	[HideInInspector] public PokerPlayerData playerData;

	int seatIndex;
	Vector3 playerChipPosition;
	float timeLapse = 0.35f;

	/// <summary>
	/// i is the seat's index in PokerSystem.listPlayer. The seat starts empty.
	/// </summary>
	public void Init(int i)
	{
		seatIndex = i;
		txtSitHere.text = "Sit here";
		playerChipPosition = playerChip.transform.position;
		playerChip.SetActive(false);
		SetPlayerData(null, false);
	}

	/// <summary>
	/// Draws data on the seat, or an empty seat when data is null. The picture is loaded only when
	/// another player takes the seat.
	/// </summary>
	public void SetPlayerData(PokerPlayerData data, bool isShowSitHere)
	{
		bool isTaken = data != null;
		if(isTaken && (playerData == null || playerData.playerID != data.playerID))
		{
			StartCoroutine(CoreAPI.instance.LoadImage(data.playerURLProfilePicture, null, profilePicture));
		}
		playerData = data;

		btnSitHere.gameObject.SetActive(!isTaken && isShowSitHere);
		txtSitHere.gameObject.SetActive(!isTaken && isShowSitHere);
		profilePicture.gameObject.SetActive(isTaken);
		txtName.gameObject.SetActive(isTaken);
		txtChip.gameObject.SetActive(isTaken);
		txtStatus.gameObject.SetActive(isTaken);
		txtHover.gameObject.SetActive(false);

		if(isTaken)
		{
			txtName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + data.playerName);
			SetChip(data.playerChips);
			SetBet(data.currentBet);
		}
		else
		{
			SetBet(0);
			HideHandCard();
			HideDealerIcon();
			turnProfileGlowOff();
			SetGift(null, false);
		}
	}

	public void BtnSitHere()
	{
		PokerSystem.pokerInstance.SetSelectedSeat(seatIndex);
	}

	public void BtnProfile()
	{
		if(playerData != null)
		{
			PokerSystem.pokerInstance.SetPopUpEmotRound(seatIndex, playerData);
		}
	}

	public void SetChip(long totalChip)
	{
		txtChip.text = GlobalUtility.CurrencyFormater(totalChip);
	}

	/// <summary>
	/// A bet of zero or less hides the bet frame.
	/// </summary>
	public void SetBet(long bet)
	{
		frameBet.SetActive(bet > 0);
		txtBet.gameObject.SetActive(bet > 0);
		txtBet.text = GlobalUtility.CurrencyFormater(bet);
	}

	public void SetStatus(EnumData.PokerPlayerActionType otherActionType)
	{
		switch(otherActionType)
		{
			case EnumData.PokerPlayerActionType.check: LanguageManager.instance.SafeTranslateText(txtStatus, "poker_btn_check"); break;
			case EnumData.PokerPlayerActionType.call: LanguageManager.instance.SafeTranslateText(txtStatus, "poker_btn_call"); break;
			case EnumData.PokerPlayerActionType.raise: LanguageManager.instance.SafeTranslateText(txtStatus, "poker_btn_raise"); break;
			case EnumData.PokerPlayerActionType.fold: LanguageManager.instance.SafeTranslateText(txtStatus, "poker_btn_fold"); break;
			case EnumData.PokerPlayerActionType.all_in: LanguageManager.instance.SafeTranslateText(txtStatus, "poker_btn_all_in"); break;
			default: txtStatus.text = string.Empty; break;
		}
	}

	/// <summary>
	/// A player who sat down during a hand waits for the next one.
	/// </summary>
	public void SetWaitForGameBegin()
	{
		LanguageManager.instance.SafeTranslateText(txtStatus, "poker_wait");
	}

	public void SetUIGameBegin()
	{
		txtStatus.text = string.Empty;
		txtHover.gameObject.SetActive(false);
	}

	public void SetCardSprite(Sprite cardOneSprite, Sprite cardTwoSprite)
	{
		imgCard1.sprite = cardOneSprite;
		imgCard1.enabled = cardOneSprite != null;
		imgCard2.sprite = cardTwoSprite;
		imgCard2.enabled = cardTwoSprite != null;
	}

	public void SetCardCover(bool isFoldCard1, bool isFoldCard2)
	{
		coverCard1.enabled = isFoldCard1;
		coverCard2.enabled = isFoldCard2;
	}

	public void HideHandCard()
	{
		SetCardSprite(null, null);
		SetCardCover(false, false);
	}

	/// <summary>
	/// The cards show their backs first and turn to their faces after timeLapse.
	/// </summary>
	public void AnimatePlayerCardSprite(Sprite spriteBackOfCard, Sprite spriteOne, Sprite spriteTwo)
	{
		SetCardSprite(spriteBackOfCard, spriteBackOfCard);
		StartCoroutine(FlipCard(spriteOne, spriteTwo));
	}

	IEnumerator FlipCard(Sprite spriteOne, Sprite spriteTwo)
	{
		yield return new WaitForSeconds(timeLapse);
		SetCardSprite(spriteOne, spriteTwo);
	}

	public void ShowDealerIcon()
	{
		iconDealer.enabled = true;
	}

	public void HideDealerIcon()
	{
		iconDealer.enabled = false;
	}

	public void SetGift(Sprite newGift, bool isActive)
	{
		iconGift.sprite = newGift;
		iconGift.enabled = isActive;
	}

	public void turnProfileGlowOn()
	{
		iconGlow.enabled = true;
	}

	public void turnProfileGlowOff()
	{
		iconGlow.enabled = false;
	}

	public void ShowPlayerWinChipText(long winGain)
	{
		txtHover.text = "+" + GlobalUtility.CurrencyFormater(winGain);
		txtHover.gameObject.SetActive(true);
	}

	public void AnimateChipToDealer(Transform destinationChips)
	{
		MoveChip(playerChipPosition, destinationChips.position);
	}

	public void AnimateChipFromDealer(Transform destinationChips)
	{
		MoveChip(destinationChips.position, playerChipPosition);
	}

	/// <summary>
	/// The chip flies from one point to the other in timeLapse, is hidden 0.5 s later and goes
	/// back to its place on the seat.
	/// </summary>
	void MoveChip(Vector3 from, Vector3 to)
	{
		playerChip.SetActive(true);
		playerChip.transform.position = from;
		playerChip.transform.DOMove(to, timeLapse);
		StartCoroutine(HideChip());
	}

	IEnumerator HideChip()
	{
		yield return new WaitForSeconds(timeLapse + 0.5f);
		playerChip.SetActive(false);
		playerChip.transform.position = playerChipPosition;
	}
}
