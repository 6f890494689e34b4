/*
 * Holds a chat display reply: a counter and a list of chat entries.
 */
using System.Collections.Generic;

internal class DisplayChatAPIResponse : APIResponse
{
    public int chatCounter;
    /// <summary>
    /// Set to an empty list rather than null when the object is created.
    /// </summary>
    public List<ChatData> listChat = new List<ChatData>();
}
