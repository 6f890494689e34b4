/*
 * Drives one seat's display at the poker table: the name and wait state, profile picture and
 * badge, bet frame, a countdown ring and chip tweens. Init shows the seat as waiting and folded
 * until SetUIGameBegin puts in the gold name. SetTimer runs Timer about 30 times a second to fill
 * the ring and calls the given action once the ring is full. StopTimer cancels every pending
 * invoke. The chip tweens move playerChip between its seat and a given transform, and ResetChip
 * then hides the chip and puts it back at the stored seat position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class PokerIngamePlayerFrame : MonoBehaviour {
	public GameObject playerChip;
	public GameObject textHover;
	public GameObject foldCondition;
	public Image foldCard1, foldCard2;
	public GameObject timeBackground;
	public Image timeForeground;
	public Image profilePicture;
	public Text txtName;
	public Image iconPlayerEmo;
	public Image iconGift;
	public Image iconBadge;
	public GameObject frameBet;
	public Image iconBet;
	public Text txtBet;

	[HideInInspector] public Vector3 playerChipTransform;

	PokerPlayerData playerData;
	System.Action delegateAct;
	float interval;
	string tempName;
	float timeLapse = 0.35f;

	public void Init(PokerPlayerData data)
	{
		playerData = data;
		// The name is kept aside because txtName shows the translated wait text until
		// SetUIGameBegin.
		tempName = playerData.playerName;
		if(!string.IsNullOrEmpty(playerData.playerURLProfilePicture)){
			StartCoroutine(CoreAPI.instance.LoadImage(playerData.playerURLProfilePicture, ImageLoader));
		}

		Debug.Log("badge : "+playerData.playerURLIconBadge);
		if(playerData.achievementId == 0){
			iconBadge.enabled = false;
		}else{
			iconBadge.enabled = true;

			var list = StaticData.badgeList;
			int totalIndex = list.Count;
			for(int i = 0;i < totalIndex; i++)
			{
				if(list[i].id == playerData.achievementId)
				{
					Debug.Log("Found achievement data");
					// A keyword of "0" leaves the badge enabled without assigning a sprite.
					if(list[i].keyword != "0")
					{
						Debug.Log("get badge keyword");
						iconBadge.sprite = BadgeManager.instance.LoadSprite(list[i].keyword);
						Debug.Log("keyword : "+list[i].keyword);
					}
					break;
				}
			}
		}

		this.SetWaitForGameBegin();
		this.AssignChipSprite();

		playerChipTransform = playerChip.transform.position;
	}

	void ImageLoader(Sprite sp)
	{
		profilePicture.sprite = sp;
		profilePicture.enabled = true;
	}

	void BadgeLoader(Sprite sp)
	{
		iconBadge.sprite = sp;
		iconBadge.enabled = true;
	}

	public void SetWaitForGameBegin()
	{
		LanguageManager.instance.SafeTranslateText(txtName, "poker_wait");
		SetPlayerFold(true);
	}

	public void SetUIGameBegin()
	{
		txtName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + tempName);
		SetPlayerFold(false);
	}

	public void HideBet()
	{
		txtBet.text = string.Empty;
		frameBet.SetActive(false);
	}

	public void SetBetValue(long bet)
	{
		if(bet > 0)
		{
			frameBet.SetActive(true);

			ShowPlayerBetText(bet);

			// Counts the amount up from 0 to bet. A bet of 0 or less leaves the frame as it was.
			if(txtBet.enabled) txtBet.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(0, bet);
		}
	}

	public void SetPlayerFold(bool isActive)
	{
		foldCondition.SetActive(isActive);
		foldCard1.enabled = isActive;
		foldCard2.enabled = isActive;

		frameBet.SetActive(false);
	}

	public void SetPlayerCardFold(bool isFoldCard1, bool isFoldCard2)
	{
		foldCard1.enabled = isFoldCard1;
		foldCard2.enabled = isFoldCard2;
	}

	public void SetGift(Sprite newGift, bool isActive = true)
	{
		iconGift.sprite = newGift;
		iconGift.enabled = isActive;
	}

	public void SetBadge(Sprite badge, bool isActive = true)
	{
		iconBadge.sprite = badge;
		iconBadge.enabled = isActive;
	}

	public void SetTimer(float waitingTime, System.Action act)
	{
		interval = waitingTime;
		delegateAct = act;

		timeBackground.SetActive(true);
		timeForeground.gameObject.SetActive(true);

		// Each tick adds (1/30)/interval to the fill. With a 10-second wait each step is about
		// 0.0033, so the ring fills after about 300 ticks, roughly 10 seconds.
		InvokeRepeating("Timer", 0.1f, 1/30.0f);
		// The warning sound plays five seconds before the end, for example at 15 seconds for a
		// 20-second wait.
		Invoke("TimerSound", interval - 5);
	}

	public void StopTimer()
	{
		// Cancels both Timer and TimerSound. Setting the fill back to 0 lets the next SetTimer
		// start from empty.
		CancelInvoke();
		GlobalSystem.instance.StopSFX();
		timeBackground.SetActive(false);
		timeForeground.gameObject.SetActive(false);
		timeForeground.fillAmount = 0;
	}

	void Timer()
	{
		float progress = timeForeground.fillAmount;
		if(progress < 0.999f)
		{
			progress = progress + ((1 / 30.0f)/interval);
			timeForeground.fillAmount = progress;
		}
		else
		{
			// The timer stops before the action runs, so the callback can start a new timer
			// without this one still ticking.
			StopTimer();
			Debug.Log("TIME'S UP");
			delegateAct();
		}
	}

	void TimerSound()
	{
		GlobalSystem.instance.playSoundClipType(EnumData.SfxType.timeUp);
	}

	void ShowPlayerBetText(long value)
	{
		textHover.GetComponent<Text>().text = "-" + GlobalUtility.CurrencyFormater(value);
		textHover.SetActive(true);
	}

	public void ShowPlayerWinChipText(long value)
	{
		textHover.GetComponent<Text>().text = "+" + GlobalUtility.CurrencyFormater(value);
		textHover.SetActive(true);
	}

	void AssignChipSprite()
	{
		GlobalSystem.instance.SpriteChipFormatter(iconBet, (int)StaticData.selectedTableData.blindCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter(playerChip.transform.GetComponent<Image>(), (int)StaticData.selectedTableData.blindCurrencyId);
	}

	public void AnimateChipFromDealer(Transform destinationChips)
	{
		// Saves the seat position before the chip jumps to the dealer, so the tween carries it
		// back there.
		playerChipTransform = playerChip.transform.position;
		playerChip.SetActive(true);
		playerChip.transform.position = destinationChips.position;

		DOTween.Init();

		var tween = playerChip.transform.DOMove(playerChipTransform, timeLapse);
		try
		{
			StartCoroutine("ResetChip");
		}
		catch(System.Exception e)
		{
			Debug.Log("Exception");
		}
	}

	public void AnimateChipToDealer(Transform destinationChips)
	{
		playerChip.SetActive(true);
		DOTween.Init();
		var tween = playerChip.transform.DOMove(destinationChips.position, timeLapse);
		try
		{
			StartCoroutine("ResetChip");
		}
		catch(System.Exception e)
		{
			Debug.Log("Exception");
		}
	}

	IEnumerator ResetChip()
	{
		// Waits the 0.35 s tween plus 0.5 s, so the chip disappears 0.85 s after either animation
		// starts.
		yield return new WaitForSeconds(timeLapse + 0.5f);
		playerChip.SetActive(false);
		playerChip.transform.position = playerChipTransform;
	}
}
