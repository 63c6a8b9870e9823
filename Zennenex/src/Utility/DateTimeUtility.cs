using System;
using System.Globalization;

namespace Zennenex.Utility
{
    /// <summary>
    /// Computes period boundaries. Day and week boundaries use the Gregorian DateTime, with
    /// Saturday as the first day of the week. Month and year boundaries use PersianCalendar. Every
    /// start gets _startOffset added, and every end gets _endOffset added.
    /// </summary>
    public class DateTimeUtility
    {
        private TimeSpan _startOffset;
        private TimeSpan _endOffset;

        /// <summary>
        /// With zero offsets, starts fall on midnight and ends fall on the midnight that begins the
        /// next period. For example, the last date of 2020-03-05 is 2020-03-06 00:00.
        /// </summary>
        public DateTimeUtility()
            : this(new TimeSpan(0, 0, 0), new TimeSpan(0, 0, 0))
        {

        }

        public DateTimeUtility(TimeSpan startOffset, TimeSpan endOffset)
        {
            // An end offset of -1 second turns each end into 23:59:59 of the period's last day.
            _startOffset = startOffset;
            _endOffset = endOffset;
        }

        #region Get first date of period
        /// <summary>
        /// Gets first date of specified date based on specified period.
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <param name="period">The period of result first date.</param>
        /// <returns>First date of period.</returns>
        public DateTime GetFirstDateOfPeriod(DateTime date, string period)
        {
            // The period is matched case-insensitively. A null period throws on ToLower, and any
            // other unknown text throws the Exception below.
            switch (period.ToLower())
            {
                case "daily":
                    return GetFirstDateOfDay(date);
                case "weekly":
                    return GetFirstDateOfWeek(date);
                case "monthly":
                    return GetFirstDateOfMonth(date);
                case "yearly":
                    return GetFirstDateOfYear(date);
                default:
                    throw new Exception(string.Format("Invalid period parameter.{0}Valid periods: Daily, Weekly, Monthly, Yearly.{1}Current period:{2}", Environment.NewLine, Environment.NewLine, period));
            }
        }

        /// <summary>
        /// Gets first date of specified date based on specified period.
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <param name="period">The period of result first date.</param>
        /// <param name="periodOffset">The offset of period for which first of date is desired e.g for 3 monthe ago the integer value is -3 and for 3 months later its value is 3</param>
        /// <returns>First date of period.</returns>
        public DateTime GetFirstDateOfPeriod(DateTime date, string period, int periodOffset)
        {
            // This uses the same period names and failure behaviour as the overload without an
            // offset.
            switch (period.ToLower())
            {
                case "daily":
                    return GetFirstDateOfDay(date, periodOffset);
                case "weekly":
                    return GetFirstDateOfWeek(date, periodOffset);
                case "monthly":
                    return GetFirstDateOfMonth(date, periodOffset);
                case "yearly":
                    return GetFirstDateOfYear(date, periodOffset);
                default:
                    throw new Exception(string.Format("Invalid period parameter.{0}Valid periods: Daily, Weekly, Monthly, Yearly.{1}Current period:{2}", Environment.NewLine, Environment.NewLine, period));
            }
        }
        /// <summary>
        /// Gets first date of specified date.
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <returns>First date of the specified date.</returns>
        public DateTime GetFirstDateOfDay(DateTime date)
        {
            return GetFirstDateOfDay(date, 0);
        }

        /// <summary>
        ///  Gets first date of specified date.
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <param name="dayOffset">The offset in days for which first of date is desired e.g. for one day ago the integer value is -1 and for one day later its value is 1</param>
        /// <returns>First date of the specified date.</returns>
        public DateTime GetFirstDateOfDay(DateTime date, int dayOffset)
        {
            // The time of day is dropped, and the result always has Kind Unspecified.
            DateTime startDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            //odjust date offset 
            startDate = startDate.AddDays(dayOffset);
            return startDate.Add(_startOffset);
        }

        /// <summary>
        ///  Gets first date of specified week based on saturday as first day of week.
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <returns>first date of specified week.</returns>
        public DateTime GetFirstDateOfWeek(DateTime date)
        {
            return GetFirstDateOfWeek(date, 0);
        }

