/*
 * Shows one scrolling announcement banner. Init colors the text by announcement type, then a
 * repeating invoke slides the text left by a fixed step until it passes a limit and wraps it back
 * to the right. After the allowed number of passes the banner destroys itself and notifies
 * GlobalSystem. The scroll limit grows with the number of global announcements, and tapping the
 * banner opens its URL when one is set.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ListAnnouncementInfo : MonoBehaviour {

    public RectTransform runningTextRect;
    public Text AnnoucementTextPlace;
    string announInfo;
    string announUrl;
    float runningTextSpeed;
    float runningTextMaxX;
    /// <summary>
    /// Counts completed passes. CheckCount compares it with maxRepeat, so with maxRepeat at 1 the
    /// banner is removed after its first wrap.
    /// </summary>
    int countRepeat = 0;
    int maxRepeat = 1;

    void RemoveListAnnouncement () {
        // Destroy takes effect at the end of the frame, so the repeat is cancelled first to stop
        // any further MoveText calls.
        CancelInvoke("MoveText");
        countRepeat = 0;
        Destroy(gameObject);
        GlobalSystem.instance.RemoveFinishListAnnouncement();
    }

    public void Init (AnnouncementData data) {
        announInfo = data.announcementText;
        announUrl = data.announcementUrl;

        if(string.IsNullOrEmpty(announInfo))
        {
            // An empty text has nothing to scroll: the object is hidden and removed at once, and
            // the global system is told it finished.
            gameObject.SetActive(false);
            RemoveListAnnouncement();
            return;
        }
        else if(data.typeAnnouncement == 0)
        {
            // Type 0 shows the text in white; any other type shows it in gold.
            AnnoucementTextPlace.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, announInfo);
        }
        else{
            AnnoucementTextPlace.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, announInfo);
        }
        StartInit();
    }

    void StartInit () {
        // The limit is 1000 per announcement for counts 1 to 4, and 5000 for five or more. A count
        // of 0 falls to the else branch and uses 1920. Speed, delay and interval are the same in
        // every branch: 5 units every 1/30 s, or 150 units per second. Example: with limit 1000, a
        // pass from +1000 to -1000 takes 400 calls, about 13.3 s.
        if(StaticData.listGlobalAnnouncement.Count == 1)
        {
            runningTextMaxX = 1000;

            runningTextSpeed = 5;
            float seconds = 0.033333333333f;
            InvokeRepeating("MoveText", 0.5f, seconds);
        }
        else if (StaticData.listGlobalAnnouncement.Count == 2)
        {
            runningTextMaxX = 2000;

            runningTextSpeed = 5;
            float seconds = 0.033333333333f;
            InvokeRepeating("MoveText", 0.5f, seconds);
        }
        else if(StaticData.listGlobalAnnouncement.Count == 3)
        {
            runningTextMaxX = 3000;
            
            runningTextSpeed = 5;
            float seconds = 0.033333333333f;
            InvokeRepeating("MoveText", 0.5f, seconds);
        }
        else if(StaticData.listGlobalAnnouncement.Count == 4)
        {
            runningTextMaxX = 4000;
            
            runningTextSpeed = 5;
            float seconds = 0.033333333333f;
            InvokeRepeating("MoveText", 0.5f, seconds);
        }
        else if(StaticData.listGlobalAnnouncement.Count >= 5)
        {
            runningTextMaxX = 5000;
            
            runningTextSpeed = 5;
            float seconds = 0.033333333333f;
            InvokeRepeating("MoveText", 0.5f, seconds);
        }
        else
        {
            runningTextMaxX = 1920;
            
            runningTextSpeed = 5;
            float seconds = 0.033333333333f;
            InvokeRepeating("MoveText", 0.5f, seconds);
        }
    }

    void MoveText () {
        Vector2 tempV2 = new Vector2 (0,0);
        // The text moves while x is still above -limit. Once it is at or below that value, it
        // jumps to +limit and enters again from the right.
        if(runningTextRect.anchoredPosition.x > -runningTextMaxX)
        {
            tempV2 = new Vector2(runningTextRect.anchoredPosition.x - runningTextSpeed, runningTextRect.anchoredPosition.y);
        }
        else
        {
            tempV2 = new Vector2(runningTextMaxX, runningTextRect.anchoredPosition.y);
            // CheckCount may destroy the object here, but this call still assigns the new position
            // below.
            countRepeat += 1;
            CheckCount();
        }
        runningTextRect.anchoredPosition = tempV2;
    }

    void CheckCount () {
        if(countRepeat == maxRepeat)
        {
            RemoveListAnnouncement();
        }
    }

    public void AnnouncementPress () {
        // The press does nothing for an empty URL or for the literal text "undefined".
        if(!string.IsNullOrEmpty(announUrl) && announUrl != "undefined") {
            try
            {
                Application.OpenURL(announUrl);
            }
            catch (Exception)
            {
                Debug.Log("failed to load.");
            }
        }
    }
}
