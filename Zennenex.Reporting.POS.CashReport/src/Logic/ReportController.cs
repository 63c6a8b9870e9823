/*
 * Builds cash-report summaries and charts for the period type and branch held in its filter
 * collection. Callers set Filters.DatePeriodType and BranchId first and then call one public
 * method. Chart methods pick a bucket builder by period type. Each builder opens its own data
 * context, calls the chart stored function once per hour, day or month bucket, and turns each
 * result into one labelled point. The comparative chart runs the same builder twice, for the
 * previous and the current period, and the naming methods supply the titles and series names.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CashReport.DataAccess;
using Zennenex.Reporting.POS.CashReport.Model;
using Zennenex.Utility;
using System;
using System.Linq;

namespace Zennenex.Reporting.POS.CashReport.Logic
{
    public class ReportController : ReportControllerBase<FilterCollection>,
        ISummaryDataSupport<SummaryData>, ISimpleChartSupport, IComparativeChartSupport
    {
        private FilterCollection _filters;

        public ReportController()
            : base()
        {
            _filters = new FilterCollection();
        }

        public override FilterCollection Filters
        {
            get { return _filters; }
        }

        public override string ReportName
        {
            get { return "CashReport"; }
        }

        /// <summary>
        /// A null date falls back to the first or last date of the current period around
        /// DateTime.Now, chosen by the period type's name; a given date is used as it is. Returns
        /// the first row of the stored function, or null when it returns none.
        /// </summary>
        public SummaryData GetSummaryData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var converter = new DateTimeUtility();

            var fromDate = fDate == null ? converter.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : fDate.Value;
            var toDate = tDate == null ? converter.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : tDate.Value;

            var _dataContext = new CashReportEntities(Settings.ConnectionString);
            var _query = _dataContext.GetSummaryData(fromDate, toDate, _filters.BranchId);
            var summaryData = _query.FirstOrDefault();
            _dataContext.Dispose();
            return summaryData;
        }

        /// <summary>
        /// For CustomDate both dates must be given, because fDate.Value and tDate.Value throw
        /// InvalidOperationException on null. Other period types ignore the arguments and chart the
        /// period that contains DateTime.Now.
        /// </summary>
        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var converter = new DateTimeUtility();
            string additionalChartName = null;
            // Only CustomDate gets a date-range suffix, and GetSimpleChartName ignores the text
            // for the other types.
            if (_filters.DatePeriodType == DatePeriodType.CustomDate)
                additionalChartName = " از تاریخ " + converter.GetPersianDate(fDate.Value) + " تا تاریخ " + converter.GetPersianDate(tDate.Value);
            else
                additionalChartName = null;

            var result = new Chart { Name = GetSimpleChartName(additionalChartName) };
            ChartSeri chartSeri = null;
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    chartSeri = GetChartDataDaily(converter.GetFirstDateOfDay(DateTime.Now));
                    break;

                case DatePeriodType.Weekly:
                    chartSeri = GetChartDataWeekly(converter.GetFirstDateOfWeek(DateTime.Now));
                    break;

                case DatePeriodType.Monthly:
                    chartSeri = GetChartDataMonthly(converter.GetFirstDateOfMonth(DateTime.Now));
                    break;

                case DatePeriodType.Yearly:
                    chartSeri = GetChartDataYearly(converter.GetFirstDateOfYear(DateTime.Now));
                    break;

                case DatePeriodType.CustomDate:
                    chartSeri = GetChartDataCustomDate(fDate.Value,tDate.Value);
                    break;
                // Any enum value outside the five handled ones ends the request with a plain
                // Exception before a series is built.
                default:
                    throw new Exception("Invalid Date Period Type");
            }

            // The single series gets an empty name, and the chart itself carries the title.
            chartSeri.Name = "";
            
            result.Series.Add(chartSeri);

            return result;
        }

        /// <summary>
        /// Returns a chart with two series, the previous period first and then the current one;
        /// both use the same bucket builder, so their points line up label by label.
        /// </summary>
        public Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var converter = new DateTimeUtility();

            var result = new Chart { Name = GetComparativeChartName() };
            ChartSeri previousPeriodSeri = null;
            ChartSeri currentPeriodSeri = null;
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    // Yesterday is today's start moved back one day: today at 00:00 gives
                    // yesterday at 00:00, split into the same 24 hourly buckets.
                    previousPeriodSeri = GetChartDataDaily(converter.GetFirstDateOfDay(DateTime.Now).AddDays(-1));
                    currentPeriodSeri = GetChartDataDaily(converter.GetFirstDateOfDay(DateTime.Now));
                    break;

                case DatePeriodType.Weekly:
                    previousPeriodSeri = GetChartDataWeekly(converter.GetFirstDateOfWeek(DateTime.Now).AddDays(-7));
                    currentPeriodSeri = GetChartDataWeekly(converter.GetFirstDateOfWeek(DateTime.Now));
                    break;

                case DatePeriodType.Monthly:
                    // The -1 argument asks the utility for the first date of the month before the
                    // given date's month; the Yearly case does the same for years.
                    previousPeriodSeri = GetChartDataMonthly(converter.GetFirstDateOfMonth(DateTime.Now, -1));
                    currentPeriodSeri = GetChartDataMonthly(converter.GetFirstDateOfMonth(DateTime.Now));
                    break;

                case DatePeriodType.Yearly:
                    previousPeriodSeri = GetChartDataYearly(converter.GetFirstDateOfYear(DateTime.Now, -1));
                    currentPeriodSeri = GetChartDataYearly(converter.GetFirstDateOfYear(DateTime.Now));
                    break;

                // Example: fDate = 20 March and tDate = 30 March make fDate - tDate equal to minus
                // ten days, so the previous series spans 10 March to 20 March.
                case DatePeriodType.CustomDate:
                    // The previous range is the one of the same length that ends where the custom
                    // range starts.
                    previousPeriodSeri = GetChartDataCustomDate(fDate.Value.Add(fDate.Value - tDate.Value), fDate.Value);
                    currentPeriodSeri = GetChartDataCustomDate(fDate.Value, tDate.Value);
                    break;

                default:
                    throw new Exception("Invalid Date Period Type");
            }

            // For CustomDate both name methods return an empty string, so both series there are
            // unnamed.
            previousPeriodSeri.Name = GetPreviousPeriodName();
            currentPeriodSeri.Name = GetCurrentPeriodName();

            result.Series.Add(previousPeriodSeri);
            result.Series.Add(currentPeriodSeri);

            return result;
        }

        /// <summary>
        /// Splits the day that starts at startDate into 24 one-hour buckets, using one
        /// stored-function call per bucket over one shared context; with startDate at 00:00, bucket
        /// 5 covers 05:00 to 06:00.
        /// </summary>
        private ChartSeri GetChartDataDaily(DateTime startDate)
        {
            var result = new ChartSeri();

            var _dataContext = new CashReportEntities(Settings.ConnectionString);

            for (int i = 0; i < 24; i++)
            {
                double sum = 0;
                var query = _dataContext.GetChartData(startDate.AddHours(i), startDate.AddHours(i + 1), _filters.BranchId).ToList();
                // Only the first value of each call counts; an empty list or a null first value
                // adds a 0 point, so every bucket still gets a point.
                if (query.Count == 0)
                    sum = 0;
                else
                    sum = query[0] == null ? 0 : query[0].Value;
                // The label is the clock hour of the bucket start, so startDate 08:30 plus 2 hours
                // gives the label "10".
                result.Points.Add(new ChartPoint(startDate.AddHours(i).Hour.ToString(), sum));

            }
            _dataContext.Dispose();

            return result;
        }

        /// <summary>
        /// Seven one-day buckets, where bucket i spans startDate+i days to startDate+i+1 days and
        /// is labelled with the utility's day name for its date.
        /// </summary>
        private ChartSeri GetChartDataWeekly(DateTime startDate)
        {
            var converter = new DateTimeUtility();

            var result = new ChartSeri();

            var _dataContext = new CashReportEntities(Settings.ConnectionString);

            for (int i = 0; i < 7; i++)
            {
                double sum = 0;
                var query = _dataContext.GetChartData(startDate.AddDays(i), startDate.AddDays(i + 1), _filters.BranchId).ToList();
                if (query.Count == 0)
                    sum = 0;
                else
                    sum = query[0] == null ? 0 : query[0].Value;
                result.Points.Add(new ChartPoint(converter.GetDayName(startDate.AddDays(i)), sum));
            }
            _dataContext.Dispose();

            return result;
        }

        /// <summary>
        /// One bucket per day of the month that holds startDate, as counted by the utility,
        /// labelled by position: a 31-day month gives 31 points, labelled "1" to "31". Because the
        /// labels are positions, startDate must be the month's first day for them to match calendar
        /// days.
        /// </summary>
        private ChartSeri GetChartDataMonthly(DateTime startDate)
        {
            var converter = new DateTimeUtility();

            var daysInMonth = converter.GetDaysInMonth(startDate);
            var result = new ChartSeri();

            var _dataContext = new CashReportEntities(Settings.ConnectionString);

            for (int i = 0; i < daysInMonth; i++)
            {
                double sum = 0;
                var query = _dataContext.GetChartData(startDate.AddDays(i), startDate.AddDays(i + 1), _filters.BranchId).ToList();
                if (query.Count == 0)
                    sum = 0;
                else
                    sum = query[0] == null ? 0 : query[0].Value;
                result.Points.Add(new ChartPoint((i + 1).ToString(), sum));


            }
            _dataContext.Dispose();

            return result;
        }

        /// <summary>
        /// Twelve month buckets, each running from the utility's first date to its last date of the
        /// month that holds startDate; startDate then moves to the day after that last date to
        /// reach the next month.
        /// </summary>
        private ChartSeri GetChartDataYearly(DateTime startDate)
        {
            var converter = new DateTimeUtility();

            var result = new ChartSeri();

            var _dataContext = new CashReportEntities(Settings.ConnectionString);

            for (int i = 0; i < 12; i++)
            {
                var monthFirstDate = converter.GetFirstDateOfMonth(startDate);
                var monthLastDate = converter.GetLastDateOfMonth(startDate);

                double sum = 0;
                var query = _dataContext.GetChartData(monthFirstDate, monthLastDate, _filters.BranchId).ToList();
                if (query.Count == 0)
                    sum = 0;
                else
                    sum = query[0] == null ? 0 : query[0].Value;
                // Labels come from the loop index, not from startDate, so the first bucket is
                // always named as month 1; startDate must fall in the first month of the year for
                // names and data to agree.
                result.Points.Add(new ChartPoint(getMonthName(i + 1), sum));

                startDate = monthLastDate.AddDays(1);
            }
            _dataContext.Dispose();

            return result;
        }

        /// <summary>
        /// One bucket per month, counted between startDate and endDate by the utility; each bucket
        /// ends at the month's last date or at endDate, whichever comes first, and is labelled with
        /// the month of its start date.
        /// </summary>
        private ChartSeri GetChartDataCustomDate(DateTime startDate, DateTime endDate)
        {
            var converter = new DateTimeUtility();

            var result = new ChartSeri();

            var _dataContext = new CashReportEntities(Settings.ConnectionString);

            var monthCount = converter.GetCountDateOfMonth(startDate,endDate);
            for (int i = 0; i < monthCount; i++)
            {
                var monthLastDate = converter.GetLastDateOfMonth(startDate) ;

                // The clamp keeps the final bucket from running past endDate: an endDate on the
                // 12th of its month ends that bucket on the 12th, not at the month's end.
                var tempEndDate = monthLastDate <= endDate ? monthLastDate : endDate;

                double sum = 0;
                var query = _dataContext.GetChartData(startDate, tempEndDate, _filters.BranchId).ToList();
                if (query.Count == 0)
                    sum = 0;
                else
                    sum = query[0] == null ? 0 : query[0].Value;
                result.Points.Add(new ChartPoint(getMonthName(converter.GetMonth(startDate)), sum));

                // The next bucket starts where this one ends, on the first day of the next month.
                startDate = monthLastDate;
            }
            _dataContext.Dispose();

            return result;
        }

        /// <summary>
        /// The CustomDate title is a fixed heading, a line break and then the date-range text built
        /// by GetSimpleChartData; an unknown period type gives an empty title.
        /// </summary>
        public string GetSimpleChartName(string text = null)
        {
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "نمودار فروش در ساعات روز";
                case DatePeriodType.Weekly:
                    return "نمودار فروش در روزهای هفته";
                case DatePeriodType.Monthly:
                    return "نمودار فروش در روزهای ماه";
                case DatePeriodType.Yearly:
                    return "نمودار فروش در ماه های سال";
                case DatePeriodType.CustomDate:
                    return "نمودار فروش\r\n" + text;
            }
            return "";
        }

        /// <summary>
        /// Maps the period types to titles like GetSimpleChartName but adds no suffix; each of the
        /// five types has a fixed title, and anything else gives an empty string.
        /// </summary>
        public string GetComparativeChartName()
        {
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "نمودار مقایسه ای فروش در ساعات روز";
                case DatePeriodType.Weekly:
                    return "نمودار مقایسه ای فروش در روزهای هفته";
                case DatePeriodType.Monthly:
                    return "نمودار مقایسه ای فروش در روزهای ماه";
                case DatePeriodType.Yearly:
                    return "نمودار مقایسه ای فروش در ماه های سال";
                case DatePeriodType.CustomDate:
                    return "نمودار مقایسه ای فروش در بازه مشخص";
            }
            return "";
        }

        /// <summary>
        /// Names the current-period series of the comparative chart; only the four calendar period
        /// types have a name.
        /// </summary>
        public string GetCurrentPeriodName()
        {
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "امروز";
                case DatePeriodType.Weekly:
                    return "هفته جاری";
                case DatePeriodType.Monthly:
                    return "ماه جاری";
                case DatePeriodType.Yearly:
                    return "سال جاری";
            }
            return "";
        }

        /// <summary>
        /// Names the earlier series in the same way as GetCurrentPeriodName, with the same four
        /// cases.
        /// </summary>
        public string GetPreviousPeriodName()
        {
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "دیروز";
                case DatePeriodType.Weekly:
                    return "هفته گذشته";
                case DatePeriodType.Monthly:
                    return "ماه گذشته";
                case DatePeriodType.Yearly:
                    return "سال گذشته";
            }
            return "";
        }

        /// <summary>
        /// Maps 1 to 12 to fixed month names in calendar order; any other number, such as 0 or 13,
        /// gives an empty label.
        /// </summary>
        private string getMonthName(int monthNumber)
        {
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
    }
}
