// Stand-in for the maker's General library, which can't be had here: only the members that this
// program calls, written from their callers.
using System;
using System.Globalization;

namespace General
{
    public static class CDateTimeUtility
    {
        public static DateTime ConvertPersianToGregorianDateTime(int iYear, int iMonth, int iDay, int iHour, int iMinute, int iSecond, int iMillisecond)
        {
            return new PersianCalendar().ToDateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond, iMillisecond);
        }

        /// <summary>
        /// "yyyy/mm/dd/dw": the Persian date and (int)DayOfWeek; bTwoDigits pads month and day.
        /// </summary>
        public static string ConvertGregorianToPersianDateTime(DateTime dtDateTime, bool bTwoDigits)
        {
            PersianCalendar pcCalendar = new PersianCalendar();
            string sFormat = bTwoDigits ? "00" : "0";
            return pcCalendar.GetYear(dtDateTime).ToString("0000") + "/" + pcCalendar.GetMonth(dtDateTime).ToString(sFormat) + "/"
                + pcCalendar.GetDayOfMonth(dtDateTime).ToString(sFormat) + "/" + (int)pcCalendar.GetDayOfWeek(dtDateTime);
        }
    }
}
