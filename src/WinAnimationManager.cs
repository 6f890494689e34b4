/*
 * Shows the win animation for a hand and plays a matching sound. ShowWinAnimation first hides all
 * twelve animation objects through InactiveAnimation, then turns on the one that matches the
 * combination. Sounds come in three tiers: win for high card through three of a kind and for both
 * winner animations, winCombo for straight through four of a kind, and winSuper for straight flush
 * and royal straight flush.
 */
using UnityEngine;

public class WinAnimationManager : MonoBehaviour {
	public GameObject animHighCard;
	public GameObject animPair;
	public GameObject animTwoPair;
	public GameObject animThreeOfkind;
	public GameObject animStraight;
	public GameObject animFlush;
	public GameObject animFullHouse;
	public GameObject animFourOfKind;
	public GameObject animStraightFlush;
	public GameObject animRoyalStraightFlush;
    public GameObject animWinnerBig;
    public GameObject animWinnerBigJackpot;



    //Inactive all parents
    public void InactiveAnimation(){
		animHighCard.SetActive(false);
		animPair.SetActive(false);
		animTwoPair.SetActive(false);
		animThreeOfkind.SetActive(false);
		animStraight.SetActive(false);
		animFlush.SetActive(false);
		animFullHouse.SetActive(false);
		animFourOfKind.SetActive(false);
		animStraightFlush.SetActive(false);
		animRoyalStraightFlush.SetActive(false);
        animWinnerBig.SetActive(false);
        animWinnerBigJackpot.SetActive(false);

    }

	//activate the corresponding animation based on combination 
	public void ShowWinAnimation(EnumData.CardCombination comboType){
		// Each case hides everything before showing one animation, so at most one is active
		// afterward. A value with no case changes nothing and plays no sound.
		switch (comboType) {
		    case EnumData.CardCombination.highCard:
			    InactiveAnimation ();
			    animHighCard.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
                    break;
		    case EnumData.CardCombination.pair:
			    InactiveAnimation ();
			    animPair.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
                break;
		    case EnumData.CardCombination.twoPair:
			    InactiveAnimation ();
			    animTwoPair.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
                break;
		    case EnumData.CardCombination.threeOfkind:
			    InactiveAnimation ();
			    animThreeOfkind.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
                break;
		    case EnumData.CardCombination.straight:
			    InactiveAnimation ();
			    animStraight.SetActive(true);
                // From a straight upward the sound moves to the combo tier.
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winCombo);
                break;
		    case EnumData.CardCombination.flush:
			    InactiveAnimation ();
			    animFlush.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winCombo);
                break;
		    case EnumData.CardCombination.fullHouse:
			    InactiveAnimation ();
			    animFullHouse.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winCombo);
                break;
		    case EnumData.CardCombination.fourOfKind:
			    InactiveAnimation ();
			    animFourOfKind.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winCombo);
                break;
		    case EnumData.CardCombination.straightFlush:
			    InactiveAnimation ();
			    animStraightFlush.SetActive(true);
                // Only straight flush and royal straight flush use the top sound tier.
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winSuper);
                break;
		    case EnumData.CardCombination.royalStraightFlush:
			    InactiveAnimation ();
			    animRoyalStraightFlush.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winSuper);
                break;
            case EnumData.CardCombination.winnerBig:
                InactiveAnimation();
                animWinnerBig.SetActive(true);
                // Both winner animations use the basic win sound, not a higher tier.
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
                break;
            case EnumData.CardCombination.winnerBigJackpot:
                InactiveAnimation();
                animWinnerBigJackpot.SetActive(true);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
                break;
		}
}
}
