/*
 * Checks how APIUtility reads typed values out of decoded JSON dictionaries: defaults for missing,
 * null or empty entries, the number types CasinoMiniJSON produces, decimals that read the same in
 * any culture, and which strings throw FormatException. Each test builds its data by hand or with
 * Json.Deserialize and calls the getters directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CasinoMiniJSON;
using Xunit;

public class APIUtilityTests
{
    [Fact]
    public void MissingNullOrEmptyValuesGiveTheDefaults()
    {
        Dictionary<string, object> data = new Dictionary<string, object> { { "empty", "" }, { "nothing", null } };
        // The null source stands for a reply with no data at all, and each key is a different
        // empty case: missing, empty string and JSON null.
        foreach (Dictionary<string, object> source in new[] { null, data })
        {
            foreach (string key in new[] { "absent", "empty", "nothing" })
            {
                Assert.Equal(string.Empty, APIUtility.GetString(source, key));
                Assert.Equal(0, APIUtility.GetInt(source, key));
                Assert.Equal(0L, APIUtility.GetLong(source, key));
                Assert.Equal(0f, APIUtility.GetFloat(source, key));
                Assert.False(APIUtility.GetBool(source, key));
            }
        }
    }

    [Fact]
    public void ServerJsonReadsAsTypedValues()
    {
        Dictionary<string, object> data = Json.Deserialize(
            "{\"status\":1,\"chip\":12345678901,\"name\":\"Ann\",\"flag\":1,\"off\":0,\"two\":2,\"time\":\"2024-01-31 13:05:00\"}") as Dictionary<string, object>;

        // CasinoMiniJSON gives whole numbers as long, and 12345678901 is beyond int range, so only
        // GetLong can carry it.
        Assert.IsType<long>(data["status"]);
        Assert.Equal(1, APIUtility.GetInt(data, "status"));
        Assert.Equal(12345678901L, APIUtility.GetLong(data, "chip"));
        Assert.Equal("Ann", APIUtility.GetString(data, "name"));
        Assert.True(APIUtility.GetBool(data, "flag"));
        Assert.False(APIUtility.GetBool(data, "off"));
        // The test expects 2 to read false, so only the value 1 counts as true.
        Assert.False(APIUtility.GetBool(data, "two"));
        Assert.Equal(new DateTime(2024, 1, 31, 13, 5, 0), APIUtility.GetDateTime(data, "time"));
    }

    /// <summary>A device whose culture writes decimals with a comma reads the server's dot decimals, numbers or text, the same.</summary>
    [Fact]
    public void DecimalsReadTheSameInACommaCulture()
    {
        Dictionary<string, object> data = Json.Deserialize("{\"ratio\":1.5,\"text\":\"2.25\"}") as Dictionary<string, object>;
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes 1,5, so the text "2.25" must be parsed without the current culture to give
        // 2.25; the finally block restores the culture so later tests are unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(1.5f, APIUtility.GetFloat(data, "ratio"));
            Assert.Equal(2.25f, APIUtility.GetFloat(data, "text"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void BoolTextAndOtherDateShapesThrowFormatException()
    {
        Dictionary<string, object> data = new Dictionary<string, object> { { "flag", "true" }, { "iso", "2024-01-31T13:05:00" }, { "short", "2024-01-31" } };

        Assert.Throws<FormatException>(() => APIUtility.GetBool(data, "flag"));
        Assert.Throws<FormatException>(() => APIUtility.GetDateTime(data, "iso"));
        Assert.Throws<FormatException>(() => APIUtility.GetDateTime(data, "short"));
    }

    [Fact]
    public void MissingDateIsTheCurrentTime()
    {
        DateTime before = DateTime.Now;
        // A missing date is expected to be the current time, so the check can only place it
        // between times taken before and after the call.
        DateTime read = APIUtility.GetDateTime(new Dictionary<string, object>(), "time");

        Assert.InRange(read, before, DateTime.Now);
    }
}
