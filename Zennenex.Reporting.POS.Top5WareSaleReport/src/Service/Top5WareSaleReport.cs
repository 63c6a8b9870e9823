/*
 * Implements the web contract by turning query-string text into a fresh ReportController for each
 * request. Each operation parses the period type, stores the branch, converts the optional dates
 * and forwards them to the matching controller method. The compact result is copied into
 * Top5WareSaleDataMapper, while charts are returned as the controller builds them.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.Top5WareSaleReport.Logic;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Service
{
    public class Top5WareSaleReport : ITop5WareSaleReport
    {
        public Top5WareSaleDataMapper GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController reportController = new ReportController();
            // Enum.Parse is case-sensitive here and throws for a null or unknown name. A numeric
            // string is also accepted, and a number outside the cases the controller handles gives
            // empty series labels.
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;

            // An empty or missing date becomes null, so the controller uses the period from
            // DatePeriodType; other text goes through DateTime.Parse with the thread's culture and
            // throws FormatException when unreadable.
            DateTime? fromDateTime = String.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? toDateTime = String.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);

            Zennenex.Reporting.POS.Top5WareSaleReport.Model.CompactData result = reportController.GetCompactData(fromDateTime, toDateTime);
            
            // Only the Wares list is carried over, and the mapper holds that same list instance.
            return new Top5WareSaleDataMapper() { Wares = result.Wares };
        }

        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController reportController = new ReportController();
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;
            DateTime? fromDateTime = String.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? toDateTime = String.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);

            return reportController.GetSimpleChartData(fromDateTime, toDateTime);
        }

        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController reportController = new ReportController();
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;
            DateTime? fromDateTime = String.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? toDateTime = String.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);

            return reportController.GetComarativeChartData(fromDateTime, toDateTime);
        }
    }

    /// <summary>
    /// Response body of GetCompactData, serialized to JSON with Wares as its only member.
    /// </summary>
    public class Top5WareSaleDataMapper
    {
        public List<Zennenex.Reporting.POS.Top5WareSaleReport.Model.CompactDataWare> Wares { get; set; }
    }
}
