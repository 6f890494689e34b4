/*
 * Places hole cards at a poker table. On Start it creates one card per container slot and parks
 * every card hidden at the deck position. Seat s owns cards s and s+7. shownCardToActivePlayer
 * marks a seat's two cards by enabling their images, and the play methods then move only the
 * marked cards to their slots, either animated one by one or at once. When the player is seated,
 * seat 6's cards go to the player's own positions.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PokerIngameCard : MonoBehaviour {

    public GameObject prefabCard;
    public Transform cardParent;
    public Transform cardDeckContainer;
    /// <summary>
    /// Scratch index shared by both set methods; each call overwrites it.
    /// </summary>
    int cardIndex;

    public List<Transform> listCardContainer = new List<Transform>();
    public List<Transform> listCardPlayerSit = new List<Transform>();
    public List<GameObject> listCard = new List<GameObject>();
    
    float duration = 0.35f;

    void Start () {
        CreateCard();
    }

    public void tesBtn () {
        // Resets every card, marks seats 0, 3, 4 and 6, then plays the deal animation.
        ResetAllCard();
        shownCardToActivePlayer(0);
        shownCardToActivePlayer(3);
        shownCardToActivePlayer(4);
        shownCardToActivePlayer(6);
        PlayCardShuffleAnimation();
    }

    public void PlayCardShuffleAnimation () {
        StartCoroutine("playAllCardAnim");
    }

    IEnumerator playAllCardAnim () {
        yield return new WaitForSeconds(0.3f);
        // An enabled image is the "dealt" mark, and cards are dealt in index order with a 0.25 s
        // gap after a 0.3 s delay. Example: marking seats 0 and 3 deals cards 0, 3, 7 and 10, so
        // every first card goes out before any second card, and the fourth card starts at 1.05 s.
        for (int i = 0, count = listCard.Count; i < count ; i++) {
            if(listCard[i].transform.GetComponent<Image>().enabled)
            {
                SetCardWithAnim(i);
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    public void PlayCardWithoutAnimation () {
        for (int i = 0, count = listCard.Count; i < count ; i++) {
            if(listCard[i].transform.GetComponent<Image>().enabled)
            {
                SetCardWithoutAnim(i);
            }
        }
    }

    void CreateCard () {
        for (int i = 0, count = listCardContainer.Count; i < count ; i++) {
            GameObject card = Instantiate(prefabCard);
            card.transform.SetParent(cardParent);
            listCard.Add(card);
        }
        ResetAllCard();
        // When reconnecting, isLoadCard is set on the gameplay system only after all the cards
        // exist.
        if(StaticData.isReconnecting)
        {
            PokerGamePlaySystem.instance.isLoadCard = true;
        }
    }

    public void ResetAllCard () {
        for (int i = 0, count = listCard.Count; i < count ; i++) {
            ResetCardToCentre(i);
        }
    }
    public void HideCardSeatIndex(int indexSeat)
    {
        ResetCardToCentre(indexSeat);
        // A seat's second card sits seven places after its first.
        ResetCardToCentre(indexSeat + 7);
    }

    void ResetCardToCentre (int indexCard) {
        // Disabling the image also clears the dealt mark, so the play methods skip this card until
        // it is marked again.
        listCard[indexCard].transform.GetComponent<Image>().enabled = false;
        listCard[indexCard].SetActive(false);
        listCard[indexCard].transform.localPosition = cardDeckContainer.localPosition;
        listCard[indexCard].transform.localEulerAngles = cardDeckContainer.localEulerAngles;
        listCard[indexCard].transform.localScale = cardDeckContainer.localScale;
    }

    public void shownCardToActivePlayer (int indexSeat) {
        int index = indexSeat;

        listCard[index].transform.GetComponent<Image>().enabled = true;
        listCard[index + 7].transform.GetComponent<Image>().enabled = true;
    }

    public void SetCardWithAnim (int index) {
        cardIndex = index;
        listCard[cardIndex].SetActive(true);

        Transform target;
        // Indices 6 and 13 are seat 6's two cards: 6 % 6 = 0 and 13 % 6 = 1, so while the player
        // is seated they map to listCardPlayerSit[0] and [1].
        if(cardIndex == 6 || cardIndex == 13)
        {
            if(PokerGamePlaySystem.instance.isSit)
            {
                int myPlace = cardIndex % 6;
                target = listCardPlayerSit[myPlace].transform;
            }
            else 
            {
                target = listCardContainer[cardIndex].transform;
            }
        }
        else 
        {
            target = listCardContainer[cardIndex].transform;
        }

        DOTween.Init();
        // The card tweens to the target's position and rotation over 0.35 s, and the card sound
        // plays as the tween starts.
        listCard[cardIndex].transform.DOMove(target.position, duration);
        listCard[cardIndex].transform.DORotateQuaternion(target.localRotation, duration);

        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.cardGet);
    }
    
    public void SetCardWithoutAnim (int index) {
        cardIndex = index;
        
        Transform target;
        if(cardIndex == 6 || cardIndex == 13)
        {
            if(PokerGamePlaySystem.instance.isSit)
            {
                int myPlace = cardIndex % 6;
                target = listCardPlayerSit[myPlace].transform;
            }
            else 
            {
                target = listCardContainer[cardIndex].transform;
            }
        }
        else 
        {
            target = listCardContainer[cardIndex].transform;
        }
        
        // The card is positioned before it is activated, so it never shows for a frame at the deck
        // position.
        listCard[cardIndex].transform.localPosition = target.localPosition;
        listCard[cardIndex].transform.localEulerAngles = target.localEulerAngles;
        listCard[cardIndex].SetActive(true);
    }
}
