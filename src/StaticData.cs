/*
 * Holds the game's state in static fields, so values outlive scene loads and last for the app's
 * process: build constants, device settings, start-up lists, the signed-in player, lobby, profile
 * and table choices. Every field is public and mutable, with no locking or change events, so any
 * script can write it and later readers see the value. Most fields start at defaults and most
 * lists start empty. Only isFirstTime reads stored data, from PlayerPrefs when the class is first
 * used. For example, the regular table screen writes selectedTableData before loading the Poker
 * scene.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The game's shared state, kept across scenes.
/// </summary>
public static class StaticData
{
    #region Build settings
    public static string key = "YOUR_API_KEY";
    public static string MD5KeySecret = "YOUR_MD5_KEY_SECRET";
    public static string apiLoginGuest = "axhLoginGuest.php";

    /// <summary>
    /// An avatar picture larger than this is scaled down before it is uploaded.
    /// </summary>
    public static int maxWidthResolution = 512;
    public static int maxHeightResolution = 512;
    #endregion

    #region Device
    /// <summary>
    /// True until a character has been created on this device; GlobalUtility.SaveData stores it.
    /// </summary>
    public static bool isFirstTime = PlayerPrefs.GetInt("isFirstTime", 1) == 1;
    /// <summary>
    /// Starts as android whatever the device is; nothing in this class sets it from the running
    /// platform.
    /// </summary>
    public static EnumData.PlatformType platformType = EnumData.PlatformType.android;
    public static EnumData.LanguageType language = EnumData.LanguageType.english;
    /// <summary>
    /// A default-constructed object; unlike isFirstTime it is not loaded from PlayerPrefs here, so
    /// saved settings appear only if other code fills it.
    /// </summary>
    public static LocalSettingData localSettingData = new LocalSettingData();
    public static EnumData.PopupState popupState = EnumData.PopupState.off;
    public static int signalStatus;
    #endregion

    #region Start-up data
    public static InitialData initialData = new InitialData();
    public static bool isShopEnable;
    public static bool isShopUpdatedByServer;
    public static long chipBagValue;
    public static EnumData.CurrencyType chipBagType = EnumData.CurrencyType.silver;
    /// <summary>
    /// Lists in this region start empty, never null, so code can loop over them before the start-up
    /// reply arrives; nothing here clears them when they are refilled.
    /// </summary>
    public static List<BadgeAchievementData> badgeList = new List<BadgeAchievementData>();
    public static List<string> urlBadgeList = new List<string>();
    public static List<EmoticonData> listTopEmot = new List<EmoticonData>();
    public static List<EmoticonData> listTopItem = new List<EmoticonData>();
    public static List<EmoticonData> listTopGift = new List<EmoticonData>();
    public static List<EmoticonData> listEmotItem = new List<EmoticonData>();
    public static List<SKUData> listSKU = new List<SKUData>();
    public static List<GameAvailableData> listGameAvailableData = new List<GameAvailableData>();
    #endregion

    #region Signed-in player
    /// <summary>
    /// Starts as an empty string, while the other strings of this region start null until sign-in
    /// sets them.
    /// </summary>
    public static string apiSession = "";
    public static EnumData.LoginType loginType = EnumData.LoginType.guest;
    public static int playerId;
    public static string userName;
    public static string playerAvatar;
    public static string playerBadge;
    public static string titleName;
    public static int titleId;
    public static int achievememtId;
    public static string facebookId;
    public static string googleId;
    public static string playerMobile;
    public static string userMail;
    public static string referralCode;
    public static bool isCreateCharacterSuccess;

    /// <summary>
    /// Silver, gold and diamond in that order (ids 1, 2, 3): code indexes it [0], [1], [2].
    /// </summary>
    public static List<CurrencyData> listStaticCurrency = new List<CurrencyData>()
    {
        new CurrencyData() { id = (int)EnumData.CurrencyType.silver },
        new CurrencyData() { id = (int)EnumData.CurrencyType.gold },
        new CurrencyData() { id = (int)EnumData.CurrencyType.diamond }
    };
    public static EnumData.CurrencyType clickedCurrency = EnumData.CurrencyType.silver;
    #endregion

    #region Lobby
    /// <summary>
    /// True at each launch; as a static field, a false value set later holds across scene loads
    /// until the app restarts.
    /// </summary>
    public static bool isShowDailyLogin = true;
    public static List<RewardDailyLoginData> listRewardData = new List<RewardDailyLoginData>();
    public static bool isBannedChat;
    public static int chatCount;
    public static bool statusMail;
    public static bool statusAchievement;
    public static List<MailData> listMail = new List<MailData>();
    public static List<EventData> listEventData = new List<EventData>();
    public static JackpotData jackpotData = new JackpotData();
    public static string AnnouncementLastUpdate;
    public static List<AnnouncementData> listGlobalAnnouncement = new List<AnnouncementData>();
    public static List<JackpotAnnouncementData> listGlobalJackpotAnnouncement = new List<JackpotAnnouncementData>();
    #endregion

    #region Achievement and profile
    public static List<AchievementData> listAchievementDataTitle = new List<AchievementData>();
    public static List<AchievementData> listAchievementDataCoins = new List<AchievementData>();
    /// <summary>
    /// Holds a scene object; once its scene unloads, Unity destroys it and this reference then
    /// compares equal to null through Unity's == operator.
    /// </summary>
    public static GameObject overlaySelected;
    public static string urlBadge;
    public static List<PokerProfileCustomizeTitleData> ListTitle = new List<PokerProfileCustomizeTitleData>();
    public static PokerProfileCustomizeFrameData frameData = new PokerProfileCustomizeFrameData();
    public static PokerProfileCustomizeTitleData titleData = new PokerProfileCustomizeTitleData();
    public static PokerProfileCustomizeDealerData dealerData = new PokerProfileCustomizeDealerData();
    public static PokerProfileCustomizeTableData tableData = new PokerProfileCustomizeTableData();
    #endregion

    #region Table
    public static EnumData.PokerType gameType = EnumData.PokerType.regular;
    /// <summary>
    /// SelectChannel in TableSelectRegularSystem sets this to the chosen channel's table data and
    /// copies the channel's channelID onto it before loading the Poker scene.
    /// </summary>
    public static GameTableData selectedTableData = new GameTableData();
    public static int zoneIdSNG;
    public static bool isReconnecting;
    public static int reconnectStatus;
    public static string reconnectMessage;
    public static int reconnectGameId;
    public static int reconnectIsExist;
    public static string reconnectGameUrl;
    public static int reconnectGamePort;
    #endregion
}