        /// <summary>
        /// Gets first date of specified week based on saturday as first day of week
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <param name="weekOffset">The offset of period for which first of date is desired e.g for three weeks ago the integer value is -3 and for two weeks later the value is 2</param>
        /// <returns>first date of specified week regarding weekOffset.</returns>
        public DateTime GetFirstDateOfWeek(DateTime date, int weekOffset)
        {
            //assuming saturday as first day of week
            DateTime startDate = date.AddDays(-(((int)date.DayOfWeek + 1) % 7)).AddDays(weekOffset * 7);
            // (DayOfWeek + 1) % 7 is the number of days since Saturday: Saturday gives 0, Sunday 1
            // and Friday 6. A Wednesday (3) therefore steps back 4 days. The time of day is
            // dropped only after the shift and the week offset.
            return new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0).Add(_startOffset);
        }

        /// <summary>
        ///  Gets first date of specified date(which is in Shamsi calender).
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <returns>First date of specified month.</returns>
        public DateTime GetFirstDateOfMonth(DateTime date)
        {
            return GetFirstDateOfMonth(date, 0);
        }

        /// <summary>
        /// Gets first date of specified date(which is in Shamsi calender).
        /// </summary>
        /// <param name="date">The date whose first date is desired.</param>
        /// <param name="monthOffset">The offset of period for which first of date is desired e.g for two monthe ago the integer value is -2 and for two months later it is 2</param>
        /// <returns>First date of specified month.</returns>
        public DateTime GetFirstDateOfMonth(DateTime date, int monthOffset)
        {
            PersianCalendar perDate = new PersianCalendar();
            int monthNumber = perDate.GetMonth(date);
            int year = perDate.GetYear(date);

            // monthIndex is zero-based so that the year carry and the month wrap work for negative
            // offsets too.
            int monthIndex = monthNumber + monthOffset - 1;
            // C# division truncates toward zero, so subtracting 11 makes negative indexes round
            // down. For example, month 2 with offset -3 gives index -2 and a year change of -13/12
            // = -1.
            year += monthIndex >= 0 ? monthIndex / 12 : (monthIndex - 11) / 12;
            // This keeps the month in 1–12 for negative indexes. For example, index -2 gives (-2 +
            // 12) % 12 + 1 = 11, and index 12 gives month 1 of the next year.
            monthNumber = (monthIndex % 12 + 12) % 12 + 1;//new month number

            // ToDateTime throws ArgumentOutOfRangeException if the shifted year falls outside the
            // range PersianCalendar supports.
            return perDate.ToDateTime(year, monthNumber, 1, 0, 0, 0, 0).Add(_startOffset);
        }

        /// <summary>
        /// Gets number of Shamsi months spanned by the two specified dates, both months included.
        /// </summary>
        /// <param name="fromDate">The first date.</param>
        /// <param name="toDate">The second date.</param>
        /// <returns>Number of months between the two dates, inclusive.</returns>
        public int GetCountDateOfMonth(DateTime fromDate, DateTime toDate)
        {
            PersianCalendar perDate = new PersianCalendar();
            // Math.Abs makes the order of the two dates irrelevant, and +1 counts both end months.
            // For example, 1399/11 to 1400/02 gives |(-12) + 9| + 1 = 4.
            return Math.Abs((12 * (perDate.GetYear(fromDate) - perDate.GetYear(toDate)) + perDate.GetMonth(fromDate) - perDate.GetMonth(toDate))) + 1;
        }

        /// <summary>
        ///  Returns first date of year(based on Persian calender)
        /// </summary>
        /// <param name="date">The date whose first year is desired.</param>
        /// <returns>First date of year.</returns>
        public DateTime GetFirstDateOfYear(DateTime date)
        {
            return GetFirstDateOfYear(date, 0);
        }

        /// <summary>
        ///  Returns first date of year(based on Persian calender).
        /// </summary>
        /// <param name="date">The date whose first year is desired.</param>
        /// <param name="yearOffset">The offset of period for which first of date is desired e.g two years ago the integer value is -2 and for two years later its value is 2</param>
        /// <returns>First date of year.</returns>
        public DateTime GetFirstDateOfYear(DateTime date, int yearOffset)
        {
            PersianCalendar perDate = new PersianCalendar();
            int year = perDate.GetYear(date);
            year += yearOffset;

            // The Persian year starts on month 1, day 1, converted back to a Gregorian DateTime.
            return perDate.ToDateTime(year, 1, 1, 0, 0, 0, 0).Add(_startOffset);
        }
        #endregion

