// The scene table: stands in for the game's scene files, which are not written. Each block is one
// scene: the scripts it holds (one GameObject each, a root unless set under another) and the
// inspector values the game needs, as the scene file would hold them. References left null are
// filled by the engine stand-in (EngineLoop.cs). Application.LoadLevel(name) builds the block of
// that name.
using CielaSpike.Unity.Barcode;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The billing plug-in's settings, as the project holds them: the products the store sells
        // (their ids are the server's SKU numbers) and the prices it shows for them.
        UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = "com.example.poker.diamond_10", AndroidId = "com.example.poker.diamond_10", LocalizedPrice = "$1.00" });
        UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = "com.example.poker.diamond_50", AndroidId = "com.example.poker.diamond_50", LocalizedPrice = "$5.00" });

        // The first scene. GlobalSystem keeps its object, with the objects under it, across scenes.
        EngineLoop.AddScene("Splash", scene =>
        {
            scene.Add<Splashscreen>();
            GlobalSystem global = scene.Add<GlobalSystem>(system =>
            {
                system.loadSessionID = true;
                system.listIconCurrency.AddRange(new IconCurrency[3]);
            });
            Under(global, scene.Add<LanguageManager>(), true);
            Under(global, scene.Add<SoundUtility>(sound => sound.sfxClip = new AudioClip[13]), true);
            Under(global, scene.Add<PokerGlobalSingleButton>(), false);
            Under(global, scene.Add<PokerGlobalConfirm>(), false);
            Under(global, scene.Add<PokerShopSuccess>(), false);
        });

        EngineLoop.AddScene("Language Selection", scene =>
        {
            scene.Add<LanguageSystem>();
        });

        EngineLoop.AddScene("Loading", scene =>
        {
            scene.Add<LoadingSystem>(loading =>
            {
                loading.versionID = 1;
                loading.versionDetail = "1.0";
            });
        });

        // The guest warning and the SMS verification panel hold their own labels, so they hide with them.
        EngineLoop.AddScene("Login", scene =>
        {
            LoginSystem login = scene.Add<LoginSystem>();
            LoginMultilanguage labels = scene.Add<LoginMultilanguage>();
            login.popupGuestWarning = Child(login, "popupGuestWarning", false);
            login.guestPopWarningTitle = Child(login.popupGuestWarning, "guestPopWarningTitle").AddComponent<Text>();
            login.guestPopWarningContent = Child(login.popupGuestWarning, "guestPopWarningContent").AddComponent<Text>();
            labels.globalTitleWarning = Child(login.popupGuestWarning, "globalTitleWarning").AddComponent<Text>();
            labels.PopupGuestWarningContent = Child(login.popupGuestWarning, "PopupGuestWarningContent").AddComponent<Text>();
            labels.btnOk = Child(login.popupGuestWarning, "btnOk").AddComponent<Text>();
            labels.loginGuestWarningCancel = Child(login.popupGuestWarning, "loginGuestWarningCancel").AddComponent<Text>();
            login.popupVerification = Child(login, "popupVerification", false);
            login.verificationCode = Child(login.popupVerification, "verificationCode").AddComponent<InputField>();
            login.verifResendCover = Child(login.popupVerification, "verifResendCover", false);
            login.verifResendText = Child(login.verifResendCover, "verifResendText").AddComponent<Text>();
            login.verifPopTextInfo = Child(login.popupVerification, "verifPopTextInfo").AddComponent<Text>();
            labels.loginPopupVerifBtnOk = Child(login.popupVerification, "loginPopupVerifBtnOk").AddComponent<Text>();
            labels.loginPopupVerifBtnResend = Child(login.popupVerification, "loginPopupVerifBtnResend").AddComponent<Text>();
            labels.loginPopupVerifTitle = Child(login.popupVerification, "loginPopupVerifTitle").AddComponent<Text>();
            labels.loginVerifPhone = Child(login.popupVerification, "loginVerifPhone").AddComponent<Text>();
        });

        // The link buttons' scene; the e-mail link form is the prefab LoginSystem spawns.
        EngineLoop.AddScene("Connect", scene =>
        {
            scene.Add<LoginSystem>();
        });

        // A guest gets no referral field: its label and placeholder hide with it. The reward popup opens on Init.
        EngineLoop.AddScene("Create Character", scene =>
        {
            CreateCharacterSystem create = scene.Add<CreateCharacterSystem>();
            CreateCharacterMultiLanguage labels = scene.Add<CreateCharacterMultiLanguage>();
            scene.Add<LobbyReward>().gameObject.SetActive(false);
            create.fieldReferralCode = Child(create, "fieldReferralCode").AddComponent<InputField>();
            labels.createcharPlaceholderFriendCode = Child(create.fieldReferralCode, "createcharPlaceholderFriendCode").AddComponent<Text>();
            create.textReferalCode = Child(create, "textReferalCode");
            create.profilePicture = Child(create, "profilePicture").AddComponent<Image>();
            create.profilePicture.sprite = BlankPicture();
            labels.createcharReferralCode = Child(create.textReferalCode, "createcharReferralCode").AddComponent<Text>();
        });

        EngineLoop.AddScene("Lobby", scene =>
        {
            // Its popups and panels start hidden; the labels they show sit in them.
            LobbySystem lobby = scene.Add<LobbySystem>();
            lobby.overlay = Child(lobby, "overlay", false);
            lobby.popupJackpot = Child(lobby, "popupJackpot", false);
            lobby.jackpotTextChipSilver = Child(lobby.popupJackpot, "jackpotTextChipSilver").AddComponent<Text>();
            lobby.jackpotTextChipGold = Child(lobby.popupJackpot, "jackpotTextChipGold").AddComponent<Text>();
            lobby.jackpotTextChipDiamond = Child(lobby.popupJackpot, "jackpotTextChipDiamond").AddComponent<Text>();
            lobby.parentJackpotHand = Child(lobby.popupJackpot, "parentJackpotHand").transform;
            lobby.popupEvent = Child(lobby, "popupEvent", false);
            lobby.panelDailyLogin = Child(lobby.popupEvent, "panelDailyLogin", false);
            lobby.panelEvent = Child(lobby.popupEvent, "panelEvent", false);
            lobby.popupGuest = Child(lobby, "popupGuest", false);
            lobby.popupPromo = Child(lobby, "popupPromo", false);
            lobby.popupReview = Child(lobby, "popupReview", false);
            lobby.panelTeaser = Child(lobby, "panelTeaser", false);
            lobby.panelBanner = Child(lobby, "panelBanner", false);
            lobby.textBanner = Child(lobby.panelBanner, "textBanner").AddComponent<Text>();
            lobby.chipBagGameobj = Child(lobby, "chipBagGameobj", false);
            lobby.timerChipBag = Child(lobby.chipBagGameobj, "timerChipBag").AddComponent<Text>();
            // The jackpot hand row: a prefab, so under a hidden holder; its five card images.
            JackpotHand jackpotHand = scene.Add<JackpotHand>(row => row.cards = new Image[5]);
            GameObject prefabs = Child(lobby, "prefabs", false);
            Under(prefabs, jackpotHand, true);
            lobby.prefabJackpotHand = jackpotHand.gameObject;

            LobbyChat chat = scene.Add<LobbyChat>();
            chat.panelChat = Child(chat, "panelChat", false);
            chat.panelChatGlobal = Child(chat.panelChat, "panelChatGlobal");
            chat.panelChatSystem = Child(chat.panelChat, "panelChatSystem", false);
            lobby.parentChatGlobal = chat.panelChatGlobal.transform;
            lobby.parentChatSystem = chat.panelChatSystem.transform;

            Under(lobby.panelDailyLogin, scene.Add<LobbyDaily>(), true);
            scene.Add<LobbyReward>().gameObject.SetActive(false);
            LobbyEvent lobbyEvent = scene.Add<LobbyEvent>();
            Under(lobby.popupEvent, lobbyEvent, true);
            lobbyEvent.textEvent = Child(lobby.panelEvent, "textEvent").AddComponent<Text>();
            LobbyMultiLanguage labels = scene.Add<LobbyMultiLanguage>();
            labels.popupGuestWarningContent = Child(lobby.popupGuest, "popupGuestWarningContent").AddComponent<Text>();
            AddHUD(scene);

            // The event popup's achievement panel. Its rows and their reward panel are prefabs; a row
            // replaces the "Panel Reward" clone by name and hides the panel of that name.
            LobbyAchievement achievements = scene.Add<LobbyAchievement>(panel => panel.panelReward = Child(panel, "Panel Reward"));
            Under(lobby.popupEvent, achievements, false);
            lobby.panelAchievement = achievements.gameObject;
            PanelReward panelReward = scene.Add<PanelReward>();
            panelReward.gameObject.name = "Panel Reward";
            Under(prefabs, panelReward, true);
            ListAchievementTitle titleRow = scene.Add<ListAchievementTitle>(row => row.panelRewardPrefab = panelReward.gameObject);
            Under(prefabs, titleRow, true);
            achievements.achievementTitlePrefab = titleRow.gameObject;
            ListAchievementCoins coinRow = scene.Add<ListAchievementCoins>(row => row.panelRewardPrefab = panelReward.gameObject);
            Under(prefabs, coinRow, true);
            achievements.achievementCoinsPrefab = coinRow.gameObject;
        });

        // The list of title and coin achievements, the chosen row's reward panel (its claim buttons
        // show the claim state) and the claim's reward animation.
        EngineLoop.AddScene("Achievement", scene =>
        {
            AchievementMultiLanguage labels = scene.Add<AchievementMultiLanguage>();
            scene.Add<AchievementSystem>(achievements =>
            {
                achievements.rewardContainer = Child(achievements, "rewardContainer", false);
                achievements.rewardClaimOn = Child(achievements.rewardContainer, "rewardClaimOn", false);
                labels.achievementBtnClaim = Child(achievements.rewardClaimOn, "achievementBtnClaim").AddComponent<Text>();
                achievements.rewardClaimOff = Child(achievements.rewardContainer, "rewardClaimOff", false);
                labels.achievementBtnClaimInactive = Child(achievements.rewardClaimOff, "achievementBtnClaimInactive").AddComponent<Text>();
            });
            AddHUD(scene);
        });

        // The inbox: its rows or the empty view, and the popup that reads, writes and claims a mail.
        EngineLoop.AddScene("Mail", scene =>
        {
            MailMultiLanguage labels = scene.Add<MailMultiLanguage>();
            scene.Add<MailSystem>(mail =>
            {
                mail.mailUnavailable = Child(mail, "mailUnavailable", false);
                labels.mailUnavailble = Child(mail.mailUnavailable, "mailUnavailble").AddComponent<Text>();
                mail.mailAvailable = Child(mail, "mailAvailable", false);
                mail.parentMail = Child(mail.mailAvailable, "parentMail").transform;
            });
            scene.Add<MailPopUp>(popup =>
            {
                popup.openMail = Child(popup, "openMail", false);
                popup.txtMailSender = Child(popup.openMail, "txtMailSender").AddComponent<Text>();
                popup.txtMailContent = Child(popup.openMail, "txtMailContent").AddComponent<Text>();
                popup.claimButton = Child(popup.openMail, "claimButton").AddComponent<Button>();
                labels.btnClaim = Child(popup.claimButton.gameObject, "btnClaim").AddComponent<Text>();
                popup.writeMail = Child(popup, "writeMail", false);
                popup.inputFieldMailTitle = Child(popup.writeMail, "inputFieldMailTitle").AddComponent<InputField>();
                popup.inputFieldMailContent = Child(popup.writeMail, "inputFieldMailContent").AddComponent<InputField>();
            });
            AddHUD(scene);
        });

        // Four rankings from one call; the tabs are one toggle group whose changes call InitToogle.
        EngineLoop.AddScene("Leaderboard", scene =>
        {
            LeaderboardMultiLanguage labels = scene.Add<LeaderboardMultiLanguage>();
            scene.Add<LeaderboardSystem>(board =>
            {
                Toggle[] tabs = Tabs(board, board.InitToogle, "togRichest", "togWinRatio", "togPlayTime", "togBiggestWin");
                board.togRichest = tabs[0];
                board.togWinRatio = tabs[1];
                board.togPlayTime = tabs[2];
                board.togBiggestWin = tabs[3];
                board.noRecords = Child(board, "noRecords", false);
                labels.laederboardNoRecords = Child(board.noRecords, "laederboardNoRecords").AddComponent<Text>();
            });
        });

        // The record, history and customize tabs are the panels of their scripts, switched by one
        // toggle group whose changes call ToggleSubtitute. The frames are the scene's data: the
        // first is for sale, the second in use.
        EngineLoop.AddScene("Profile Player", scene =>
        {
            PlayerProfileRecordSystem record = scene.Add<PlayerProfileRecordSystem>();
            PlayerProfileHistorySystem history = scene.Add<PlayerProfileHistorySystem>();
            PlayerProfileCustomizeSystem customize = scene.Add<PlayerProfileCustomizeSystem>(system =>
            {
                system.CustomizeList = new PokerProfileCustomizeAllListData();
                system.CustomizeList.FrameList.Add(new PokerProfileCustomizeFrameData { frameID = 0, isNeedToBuy = true });
                system.CustomizeList.FrameList.Add(new PokerProfileCustomizeFrameData { frameID = 1, inUsing = true });
            });
            ProfileCustomizeFrameConfirm confirm = scene.Add<ProfileCustomizeFrameConfirm>();
            PlayerProfileSystem profileSystem = scene.Add<PlayerProfileSystem>(profile =>
            {
                Toggle[] tabs = Tabs(profile, profile.ToggleSubtitute, "togRecord", "togHistory", "togCustomize");
                profile.togRecord = tabs[0];
                profile.togHistory = tabs[1];
                profile.togCustomize = tabs[2];
                profile.panelRecord = record.gameObject;
                profile.panelHistory = history.gameObject;
                profile.panelCustomize = customize.gameObject;
                profile.popBuyConfirm = confirm.gameObject;
                profile.popListFrame = Child(profile, "popListFrame", false);
                confirm.popFrame = profile.popListFrame;
                profile.popListTitle = Child(profile, "popListTitle", false);
                profile.popEditProfile = Child(profile, "popEditProfile", false);
                // Each popup's contents sit in it: the edit fields, the title rows of both tabs, the frame rows, their labels.
                record.EditPhoto = Child(profile.popEditProfile, "EditPhoto").AddComponent<Image>();
                record.EditPhoto.sprite = BlankPicture();
                record.EditUsername = Child(profile.popEditProfile, "EditUsername").AddComponent<InputField>();
                record.titleBadgePopUp = Child(profile.popEditProfile, "titleBadgePopUp").AddComponent<Image>();
                record.titleNamePopUp = Child(profile.popEditProfile, "titleNamePopUp").AddComponent<Text>();
                record.parentListTitle = Child(profile.popListTitle, "parentListTitle").transform;
                customize.parentListTitle = record.parentListTitle;
                customize.parentListFrame = Child(profile.popListFrame, "parentListFrame").transform;
            });
            history.gameObject.SetActive(false);
            customize.gameObject.SetActive(false);
            confirm.gameObject.SetActive(false);
            ProfileMultiLanguage labels = scene.Add<ProfileMultiLanguage>();
            labels.btnOkFrame = Child(profileSystem.popListFrame, "btnOkFrame").AddComponent<Text>();
            labels.achievementEditTitle = Child(profileSystem.popListTitle, "achievementEditTitle").AddComponent<Text>();
            labels.btnOkTitle = Child(profileSystem.popListTitle, "btnOkTitle").AddComponent<Text>();
            labels.profileBtnChngProfile = Child(profileSystem.popEditProfile, "profileBtnChngProfile").AddComponent<Text>();
            labels.btnOkProfile = Child(profileSystem.popEditProfile, "btnOkProfile").AddComponent<Text>();
            AddHUD(scene);
        });

        // The referral code and the reward tiers, which are the scene's data.
        EngineLoop.AddScene("Invite", scene =>
        {
            scene.Add<InviteSystem>(invite =>
            {
                invite.listInviteShow.Add(new InviteData { inviteRequirement = "1 friend", inviteReward = "5", rewardCurrencyId = EnumData.CurrencyType.diamond });
                invite.listInviteShow.Add(new InviteData { inviteRequirement = "5 friends", inviteReward = "30", rewardCurrencyId = EnumData.CurrencyType.diamond });
            });
            scene.Add<InviteMultiLanguage>();
        });

        // The scanner looks its decoder up on its own object.
        EngineLoop.AddScene("QR Scene", scene =>
        {
            scene.Add<BarcodeControllerSystem>(scanner => scanner.gameObject.AddComponent<WebCamDecoder>());
            scene.Add<QRMultiLanguage>();
        });

        // Each game-type button holds its label, so it hides with it.
        EngineLoop.AddScene("Game Type", scene =>
        {
            GameTypeSelectionSystem gameType = scene.Add<GameTypeSelectionSystem>();
            GameTypeMultiLanguage labels = scene.Add<GameTypeMultiLanguage>();
            gameType.RegularBtn = Child(gameType, "RegularBtn");
            gameType.SitnGoBtn = Child(gameType, "SitnGoBtn");
            gameType.TournamentBtn = Child(gameType, "TournamentBtn");
            labels.gametypeBtnReg = Child(gameType.RegularBtn, "gametypeBtnReg").AddComponent<Text>();
            labels.gametypeBtnSitngo = Child(gameType.SitnGoBtn, "gametypeBtnSitngo").AddComponent<Text>();
            labels.gametypeBtnTourn = Child(gameType.TournamentBtn, "gametypeBtnTourn").AddComponent<Text>();
        });

        EngineLoop.AddScene("Game Selection", scene =>
        {
            scene.Add<GameSelectionSystem>();
            scene.Add<GameSelectionMultiLanguage>();
        });

        EngineLoop.AddScene("Table Selection Regular", scene =>
        {
            scene.Add<TableSelectRegularSystem>();
            scene.Add<TableSelectRegularMultiLanguage>();
        });

        EngineLoop.AddScene("Table Selection Sit & Go", scene =>
        {
            scene.Add<SitAndGoLobbySystem>();
            // The entry confirmation is the popup's own object, hidden until a table is chosen.
            scene.Add<SitAndGoTableSelectionPopup>(popup =>
            {
                popup.confirm = popup.gameObject;
                popup.listConfirmCurrentChip.AddRange(new SitAndGoCurrentChipUI[3]);
                popup.gameObject.SetActive(false);
            });
        });

        // The table: PokerSystem, PokerGameplaySocketManager and PokerGamePlaySystem on one object,
        // the table's popups hidden under it, the local player's frame and menus under playerMenu.
        EngineLoop.AddScene("Poker", scene =>
        {
            PokerSystem table = scene.Add<PokerSystem>(system =>
            {
                system.listParentSeat.AddRange(new Transform[7]);
                system.listParentPlay.AddRange(new Transform[7]);
                system.listParentWinEffect.AddRange(new Transform[7]);
                system.listCardTable.AddRange(new Image[5]);
                system.listCardTableCover.AddRange(new Image[5]);
                system.gameObject.AddComponent<PokerGameplaySocketManager>();
                system.gameObject.AddComponent<PokerGamePlaySystem>();
            });
            table.playerMenu = Child(table, "playerMenu", false);
            table.playerMenuAuto = Child(table.playerMenu, "playerMenuAuto", false);
            table.playerMenuManual = Child(table.playerMenu, "playerMenuManual", false);
            table.txtPlayerChip = Child(table.playerMenu, "txtPlayerChip").AddComponent<Text>();
            table.txtPlayerChip.gameObject.AddComponent<TextMoneyAnimation>();
            table.txtMenuManualCallChip = Child(table.playerMenuManual, "txtMenuManualCallChip").AddComponent<Text>();
            table.popUpRaise = Child(table, "popUpRaise", false);
            table.txtRaiseChip = Child(table.popUpRaise, "txtRaiseChip").AddComponent<Text>();
            table.popUpSetting = Child(table, "popUpSetting", false);
            table.txtSound = Child(table.popUpSetting, "txtSound").AddComponent<Text>();
            table.txtMusic = Child(table.popUpSetting, "txtMusic").AddComponent<Text>();
            table.soundTog = Child(table.popUpSetting, "soundTog").AddComponent<Toggle>();
            table.musicTog = Child(table.popUpSetting, "musicTog").AddComponent<Toggle>();
            table.popUpHistory = Child(table, "popUpHistory", false);
            table.parentHistory = Child(table.popUpHistory, "parentHistory").transform;
            table.popUpHands = Child(table, "popUpHands", false);
            Under(table.playerMenu, scene.Add<PokerIngamePlayerFrame>(), true);
            Under(table.popUpHands, scene.Add<PokerIngameHands>(), true);
            // The shop is the table's shop popup; its convert confirm and fail panel sit beside it.
            PokerIngameShop shop = scene.Add<PokerIngameShop>();
            Under(table, shop, false);
            table.popUpShop = shop.gameObject;
            shop.frameBuyChip = Child(shop, "frameBuyChip", false);
            shop.parentList = Child(shop.frameBuyChip, "parentList").transform;
            shop.frameConvert = Child(shop, "frameConvert");
            PokerShopConvert convert = scene.Add<PokerShopConvert>();
            Under(shop.frameConvert, convert, true);
            convert.popShop = shop.gameObject;
            PokerShopConvertConfirm confirm = scene.Add<PokerShopConvertConfirm>();
            Under(table, confirm, false);
            confirm.popShop = shop.gameObject;
            confirm.popFail = Child(table, "popFail", false);
            Under(table, scene.Add<PokerIngameConfirm>(), false);
            Under(table, scene.Add<PokerIngameProfile>(), false);
            Under(table, scene.Add<PokerIngameEmotRectangular>(), false);
            Under(table, scene.Add<PokerIngameEmotRound>(round =>
            {
                round.listGift.AddRange(new EmotRound[3]);
                round.listItem.AddRange(new EmotRound[3]);
            }), false);
            scene.Add<PokerIngameCard>(card =>
            {
                card.listCardContainer.AddRange(new Transform[14]);
                card.listCardPlayerSit.AddRange(new Transform[2]);
            });
            scene.Add<WinAnimationManager>();
            scene.Add<PokerMultiLanguage>().shopConvertFail = Child(confirm.popFail, "shopConvertFail").AddComponent<Text>();
        });

        // The shop, opened on its convert tab; the buy tab's rows are clones of the shop's row
        // prefab under parentList. Each popup's labels sit in it, the fail panel beside the
        // confirm popup, which hides before the panel shows.
        EngineLoop.AddScene("Shop Big", scene =>
        {
            ShopSystem system = scene.Add<ShopSystem>();
            PokerIngameShop shop = scene.Add<PokerIngameShop>();
            shop.frameBuyChip = Child(shop, "frameBuyChip", false);
            shop.parentList = Child(shop.frameBuyChip, "parentList").transform;
            shop.frameConvert = Child(shop, "frameConvert");
            shop.titleBuy = Child(shop, "titleBuy").AddComponent<Text>();
            shop.titleConvert = Child(shop, "titleConvert").AddComponent<Text>();
            PokerShopConvert convert = scene.Add<PokerShopConvert>();
            Under(shop.frameConvert, convert, true);
            convert.btnConvertLeft = Child(convert, "btnConvertLeft", false);
            convert.btnConvertRight = Child(convert, "btnConvertRight", false);
            convert.btnConvertLeftCover = Child(convert, "btnConvertLeftCover");
            convert.btnConvertRightCover = Child(convert, "btnConvertRightCover");
            PokerShopConvertConfirm confirm = scene.Add<PokerShopConvertConfirm>();
            Under(system, confirm, false);
            confirm.popFail = Child(system, "popFail", false);
            PokerShopSuccess success = scene.Add<PokerShopSuccess>();
            Under(system, success, false);
            Under(system, scene.Add<HistoryDataList>(), false);

            ShopMultiLanguage labels = scene.Add<ShopMultiLanguage>();
            labels.pokershopTitleBuy = shop.titleBuy;
            labels.shopTitleConvert = shop.titleConvert;
            labels.shopBtnConvertL = Child(convert.btnConvertLeft, "shopBtnConvertL").AddComponent<Text>();
            labels.shopBtnConvertR = Child(convert.btnConvertRight, "shopBtnConvertR").AddComponent<Text>();
            labels.shopBtnConvertCoverL = Child(convert.btnConvertLeftCover, "shopBtnConvertCoverL").AddComponent<Text>();
            labels.shopBtnConvertCoverR = Child(convert.btnConvertRightCover, "shopBtnConvertCoverR").AddComponent<Text>();
            labels.pokershopAskConvert = Child(confirm, "pokershopAskConvert").AddComponent<Text>();
            labels.pokerBtnYes = Child(confirm, "pokerBtnYes").AddComponent<Text>();
            labels.pokerConfirmBtnNo = Child(confirm, "pokerConfirmBtnNo").AddComponent<Text>();
            labels.shopConvertFail = Child(confirm.popFail, "shopConvertFail").AddComponent<Text>();
            labels.btnOk = Child(success, "btnOk").AddComponent<Text>();
            labels.shopConvertSucc = Child(success, "shopConvertSucc").AddComponent<Text>();
            AddHUD(scene);
        });

        EngineLoop.AddScene("Setting", scene =>
        {
            MainSettingSystem setting = scene.Add<MainSettingSystem>();
            setting.popUpFAQ = Child(setting, "popUpFAQ", false);
            setting.popUpRedeemFail = Child(setting, "popUpRedeemFail", false);
            setting.buttonLogIn = Child(setting, "buttonLogIn");
            setting.buttonLogOut = Child(setting, "buttonLogOut");
            SettingMultiLanguage labels = scene.Add<SettingMultiLanguage>();
            labels.faq = Child(setting.popUpFAQ, "faq").AddComponent<Text>();
            labels.settingBtnLogin = Child(setting.buttonLogIn, "settingBtnLogin").AddComponent<Text>();
            labels.settingBtnLogout = Child(setting.buttonLogOut, "settingBtnLogout").AddComponent<Text>();
            labels.settingRedeemFail = Child(setting.popUpRedeemFail, "settingRedeemFail").AddComponent<Text>();
            AddHUD(scene);
        });

        // Only the tutorial's labels: its controller is not in the code.
        EngineLoop.AddScene("Poker Tutorial", scene =>
        {
            scene.Add<PokerTutoMultiLanguage>();
            scene.Add<LobbyReward>().gameObject.SetActive(false);
        });
    }

    /// <summary>The top bar: balances, signal, back and setting buttons, their sound hooks; its chip animations play on an image.</summary>
    static void AddHUD(SceneBuilder scene)
    {
        scene.Add<HUDSystem>();
        scene.Add<ButtonSoundEffect>();
        scene.Add<SingleSpritesheetAnimation>(animation => animation.gameObject.AddComponent<Image>());
    }

    /// <summary>A blank placeholder for the default picture the scene file gives an image.</summary>
    static Sprite BlankPicture()
    {
        return Sprite.Create(new Texture2D(128, 128), new Rect(0, 0, 128, 128), new Vector2());
    }

    /// <summary>Puts the script's object under the parent's, shown or hidden, as the scene file lays them out.</summary>
    static void Under(Component parent, Component child, bool active)
    {
        Under(parent.gameObject, child, active);
    }

    static void Under(GameObject parent, Component child, bool active)
    {
        child.transform.SetParent(parent.transform);
        child.gameObject.SetActive(active);
    }

    /// <summary>A new object of the scene under the parent's, shown or hidden, for a field the scene file lays out there.</summary>
    static GameObject Child(Component parent, string name, bool active = true)
    {
        return Child(parent.gameObject, name, active);
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    /// <summary>Tab toggles of one group under the script's object, the first on; each change calls the method, as the scene file wires them.</summary>
    static Toggle[] Tabs(Component owner, System.Action changed, params string[] names)
    {
        ToggleGroup group = owner.gameObject.AddComponent<ToggleGroup>();
        Toggle[] tabs = new Toggle[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            tabs[i] = Child(owner, names[i]).AddComponent<Toggle>();
            tabs[i].isOn = i == 0;
            tabs[i].group = group;
            tabs[i].onValueChanged.AddListener(on => changed());
        }
        return tabs;
    }
}
