/*
 * Response type carrying a list of event data from one API call.
 */
using CasinoMiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class EventDataResponse : APIResponse
{
	public List<EventData> listEvent = new List<EventData>();
}
