/*
 * Reads typed values out of a dictionary of parsed JSON, with one static getter per type. Each
 * getter returns a default (empty string, 0, false or the current time) when the dictionary is
 * null, the key is absent, or the value is null or prints as empty. A present value is converted
 * through its text, so text that does not parse throws instead of taking the default.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class APIUtility {

    public static string GetString(Dictionary<string, object> value, string key)
    {
        if (value == null || value.ContainsKey(key) == false || value[key] == null ||
            string.IsNullOrEmpty(value[key].ToString()) == true)
        {
            return string.Empty;
        }

        return value[key].ToString();
    }

    public static float GetFloat(Dictionary<string, object> value, string key)
    {
        if (value == null || value.ContainsKey(key) == false || value[key] == null ||
            string.IsNullOrEmpty(value[key].ToString()) == true)
        {
            return 0;
        }

        // The server's decimals use a dot whatever the device's culture, so the value is read in
        // the invariant culture; malformed text throws, only missing or empty input takes the default.
        return float.Parse(Convert.ToString(value[key], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
    }

    public static int GetInt(Dictionary<string, object> value, string key)
    {
        if (value == null || value.ContainsKey(key) == false || value[key] == null ||
            string.IsNullOrEmpty(value[key].ToString()) == true)
        {
            return 0;
        }

        // Parses in the current culture and accepts whole numbers only, so a value such as 3.5
        // throws rather than being truncated.
        return int.Parse(value[key].ToString());
    }

    public static long GetLong(Dictionary<string, object> value, string key)
    {
        if (value == null || value.ContainsKey(key) == false || value[key] == null ||
            string.IsNullOrEmpty(value[key].ToString()) == true)
        {
            return 0;
        }

        return long.Parse(value[key].ToString());
    }

    public static bool GetBool(Dictionary<string, object> value, string key)
    {
        if (value == null || value.ContainsKey(key) == false || value[key] == null ||
            string.IsNullOrEmpty(value[key].ToString()) == true)
        {
            return false;
        }

        // Only the integer 1 maps to true; 0, 2 or -1 all give false, and text such as true throws
        // while parsing.
        int temp = int.Parse(value[key].ToString());

        bool returnValue = false;

        if(temp == 1)
        {
           returnValue = true;
        }

        return returnValue;
    }

    public static DateTime GetDateTime(Dictionary<string, object> value, string key)
    {
        string temp = GetString(value, key);

        // Missing or empty input yields the current local time, so the caller gets a
        // normal-looking timestamp rather than a marker value.
        DateTime returnValue = DateTime.Now;

        // The text must match exactly: a four-digit year, a 24-hour clock and a single space
        // between date and time; any other layout makes ParseExact throw.
        string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        if(string.IsNullOrEmpty(temp) == false)
        {
            returnValue = DateTime.ParseExact(temp, dateTimeFormat, CultureInfo.InvariantCulture);
        }

        return returnValue;
    }
}
