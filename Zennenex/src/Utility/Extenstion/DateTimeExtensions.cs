using System;
using System.Globalization;

namespace Zennenex.Utility.Extenstion
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// این متد لحظه ای که به صورت تاریخ میلادی هست را بر اساس فرمت
        /// ی که ارسال کرده اید به تاریخ شمسی تبدیل می کند
        /// نمونه فرمت : 
        /// YYYY/MM/DD  =>1388/08/24
        /// YY/MM/DD => 88/08/05
        /// YYYY/M/D => 1388/8/5
        /// YYYY/MM/DD hh:mm:ss =>1388/08/24 14:25:59
        /// </summary>
        /// <param name="input">تاریخ میلادی</param>
        /// <param name="format">فرمت خروجی</param>
        /// <returns>تاریخ شمسی</returns>
        public static string ToLocalizedString(this DateTime input, string format)
        {
            int year = 0;       // سال
            int month = 0;      // ماه
            int day = 0;        // روز

            int hour = input.Hour;  // ساعت
            int minute = input.Minute; // دقیقه
            int second = input.Second; // ثانیه

            PersianCalendar pc = new PersianCalendar();

            // سال شمسی 
            year = pc.GetYear(input);
            // ماه شمسی
            month = pc.GetMonth(input);
            // روز شمسی
            day = pc.GetDayOfMonth(input);

            // Longer tokens must be replaced before shorter ones, otherwise "YYYY" would be
            // consumed by "YY" and "MM" by "M". Tokens are case-sensitive, so "MM" is the month
            // and "mm" is the minute. "0#" pads to two digits, so 8 becomes "08". "YY" uses year %
            // 100, so 1405 becomes "05". Any other letters M, D, h, m or s in the format are
            // replaced as well.
            return format.Replace("YYYY", year.ToString("0###"))
                        .Replace("YY", (year % 100).ToString("0#"))
                        .Replace("MM", month.ToString("0#"))
                        .Replace("M", month.ToString("##"))
                        .Replace("DD", day.ToString("0#"))
                        .Replace("D", day.ToString("##"))
                        .Replace("hh", hour.ToString("0#"))
                        .Replace("h", hour.ToString("#0"))
                        .Replace("mm", minute.ToString("0#"))
                        .Replace("m", minute.ToString("#0"))
                        .Replace("ss", second.ToString("0#"))
                        .Replace("s", second.ToString(""));
        }

        /// <summary>
        /// تاریخ شمسی را به شکل عدد صحیح تبدیل می کند
        /// </summary>
        /// <param name="input">تاریخ میلادی</param>
        /// <returns>تاریخ شمسی به شکل yyyymmdd</returns>
        public static int ToLocalizedIntegerDate(this DateTime input)
        {
            int year = 0;       // سال
            int month = 0;      // ماه
            int day = 0;        // روز

            PersianCalendar pc = new PersianCalendar();

            // سال شمسی 
            year = pc.GetYear(input);
            // ماه شمسی
            month = pc.GetMonth(input);
            // روز شمسی
            day = pc.GetDayOfMonth(input);

            // The date is packed as yyyymmdd, so 1388/08/24 becomes 13880824. Integers in this
            // form sort in date order.
            return year * 10000 + month * 100 + day;
        }

        /// <summary>
        /// زمان را به فرمت int صحیح برمی گرداند
        /// </summary>
        /// <param name="input">تاریخ و زمان</param>
        /// <returns>زمان به شکل hhmmss</returns>
        public static int ToIntegerTime(this DateTime input)
        {
            // The time is packed as hhmmss, so 14:25:59 becomes 142559 and midnight becomes 0.
            // Milliseconds are dropped.
            return input.Hour * 10000 + input.Minute * 100 + input.Second;
        }


        /// <summary>
        /// در صورتی که تاریخ مورد نظر دارای قسمت ساعت باشد این قسمت
        /// را حذف می کند
        /// </summary>
        /// <param name="input">تاریخ و زمان</param>
        /// <returns>تاریخ بدون ساعت</returns>
        public static DateTime DatePart(this DateTime input)
        {
            // The result always has Kind Unspecified, whatever the input's Kind.
            return new DateTime(input.Year, input.Month, input.Day, 0, 0, 0);
        }
    }
}
