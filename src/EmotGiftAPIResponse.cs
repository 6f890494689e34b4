/*
 * Response type for emoticon and gift data, holding top emoticons, top items and a combined list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CasinoMiniJSON;

public class EmotGiftAPIResponse : APIResponse
{
    public List<EmoticonData> topEmot = new List<EmoticonData>() { };
    public List<EmoticonData> topItem = new List<EmoticonData>() { };

    public List<EmoticonData> allEmotItem = new List<EmoticonData>() { };
}
