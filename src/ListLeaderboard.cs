/*
 * Fills one leaderboard row: it resets the optional widgets, translates the button labels, sets
 * the name and starts loading the profile picture. The rank shows as an icon for ranks 1 to 3 and
 * as a number otherwise. One stat column is chosen by ranking type. The local player's own row
 * gets a highlight background and no info or mail buttons, and the buttons pass the row's data to
 * the callbacks from Init.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ListLeaderboard : MonoBehaviour {

    public Text textRank;
    public Text textUsername;
    public Image iconRank;
    public Image profilePicture;
    public Image iconChip;
    public GameObject totalChip;
    public GameObject winRatio;
    public GameObject playTime;
    public GameObject btnInfo;
    public GameObject btnMail;
    public Image background;
    public Sprite playerSpriteBG;

    public Text leaderboardPrefabBtnInfo;
    public Text leaderboardBtnWriteMail;

    LeaderboardData dataLeaderboard;
    Action<LeaderboardData> info;
    Action<LeaderboardData> mail;

    public void Init (LeaderboardData data, Action<LeaderboardData> infoBtn, Action<LeaderboardData> mailBtn) {
        // Hides all three stat columns and both rank widgets first, so that only the ones chosen
        // below become visible.
        DefaultCondition();

        dataLeaderboard = data;
        info = infoBtn;
        mail = mailBtn;

        LanguageManager.instance.SafeTranslateText(leaderboardPrefabBtnInfo, "leaderboard_prefab_btn_info");
        LanguageManager.instance.SafeTranslateText(leaderboardBtnWriteMail, "leaderboard_btn_write_mail");

        textUsername.text = dataLeaderboard.dataPokerPlayer.playerName;
        if (!string.IsNullOrEmpty(data.dataPokerPlayer.playerURLProfilePicture)) {
            // The coroutine runs on this component, so it stops if the row is destroyed or
            // deactivated before the image arrives.
            StartCoroutine(CoreAPI.instance.LoadImage(data.dataPokerPlayer.playerURLProfilePicture, null, profilePicture));
        }
        RankFormatter(dataLeaderboard.ranking);
        // This only applies the highlight and hides the buttons; other rows keep whatever
        // background and buttons they already have.
        if(StaticData.playerId == dataLeaderboard.dataPokerPlayer.playerID)
        {
            background.sprite = playerSpriteBG;
            btnInfo.SetActive(false);
            btnMail.SetActive(false);
        }
        if(dataLeaderboard.rankingType == EnumData.LeaderboardType.playTime)
        {
            playTime.SetActive(true);
            playTime.GetComponent<Text>().text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, dataLeaderboard.playTime);
        }
        else if(dataLeaderboard.rankingType == EnumData.LeaderboardType.totalWin)
        {
            winRatio.SetActive(true);
            winRatio.GetComponent<Text>().text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, dataLeaderboard.dataPokerPlayer.profileWinRatio.ToString() + "%");
        }
        else
        {
            // Richest and biggest-win rankings put a chip total in the column. Any other type
            // activates the column and sets its chip icon without changing its text.
            if(dataLeaderboard.rankingType == EnumData.LeaderboardType.richest)
            {
                totalChip.GetComponent<Text>().text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, GlobalUtility.CurrencyFormater(dataLeaderboard.richestChip));
            }
            else if(dataLeaderboard.rankingType == EnumData.LeaderboardType.biggestWin)
            {
                totalChip.GetComponent<Text>().text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, GlobalUtility.CurrencyFormater(dataLeaderboard.dataPokerPlayer.profileHighestWin));
            }
            totalChip.SetActive(true);
            GlobalSystem.instance.SpriteChipFormatter(iconChip, (int)dataLeaderboard.rankCurrencyId);
        }
    }

    void DefaultCondition () {
        totalChip.SetActive(false);
        winRatio.SetActive(false);
        playTime.SetActive(false);
        iconRank.enabled = false;
        textRank.enabled = false;
    }

    void RankFormatter (int rank) {
        // Example: rank 2 uses the rank icon, while 0, negative values and 4 or more show as text;
        // rank 0 shows "0".
        if(rank <= 3 && rank > 0)
        {
            iconRank.enabled = true;
            GlobalSystem.instance.SpriteRankFormatter(iconRank, rank);
        }
        else
        {
            textRank.enabled = true;
            textRank.text = rank.ToString();
        }
    }

    public void BtnInfo () {
        // Both handlers call their callbacks without a null check, so Init must have been given
        // non-null actions.
        info(dataLeaderboard);
    }

    public void BtnMail () {
        mail(dataLeaderboard);
    }
}
