/*
 * Reads the sign-in count and last sign-in date from PlayerPrefs on each access.
 */
using System;
using System.Globalization;

// 签到：已签天数，和上次签到日期到今天隔了几天
public class SignMgr : Singleton<SignMgr>
{
    private const string SIGN_DAY = "SignDay";
    private const string SIGN_DATE = "SignDate";

    public int SignDay => LocalSave.GetInt(SIGN_DAY, 0);

    public int dayInterval
    {
        get
        {
            string date = LocalSave.GetString(SIGN_DATE, "");
            if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime signDate))
            {
                return 1;
            }
            // Local calendar days only: signed at 23:59 and read at 00:01 gives 1.
            return (DateTime.Today - signDate.Date).Days;
        }
    }
}
