/*
 * Builds top-five ware sales data for one branch and period: a compact list of wares, a
 * single-series chart, and a two-series chart that compares the current period with the previous
 * one. Each data method takes its date range from optional dates or from the DatePeriodType
 * filter. It then opens its own Top5WareSaleReportEntities, materialises the rows and disposes the
 * context before shaping the result. Every data method reads the shared _filters object, so
 * DatePeriodType and BranchId must be set before any of them is called.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.Top5WareSaleReport.DataAccess;
using Zennenex.Reporting.POS.Top5WareSaleReport.Model;
using Zennenex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Logic
{
    public class ReportController : ReportControllerBase<FilterCollection>, ICompactDataSupport<CompactData>, ISimpleChartSupport, IComparativeChartSupport
    {
        /// <summary>
        /// Created once in the constructor and exposed through Filters; callers change its values
        /// rather than replacing it.
        /// </summary>
        private FilterCollection _filters;

        public override FilterCollection Filters
        {
            get { return _filters; }
        }

        public override string ReportName
        {
            get { return "SaleOfWareCategoryReport"; }
        }

        public ReportController()
        {
            this._filters = new FilterCollection();
        }

        public CompactData GetCompactData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dateTimeUtility = new DateTimeUtility();
            // Each bound falls back on its own: with fDate set and tDate null, the range runs from
            // fDate to the last date of the current period of DatePeriodType.
            DateTime fromDate = (fDate == null ? dateTimeUtility.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : fDate.Value);
            DateTime toDate = (tDate == null ? dateTimeUtility.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : tDate.Value);

            // A new context is made per call and disposed once its rows are read; the connection
            // string is wrapped by the context's EF scheme.
            Top5WareSaleReportEntities top5WareSaleReportEntities = new Top5WareSaleReportEntities(Settings.ConnectionString);

            var compactData = new Model.CompactData()
            {
                Wares = top5WareSaleReportEntities.GetCompactDataWare(fromDate, toDate, _filters.BranchId).ToList(),
            };
            top5WareSaleReportEntities.Dispose();
            return compactData;
        }

        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dateTimeUtility = new DateTimeUtility();
            DateTime fromDate = (fDate == null ? dateTimeUtility.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : fDate.Value);
            DateTime toDate = (tDate == null ? dateTimeUtility.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : tDate.Value);

            Top5WareSaleReportEntities top5WareSaleReportEntities = new Top5WareSaleReportEntities(Settings.ConnectionString);

            var result = top5WareSaleReportEntities.GetChartData(fromDate, toDate, _filters.BranchId).ToList();
            top5WareSaleReportEntities.Dispose();
            Chart chart = new Chart() { Name = GetSimpleChartName() };
            chart.Series.Add(new ChartSeri());
            // One point per returned row, in the order the rows arrive, labelled WareName with
            // Count as its value; no rows gives a chart with one empty series.
            foreach (ChartData item in result)
                chart.Series[0].Points.Add(new ChartPoint(item.WareName, item.Count));

            return chart;
        }

        public Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            // A single context serves both range queries and every per-ware fallback query in the
            // loop, so it is disposed only after the loop.
            Top5WareSaleReportEntities top5WareSaleReportEntities = new Top5WareSaleReportEntities(Settings.ConnectionString);

            DateTimeUtility dateTimeUtility = new DateTimeUtility();
            DateTime currentPeriodFirstDate = (fDate == null ? dateTimeUtility.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : fDate.Value);
            DateTime currentPeriodLastDate = (tDate == null ? dateTimeUtility.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString()) : tDate.Value);

            // With no dates the previous period is the same period type shifted back by one; with
            // given dates it is the range of the same length that ends where the current one
            // starts.
            DateTime previousPeriodFirstDate = (fDate == null ? dateTimeUtility.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString(), periodOffset: -1) : currentPeriodFirstDate.Add(currentPeriodFirstDate - currentPeriodLastDate));
            // Example with given dates, day 10 to day 17: the difference is minus seven days, so
            // the previous range runs from day 3 to day 10 and shares day 10 with the current
            // range.
            DateTime previousPeriodLastDate = (tDate == null ? dateTimeUtility.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString(), periodOffset: -1) : currentPeriodFirstDate);

            //داده های جاری
            List<ChartData> currentPeriodRawData = top5WareSaleReportEntities.GetChartData(currentPeriodFirstDate, currentPeriodLastDate, _filters.BranchId).ToList();
            //داده های مقایسه ای
            List<ChartData> previousPeriodRawData = top5WareSaleReportEntities.GetChartData(previousPeriodFirstDate, previousPeriodLastDate, _filters.BranchId).ToList();

            ChartSeri currentPeriodSeri = new ChartSeri();
            ChartSeri previousPeriodSeri = new ChartSeri();

            // The current rows drive both series. The previous series gets exactly one point per
            // current ware, in the same order and with the current ware's name, and wares found
            // only in the previous period are left out.
            for (int i = 0; i < currentPeriodRawData.Count; i++)
            {
                //سری جاری
                currentPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].WareName, currentPeriodRawData[i].Count));

                //سری مقایسه ای
                //اگر در دوره مقایسه ای نیز داده وجود داشت
                if (previousPeriodRawData.Where(d => d.WareId == currentPeriodRawData[i].WareId).Any())
                {
                    // If several previous rows share the WareId, the first one's Count is used.
                    previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].WareName, previousPeriodRawData.Where(d => d.WareId == currentPeriodRawData[i].WareId).First().Count));
                }
                //اگر در دوره مقایسه ای داده وجود نداشت
                else
                {
                    // The ware was not among the previous rows for this range, so it is queried on
                    // its own; the first row's Count is used, or 0 when nothing comes back.
                    List<ChartData> _previousPeriodChartData = top5WareSaleReportEntities.GetChartDataSingle(previousPeriodFirstDate, previousPeriodLastDate, 
                        currentPeriodRawData[i].WareId, _filters.BranchId).ToList();
                    if (_previousPeriodChartData.Count != 0)
                        previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].WareName,
                            _previousPeriodChartData[0].Count));
                    else
                        previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].WareName, 0));
                }
            }

            top5WareSaleReportEntities.Dispose();
            previousPeriodSeri.Name = GetPreviousPeriodName();
            currentPeriodSeri.Name = GetCurrentPeriodName();

            // The previous series is listed before the current one.
            return new Chart() { Name = GetComparativeChartName(), Series = new List<ChartSeri>() { previousPeriodSeri, currentPeriodSeri } };
        }

        public string GetSimpleChartName(string text = null)
        {
            // The optional text follows a line break; a null text adds nothing, so the name
            // GetSimpleChartData uses ends with the break.
            return "نمودار فروش 5 محصول برتر \r\n" + text;
        }

        public string GetComparativeChartName()
        {
            return "نمودار مقایسه ای فروش 5 محصول برتر";
        }

        public string GetCurrentPeriodName()
        {
            // Any DatePeriodType value outside these four cases gets an empty label.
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
                default:
                    return "";
            }
        }

        public string GetPreviousPeriodName()
        {
            // Mirrors GetCurrentPeriodName one period back, so the two series labels stay paired
            // for each period type.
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
                default:
                    return "";
            }
        }
    }
}
