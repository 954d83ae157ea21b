/*
 * Checks Com's date, age, padding and escaping helpers against exact expected strings. xUnit
 * builds a new test class instance for each test, so the shared Com field carries no state between
 * tests.
 */
using System;
using System.Globalization;
using SlideShowConsole;
using Xunit;

public class ComTests
{
    private Com com = new Com();

    [Fact]
    public void Era()
    {
        // The day before and the day of the era change must map to different era names, and the
        // new era's first year is written as 01.
        Assert.Equal("平成31年04月30日", com.SeirekiToWareki("2019/04/30"));
        string wareki = com.SeirekiToWareki("2019/05/01");
        Assert.Equal("令和01年05月01日", wareki);
        Assert.Equal("令和", com.WarekiToGengo(wareki));
        Assert.Equal("01", com.WarekiToYear(wareki));
        Assert.Equal("05", com.WarekiToMonth(wareki));
        Assert.Equal("01", com.WarekiToDay(wareki));
        // Input without zero-padded month and day is expected back unchanged. WarekiToYear also
        // returns such a string as given, and null or empty input yields an empty string.
        Assert.Equal("2019/5/1", com.SeirekiToWareki("2019/5/1"));
        Assert.Equal("令和1年5月1日", com.WarekiToYear("令和1年5月1日"));
        Assert.Equal("", com.SeirekiToWareki(null));
        Assert.Equal("", com.WarekiToGengo(""));
    }

    [Fact]
    public void DateStrings()
    {
        Assert.Equal("20190401", com.DateToChar("2019/04/01"));
        Assert.Equal("2019/04/01", com.CharToDate("20190401"));
        // An impossible day, or a string shorter than eight digits, is expected back with a
        // leading asterisk.
        Assert.Equal("*20190230", com.CharToDate("20190230"));
        Assert.Equal("*2019041", com.CharToDate("2019041"));
        Assert.Equal("2019/04/01 12:34:56", com.CharToDateTime("20190401123456"));
    }

    [Fact]
    public void AgesAndSpans()
    {
        // InvariantCulture keeps the slash, which a culture-sensitive format would replace with
        // the local date separator.
        string birthday = DateTime.Today.AddYears(-20).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        string tomorrow = DateTime.Today.AddYears(-20).AddDays(1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        Assert.Equal("20 歳", com.GetAGE(birthday));
        Assert.Equal("19 歳", com.GetAGE(tomorrow));
        Assert.Equal("20 歳", com.GetTimeSpan("2000/01/01", "2020/01/01", 1));
        Assert.Equal("1年1ヶ月3日", com.GetTimeSpan("2019/04/01", "2020/05/03", 2));
        Assert.Equal("", com.GetTimeSpan("2020/01/02", "2020/01/01", 1));
        Assert.Equal("", com.GetTimeSpan("2000/01/01", "2020/01/01", 3));
        Assert.Equal("", com.GetTimeSpan("2000/01/01", null, 1));
    }

    [Fact]
    public void ZeroPadding()
    {
        // ZeroPlus pads to ten characters. ZeroMinus strips leading zeros but leaves one for an
        // all-zero string.
        Assert.Equal("0000000123", com.ZeroPlus("123"));
        Assert.Equal("123", com.ZeroMinus("0000000123"));
        Assert.Equal("0", com.ZeroMinus("00000000000"));
    }

    [Fact]
    public void Escaping()
    {
        Assert.Equal("O\\'Brien\\, Tokyo", com.GetEscapeChar("O'Brien, Tokyo"));
    }
}
