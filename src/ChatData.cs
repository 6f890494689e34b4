/*
 * Serializable chat entry holding a sender name and message text.
 */
using System;


[Serializable]
public class ChatData
{
  public string userName;
  public string chatMessage;
}
