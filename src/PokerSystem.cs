/*
 * Runs the in-game poker table screen as a MonoBehaviour: it builds the seat views, shows table,
 * pot, jackpot and currency amounts, switches the action menus and popups, and turns button
 * presses into calls on PokerGameplaySocketManager. Start has to run first, because it creates one
 * PokerPlayer per seat parent, fills listPlayer in seat order, publishes the component through
 * pokerInstance and reads table and setting data from StaticData. Other systems then push game
 * state in through the public Set, Show and Animate methods. Many of these take a seat index, skip
 * negative ones and send index 6 to playerFrame instead of listPlayer when the local player is
 * seated. Popups share one overlay and the global StaticData.popupState flag, which
 * SetPopUpDefaultCondition and SetPopUpOverlay keep in step and which Update reads to decide what
 * Escape does. The curr* fields keep the last amounts shown, so TextMoneyAnimation can count from
 * the old value to the new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PokerSystem : MonoBehaviour
{
    /// <summary>
    /// Seat anchors. SetPlayerSeat creates one PokerPlayer under each of them, so index i here
    /// matches index i in listPlayer.
    /// </summary>
    public List<Transform> listParentSeat = new List<Transform>();
    /// <summary>
    /// Per-seat anchors whose world positions place the round emoticon menu and emoticon effects.
    /// They are indexed with the same seat numbers as listPlayer.
    /// </summary>
    public List<Transform> listParentPlay = new List<Transform>();
    /// <summary>
    /// Per-seat transforms. ShowOtherPlayerWin and ShowOtherPlayerJackpot copy their local position
    /// and rotation onto effects parented under parentEffectWinner.
    /// </summary>
    public List<Transform> listParentWinEffect = new List<Transform>();

    /// <summary>
    /// Filled only by SetPlayerSeat in Start. Every seat-index method indexes straight into it, so
    /// an index at or past the seat count, or a call made before Start, throws.
    /// </summary>
    public List<PokerPlayer> listPlayer = new List<PokerPlayer>();

    /// <summary>
    /// Index 0 is the oldest entry. ManageHistoryCapacity trims from that end.
    /// </summary>
    public List<GameObject> listHistory = new List<GameObject>();

    /// <summary>
    /// Community card images addressed by SetTableCard. The cover list below has matching indexes
    /// and is switched by SetTableCardFold and HideTableCardCover.
    /// </summary>
    public List<Image> listCardTable = new List<Image>();
    public List<Image> listCardTableCover = new List<Image>();

    /// <summary>
    /// Assigned in Start and cleared in OnDestroy, so it is null before this component's first
    /// frame and after it is destroyed.
    /// </summary>
    public static PokerSystem pokerInstance;

    /// <summary>
    /// Holds the last value passed to SetUIStandUpCondition. Update reads it so that Escape asks to
    /// stand up while seated and asks to change table otherwise.
    /// </summary>
    private bool isStandUpFlag = true;

    /// <summary>
    /// The pre-selected automatic action. Each BtnAuto handler toggles it between its own value and
    /// empty, and ChangeAutoAction redraws the four buttons from it.
    /// </summary>
    public EnumData.PokerAutoActionType autoAction;

    // Private Variable
    private PokerPlayerData playerData;
    /// <summary>
    /// Set by ShowEffectEmot together with toPosition and read later by the FinishEffectEmot
    /// callback. These are single fields, so the callback always sees the most recent
    /// ShowEffectEmot call.
    /// </summary>
    private EmoticonData emotData;

    private SingleSpritesheetAnimation ssAnimMascot;
    /// <summary>
    /// Action stored by SetPopupSingleBtn and run by SingleBtnPopup when the single button is
    /// pressed; it may be null.
    /// </summary>
    private System.Action delegateYes;

    private int toPosition;
    /// <summary>
    /// Set to true by SetPopupSingleBtn. While true, Escape in Update only asks to exit the game
    /// and skips all other popup and table handling.
    /// </summary>
    private bool isPopupRematchmaking = false;
    /// <summary>
    /// True while the mascot tip animation runs. BtnTipSuccess starts a new animation only when
    /// this is false, and CallbackTipFinish clears it.
    /// </summary>
    private bool isTipRun = false;
    /// <summary>
    /// BtnTip uses this flag as a two-second send guard, and TipDelay clears it. isEmotSending
    /// below plays the same role for emoticons through EmotDelay.
    /// </summary>
    private bool isTipSending = false;
    private bool isEmotSending = false;
    // Local Variable
    private long currPot;
    /// <summary>
    /// Last amounts shown for the pot, the seated player's stack and the jackpot. They are the
    /// start values for the next TextMoneyAnimation run, so each is updated only after its
    /// animation is started.
    /// </summary>
    private long currPlayingPlayerChip;
    private long currJackpot;

    /// <summary>
    /// Balances read from StaticData by GetChipValue, looked up by currency id.
    /// </summary>
    private long silver;
    private long gold;
    private long diamond;
    /// <summary>
    /// Balances last shown in the top bar. SetGlobalChipAnimation counts from these to the values
    /// just read.
    /// </summary>
    private long currSilver;
    private long currGold;
    private long currDiamond;

    // Public Component
    public PokerIngamePlayerFrame playerFrame;
    public GameObject loadingTableIcon;

    public PokerIngameConfirm confirm;
    public PokerGlobalSingleButton singlePopup;

    public PokerIngameHands hands;
    public PokerIngameCard cards;

    public WinAnimationManager winAnimation;

    public PokerIngameShop shop;
    public PokerIngameEmotRound emotRound;
    public PokerIngameProfile profile;
    public PokerIngameEmotRectangular emotRect;
    public GameObject prefabPlayer;
    public GameObject prefabHistoryText;
    public GameObject prefabSmallWinner;
    public GameObject prefabJackpotEffect;
    public GameObject prefabTipsHover;
    public GameObject mascotGameObject;
    public GameObject globalAnnouncement;
    public GameObject tableAnnouncement;
    public GameObject winnerAnnouncement;
    public GameObject playerMenu;
    public GameObject playerMenuAuto;
    public GameObject playerMenuManual;
    public GameObject popUp;
    public GameObject popUpRaise;
    public GameObject popUpSetting;
    public GameObject popUpHistory;
    public GameObject popUpHands;
    public GameObject popUpShop;

    public void setTextRoundTitle(string textInput)
    {
        txtRoundTitle.text = "" + textInput;
    }

    public void setTextRound(string textInput)
    {
        txtRound.text = "" + textInput;
    }

    /// <summary>
    /// Round panel. Start shows it only in sit_n_go, where setTextRoundTitle and setTextRound fill
    /// its texts.
    /// </summary>
    public GameObject roundUI;
    public Text txtRoundTitle;
    public Text txtRound;

    public GameObject objFrameJackpotInfo;
    public GameObject objBtnStandUpCover;
    public GameObject objBtnStandUp;
    public GameObject objBtnLobbyCover;
    public GameObject objBtnLobby;
    public GameObject objBtnChangeTableCover;
    public GameObject objBtnChangeTable;
    public GameObject objBtnShop;
    public GameObject objBtnSilver;
    public GameObject objBtnGold;
    public GameObject objBtnDiamond;
    public GameObject objBtnTip;

    public GameObject potTextBetEffect;
    public GameObject emoticonOverlay;
    public GameObject objBtnTipOverlay;
    public GameObject emoticonRoundOverlay;

    public Transform destinationChips;
    public Transform tableJackpotPotChips;
    public Transform playerEmoPosition;

    // - ParentEffectWinner
    public Transform parentEffectWinner;
    public Transform parentEffectEmot;
    public Transform parentEffectChip;
    // - ParentHistory
    public Transform parentHistory;
    public Transform parentTipHover;
    // - Raise
    public Scrollbar scrollRaise;
    public Scrollbar scrollHistory;

    public Button menuAutoCallAll;
    public Button menuAutoCheck;
    public Button menuAutoCheckFold;
    public Button menuAutoFold;

    public Button menuManualRaise;
    public Button menuManualCall;
    public Button menuManualCheck;
    public Button menuManualFold;
    public Button menuManualAllin;

    public Image leftGlow;
    public Image centerGlow;
    public Image rightGlow;

    public Button popUpOverlay;
    public Image iconEmot;
    public Image iconFirstCard;
    public Image iconSecondCard;
    public Image iconPot;
    public Image iconJackpotChip;
    public Image iconPlayerChip;

    public Text txtChipSilver;
    public Text txtChipGold;
    public Text txtChipDiamond;
    public Text txtGlobalAnnouncement;
    public Text txtPot;
    public Text txtTableName;
    public Text txtTableMinBuyInValue;
    public Text txtTableBlindValue;
    public Text txtTableAnnouncement;
    public Text txtWinnerAnnouncement;
    public Text txtPlayerChip;
    public Text txtMenuManualCallChip;
    public Text txtRaiseChip;
    public Text txtJackpotInfoChip;
    public Text txtSound;
    public Text txtMusic;

    public Toggle soundTog;
    public Toggle musicTog;

    public Sprite spriteBtnAutoCallAllNormal;
    public Sprite spriteBtnAutoCallAllSelected;
    public Sprite spriteBtnAutoCheckNormal;
    public Sprite spriteBtnAutoCheckSelected;
    public Sprite spriteBtnAutoCheckFoldNormal;
    public Sprite spriteBtnAutoCheckFoldSelected;
    public Sprite spriteBtnAutoFoldNormal;
    public Sprite spriteBtnAutoFoldSelected;

    public Sprite spriteBtnAutoNormal;
    public Sprite spriteBtnAutoSelected;
    public Sprite spriteBackOfCard;

    public bool isPressSitHere;
    
    #region INITIALIZE DATA
    // Use this for initialization

    public Text txtGameID;
    /// <summary>
    /// Order matters here. The mode-dependent UI is set first, then popups, stand-up state,
    /// balances and seats, and only after that the table info, chip sprites and sound toggles,
    /// which read StaticData.selectedTableData and the local settings.
    /// </summary>
    void Start()
    {
        Debug.Log("INITIALIZE POKER SYSTEM");
        // In sit_n_go the jackpot frame and tip button are hidden and the round panel is shown. In
        // every other mode only the round panel is hidden.
        if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            Debug.Log("SIT N GO CALLED");
            objFrameJackpotInfo.SetActive(false);
            objBtnTip.SetActive(false);
            roundUI.SetActive(true);
        }
        else
        {
            roundUI.SetActive(false);
        }
        // pokerInstance is published only here, so another script that reads pokerInstance in its
        // own Start can still get null, depending on script execution order.
        pokerInstance = this;
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.inGameBGM);
        // Closes the popup layer and sets popupState to off, so the first Escape press does not
        // find a popup that is open from an earlier state.
        SetPopUpOverlay(false, false);
        // The screen opens in the standing state: tip and shop buttons hidden, currency buttons
        // shown, and isStandUpFlag set to true.
        SetUIStandUpCondition(true);

        SetPlayerMenu(false);
        SetGlobalChip();
        // Must run before any server data about seats arrives, because every seat-index method
        // reads listPlayer.
        SetPlayerSeat();
        SetTableAnnouncement(false);
        SetWinnerAnnouncement(false);
        SetTableChipSprite();
        SetTableInfo();
        SetToggleStatus();
        // The mascot is optional. AnimateMascotTip checks mascotGameObject before it uses
        // ssAnimMascot, so the null reference left here is never used.
        if (mascotGameObject != null)
        {
            ssAnimMascot = mascotGameObject.GetComponent<SingleSpritesheetAnimation>();
        }
        loadingTableIcon.SetActive(true);

        Debug.Log("INITIALIZE POKER SYSTEM COMPLETED");
    }

    // Update is called once per frame
    void Update()
    {

        // Escape is ignored while GlobalSystem is loading. Otherwise the first matching case wins:
        // with the rematch popup flag set it asks to exit the game; with the shop convert confirm
        // open it answers No; with any other popup open it closes everything; when seated it asks
        // to stand up; in all other cases it asks to change table.
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            if (!isPopupRematchmaking)
            {
                // The convert confirm is checked before the general popup case, so Escape cancels
                // only that inner dialog and leaves the shop open.
                if (StaticData.popupState == EnumData.PopupState.on && shop.convert.convertConfirm.isActiveAndEnabled)
                {
                    shop.convert.convertConfirm.BtnNo();
                }
                else
                {
                    if (StaticData.popupState == EnumData.PopupState.on)
                    {
                        // Both calls leave popupState off, and CloseAllPopup also closes popups
                        // owned by GlobalSystem.
                        SetPopUpOverlay(true, false);
                        SetPopUpDefaultCondition();
                        GlobalSystem.instance.CloseAllPopup();
                    }
                    else
                    {
                        if (StaticData.popupState == EnumData.PopupState.off && !isStandUpFlag)
                        {
                            BtnSettingStandUp();
                        }
                        else
                        {
                            BtnSettingChangeTable();
                        }

                    }
                }
            }
            else
            {
                GlobalSystem.instance.SetPopupConfirmExitGame();
            }
        }
    }

    private void SetTempPlayerData()
    {
        playerData.playerID = StaticData.playerId;
    }

    /// <summary>
    /// Scans the whole currency list and copies the values with id 1, 2 and 3 into silver, gold and
    /// diamond. A missing id keeps the previous field value, and if an id appears twice, the later
    /// entry wins.
    /// </summary>
    private void GetChipValue()
    {
        int count = StaticData.listStaticCurrency.Count;

        for (int i = 0; i < count; ++i)
        {
            if (StaticData.listStaticCurrency[i].id == 1)
            {
                silver = StaticData.listStaticCurrency[i].value;
            }

            if (StaticData.listStaticCurrency[i].id == 2)
            {
                gold = StaticData.listStaticCurrency[i].value;
            }

            if (StaticData.listStaticCurrency[i].id == 3)
            {
                diamond = StaticData.listStaticCurrency[i].value;
            }
        }
    }

    /// <summary>
    /// Writes the balances straight into the text, with no animation, and makes curr* equal to
    /// them. A later SetGlobalChipAnimation call then starts counting from these numbers.
    /// </summary>
    public void SetGlobalChip()
    {
        GetChipValue();

        txtChipSilver.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(silver));
        txtChipGold.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(gold));
        txtChipDiamond.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(diamond));

        currSilver = silver;
        currGold = gold;
        currDiamond = diamond;
    }

    /// <summary>
    /// Animates each balance from the last shown value to the new one. When the silver text is
    /// inactive, nothing is animated and curr* is left unchanged, so the next visible animation
    /// starts from the older amounts.
    /// </summary>
    public void SetGlobalChipAnimation()
    {
        GetChipValue();

        if (txtChipSilver.gameObject.activeSelf)
        {
            txtChipSilver.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currSilver, (silver));
            txtChipGold.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currGold, (gold));
            txtChipDiamond.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currDiamond, (diamond));

            currSilver = silver;
            currGold = gold;
            currDiamond = diamond;
        }
    }

    /// <summary>
    /// Tip visibility changes only outside sit_n_go and tournament. Shop and currency buttons
    /// switch in opposite directions: seated shows the shop, standing shows the currency buttons.
    /// </summary>
    public void SetUIStandUpCondition(bool isStandUp)
    {
        if (StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
        {
            objBtnTip.SetActive(!isStandUp);
        }
        objBtnShop.SetActive(!isStandUp);

        // On sitting down, the stand-up, lobby and change-table buttons are swapped for their
        // covers. After one second, BtnSitDownDelay brings them back, which stops them from being
        // pressed right after sitting.
        if (!isStandUp)
        {
            BtnStandUpCoverOn(true);
            BtnIsSitDelay(true);
            Invoke("BtnSitDownDelay", 1.0f);
        }
        else
        {
            // When standing, BtnStandUpCoverOn(true) still hides the stand-up button, while lobby
            // and change-table become usable at once.
            BtnStandUpCoverOn(true);
            BtnIsSitDelay(false);
        }

        objBtnSilver.SetActive(isStandUp);
        objBtnGold.SetActive(isStandUp);
        objBtnDiamond.SetActive(isStandUp);

        isStandUpFlag = isStandUp;
    }

    /// <summary>
    /// The stand-up button is always shown as the opposite of the argument. The cover is written
    /// only when the argument is false and the mode is neither sit_n_go nor tournament, so a call
    /// with true leaves the cover as it was.
    /// </summary>
    private void BtnStandUpCoverOn(bool isStandUpCoverActive)
    {
        if (!isStandUpCoverActive && StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
        {
            objBtnStandUpCover.SetActive(isStandUpCoverActive);
        }
        
        objBtnStandUp.SetActive(!isStandUpCoverActive);
    }

    /// <summary>
    /// Shows the lobby and change-table covers and hides the real buttons, or the reverse,
    /// depending on the argument.
    /// </summary>
    private void BtnIsSitDelay(bool isJustSit)
    {
        objBtnLobbyCover.SetActive(isJustSit);
        objBtnChangeTableCover.SetActive(isJustSit);

        objBtnLobby.SetActive(!isJustSit);
        objBtnChangeTable.SetActive(!isJustSit);
    }

    /// <summary>
    /// Invoke target that SetUIStandUpCondition schedules one second after sitting down. In
    /// sit_n_go and tournament it leaves the stand-up cover alone but still shows the stand-up
    /// button.
    /// </summary>
    private void BtnSitDownDelay()
    {
        if (StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
        {
            objBtnStandUpCover.SetActive(false);
        }
        objBtnLobbyCover.SetActive(false);
        objBtnChangeTableCover.SetActive(false);

        objBtnStandUp.SetActive(true);
        objBtnLobby.SetActive(true);
        objBtnChangeTable.SetActive(true);
    }

    /// <summary>
    /// Animates the pot from currPot and shows a "+" effect only when the pot grew. For example,
    /// going from 1000 to 1500 shows the formatted 500. A drop, such as a reset to 0, animates down
    /// and shows no effect.
    /// </summary>
    public void SetTablePot(long tableCurrentPot)
    {
        txtPot.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currPot, tableCurrentPot);

        if (currPot < tableCurrentPot)
        {
            long newVal = tableCurrentPot - currPot;
            ShowBetValueToPotEffect(GlobalUtility.CurrencyFormater(newVal));
        }

        currPot = tableCurrentPot;
    }

    /// <summary>
    /// Does nothing if no table is selected. Otherwise it fills the name, minimum buy-in and blinds
    /// in "small/big" form, all colour-wrapped by ColorTextConverter.
    /// </summary>
    public void SetTableInfo()
    {
        if (StaticData.selectedTableData != null)
        {
            txtTableName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + StaticData.selectedTableData.zoneName);
            txtTableMinBuyInValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.buy_In));
            txtTableBlindValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.blind_Small) + "/" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.blind_Big));
        }
    }

    public void SetTableAnnouncement(bool isActive, string announcement = "")
    {
        txtTableAnnouncement.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + announcement);
        tableAnnouncement.SetActive(isActive);
    }

    /// <summary>
    /// Same as SetTableAnnouncement, except that LanguageManager fills the text from a keyword and
    /// format arguments.
    /// </summary>
    public void SetTableAnnouncementMultiLanguage(bool isActive, string keyword = "", params string[] array)
    {
        LanguageManager.instance.SafeTranslateFormattedText(txtTableAnnouncement, keyword, array);
        tableAnnouncement.SetActive(isActive);
    }

    public void SetWinnerAnnouncement(bool isActive, string announcement = "")
    {
        txtWinnerAnnouncement.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + announcement);
        winnerAnnouncement.SetActive(isActive);
    }

    public void SetWinnerAnnouncementMultiLanguage(bool isActive, string keyword = "", params string[] array)
    {
        LanguageManager.instance.SafeTranslateFormattedText(txtWinnerAnnouncement, keyword, array);
        winnerAnnouncement.SetActive(isActive);
    }

    /// <summary>
    /// The frame is hidden in sit_n_go and tournament. In that case the text is written directly
    /// and currJackpot is not updated, so animation is used only while the frame is shown.
    /// </summary>
    public void SetTableJackpotInfo(long jackpotValue)
    {
        if (StaticData.gameType == EnumData.PokerType.sit_n_go || StaticData.gameType == EnumData.PokerType.tournament)
        {
            objFrameJackpotInfo.SetActive(false);
        }
        else
        {
            objFrameJackpotInfo.SetActive(true);
        }
        if (objFrameJackpotInfo.activeSelf == true)
        {
            txtJackpotInfoChip.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currJackpot, (jackpotValue));
            currJackpot = jackpotValue;
        }
        else
        {
            txtJackpotInfoChip.text = "" + GlobalUtility.CurrencyFormater(jackpotValue);
        }
        
    }

    /// <summary>
    /// A null sprite hides that card slot instead of clearing its sprite.
    /// </summary>
    public void SetTableCard(int index, Sprite newCard)
    {
        if (newCard != null)
        {
            listCardTable[index].sprite = newCard;
            listCardTable[index].enabled = true;
        }
        else
        {
            listCardTable[index].enabled = false;
        }
    }

    public void SetTableCardFold(int index, bool isFoldActive)
    {
        listCardTableCover[index].enabled = isFoldActive;
    }

    /// <summary>
    /// Clears every fold cover on the community cards.
    /// </summary>
    public void HideTableCardCover()
    {
        for (int i = 0; i < listCardTableCover.Count; ++i)
        {
            listCardTableCover[i].enabled = false;
        }
    }

    /// <summary>
    /// Gives the pot, player stack and jackpot icons the chip sprite for the table's blind
    /// currency. It is skipped when no table is selected.
    /// </summary>
    public void SetTableChipSprite()
    {
        if (StaticData.selectedTableData != null)
        {
            GlobalSystem.instance.SpriteChipFormatter(iconPot, (int)StaticData.selectedTableData.blindCurrencyId);
            GlobalSystem.instance.SpriteChipFormatter(iconPlayerChip, (int)StaticData.selectedTableData.blindCurrencyId);
            GlobalSystem.instance.SpriteChipFormatter(iconJackpotChip, (int)StaticData.selectedTableData.blindCurrencyId);

        }
    }

    #endregion

    #region SET PLAYER DATA BUNDLE

    /// <summary>
    /// Instantiates one player prefab per seat anchor and calls Init(i) with its seat index.
    /// Because the list is appended in the same loop, listPlayer[i] always belongs to
    /// listParentSeat[i].
    /// </summary>
    private void SetPlayerSeat()
    {
        int count = listParentSeat.Count;
        for (int i = 0; i < count; ++i)
        {
            GameObject newPlayer;
            newPlayer = Instantiate(prefabPlayer);
            // After re-parenting, position, rotation and scale are reset so that each view sits
            // exactly on its anchor.
            newPlayer.transform.SetParent(listParentSeat[i]);
            newPlayer.transform.localPosition = Vector3.zero;
            newPlayer.transform.localEulerAngles = Vector3.zero;
            newPlayer.transform.localScale = Vector3.one;
            newPlayer.GetComponent<PokerPlayer>().Init(i);
            listPlayer.Add(newPlayer.GetComponent<PokerPlayer>());
        }
        // On reconnect, PokerGamePlaySystem is told that the seat views now exist.
        if (StaticData.isReconnecting)
        {
            PokerGamePlaySystem.instance.isLoadSeat = true;
        }
    }

    public void SetSelectedSeat(int seatIndex)
    {
        // The request sent to the server counts seats from 1, so seat 0 here goes out as seat 1.
        int indexPlayer = seatIndex + 1;
        PokerGameplaySocketManager.instance.RequestASeat(indexPlayer);
    }

    /// <summary>
    /// Negative indexes are ignored here and in the other seat methods below that share this guard.
    /// </summary>
    public void SetOtherPlayerCard(int indexPlayer, Sprite cardOneSprite, Sprite cardTwoSprite)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetCardSprite(cardOneSprite, cardTwoSprite);
        }
    }

    public void SetOtherPlayerStatus(int indexPlayer, EnumData.PokerPlayerActionType otherActionType, int playerID)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetStatus(otherActionType);
        }
    }

    /// <summary>
    /// Turns off the profile glow on every seat. The single-seat versions below have no
    /// negative-index guard.
    /// </summary>
    public void turnAllProfileGlowOff()
    {
        for (int i = 0; i < listPlayer.Count; ++i)
        {
            listPlayer[i].turnProfileGlowOff();
        }
    }

    public void turnProfileGlowOn(int indexPlayer)
    {
        listPlayer[indexPlayer].turnProfileGlowOn();
    }

    public void turnProfileGlowOff(int indexPlayer)
    {
        listPlayer[indexPlayer].turnProfileGlowOff();
    }

    /// <summary>
    /// These two calls only forward to the local player's frame.
    /// </summary>
    public void SetPlayerWaitForGameBegin()
    {
        playerFrame.SetWaitForGameBegin();
    }

    public void SetPlayerUIGameBegin()
    {
        playerFrame.SetUIGameBegin();
    }

    public void SetOtherPlayerWaitForGameBegin(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetWaitForGameBegin();
        }
    }

    public void SetOtherPlayerUIGameBegin(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetUIGameBegin();
        }
    }

    #endregion

    #region SET PLAYER MENU BUN DLE
    // Player Menu Bundle

    public void SetPlayerMenuInit(PokerPlayerData currentPlayerData)
    {
        playerFrame.Init(currentPlayerData);
    }

    public void SetPlayerMenu(bool isActive)
    {
            playerMenu.SetActive(isActive);
    }

    public void HideActionMenu()
    {
        playerMenuAuto.SetActive(false);
        playerMenuManual.SetActive(false);
        popUpRaise.SetActive(false);
    }

    /// <summary>
    /// Auto and manual menus are mutually exclusive, and any open raise popup is closed.
    /// </summary>
    public void SetMenuAuto(bool isActive)
    {
        playerMenuAuto.SetActive(isActive);
        playerMenuManual.SetActive(!isActive);
        popUpRaise.SetActive(false);
    }

    /// <summary>
    /// Hides all four optional action buttons first and then shows only those whose flags are true,
    /// so the caller must send the complete set of flags on every call. The call amount is always
    /// written, even when the call button stays hidden.
    /// </summary>
    public void SetMenuManual(bool isActive, bool isCallActive = false, long callChip = 0, bool isRaiseActive = true, bool isAllinActive = false, bool isCheckActive = false)
    {
        playerMenuManual.SetActive(isActive);
        playerMenuAuto.SetActive(!isActive);

        txtMenuManualCallChip.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(callChip));

        Image rightGlowComponent = rightGlow.gameObject.GetComponent<Image>();
             
        menuManualAllin.gameObject.SetActive(false);
        menuManualCheck.gameObject.SetActive(false);
        menuManualRaise.gameObject.SetActive(false);
        menuManualCall.gameObject.SetActive(false);

        // All-in appears only when check, raise and call are all off. In that case the right glow
        // is turned off if isAllinActive is true and on if it is false.
        if(!isCheckActive && !isRaiseActive && !isCallActive)
        {
            menuManualAllin.gameObject.SetActive(true);
            rightGlow.enabled = !isAllinActive;
        }

        // Each active branch writes the glow from isRaiseActive, and the last one that runs
        // decides the result. With only check active and raise off, for example, the glow ends up
        // disabled.
        if(isCheckActive)
        {
            menuManualCheck.gameObject.SetActive(true);
            rightGlowComponent.enabled = isRaiseActive;
        }

        if (isRaiseActive)
        {
            menuManualRaise.gameObject.SetActive(true);
            rightGlowComponent.enabled = isRaiseActive;
        }

        if(isCallActive)
        {
            menuManualCall.gameObject.SetActive(true);
            rightGlowComponent.enabled = isRaiseActive;
        }

        // The turn sound plays whenever the manual menu is shown.
        if (isActive)
        {
             GlobalSystem.instance.playSoundClipType(EnumData.SfxType.playerTurn);
        }
    }

    /// <summary>
    /// Each card slot is switched separately, so a null first card with a valid second card shows
    /// only the second card.
    /// </summary>
    public void SetPlayerCard(Sprite card_1, Sprite card_2)
    {
        if(card_1 != null)
        {
            iconFirstCard.sprite = card_1;
            iconFirstCard.gameObject.SetActive(true);
        }
        else
        {
            iconFirstCard.gameObject.SetActive(false);
        }

        if (card_2 != null)
        {
            iconSecondCard.sprite = card_2;
            iconSecondCard.gameObject.SetActive(true);
        }
        else
        {
            iconSecondCard.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates only while the player menu is visible. When it is hidden, currPlayingPlayerChip
    /// keeps its old value, and the next visible update animates from that value.
    /// </summary>
    public void SetPlayerChip(long playerCurrentChip)
    {
        if (playerMenu.activeSelf)
        {
            txtPlayerChip.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currPlayingPlayerChip, playerCurrentChip);
            currPlayingPlayerChip = playerCurrentChip;
        }
    }

    public void SetPlayerItemStay(int indexPlayer, Sprite newGift, bool isActive = true)
    {
        if (indexPlayer >= 0)
        {
            // Seat 6 goes to playerFrame only while the local player is seated. Otherwise it is
            // treated as a normal entry in listPlayer.
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.SetGift(newGift, isActive);
            }
            else
            {
                listPlayer[indexPlayer].SetGift(newGift, isActive);
            }
        }
    }

    public void SetPlayerBadge(Sprite newBadge, bool isActive = true)
    {
        playerFrame.SetBadge(newBadge, isActive);
    }

    public void SetPlayerTimer(float waitingTime, System.Action act)
    {
        playerFrame.SetTimer(waitingTime, act);
    }

    public void SetPlayerTimerStop()
    {
        playerFrame.StopTimer();
    }

    public void SetPlayerStatusFold(bool isActive)
    {
        playerFrame.SetPlayerFold(isActive);
    }

    /// <summary>
    /// Same routing as SetPlayerItemStay: seat 6 uses the local frame when seated, and every other
    /// index uses that seat's card covers.
    /// </summary>
    public void SetPlayerFoldCards(int indexPlayer, bool isFoldCard1, bool isFoldCard2)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.SetPlayerCardFold(isFoldCard1, isFoldCard2);
            }
            else
            {
                listPlayer[indexPlayer].SetCardCover(isFoldCard1, isFoldCard2);
            }
        }
    }

    public void SetPlayerBetShow(long bet)
    {
        playerFrame.SetBetValue(bet);
    }

    public void SetPlayerBetHide()
    {
        playerFrame.HideBet();
    }

    #endregion

    #region SET PLAYER WIN EFFECT, EMOT EFFECT

    /// <summary>
    /// Places the jackpot effect at the seat's win anchor at 0.6 scale and plays the win sound.
    /// ShowOtherPlayerWin below does the same with the small winner prefab.
    /// </summary>
    public void ShowOtherPlayerJackpot(int indexSeat)
    {
        GameObject newObj = null;
        newObj = Instantiate(prefabJackpotEffect);
        newObj.transform.SetParent(parentEffectWinner);
        newObj.transform.localPosition = listParentWinEffect[indexSeat].localPosition;
        newObj.transform.localEulerAngles = listParentWinEffect[indexSeat].localEulerAngles;
        newObj.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
    }

    public void ShowOtherPlayerWin(int indexSeat)
    {
        GameObject newObj = null;
        newObj = Instantiate(prefabSmallWinner);
        newObj.transform.SetParent(parentEffectWinner);
        newObj.transform.localPosition = listParentWinEffect[indexSeat].localPosition;
        newObj.transform.localEulerAngles = listParentWinEffect[indexSeat].localEulerAngles;
        newObj.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
    }

    /// <summary>
    /// Loads the effect prefab named by the emoticon and parents it under parentEffectEmot. A plain
    /// Emot plays in place, and other types fly from the sender's anchor to the target's anchor.
    /// FinishEffectEmot is always set as the completion callback.
    /// </summary>
    public void ShowEffectEmot(int indexFrom, int indexTo, EmoticonData emot)
    {
        // Stored in fields because the callback receives no arguments.
        toPosition = indexTo;
        emotData = emot;

        GameObject go = AssetManager.instance.LoadPrefab(emotData.keywordPrefab);
        GameObject newEffect = Instantiate(go);

        newEffect.transform.SetParent(parentEffectEmot);
        newEffect.transform.localPosition = Vector3.zero;
        newEffect.transform.localEulerAngles = Vector3.zero;
        newEffect.transform.localScale = Vector3.one;

        // For a plain emoticon, the start and end positions are the same, so the effect plays at
        // one spot.
        if (emotData.emotType == EnumData.EmotType.Emot)
        {
            EffectEmotData effectData = new EffectEmotData();
            
            effectData.callback = this.FinishEffectEmot;

            if (toPosition == 6 && PokerGamePlaySystem.instance.isSit)
            {
                effectData.currentPosition = playerEmoPosition.position;
                effectData.destinationPosition = playerEmoPosition.position;
            }
            else
            {
                effectData.currentPosition = listParentPlay[indexFrom].transform.position;
                effectData.destinationPosition = listParentPlay[indexFrom].transform.position;
            }

            newEffect.GetComponent<AnimEffectEmot>().Init(effectData);
        }
        else
        {
            // Seat 6 resolves to playerEmoPosition while seated, for both the target and the
            // sender, and other indexes use listParentPlay.
            Transform posPlayerTo;

            if (toPosition == 6 && PokerGamePlaySystem.instance.isSit)
            {
                posPlayerTo = playerEmoPosition;
            }
            else
            {
                posPlayerTo = listParentPlay[toPosition].transform;
            }

            Transform posPlayerFrom;

            if(indexFrom == 6 && PokerGamePlaySystem.instance.isSit)
            {
                posPlayerFrom = playerEmoPosition;
            }
            else
            {
                posPlayerFrom = listParentPlay[indexFrom].transform;
            }

            EffectEmotData effectData = new EffectEmotData();
            effectData.currentPosition = posPlayerFrom.position;
            effectData.destinationPosition = posPlayerTo.position;

            effectData.callback = this.FinishEffectEmot;

            newEffect.GetComponent<AnimEffectEmot>().Init(effectData);
        }
    }

    /// <summary>
    /// Returns early if no effect has run yet. After that, only Item emoticons do anything: the
    /// item sprite is put on the target and kept there through SetPlayerItemStay.
    /// </summary>
    public void FinishEffectEmot()
    {
        if(emotData == null)
        {
            return;
        }

        if (emotData.emotType == EnumData.EmotType.Item)
        {
            // Seat 6 while seated writes the sprite into iconEmot, and any other seat writes it
            // into that seat's iconGift.
            if (toPosition == 6 && PokerGamePlaySystem.instance.isSit)
            {
                iconEmot.sprite = AssetManager.instance.LoadSprite(emotData.keywordEmoSprite);
                iconEmot.enabled = true;
                SetPlayerItemStay(toPosition, iconEmot.sprite, true);
            }
            else
            {
                listPlayer[toPosition].iconGift.sprite = AssetManager.instance.LoadSprite(emotData.keywordEmoSprite);
                listPlayer[toPosition].iconGift.enabled = true;
                SetPlayerItemStay(toPosition, listPlayer[toPosition].iconGift.sprite, true);
            }
        }
    }

    /// <summary>
    /// Picks the icon by player id, not by seat number. When the id at this seat matches
    /// StaticData.playerId, the local iconEmot is hidden instead of the seat's gift icon.
    /// </summary>
    public void HideEffectEmot(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            if (StaticData.playerId == listPlayer[indexPlayer].playerData.playerID)
            {
                iconEmot.enabled = false;
            }
            else
            {
                listPlayer[indexPlayer].iconGift.enabled = false;
            }
        }
    }
    #endregion

    #region SET PLAYER CHIPS AND CARDS

    // Chips
    public void AnimateChips(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            // Unlike the methods around it, this routes seat 6 to playerFrame based on isPlaying
            // rather than isSit.
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isPlaying)
            {
                playerFrame.AnimateChipToDealer(destinationChips);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsBet);
            }
            else
            {
                listPlayer[indexPlayer].AnimateChipToDealer(destinationChips);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsBet);
            }
        }
    }

    /// <summary>
    /// Moves chips from the table chip point to the winner, shows the gained amount over the winner
    /// and plays the collect sound.
    /// </summary>
    public void AnimateChipsToPlayer(int indexPlayer, long winGain)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.AnimateChipFromDealer(destinationChips);
                playerFrame.ShowPlayerWinChipText(winGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
            }
            else
            {
                listPlayer[indexPlayer].AnimateChipFromDealer(destinationChips);
                listPlayer[indexPlayer].ShowPlayerWinChipText(winGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
            }
        }
    }

    /// <summary>
    /// Like AnimateChipsToPlayer, but the chips start from the jackpot point. It also sets the new
    /// total stack, through SetPlayerChip for the local frame or through SetChip on the seat.
    /// </summary>
    public void AnimateJackpotChipsToPlayer(int indexPlayer, long jackpotGain, long totalChip)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.AnimateChipFromDealer(tableJackpotPotChips);
                playerFrame.ShowPlayerWinChipText(jackpotGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
                // SetPlayerChip changes the text only while the player menu is active.
                SetPlayerChip(totalChip);
            }
            else
            {
                listPlayer[indexPlayer].AnimateChipFromDealer(tableJackpotPotChips);
                listPlayer[indexPlayer].ShowPlayerWinChipText(jackpotGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
                listPlayer[indexPlayer].SetChip(totalChip);
            }
        }
    }

    /// <summary>
    /// All shared cards are reset first, and then the seat's hand flips from the card back to the
    /// two faces given.
    /// </summary>
    public void AnimatePlayerCardFlip(int indexPlayer, Sprite spriteOne, Sprite spriteTwo)
    {
        if (indexPlayer >= 0)
        {
            cards.ResetAllCard();
            listPlayer[indexPlayer].AnimatePlayerCardSprite(spriteBackOfCard, spriteOne, spriteTwo);
        }
    }

    /// <summary>
    /// Hides the hand cards at every seat and resets the shared card display.
    /// </summary>
    public void SetAllPlayerCardHide()
    {
        int count = listPlayer.Count;
        for (int i = 0; i < count; ++i)
        {
            listPlayer[i].HideHandCard();
        }

        cards.ResetAllCard();

    }

    public void SetPlayerCardHide(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            cards.HideCardSeatIndex(indexPlayer);
        }
    }

    public void SetShareCardToPlayer(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            cards.shownCardToActivePlayer(indexPlayer);
        }
    }

    public void ShowShareCardAnimation()
    {
        cards.PlayCardShuffleAnimation();
    }

    public void ShowShareCardWithoutAnimation()
    {
        cards.PlayCardWithoutAnimation();
    }

    /// <summary>
    /// Clears every dealer icon before it shows the new one, so at most one seat shows it.
    /// </summary>
    public void ShowDealerIcon(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            HideAllDealerIcon();
            listPlayer[indexPlayer].ShowDealerIcon();
        }
    }

    public void HideAllDealerIcon()
    {
        int count = listPlayer.Count;
        for (int i = 0; i < count; ++i)
        {
            listPlayer[i].HideDealerIcon();
        }
    }

    /// <summary>
    /// Activates the "+amount" text over the pot. Hiding it again is left to the object itself or
    /// to other code.
    /// </summary>
    public void ShowBetValueToPotEffect(string betvalue)
    {
        potTextBetEffect.SetActive(true);

        potTextBetEffect.GetComponent<Text>().text = "+" + betvalue;
    }

    #endregion

    #region TIPS MASCOT AND HISTORY

    /// <summary>
    /// Sets isTipRun before the mascot check, so without a visible mascot the flag stays true and
    /// later tips do not retry the animation.
    /// </summary>
    private void AnimateMascotTip()
    {
        isTipRun = true;

        if (mascotGameObject != null && mascotGameObject.activeSelf)
        {
            ssAnimMascot.Init(CallbackTipFinish);
        }
    }

    /// <summary>
    /// Mascot completion callback. It plays one of two thank-you sounds and allows the next tip
    /// animation.
    /// </summary>
    private void CallbackTipFinish()
    {
        GlobalSystem.instance.PlayRandomizeEnumSFX(EnumData.SfxType.thanks1, EnumData.SfxType.thanks2);
        isTipRun = false;
    }

    /// <summary>
    /// Creates a "-amount" floating text for a tip under parentTipHover, tinted with the table
    /// currency chip when a table is selected. The overload below adds the tipper's name after the
    /// amount.
    /// </summary>
    private void CreateTipTextHover(long newValue)
    {
        GameObject newHover = null;
        newHover = Instantiate(prefabTipsHover);
        newHover.transform.SetParent(parentTipHover);
        newHover.transform.localPosition = Vector3.zero;
        newHover.transform.localEulerAngles = Vector3.zero;
        newHover.transform.localScale = Vector3.one;

        Text txtString = newHover.GetComponent<Text>();
        txtString.text = "-" + GlobalUtility.CurrencyFormater(newValue);

        if (StaticData.selectedTableData != null)
        {
            Image imgChip = newHover.GetComponentInChildren<Image>();
            GlobalSystem.instance.SpriteChipFormatter(imgChip, (int)StaticData.selectedTableData.blindCurrencyId);
        }
        newHover.SetActive(true);
    }

    private void CreateTipTextHover(long newValue, string name)
    {
        GameObject newHover = null;
        newHover = Instantiate(prefabTipsHover);
        newHover.transform.SetParent(parentTipHover);
        newHover.transform.localPosition = Vector3.zero;
        newHover.transform.localEulerAngles = Vector3.zero;
        newHover.transform.localScale = Vector3.one;

        Text txtString = newHover.GetComponent<Text>();
        txtString.text = "-" + GlobalUtility.CurrencyFormater(newValue) + " " + name;

        if (StaticData.selectedTableData != null)
        {
            Image imgChip = newHover.GetComponentInChildren<Image>();
            GlobalSystem.instance.SpriteChipFormatter(imgChip, (int)StaticData.selectedTableData.blindCurrencyId);
        }
        newHover.SetActive(true);
    }
    #endregion

    #region SET POP UP BUN DLE
    // Pop Up Bun dle
    public void SetPopUpDefaultCondition()
    {
        // Closes every popup panel that this class manages. The shop's inner convert confirm is
        // left as it is.
        popUpRaise.SetActive(false);
        popUpSetting.SetActive(false);
        popUpHistory.SetActive(false);
        popUpHands.SetActive(false);
        popUpShop.SetActive(false);
        profile.gameObject.SetActive(false);
        emotRound.gameObject.SetActive(false);
        emotRect.gameObject.SetActive(false);
        confirm.gameObject.SetActive(false);
        singlePopup.gameObject.SetActive(false);

        // Restores full backdrop opacity, which SetPopUpRaise lowers to zero.
        Color newColor = popUp.GetComponent<Image>().color;
        newColor.a = 1f;
        popUp.GetComponent<Image>().color = newColor;

        // Leaves popupState off. Callers that open a popup must call SetPopUpOverlay(…, true)
        // afterwards to turn it back on.
        StaticData.popupState = EnumData.PopupState.off;
    }

    /// <summary>
    /// Shows or hides the shared popup backdrop and sets popupState to match. The first argument
    /// decides whether tapping the backdrop, wired to BtnOverlay, can close the popup.
    /// </summary>
    private void SetPopUpOverlay(bool isInteractable, bool isPopUpActive)
    {
        popUpOverlay.interactable = isInteractable;
        popUp.SetActive(isPopUpActive);

        if (isPopUpActive)
        {
            StaticData.popupState = EnumData.PopupState.on;
        }
        else
        {
            StaticData.popupState = EnumData.PopupState.off;
        }
    }

    /// <summary>
    /// Hides the overlay backdrop by setting alpha to 0. SetPopUpDefaultCondition sets it back to 1
    /// when the popup closes, whether confirmed or not.
    /// </summary>
    public void SetPopUpRaise(int minRaise)
    {
        // Resets first because SetPopUpDefaultCondition forces alpha back to 1. Doing the alpha
        // change before the reset would undo it.
        SetPopUpDefaultCondition();

        popUpRaise.SetActive(true);
        SetPopUpOverlay(true, true);

        Color newColor = popUp.GetComponent<Image>().color;
        newColor.a = 0f;
        popUp.GetComponent<Image>().color = newColor;

        // This placeholder is overwritten by callers such as BtnManualRaise with the real computed
        // amount.
        txtRaiseChip.text = "" + GlobalUtility.CurrencyFormater(minRaise);

        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopUpSetting()
    {
        SetPopUpDefaultCondition();
        popUpSetting.SetActive(true);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopUpHands()
    {
        SetPopUpDefaultCondition();
        popUpHands.SetActive(true);
        hands.Init();
        // Asks the server for a fresh jackpot value each time the hands panel opens.
        PokerGameplaySocketManager.instance.UpdateJackpot();
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;

    }

    /// <summary>
    /// Closes the shop and leaves the backdrop hidden but tappable.
    /// </summary>
    public void ShopClose()
    {
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);
    }

    public void SetPopUpShop()
    {
        SetPopUpDefaultCondition();
        popUpShop.SetActive(true);
        shop.ResetShopFrame();
        // The backdrop is not tappable while the shop is open, so the shop has to be closed
        // through its own controls.
        SetPopUpOverlay(false, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Opens the shop and selects the tab for the currency. An unlisted currency opens the shop
    /// with no tab switch.
    /// </summary>
    public void OpenShopPopUp(EnumData.CurrencyType type)
    {
        SetPopUpShop();
        switch (type)
        {
            case EnumData.CurrencyType.silver:
                shop.togSilver.isOn = true;
                shop.ToggleHandler((int)EnumData.CurrencyType.silver);
                break;
            case EnumData.CurrencyType.gold:
                shop.togGold.isOn = true;
                shop.ToggleHandler((int)EnumData.CurrencyType.gold);
                break;
            case EnumData.CurrencyType.diamond:
                shop.togDiamond.isOn = true;
                shop.ToggleHandler((int)EnumData.CurrencyType.diamond);
                break;
        }
    }

    public void SetPopUpHistory()
    {
        SetPopUpDefaultCondition();
        popUpHistory.SetActive(true);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// The profile's gift action reuses BtnGift, the same handler as the emoticon menus.
    /// </summary>
    public void SetProfile(PokerPlayerData player)
    {
        SetPopUpDefaultCondition();
        profile.Init(player, BtnGift);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopUpEmotRound(int seatNumber, PokerPlayerData data)
    {
        emotRound.gameObject.SetActive(true);
        ShowEmotRound(seatNumber, data);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopUpEmotRectangle()
    {
        ShowEmotRectangle();
    }

    /// <summary>
    /// Stores the target in playerData for the rectangular emoticon menu, moves the round menu onto
    /// the seat anchor and passes it gift and "more" callbacks.
    /// </summary>
    private void ShowEmotRound(int indexPlayer, PokerPlayerData data)
    {
        if (indexPlayer >= 0)
        {
            playerData = data;
            emotRound.gameObject.SetActive(true);
            emotRound.transform.position = listParentPlay[indexPlayer].position;
            emotRound.transform.localEulerAngles = Vector3.zero;
            emotRound.transform.localScale = Vector3.one;
            emotRound.Init(playerData, BtnGift, BtnMore);
            SetPopUpOverlay(true, true);
            StaticData.popupState = EnumData.PopupState.on;
        }
    }

    /// <summary>
    /// Disabled in sit_n_go and tournament. Otherwise it opens with the playerData last stored by
    /// ShowEmotRound, which is never set if no round menu has been opened.
    /// </summary>
    private void ShowEmotRectangle()
    {
        if (StaticData.gameType == EnumData.PokerType.sit_n_go || StaticData.gameType == EnumData.PokerType.tournament)
        {
            return;
        }
        emotRect.gameObject.SetActive(true);
        emotRect.Init(playerData, BtnEmotSelf);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Closes only the round menu and makes the backdrop non-interactive. The rectangular version
    /// below does the same for its own menu.
    /// </summary>
    private void HideEmotRound()
    {
        emotRound.gameObject.SetActive(false);
        SetPopUpOverlay(false, false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    private void HideEmotRectangle()
    {
        emotRect.gameObject.SetActive(false);
        SetPopUpOverlay(false, false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    /// <summary>
    /// Sends at most one emoticon per two seconds, with overlays blocking input while sending. Both
    /// menus close even when a send was refused.
    /// </summary>
    private void BtnGift(EmoticonData emot, PokerPlayerData player)
    {
        if (!isEmotSending)
        {
            isEmotSending = true;
            emoticonOverlay.SetActive(true);
            emoticonRoundOverlay.SetActive(true);
            PokerGameplaySocketManager.instance.SendEmoticon(player.playerID, emot.id, (int)emot.emotType);
            StartCoroutine(EmotDelay());
        }

        HideEmotRound();
        HideEmotRectangle();
    }

    /// <summary>
    /// Same as BtnGift, but the emoticon always targets the local player's own id.
    /// </summary>
    private void BtnEmotSelf(EmoticonData emot, PokerPlayerData player)
    {
        if (!isEmotSending)
        {
            isEmotSending = true;
            emoticonOverlay.SetActive(true);
            emoticonRoundOverlay.SetActive(true);
            PokerGameplaySocketManager.instance.SendEmoticon(StaticData.playerId, emot.id, (int)emot.emotType);
            StartCoroutine(EmotDelay());
        }

        HideEmotRound();
        HideEmotRectangle();
    }

    /// <summary>
    /// Waits two seconds, then clears the send guard and removes both overlays.
    /// </summary>
    IEnumerator EmotDelay()
    {
        yield return new WaitForSeconds(2f);
        isEmotSending = false;
        emoticonOverlay.SetActive(false);
        emoticonRoundOverlay.SetActive(false);
    }

    /// <summary>
    /// The "more" option in the round menu opens that player's profile.
    /// </summary>
    private void BtnMore(PokerPlayerData player)
    {
        SetProfile(player);
    }

    public void SetConfirmStandUp()
    {
        SetPopUpDefaultCondition();
        // This flag is set before the confirm appears: false for stand-up and change-table, true
        // for going to the lobby.
        PokerGameplaySocketManager.instance.isExitToLobby = false;
        // The title is empty and the rest are language keys. The backdrop is not tappable, so only
        // Yes or No can close the dialog.
        confirm.InitMultiLanguage(string.Empty, "poker_ask_stand_up", "poker_btn_yes", "poker_confirm_btn_no", ConfirmStandUpYes, ConfirmStandUpNo);
        SetPopUpOverlay(false, true);
    }


    public void SetConfirmLobby()
    {
        SetPopUpDefaultCondition();
        PokerGameplaySocketManager.instance.isExitToLobby = true;
        confirm.InitMultiLanguage(string.Empty, "poker_ask_back_to_lobby", "poker_btn_yes", "poker_confirm_btn_no", ConfirmLobbyYes, ConfirmLobbyNo);
        SetPopUpOverlay(false, true);
    }

    public void SetConfirmChangeTable()
    {
        SetPopUpDefaultCondition();
        PokerGameplaySocketManager.instance.isExitToLobby = false;
        confirm.InitMultiLanguage(string.Empty, "poker_ask_change_table", "poker_btn_yes", "poker_confirm_btn_no", ConfirmChangeTableYes, ConfirmChangeTableNo);
        SetPopUpOverlay(false, true);
    }

    /// <summary>
    /// Yes opens the shop, which replaces the confirm. No closes the backdrop.
    /// </summary>
    public void SetConfirmNeedChips()
    {
        SetPopUpDefaultCondition();
        confirm.InitMultiLanguage(string.Empty, "poker_ask_buy_chip", "poker_btn_yes", "poker_confirm_btn_no", ConfirmNeedChipsYes, ConfirmNeedChipsNo);
        SetPopUpOverlay(false, true);
    }

    /// <summary>
    /// Stores the callback for SingleBtnPopup and shows the localized single-button popup over a
    /// backdrop that cannot be tapped.
    /// </summary>
    public void SetPopupSingleBtn(string txtNotice, string txtMessage, string txtBtn = "btn_retry", System.Action actSingle = null)
    {
        SetPopUpDefaultCondition();
        delegateYes = actSingle;
        singlePopup.InitMultiLanguage(txtNotice, txtMessage, txtBtn, SingleBtnPopup);
        SetPopUpOverlay(false, true);
        // This overrides the on state that SetPopUpOverlay just set. Escape therefore does not
        // take the general popup path, and the rematch flag below decides what it does.
        StaticData.popupState = EnumData.PopupState.off;
        // Nothing in this class clears the flag, so once any single-button popup has been shown,
        // Escape stays on the exit-game path.
        isPopupRematchmaking = true;
    }

    /// <summary>
    /// Runs the stored action if there is one, then closes the backdrop.
    /// </summary>
    private void SingleBtnPopup()
    {
        if (delegateYes != null)
        {
            delegateYes();
        }
        SetPopUpOverlay(true, false);
    }

    private void ConfirmStandUpYes()
    {
        SetPopUpOverlay(true, false);
        PokerGameplaySocketManager.instance.StandUp();
    }

    private void ConfirmStandUpNo()
    {
        SetPopUpOverlay(true, false);
    }

    /// <summary>
    /// Lobby and change-table both stand up and leave the table. true means going to the lobby and
    /// false means changing table.
    /// </summary>
    private void ConfirmLobbyYes()
    {
        SetPopUpOverlay(true, false);
        PokerGameplaySocketManager.instance.StandUpAndExit(true);
    }

    private void ConfirmLobbyNo()
    {
        SetPopUpOverlay(true, false);
    }

    private void ConfirmChangeTableYes()
    {
        SetPopUpOverlay(true, false);
        PokerGameplaySocketManager.instance.StandUpAndExit(false);
    }

    private void ConfirmChangeTableNo()
    {
        SetPopUpOverlay(true, false);
    }

    private void ConfirmNeedChipsYes()
    {
        SetPopUpShop();
    }

    private void ConfirmNeedChipsNo()
    {
        SetPopUpOverlay(true, false);
    }

    #endregion



    #region RAISE BUNDLE
    /// <summary>
    /// Scroll handler. It shows the raise computed from the bar position, and at exactly the top
    /// SetRaiseText then replaces it with "ALL IN".
    /// </summary>
    public void SetRaiseScroll()
    {
        long newRaise = PokerGamePlaySystem.instance.GetRaiseValue(scrollRaise.value);
        txtRaiseChip.text = newRaise.ToString();

        SetRaiseText(scrollRaise.value);
    }

    /// <summary>
    /// Moves the raise bar to a value from 0 to 1 and rechecks for all-in. The number is not
    /// recalculated here.
    /// </summary>
    public void SetRaiseHandlerTo(float percentage)
    {
        scrollRaise.value = percentage;

        SetRaiseText(scrollRaise.value);
    }

    /// <summary>
    /// Only an exact 1 switches the label, so any value below the top keeps the numeric text.
    /// </summary>
    private void SetRaiseText(float value)
    {
        if (value == 1f)
        {
            txtRaiseChip.text = "ALL IN";
        }
    }
    #endregion

    #region SET HISTORY

    /// <summary>
    /// Adds a history line and places it as the first child so it shows at the top, while
    /// listHistory stays in oldest-to-newest order.
    /// </summary>
    public void SetHistory(string newHistory)
    {
        GameObject newHistoryText = null;
        newHistoryText = Instantiate(prefabHistoryText);
        newHistoryText.transform.SetParent(parentHistory);
        newHistoryText.transform.localPosition = Vector3.zero;
        newHistoryText.transform.localEulerAngles = Vector3.zero;
        newHistoryText.transform.localScale = Vector3.one;
        newHistoryText.transform.SetAsFirstSibling();

        Text txtString = newHistoryText.GetComponent<Text>();
        txtString.text = newHistory;
        listHistory.Add(newHistoryText);

        ManageHistoryCapacity();
    }

    /// <summary>
    /// Same as SetHistory, but the text is localized from a keyword and arguments.
    /// </summary>
    public void SetHistoryMultiLanguage(string keyword, params string[] array)
    {
        GameObject newHistoryText = null;
        newHistoryText = Instantiate(prefabHistoryText);
        newHistoryText.transform.SetParent(parentHistory);
        newHistoryText.transform.localPosition = Vector3.zero;
        newHistoryText.transform.localEulerAngles = Vector3.zero;
        newHistoryText.transform.localScale = Vector3.one;
        newHistoryText.transform.SetAsFirstSibling();

        Text txtString = newHistoryText.GetComponent<Text>();

        LanguageManager.instance.SafeTranslateFormattedText(txtString, keyword, array);

        listHistory.Add(newHistoryText);

        ManageHistoryCapacity();
    }

    /// <summary>
    /// Removes one oldest entry once the count goes over 30. Because it runs after every add, the
    /// list never holds more than 30; the 31st add, for example, destroys the first entry.
    /// </summary>
    private void ManageHistoryCapacity()
    {
        if (listHistory.Count > 30)
        {
            Destroy(listHistory[0]);
            listHistory.RemoveAt(0);
        }
    }

    #endregion

    #region SET AUTO ACTION
    /// <summary>
    /// Sets all four auto buttons to the normal sprite and then marks only the chosen one. empty,
    /// or any value not listed, leaves all four unselected.
    /// </summary>
    public void ChangeAutoAction()
    {
        menuAutoCallAll.image.sprite = spriteBtnAutoNormal;
        menuAutoCheck.image.sprite = spriteBtnAutoNormal;
        menuAutoCheckFold.image.sprite = spriteBtnAutoNormal;
        menuAutoFold.image.sprite = spriteBtnAutoNormal;

        switch (autoAction)
        {
            case EnumData.PokerAutoActionType.call_all:
                menuAutoCallAll.image.sprite = spriteBtnAutoSelected;
                break;
            case EnumData.PokerAutoActionType.check:
                menuAutoCheck.image.sprite = spriteBtnAutoSelected;
                break;
            case EnumData.PokerAutoActionType.check_fold:
                menuAutoCheckFold.image.sprite = spriteBtnAutoSelected;
                break;
            case EnumData.PokerAutoActionType.fold:
                menuAutoFold.image.sprite = spriteBtnAutoSelected;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Enables or disables clicks on all four auto buttons together.
    /// </summary>
    public void EnableAutoButtonInteract()
    {
        menuAutoCallAll.interactable = true;
        menuAutoCheck.interactable = true;
        menuAutoCheckFold.interactable = true;
        menuAutoFold.interactable = true;
    }

    public void DisableAutoButtonInteract()
    {
        menuAutoCallAll.interactable = false;
        menuAutoCheck.interactable = false;
        menuAutoCheckFold.interactable = false;
        menuAutoFold.interactable = false;
    }
    #endregion

    #region TESTING
    /// <summary>
    /// Test helper. Setting currPlayingPlayerChip to 700 first makes the text, when the player menu
    /// is active, count down from 700 to 300.
    /// </summary>
    public void valueTest()
    {
        currPlayingPlayerChip = 700;
        SetPlayerChip(300);
        listPlayer[0].SetBet(200);
        AnimateChipsToPlayer(6, 700);
    }



    public void Btn_TEs()
    {
        ShowOtherPlayerWin(0);
        ShowOtherPlayerWin(2);
        ShowOtherPlayerJackpot(3);
    }

    /// <summary>
    /// Test helper that sends the seat's chips to the pot with a fixed effect text and bet amount.
    /// </summary>
    public void Btn_Tes_Chip(int idx)
    {
        AnimateChips(idx);
        ShowBetValueToPotEffect("100.05K");
        listPlayer[idx].SetBet(100050);
    }

    public void Btn_Tes_FlipCard(int idx)
    {
        AnimatePlayerCardFlip(idx, spriteBackOfCard, spriteBackOfCard);
    }

    public void Btn_SetShare_Card(int idx)
    {
        SetShareCardToPlayer(idx);
    }

    public void Btn_ExceAnimateShare()
    {
        ShowShareCardAnimation();
    }
    #endregion

    #region BUTTON HANDLER
    /// <summary>
    /// The three currency buttons open the shop on the tab for their currency.
    /// </summary>
    public void BtnCurrencySilver()
    {
        GlobalSystem.instance.playSoundTap();
        OpenShopPopUp(EnumData.CurrencyType.silver);
    }

    public void BtnCurrencyGold()
    {
        GlobalSystem.instance.playSoundTap();
        OpenShopPopUp(EnumData.CurrencyType.gold);
    }

    public void BtnCurrencyDiamond()
    {
        GlobalSystem.instance.playSoundTap();
        OpenShopPopUp(EnumData.CurrencyType.diamond);
    }

    /// <summary>
    /// Sends one tip request and blocks the tip button for two seconds. Presses during that time
    /// are ignored.
    /// </summary>
    public void BtnTip()
    {
        if (!isTipSending)
        {
            isTipSending = true;
            objBtnTipOverlay.SetActive(true);
            PokerGameplaySocketManager.instance.SendTip();
            this.StartCoroutine(TipDelay());
        }

    }

    IEnumerator TipDelay()
    {
        yield return new WaitForSeconds(2f);
        isTipSending = false;
        objBtnTipOverlay.SetActive(false);
    }

    /// <summary>
    /// Confirms a tip: it plays the mascot if idle and floats the tip amount. Only for the local
    /// player (isPlayer) it also deducts the tip from the cached balance and redraws the top bar
    /// without animation.
    /// </summary>
    public void BtnTipSuccess(int playerSeat, bool isPlayer = false)
    {
        if (!isTipRun)
        {
            AnimateMascotTip();
        }

        // Reads tip_Value directly, so a table must already be selected.
        CreateTipTextHover(StaticData.selectedTableData.tip_Value);
        if (isPlayer)
        {
            // The deduction uses list positions 0, 1 and 2, while SetGlobalChip reads by id. A tip
            // of 500 in silver with 10,000 held leaves 9,500.
            switch (StaticData.selectedTableData.blindCurrencyId)
            {
                case EnumData.CurrencyType.silver:
                    StaticData.listStaticCurrency[0].value -= StaticData.selectedTableData.tip_Value;
                    break;
                case EnumData.CurrencyType.gold:
                    StaticData.listStaticCurrency[1].value -= StaticData.selectedTableData.tip_Value;
                    break;
                default:
                    StaticData.listStaticCurrency[2].value -= StaticData.selectedTableData.tip_Value;
                    break;
            }
            SetGlobalChip();
        }
    }

    /// <summary>
    /// Same as the overload above, but the floating text also shows the tipper's name, looked up by
    /// id.
    /// </summary>
    public void BtnTipSuccess(int playerSeat, int playerID, bool isPlayer = false)
    {
        if (!isTipRun)
        {
            AnimateMascotTip();
        }
        string playerName = PokerGamePlaySystem.instance.GetPlayerNameById(playerID);
        CreateTipTextHover(StaticData.selectedTableData.tip_Value, playerName);
        if (isPlayer)
        {
            switch (StaticData.selectedTableData.blindCurrencyId)
            {
                case EnumData.CurrencyType.silver:
                    StaticData.listStaticCurrency[0].value -= StaticData.selectedTableData.tip_Value;
                    break;
                case EnumData.CurrencyType.gold:
                    StaticData.listStaticCurrency[1].value -= StaticData.selectedTableData.tip_Value;
                    break;
                default:
                    StaticData.listStaticCurrency[2].value -= StaticData.selectedTableData.tip_Value;
                    break;
            }
            SetGlobalChip();
        }
    }
    
    /// <summary>
    /// Tapping the selected option clears it to empty, and tapping another option replaces it. The
    /// three handlers below follow the same toggle rule.
    /// </summary>
    public void BtnAutoCallAll()
    {
        GlobalSystem.instance.playSoundTap();
        if (autoAction == EnumData.PokerAutoActionType.call_all)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.call_all;
        }

        ChangeAutoAction();
    }

    public void BtnAutoCheck()
    {
        GlobalSystem.instance.playSoundTap();
        if (autoAction == EnumData.PokerAutoActionType.check)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.check;
        }
        ChangeAutoAction();
    }

    public void BtnAutoCheckFold()
    {
        GlobalSystem.instance.playSoundTap();
        if (autoAction == EnumData.PokerAutoActionType.check_fold)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.check_fold;
        }
        ChangeAutoAction();
    }

    public void BtnAutoFold()
    {
        GlobalSystem.instance.playSoundTap();
        if (autoAction == EnumData.PokerAutoActionType.fold)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.fold;
        }
        ChangeAutoAction();
    }

    /// <summary>
    /// Resets the bar to 0 and opens the raise popup, then shows the raise value for position 0.
    /// </summary>
    public void BtnManualRaise()
    {
        GlobalSystem.instance.playSoundTap();
        scrollRaise.value = 0;
        // SetPopUpRaise writes a "0" placeholder, and the next two lines overwrite it. This order
        // has to stay.
        SetPopUpRaise(0);

        long newRaise = PokerGamePlaySystem.instance.GetRaiseValue(0);
        txtRaiseChip.text = newRaise.ToString();
    }

    /// <summary>
    /// Each manual action sets the action type first and then sends it with amount 0. Only raise
    /// sends a real amount.
    /// </summary>
    public void BtnManualCall()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.call);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.call, 0);
    }

    public void BtnManualCheck()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.check);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.check, 0);
    }

    public void BtnManualFold()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.fold);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.fold, 0);
    }

    public void BtnManualAllin()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.all_in);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.all_in, 0);
    }

    /// <summary>
    /// Reads the bar before it is reset at the end, sends the raise, restores the backdrop and
    /// closes all popups.
    /// </summary>
    public void BtnRaiseConfirm()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.raise);

        long newRaise = PokerGamePlaySystem.instance.GetRaiseValue(scrollRaise.value);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.raise, newRaise);

        Color newColor = popUp.GetComponent<Image>().color;
        newColor.a = 1f;
        popUp.GetComponent<Image>().color = newColor;

        SetPopUpOverlay(true, false);
        SetPopUpDefaultCondition();
        // Resets the bar after the amount is sent, so the next raise starts from the bottom.
        scrollRaise.value = 0;
    }

    public void BtnHistory()
    {
        GlobalSystem.instance.playSoundTap();
        SetPopUpHistory();
    }

    /// <summary>
    /// History and settings close the same way: a closing sound, then all popups reset with a
    /// tappable, hidden backdrop.
    /// </summary>
    public void BtnHistoryClose()
    {
        GlobalSystem.instance.playSoundEndTap();
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);
    }

    /// <summary>
    /// The shop button always opens on the silver tab.
    /// </summary>
    public void BtnShop()
    {
        OpenShopPopUp(EnumData.CurrencyType.silver);
    }

    public void BtnSetting()
    {
        SetPopUpSetting();
    }

    public void BtnSettingClose()
    {
        GlobalSystem.instance.playSoundEndTap();
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);
    }

    /// <summary>
    /// Regular tables ask for confirmation and sit_n_go shows a notice. In any other mode, such as
    /// tournament, nothing happens.
    /// </summary>
    public void BtnSettingStandUp()
    {
        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            SetConfirmStandUp();
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not stand up in sit and go mode", null);
        }
    }

    /// <summary>
    /// Blocked while a sit_n_go session has started. Otherwise it asks for confirmation.
    /// Change-table below follows the same rule.
    /// </summary>
    public void BtnSettingLobby()
    {
        if (!PokerGameplaySocketManager.instance.isSitAndGoStart)
        {
            SetConfirmLobby();
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not go to lobby during sit and go session", null);
        }
    }

    public void BtnSettingChangeTable()
    {
        if (!PokerGameplaySocketManager.instance.isSitAndGoStart)
        {
            SetConfirmChangeTable();
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not exit table during sit and go session", null);
        }
    }

    public void BtnSettingHands()
    {
        SetPopUpHands();
    }

    /// <summary>
    /// Goes back from the hands panel to settings without changing the backdrop or popupState.
    /// </summary>
    public void BtnSettingHandClose()
    {
        GlobalSystem.instance.playSoundEndTap();
        popUpSetting.SetActive(true);
        popUpHands.SetActive(false);
    }

    /// <summary>
    /// The toggle is inverted: isOn means muted. Turning it on calls turnSFX(false) and the label
    /// reads "Off". The music handler below works the same way.
    /// </summary>
    public void BtnSettingSound()
    {
        soundTog.isOn = !soundTog.isOn;
        GlobalSystem.instance.soundUtilityScript.turnSFX(!soundTog.isOn);
        ToogleStringChanger(txtSound, soundTog.isOn);
    }

    public void BtnSettingMusic()
    {
        musicTog.isOn = !musicTog.isOn;
        GlobalSystem.instance.soundUtilityScript.turnBGM(!musicTog.isOn);
        ToogleStringChanger(txtMusic, musicTog.isOn);
    }

    public void BtnEmo()
    {
        GlobalSystem.instance.playSoundTap();
        SetPopUpEmotRectangle();
    }

    /// <summary>
    /// Backdrop tap: closes every popup. It only runs while SetPopUpOverlay has made the backdrop
    /// interactable.
    /// </summary>
    public void BtnOverlay()
    {
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);
    }

    #endregion

    #region TOGGLE HANDLER

    /// <summary>
    /// Loads the saved settings and sets each toggle to the opposite of the saved on state, keeping
    /// the "isOn means muted" rule.
    /// </summary>
    private void SetToggleStatus()
    {
        GlobalSystem.instance.LoadLocalSettingData();
        soundTog.isOn = !StaticData.localSettingData.isSoundON;
        musicTog.isOn = !StaticData.localSettingData.isMusicON;
        ToogleStringChanger(txtSound, soundTog.isOn);
        ToogleStringChanger(txtMusic, musicTog.isOn);
    }

    /// <summary>
    /// true shows "Off" and false shows "On", matching the inverted toggles.
    /// </summary>
    private void ToogleStringChanger(Text target, bool targetValue)
    {
        if (targetValue)
        {
            target.text = "Off";
        }
        else
        {
            target.text = "On";
        }
    }
    #endregion

    /// <summary>
    /// Clears the static reference so that nothing keeps using a destroyed table screen.
    /// </summary>
    private void OnDestroy()
    {
        pokerInstance = null;
    }
}
