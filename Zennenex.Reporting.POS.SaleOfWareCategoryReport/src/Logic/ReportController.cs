/*
 * Collects the report's data for the web service: it resolves a date range, queries the stored
 * procedures and shapes the rows into compact lists or chart series. When no dates are passed, the
 * range comes from the filter's DatePeriodType relative to the current time. Callers set
 * Filters.DatePeriodType and Filters.BranchId before calling any data method, as every method
 * reads both. Each call opens and disposes its own database context, so the controller holds no
 * open connection between calls.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.POS.SaleOfWareCategoryReport.DataAccess;
using Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model;
using Zennenex.Reporting.Base.Model;
using Zennenex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

using CompactData = Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model.CompactData;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Logic
{
    public class ReportController :
        ReportControllerBase<FilterCollection>,
        ICompactDataSupport<CompactData>,
        ISimpleChartSupport, IComparativeChartSupport
    {
        #region Properties

        /// <summary>
        /// Created once in the constructor; callers change its values through the Filters property
        /// rather than replacing it.
        /// </summary>
        FilterCollection _filters;
        public override FilterCollection Filters
        {
            get { return this._filters; }
        }

        public override string ReportName
        {
            get { return "SaleOfWareCategoryReport"; }
        }

        #endregion

        #region Constructors

        public ReportController()
            : base()
        {
            this._filters = new FilterCollection();
        }

        #endregion

        #region Compact Data

        /// <summary>
        /// Both queries use the same range and branch, so categories and wares describe the same
        /// sales.
        /// </summary>
        public CompactData GetCompactData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dtUtility = new DateTimeUtility();
            // With no explicit dates the window runs from the first to the last date of the
            // current period, for example the current week when DatePeriodType is Weekly.
            DateTime fd = fDate == null ? dtUtility.GetFirstDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString()) : fDate.Value;
            DateTime td = tDate == null ? dtUtility.GetLastDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString()) : tDate.Value;
            // A new context per call, disposed once its rows are read.
            SaleOfWareCategoryReportEntities dbContext = new SaleOfWareCategoryReportEntities(Settings.ConnectionString);
            var compactData = new CompactData()
            {
                WareCategories = dbContext.GetCompactDataWareCategory(fd, td, this._filters.BranchId).ToList(),
                Wares = dbContext.GetCompactDataWare(fd, td, this._filters.BranchId).ToList()
            };
            dbContext.Dispose();
            return compactData;
        }

        #endregion

        #region Chart Data

        /// <summary>
        /// Builds a single-series chart with one point per row returned by the procedure, labelled
        /// by category name and valued by total price, in the order the rows arrive.
        /// </summary>
        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dtUtility = new DateTimeUtility();
            DateTime fd = fDate == null ? dtUtility.GetFirstDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString()) : fDate.Value;
            DateTime td = tDate == null ? dtUtility.GetLastDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString()) : tDate.Value;
            SaleOfWareCategoryReportEntities dbContext = new SaleOfWareCategoryReportEntities(Settings.ConnectionString);
            // ToList reads every row before the context is disposed on the next line.
            var rawData = dbContext.GetChartData(fd, td, this._filters.BranchId).ToList();
            dbContext.Dispose();
            var chart = new Chart() { Name = this.GetSimpleChartName() };
            chart.Series.Add(new ChartSeri());
            foreach (var row in rawData)
                chart.Series[0].Points.Add(new ChartPoint(row.WareCategoryName, row.TotalPrice));
            // The one series gets an empty name, so the chart shows no series label.
            chart.Series[0].Name = "";
            return chart;
        }

        /// <summary>
        /// Builds two series, previous period first and current second, that share the same
        /// category labels in the same order.
        /// </summary>
        public Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            SaleOfWareCategoryReportEntities dbContext = new SaleOfWareCategoryReportEntities(Settings.ConnectionString);
            DateTimeUtility dtUtility = new DateTimeUtility();
            DateTime fd = fDate == null ? dtUtility.GetFirstDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString()) : fDate.Value;
            DateTime td = tDate == null ? dtUtility.GetLastDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString()) : tDate.Value;
            // Without explicit dates the previous window is the previous period; with explicit
            // dates it is the window of the same length that ends where the current one starts.
            DateTime pFDate = fDate == null ? dtUtility.GetFirstDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString(), -1) : fd.Add(fd - td);
            // With explicit dates fd = day 10 and td = day 17, fd - td is -7 days, so the previous
            // window runs from day 3 to day 10.
            DateTime pTDate = tDate == null ? dtUtility.GetLastDateOfPeriod(DateTime.Now, this._filters.DatePeriodType.ToString(), -1) : fd;
            var currentPeriodRawData = dbContext.GetChartData(fd, td, this._filters.BranchId).ToList();
            // Both queries run on the same context before it is disposed.
            var previousPeriodRawData = dbContext.GetChartData(pFDate, pTDate, this._filters.BranchId).ToList();
            dbContext.Dispose();
            ChartSeri chartCurrent = new ChartSeri();
            ChartSeri chartPrevious = new ChartSeri();
            // Each current category gets a point in both series; the previous series takes the
            // first previous row with the same category id, or 0 when there is none.
            for (int i = 0; i < currentPeriodRawData.Count; i++)
            {
                chartCurrent.Points.Add(new ChartPoint(currentPeriodRawData[i].WareCategoryName, currentPeriodRawData[i].TotalPrice));
                if (previousPeriodRawData.Where(d => d.WareCategoryId == currentPeriodRawData[i].WareCategoryId).Count() > 0)
                    chartPrevious.Points.Add(new ChartPoint(
                        currentPeriodRawData[i].WareCategoryName,
                        previousPeriodRawData.Where(d => d.WareCategoryId == currentPeriodRawData[i].WareCategoryId).First().TotalPrice));
                else
                    chartPrevious.Points.Add(new ChartPoint(currentPeriodRawData[i].WareCategoryName, 0));
            }
            // Categories sold only in the previous period are appended with 0 in the current
            // series; for current {A:5, B:3} and previous {B:2, C:4}, current becomes A5, B3, C0
            // and previous A0, B2, C4.
            for (int i = 0; i < previousPeriodRawData.Count; i++)
            {
                if (currentPeriodRawData.Where(d => d.WareCategoryId == previousPeriodRawData[i].WareCategoryId).Count() <= 0)
                {
                    chartCurrent.Points.Add(new ChartPoint(previousPeriodRawData[i].WareCategoryName, 0));
                    chartPrevious.Points.Add(new ChartPoint(previousPeriodRawData[i].WareCategoryName, previousPeriodRawData[i].TotalPrice));
                }
            }
            chartPrevious.Name = this.GetPreviousPeriodName();
            chartCurrent.Name = this.GetCurrentPeriodName();
            return new Chart()
            {
                Name = this.GetComparativeChartName(),
                Series = new List<ChartSeri>()
                {
                    chartPrevious,
                    chartCurrent
                }
            };
        }

        /// <summary>
        /// With no text, the null concatenates as empty, leaving the title followed by a line
        /// break.
        /// </summary>
        public string GetSimpleChartName(string text = null)
        {
            return "نمودار فروش گروه های محصولات \r\n" + text;
        }

        public string GetComparativeChartName()
        {
            return "نمودار مقایسه ای فروش گروه های محصولات";
        }

        /// <summary>
        /// Labels the current-period series after the filter's period type.
        /// </summary>
        public string GetCurrentPeriodName()
        {
            switch (this._filters.DatePeriodType)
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
            // Any period type other than the four handled gives an empty label; the
            // previous-period name below behaves the same way.
            return "";
        }

        public string GetPreviousPeriodName()
        {
            switch (this._filters.DatePeriodType)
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

        #endregion
    }
}