        #region Get last date of period
        /// <summary>
        /// Gets last date of specified date for specified period.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <param name="period">The period of result.</param>
        /// <param name="periodOffset">The offset of period for which last of date is desired.</param>
        /// <returns>Last date of specified period.</returns>
        public DateTime GetLastDateOfPeriod(DateTime date, string period, int periodOffset)
        {
            switch (period.ToLower())
            {
                case "daily":
                    return GetLastDateOfDay(date, periodOffset);
                case "weekly":
                    return GetLastDateOfWeek(date, periodOffset);
                case "monthly":
                    return GetLastDateOfMonth(date, periodOffset);
                case "yearly":
                    return GetLastDateOfYear(date, periodOffset);
                default:
                    throw new Exception(string.Format("Invalid period parameter.{0}Valid periods: Daily, Weekly, Monthly, Yearly.{1}Current period:{2}", Environment.NewLine, Environment.NewLine, period));
            }
        }

        /// <summary>
        /// Gets last date of specified date for specified period.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <param name="period">The period of result.</param>
        /// <returns>Last date of specified period.</returns>
        public DateTime GetLastDateOfPeriod(DateTime date, string period)
        {
            return GetLastDateOfPeriod(date, period, 0);
        }

        /// <summary>
        /// Gets last date of specified.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <param name="dayOffset">The offset of period for which last of date is desired e.g one day ago the integer value is -1 and for one day later its value is 1</param>
        /// <returns>Last date of specified date.</returns>
        public DateTime GetLastDateOfDay(DateTime date, int dayOffset)
        {
            DateTime startDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            // The end is the midnight that begins the following day. With a zero end offset, this
            // equals GetFirstDateOfDay(date, dayOffset + 1).
            startDate = startDate.AddDays(1);

            //odjust date offset 
            startDate = startDate.AddDays(dayOffset);
            return startDate.Add(_endOffset);
        }

        /// <summary>
        /// Gets last date of specified date.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <returns>Last date of specified date.</returns>
        public DateTime GetLastDateOfDay(DateTime date)
        {
            return GetLastDateOfDay(date, 0);
        }

        /// <summary> 
        /// Gets last date of specified week.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <param name="weekOffset">The offset of period for which last of date is desired e.g.one week ago the integer value is -1 and for one week later its value is 1</param>
        /// <returns>Last date of specified week.</returns>
        public DateTime GetLastDateOfWeek(DateTime date, int weekOffset)
        {
            // This uses the same Saturday alignment as GetFirstDateOfWeek.
            DateTime endDate = date.AddDays(-(((int)date.DayOfWeek + 1) % 7));

            endDate = endDate.AddDays(weekOffset * 7);
            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 0, 0, 0);
            // Adding 7 days to the week's Saturday gives the midnight of the next Saturday, which
            // is where the week ends.
            endDate = endDate.AddDays(7);

