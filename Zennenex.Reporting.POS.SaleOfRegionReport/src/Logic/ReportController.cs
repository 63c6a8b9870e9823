/*
 * Builds the region sales report in three shapes: per-region totals, a single-series chart of
 * FactureCount per region, and a two-series chart comparing the current period with the previous
 * one. Each method first settles a date range. A given date wins; otherwise DateTimeUtility
 * supplies the first or last date of the DatePeriodType period around the current time. The method
 * then opens a SaleOfRegionReportEntities on Settings.ConnectionString, filters by
 * Filters.BranchId, reads the rows into a list and disposes the context. Callers set
 * DatePeriodType and BranchId on Filters before calling.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.SaleOfRegionReport.DataAccess;
using Zennenex.Reporting.POS.SaleOfRegionReport.Model;
using Zennenex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.Logic
{
    public class ReportController : ReportControllerBase<FilterCollection>,
        ICompactDataSupport<CompactData>, ISimpleChartSupport, IComparativeChartSupport
    {
        /// <summary>
        /// Created once in the constructor and returned by Filters, so values set through Filters
        /// last for the life of this controller.
        /// </summary>
        private FilterCollection _filters;
        public override FilterCollection Filters
        {
            get
            {
                return _filters;
            }
        }


        public override string ReportName
        {
            get
            {
                return "SaleOfRegionReport";
            }
        }

        public ReportController()
        {
            _filters = new FilterCollection();
        }

        /// <summary>
        /// The two dates are resolved independently, so passing only fDate keeps it and still takes
        /// the period end as the upper bound.
        /// </summary>
        public CompactData GetCompactData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dtu = new DateTimeUtility();

            DateTime fromDate = fDate == null ? dtu.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : fDate.Value;
            DateTime toDate = tDate == null ? dtu.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : tDate.Value;

            // Branch is taken from the base filters; a new context is created per call and
            // disposed once its rows are read.
            var db = new SaleOfRegionReportEntities(Settings.ConnectionString);
            var res = db.GetCompactData(fromDate, toDate, Filters.BranchId);

            CompactData rs = new CompactData();
            // ToList reads every row while the context is still open, before the Dispose on the
            // next line.
            rs.Regions = res.ToList();
            db.Dispose();

            return rs;
        }

        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dtu = new DateTimeUtility();

            DateTime fromDate = fDate == null ? dtu.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : fDate.Value;
            DateTime toDate = tDate == null ? dtu.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : tDate.Value;

            var db = new SaleOfRegionReportEntities(Settings.ConnectionString);
            var res = db.GetChartData(fromDate, toDate, Filters.BranchId).ToList();
            db.Dispose();

            Chart chart = new Chart()
            {
                Name = GetSimpleChartName()
            };

            chart.Series.Add(new ChartSeri());

            foreach (var item in res)
            {
                // Each row becomes one point labelled by RegionName. A null FactureCount makes
                // .Value throw InvalidOperationException.
                chart.Series[0].Points.Add(new ChartPoint(item.RegionName, item.FactureCount.Value));
            }

            // The single series gets an empty name; the chart title comes from GetSimpleChartName
            // with no extra text.
            chart.Series[0].Name = "";

            return chart;
        }

        public Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            // One context serves both queries below and is disposed after both lists are read.
            SaleOfRegionReportEntities db = new SaleOfRegionReportEntities(Settings.ConnectionString);

            DateTimeUtility dtu = new DateTimeUtility();

            DateTime fromDate = fDate == null ? dtu.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : fDate.Value;
            DateTime toDate = tDate == null ? dtu.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : tDate.Value;

            // For period types the previous range is the same period shifted back one; for
            // explicit dates it is the range of the same length that ends where the current one
            // starts, e.g. 10th to 20th gives the ten days before the 10th.
            DateTime previousPeriodFromDate = fDate == null ? dtu.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString(), -1) : fromDate.Add(fromDate - toDate);
            DateTime previousPeriodToDate = tDate == null ? dtu.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString(), -1) : fromDate;

            var currentPeriodRawData = db.GetChartData(fromDate, toDate, Filters.BranchId).ToList();
            var previousPeriodRawData = db.GetChartData(previousPeriodFromDate, previousPeriodToDate, Filters.BranchId).ToList();
            db.Dispose();

            ChartSeri currentPeriodSeri = new ChartSeri();
            ChartSeri previousPeriodSeri = new ChartSeri();

            // Merges the two lists by RegionId so both series hold the same regions in the same
            // order, with point i of one matching point i of the other. Current regions come
            // first, in their returned order, and a region missing from the previous rows gets 0
            // there. For example, current {A:5, B:3} and previous {B:2, C:4} give current A5, B3
            // and previous A0, B2 so far.
            for (int i = 0; i < currentPeriodRawData.Count; i++)
            {
                currentPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].RegionName, currentPeriodRawData[i].FactureCount.Value));
                if (previousPeriodRawData.Where(d => d.RegionId == currentPeriodRawData[i].RegionId).Any())
                {
                    // If a RegionId repeats in the previous rows, only its first match is used.
                    previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].RegionName, previousPeriodRawData.Where(d => d.RegionId == currentPeriodRawData[i].RegionId).First().FactureCount.Value));
                }
                else
                {
                    previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].RegionName, 0));
                }
            }

            // Appends regions seen only in the previous period, with 0 in the current series. In
            // the example, C adds current C0 and previous C4.
            for (int i = 0; i < previousPeriodRawData.Count; i++)
            {
                if (!currentPeriodRawData.Where(d => d.RegionId == previousPeriodRawData[i].RegionId).Any())
                {
                    currentPeriodSeri.Points.Add(new ChartPoint(previousPeriodRawData[i].RegionName, 0));
                    previousPeriodSeri.Points.Add(new ChartPoint(previousPeriodRawData[i].RegionName, previousPeriodRawData[i].FactureCount.Value));
                }
            }

            previousPeriodSeri.Name = GetPreviousPeriodName();
            currentPeriodSeri.Name = GetCurrentPeriodName();

            // The previous series comes first in the list, then the current one.
            return new Chart()
            {
                Name = GetComparativeChartName(),
                Series = new List<ChartSeri>()
                {
                    previousPeriodSeri,
                    currentPeriodSeri
                }
            };
        }

        public string GetSimpleChartName(string text = null)
        {
            // The text follows a line break. With the default null text, the result is the title
            // followed by a bare line break.
            return "نمودار فروش مناطق \r\n" + text;
        }

        public string GetComparativeChartName()
        {
            return "نمودار مقایسه ای فروش مناطق";
        }

        /// <summary>
        /// Label for the current series. Any period type other than Daily, Weekly, Monthly or
        /// Yearly gets an empty string.
        /// </summary>
        public string GetCurrentPeriodName()
        {
            switch (Filters.DatePeriodType)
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

        /// <summary>
        /// Matching label for the previous series, with the same empty-string fallback.
        /// </summary>
        public string GetPreviousPeriodName()
        {
            switch (Filters.DatePeriodType)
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
