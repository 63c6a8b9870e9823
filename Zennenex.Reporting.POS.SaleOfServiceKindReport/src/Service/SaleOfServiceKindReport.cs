/*
 * Implements the web contract. Each call creates a new ReportController, so no filter state
 * carries over between requests. Each call parses the period name into DatePeriodType, sets
 * BranchId, turns the date texts into nullable dates and hands them to the matching controller
 * method. Empty dates become null, which makes the controller use the bounds of the current
 * period.
 */
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Logic;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Model;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.Base.Logic;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Service
{
    public class SaleOfServiceKindReport : ISaleOfServiceKindReport
    {
        public SummaryData GetSummaryData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var reportController = new ReportController();
            // Enum.Parse is case-sensitive here and throws on null or on a name that is not in
            // DatePeriodType.
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;

            // An empty or missing date becomes null. Any other text is parsed with the current
            // culture, and text that does not parse throws a FormatException.
            DateTime? _fromDate = !string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : (DateTime?)null;
            DateTime? _toDate = !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : (DateTime?)null;
            return reportController.GetSummaryData(_fromDate, _toDate);
        }

        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var reportController = new ReportController();
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;

            DateTime? _fromDate = !string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : (DateTime?)null;
            DateTime? _toDate = !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : (DateTime?)null;
            // The chart operation maps to the simple one-series chart.
            return reportController.GetSimpleChartData(_fromDate, _toDate);

        }

        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var reportController = new ReportController();
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;

            DateTime? _fromDate = !string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : (DateTime?)null;
            DateTime? _toDate = !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : (DateTime?)null;
            return reportController.GetComarativeChartData(_fromDate, _toDate);
        }
    }
}