            return endDate.Add(_endOffset);
        }

        /// <summary>
        /// Gets last date of specified week.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <returns>Last date of specified week.</returns>
        public DateTime GetLastDateOfWeek(DateTime date)
        {
            return GetLastDateOfWeek(date, 0);
        }

        /// <summary>
        /// Gets last date of specified date.
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <param name="monthOffset">The offset of period for which last of date is desired e.g one month ago the integer value is -1 and for one month later its value is 1</param>
        /// <returns>Last date of specified date.</returns>
        public DateTime GetLastDateOfMonth(DateTime date, int monthOffset)
        {
            PersianCalendar perDate = new PersianCalendar();
            int monthNumber = perDate.GetMonth(date);
            int year = perDate.GetYear(date);

            // This moves to the month after the date's month first, carrying into the next year
            // from month 12. The result is then the first day of the month that follows the target
            // month.
            if (monthNumber == 12)
            {
                monthNumber = 1;
                year++;
            }
            else
                monthNumber++;

            // This is the same zero-based month arithmetic as GetFirstDateOfMonth. For example,
            // 1402/12 with offset 0 ends at 1403/01/01.
            int monthIndex = monthNumber + monthOffset - 1;
            year += monthIndex >= 0 ? monthIndex / 12 : (monthIndex - 11) / 12;
            monthNumber = (monthIndex % 12 + 12) % 12 + 1;//new month number

            return perDate.ToDateTime(year, monthNumber, 1, 0, 0, 0, 0).Add(_endOffset);
        }

        /// <summary>
        /// Gets last date of specified date
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <returns>Last date of specified date.</returns>
        public DateTime GetLastDateOfMonth(DateTime date)
        {
            return GetLastDateOfMonth(date, 0);
        }

        /// <summary>
        /// Gets last date of specified date(based on Shamsi calender )
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <param name="yearOffset">The offset of period for which last of date is desired e.g one year ago the integer value is -1 and for one year later its value is 1</param>
        /// <returns>Last date of specified date.</returns>
        public DateTime GetLastDateOfYear(DateTime date, int yearOffset)
        {
            PersianCalendar perDate = new PersianCalendar();

            int year = perDate.GetYear(date);
            // The end of a year is day 1 of the following Persian year.
            year++;
            year += yearOffset;

            return perDate.ToDateTime(year, 1, 1, 0, 0, 0, 0).Add(_endOffset);
        }

        /// <summary>
        /// Gets last date of specified date(based on Shamsi calender )
        /// </summary>
        /// <param name="date">The date whose last date is desired.</param>
        /// <returns>Last date of specified date.</returns>
        public DateTime GetLastDateOfYear(DateTime date)
        {
            return GetLastDateOfYear(date, 0);
        }

        #endregion

        #region Serialize date informations
        /// <summary>
        /// Gets name of day of the week for specified date.
        /// </summary>
        /// <param name="date">The specified date.</param>
        /// <returns>Name of day of tehe week.</returns>
        public string GetDayName(DateTime date)
        {
            // Every DayOfWeek value a DateTime can return is matched, so the empty default is
            // never reached from a real date.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    return "جمعه";
                case DayOfWeek.Monday:
                    return "دوشنبه";
                case DayOfWeek.Saturday:
                    return "شنبه";
                case DayOfWeek.Sunday:
                    return "یک شنبه";
                case DayOfWeek.Thursday:
                    return "پنج شنبه";
                case DayOfWeek.Tuesday:
                    return "سه شنبه";
                case DayOfWeek.Wednesday:
                    return "چهارشنبه";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Gets month name of specified month number based on Persian calender.
        /// </summary>
        /// <param name="monthNumber">The month number.</param>
        /// <returns>The month name.</returns>
        public string GetMonthName(int monthNumber)
        {
            // Numbers outside 1–12 return an empty string instead of throwing.
            switch (monthNumber)
            {
                case 1:
                    return "فروردین";
                case 2:
                    return "اردیبهشت";
                case 3:
                    return "خرداد";
                case 4:
                    return "تیر";
                case 5:
                    return "مرداد";
                case 6:
                    return "شهریور";
                case 7:
                    return "مهر";
                case 8:
                    return "آبان";
                case 9:
                    return "آذر";
                case 10:
                    return "دی";
                case 11:
                    return "بهمن";
                case 12:
                    return "اسفند";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Gets number of days in month for specified date.
        /// </summary>
        /// <param name="date">The specified date.</param>
        /// <returns>Number of days in the specified month.</returns>
        public int GetDaysInMonth(DateTime date)
        {
            PersianCalendar perDate = new PersianCalendar();
            int year = perDate.GetYear(date);
            int monthNumber = perDate.GetMonth(date);
            // Month lengths follow PersianCalendar: 31 days for months 1–6, 30 for months 7–11,
            // and 29 or 30 for month 12 depending on the leap year.
            return perDate.GetDaysInMonth(year, monthNumber);
        }

        /// <summary>
        /// Gets persian date for specified date e.g:1386/11/29
        /// </summary>
        /// <param name="date">The specified date.</param>
        /// <returns>Persian date for specified date e.g:1386/11/29</returns>
        public string GetPersianDate(DateTime date)
        {
            PersianCalendar pcal = new PersianCalendar();
            // Parts are not zero-padded, so month 1, day 5 of 1386 comes out as 1386/1/5.
            return pcal.GetYear(date).ToString() + "/" + pcal.GetMonth(date).ToString() + "/" + pcal.GetDayOfMonth(date).ToString();
        }
        #endregion

        /// <summary>
        /// Gets int month of specified date.
        /// </summary>
        /// <param name="date">The specified date.</param>
        /// <returns>Month number of the specified date in Persian calender.</returns>
        public int GetMonth(DateTime date)
        {
            PersianCalendar perDate = new PersianCalendar();
            // This is the Persian month, 1–12, not the Gregorian one.
            return perDate.GetMonth(date);
        }
    }
}
