/*
 * Formats numbers for display. Below one million it floors the number and adds comma thousands
 * separators. Above that it keeps two floored decimals and adds a suffix for each power of a
 * thousand.
 */
using System;
using System.Globalization;

// 放置游戏的大数显示：一百万以下带千分位，往上 M、B、T，再往上 aa、ab……直到 10^100
public static class AcNumMgr
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    public static string ACNum(double num)
    {
        if (num < 1000000)
        {
            return Math.Floor(num).ToString("N0", CultureInfo.InvariantCulture);
        }
        int group = (int)Math.Floor(Math.Log10(num) / 3);
        // For example, 12,345,678 is in group 2 and 12.345678 floors to 12.34, so the result is
        // "12.34M".
        double value = Math.Floor(num / Math.Pow(10, group * 3) * 100) / 100;
        return value.ToString("0.##", CultureInfo.InvariantCulture) + GetUnit(group);
    }

    private static string GetUnit(int group)
    {
        if (group < units.Length)
        {
            return units[group];
        }
        int index = group - units.Length;
        // Past "T" the suffix is two letters: group 5 gives "aa" and group 6 gives "ab".
        return "" + (char)('a' + index / 26) + (char)('a' + index % 26);
    }
}
