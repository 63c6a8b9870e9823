/*
 * Exposes the report as a service. Each call parses its string arguments, builds a new
 * ReportController, sets its filters and forwards to one of its query methods. Non-empty date
 * strings go through DateTime.Parse. For the compact, chart and comparative calls, any period type
 * other than CustomDate replaces those dates with a preset range ending at the start of tomorrow.
 * The comparative chart runs the chart query twice, for the chosen range and the one before it,
 * and merges the two series into one chart.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Logic;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model;
using Zennenex.Utility.Extenstion;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Service
{
    public class EditedFacturesReport : IEditedFacturesReport
    {
        /// <summary>
        /// An empty factureNo leaves the id filters null; a number sets both bounds to it, so the
        /// summary covers that one facture. Empty dates are passed as null, so the controller falls
        /// back to the unset filter dates, and both strings must therefore be given.
        /// </summary>
        public SummaryData GetSummaryData(string fromDate, string toDate, string factureNo)
        {
            DateTime? fDate = null;
            DateTime? tDate = null;
            if (!string.IsNullOrEmpty(fromDate))
                fDate = DateTime.Parse(fromDate);
            if (!string.IsNullOrEmpty(toDate))
                tDate = DateTime.Parse(toDate);
            ReportController c = new ReportController();
            if (!string.IsNullOrEmpty(factureNo))
                c.Filters.FromFactureId = c.Filters.ToFactureId = int.Parse(factureNo);

            return c.GetSummaryData(fDate, tDate);
        }

        public IList<EditedFacture> GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);
            // Enum.Parse accepts a member name or a numeric string and throws ArgumentException on
            // anything else.
            var dpt = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            // For any preset period the parsed dates are discarded; only CustomDate uses them.
            if (dpt != DatePeriodType.CustomDate)
            {
                fDate = getFromDatePeriod(dpt);
                tDate = getToDatePeriod(dpt);
            }
            ReportController c = new ReportController();
            // Assigned from a plain int, so BranchId holds a value here even when it is 0.
            c.Filters.BranchId = branchId;
            return c.GetEditedFacturesData(fDate, tDate);
        }

        /// <summary>
        /// Gives the start of the range at local midnight. Daily starts today, and the others one
        /// week, month or year before today. With prevousPeriod the start moves one more unit back;
        /// for example, Weekly on the 20th gives the 13th, or the 6th. CustomDate and any other
        /// value give null.
        /// </summary>
        private DateTime? getFromDatePeriod(DatePeriodType period, bool prevousPeriod = false)
        {
            switch (period)
            {
                case DatePeriodType.Daily:
                    return prevousPeriod == false ? DateTime.Now.Date : DateTime.Now.Date.AddDays(-1);
                case DatePeriodType.Weekly:
                    return prevousPeriod == false ? DateTime.Now.Date.AddDays(-7) : DateTime.Now.Date.AddDays(-14);
                case DatePeriodType.Monthly:
                    return prevousPeriod == false ? DateTime.Now.Date.AddMonths(-1) : DateTime.Now.Date.AddMonths(-2);
                case DatePeriodType.Yearly:
                    return prevousPeriod == false ? DateTime.Now.Date.AddYears(-1) : DateTime.Now.Date.AddYears(-2);
                case DatePeriodType.CustomDate:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Every period ends at the start of tomorrow, so today is fully inside the range.
        /// </summary>
        private DateTime? getToDatePeriod(DatePeriodType period)
        {
            return DateTime.Now.Date.AddDays(1);
        }

        /// <summary>
        /// Uses the same date handling as GetCompactData, then sets the chart name again to the
        /// same text getServiceKindData gives it.
        /// </summary>
        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);
            var dpt = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            if (dpt != DatePeriodType.CustomDate)
            {
                fDate = getFromDatePeriod(dpt);
                tDate = getToDatePeriod(dpt);
            }
            ReportController rc = new ReportController();
            rc.Filters.BranchId = branchId;
            Chart chart = rc.GetSimpleChartData(fDate, tDate);
            chart.Name = "تعداد ویرایشات بر اساس سرویس";
            return chart;
        }

        /// <summary>
        /// For a preset period the previous range ends where the current one starts. Weekly on the
        /// 20th, for example, compares the 13th to the 21st with the 6th to the 13th.
        /// </summary>
        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);
            // For Custom the previous range is the one of the same length that ends where the
            // caller's range starts.
            DateTime? prevFDate = fDate - (tDate - fDate);
            DateTime? prevTDate = fDate;
            var dpt = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            if (dpt != DatePeriodType.CustomDate)
            {
                fDate = getFromDatePeriod(dpt);
                prevFDate = getFromDatePeriod(dpt, true);
                tDate = getToDatePeriod(dpt);
                prevTDate = fDate;
            }
            ReportController rc = new ReportController();
            rc.Filters.BranchId = branchId;
            Chart chart = rc.GetSimpleChartData(fDate, tDate);
            // Series.First() is the single series getServiceKindData builds; a preset period takes
            // its label from GetCurrentPeriodName, and CustomDate uses fixed text.
            chart.Series.First().Name = dpt == DatePeriodType.CustomDate ? "مدت دلخواه" : GetCurrentPeriodName(dpt);
            // The previous range's series is taken from a second chart and appended, so the
            // current series comes first and the previous one second; each chart query opens its
            // own connection.
            ChartSeri series = rc.GetSimpleChartData(prevFDate, prevTDate).Series.First();
            series.Name = dpt == DatePeriodType.CustomDate ? "مدت مشابه قبلی" : GetPreviousPeriodName(dpt);
            chart.Series.Add(series);
            return chart;
        }

        /// <summary>
        /// Returns the current period's label; CustomDate and any other value give an empty string.
        /// </summary>
        public string GetCurrentPeriodName(DatePeriodType period)
        {
            switch (period)
            {
                case DatePeriodType.Daily:
                    return "امروز";
                case DatePeriodType.Weekly:
                    return "هفته جاری";
                case DatePeriodType.Monthly:
                    return "ماه جاری";
                case DatePeriodType.Yearly:
                    return "سال جاری";
                case DatePeriodType.CustomDate:
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the previous period's label, used by the comparative chart; CustomDate and any
        /// other value give an empty string.
        /// </summary>
        public string GetPreviousPeriodName(DatePeriodType period)
        {
            switch (period)
            {
                case DatePeriodType.Daily:
                    return "دیروز";
                case DatePeriodType.Weekly:
                    return "هفته گذشته";
                case DatePeriodType.Monthly:
                    return "ماه گذشته";
                case DatePeriodType.Yearly:
                    return "سال گذشته";
                case DatePeriodType.CustomDate:
                default:
                    return "";
            }
        }
    }
}
