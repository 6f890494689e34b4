/*
 * Fills an invite reward row with its requirement, reward text and reward chip icon, and shows the
 * clear panel only when the invite is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListInvite : MonoBehaviour {

    public Text textRequirement;
    public Text textReward;
    public Image chipReward;
    public GameObject panelClear;
    
    InviteData dataInvite;

    public void Init (InviteData data) {
        dataInvite = data;
        textRequirement.text = dataInvite.inviteRequirement;
        textReward.text = dataInvite.inviteReward;

        GlobalSystem.instance.SpriteChipFormatter(chipReward, (int)dataInvite.rewardCurrencyId);
        // Both branches set the panel explicitly, so a reused row does not keep the state from
        // earlier data.
        if(dataInvite.isCleared){
            panelClear.SetActive(true);
        }
        else{
            panelClear.SetActive(false);
        }
    }
}
