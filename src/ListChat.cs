/*
 * Colors a chat line's user name and message by chat type. Player lines are gold for both parts,
 * and system lines have a gold name with a light gold message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListChat : MonoBehaviour {

    public Text textUsername;
    public Text textMessage;

    EnumData.ColorTextType nameColor;
    EnumData.ColorTextType chatColor;

    public void Init (string user, string newChat, EnumData.ChatType chatType) {
        // For any other chat type the colors stay as set by the previous Init call on this row, or
        // at the field defaults on the first call.
        switch (chatType) {
            case EnumData.ChatType.player:
                nameColor = EnumData.ColorTextType.gold;
                chatColor = EnumData.ColorTextType.gold;
                break;
            case EnumData.ChatType.system:
                nameColor = EnumData.ColorTextType.gold;
                chatColor = EnumData.ColorTextType.lightGold;
                break;
        }
        textUsername.text = GlobalUtility.ColorTextConverter(nameColor, user);
        textMessage.text = GlobalUtility.ColorTextConverter(chatColor, newChat);
    } 
}
