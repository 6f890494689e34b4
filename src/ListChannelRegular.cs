using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Channel row showing how full the channel is, with an overlay that marks the channel as
/// unavailable.
/// </summary>
public class ListChannelRegular : MonoBehaviour {

    public Text textChannelName;
    public Text textChannelQuota;
    public Image foreground;
    public GameObject overlay;
    
    GameChannelData dataChannel;
    Action<GameChannelData> action;

    public void Init (GameChannelData data, Action<GameChannelData> act) {
        // The overlay is cleared first because a reused row may still have it on from earlier
        // data.
        if(overlay.activeSelf){
            overlay.SetActive(false);
        }
        dataChannel = data;
        action = act;
        if(dataChannel.channelStatus != 1){
            overlay.SetActive(true);
        }
        textChannelName.text = data.channelName;

        // Example: 80 of 100 gives 0.8, which is Medium because the check is strictly greater.
        // A ratio of 1 or more reads Full, so over-capacity counts are Full too. A threshold of 0
        // gives NaN or Infinity.
        float ratio = (float)dataChannel.currentNumber/(float)dataChannel.thresholdNumber;
        if(ratio >= 1)
        {
            textChannelQuota.text = "Full";
            textChannelQuota.color = Color.red;
            overlay.SetActive(true);
        }
        else if(ratio > 0.8)
        {
            textChannelQuota.text = "High";
            textChannelQuota.color = new Color(255/255f,202/255f,67/255f,255/255f);
        }
        else
        {
            textChannelQuota.text = "Medium";
            textChannelQuota.color = Color.green;
        }
    }

    public void BtnSelf () {
        Debug.Log("Enter This Channel");
        action(dataChannel);
    }
}
