/*
 * Response type that holds a list of game channels.
 */
using UnityEngine;
using System.Collections.Generic;
using CasinoMiniJSON;

class RegularChannelSelectionAPIResponse : APIResponse
{
    public List<GameChannelData> listChannel = new List<GameChannelData>() { };
}
