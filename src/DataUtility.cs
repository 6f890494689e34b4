using UnityEngine;

/// <summary>
/// What the game keeps in PlayerPrefs between runs: the session, the first-install record, the
/// tutorial offer and the push notification id.
/// </summary>
public static class DataUtility
{
    public static void SaveSessionID(string sessionId)
    {
        PlayerPrefs.SetString("sessionId", sessionId);
    }

    /// <summary>
    /// Puts the stored session, if any, back into StaticData.apiSession.
    /// </summary>
    public static void LoadSessionID()
    {
        StaticData.apiSession = PlayerPrefs.GetString("sessionId");
    }

    public static void RemoveSessionID()
    {
        PlayerPrefs.SetString("sessionId", string.Empty);
        StaticData.apiSession = string.Empty;
    }

    /// <summary>
    /// Forgets the signed-in player in StaticData; GlobalUtility.SaveData then stores the cleared
    /// values.
    /// </summary>
    public static void RemoveStaticUserData()
    {
        StaticData.playerId = 0;
        StaticData.userName = string.Empty;
        StaticData.playerAvatar = string.Empty;
        StaticData.playerBadge = string.Empty;
        StaticData.titleName = string.Empty;
        StaticData.titleId = 0;
        StaticData.achievememtId = 0;
        StaticData.facebookId = string.Empty;
        StaticData.googleId = string.Empty;
        StaticData.playerMobile = string.Empty;
        StaticData.userMail = string.Empty;
        StaticData.loginType = EnumData.LoginType.guest;
    }

    /// <summary>
    /// True while no install has been recorded on this device.
    /// </summary>
    public static bool LoadFirstTimeInstall()
    {
        return string.IsNullOrEmpty(PlayerPrefs.GetString("firstTimeInstall"));
    }

    /// <summary>
    /// Records the install with the device id it was reported with.
    /// </summary>
    public static void SaveFirstTimeInstall(string IMEI)
    {
        PlayerPrefs.SetString("firstTimeInstall", IMEI);
    }

    /// <summary>
    /// True once the player has answered the tutorial offer.
    /// </summary>
    public static bool LoadTutorialPopup()
    {
        return PlayerPrefs.GetInt("tutorialPopup") == 1;
    }

    public static void SaveTutorialPopup(bool isShown)
    {
        PlayerPrefs.SetInt("tutorialPopup", isShown ? 1 : 0);
    }

    public static void SaveNotificationID(string registrationId)
    {
        PlayerPrefs.SetString("notificationId", registrationId);
    }
}
