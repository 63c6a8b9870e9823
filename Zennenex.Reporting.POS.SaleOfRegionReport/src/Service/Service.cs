/*
 * Exposes the region sales report as a WCF web service with three GET operations. UriTemplate
 * binds their query-string values, and results are written as bare JSON. Each operation creates a
 * new ReportController, sets its DatePeriodType and BranchId filters from the request, turns the
 * optional date strings into nullable dates and hands them to the controller. An empty or missing
 * date leaves the controller to use the current period. The compact operation copies the
 * controller's rows into SaleOfRegionDataMapper before returning them.
 */
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.SaleOfRegionReport.Logic;
using Zennenex.Reporting.POS.SaleOfRegionReport.Model;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.Service
{
    [ServiceContract]
    public interface ISaleOfRegionReport
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetCompactData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        SaleOfRegionDataMapper GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }

    /// <summary>
    /// Return shape of GetCompactData: the JSON holds only the region list and nothing CompactData
    /// inherits.
    /// </summary>
    public class SaleOfRegionDataMapper
    {
        public List<CompactDataRegion> Regions { get; set; }
    }

    public class SaleOfRegionReport :  ISaleOfRegionReport
    {
        public SaleOfRegionDataMapper GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController controller = new ReportController();
            // Enum.Parse is case-sensitive here. It throws ArgumentException for a name that is
            // not a member and ArgumentNullException when the value is absent; a numeric string is
            // accepted as the underlying value.
            controller.Filters.DatePeriodType = (Zennenex.Reporting.Base.Logic.DatePeriodType)Enum.Parse(typeof(Zennenex.Reporting.Base.Logic.DatePeriodType), datePeriodType);
            controller.Filters.BranchId = branchId;

            // DateTime.Parse uses the server's current culture and throws FormatException on text
            // it cannot read; empty text becomes null.
            DateTime? fD = string.IsNullOrEmpty(fromDate) ? null : (DateTime?)DateTime.Parse(fromDate);
            DateTime? tD = string.IsNullOrEmpty(toDate) ? null : (DateTime?)DateTime.Parse(toDate);

            var res = controller.GetCompactData(fD, tD);
            
            return new SaleOfRegionDataMapper()
            {
                Regions = res.Regions
            };
        }

        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController controller = new ReportController();
            // Filters are set up as in GetCompactData; the controller returns the single-series
            // chart.
            controller.Filters.DatePeriodType = (Zennenex.Reporting.Base.Logic.DatePeriodType)Enum.Parse(typeof(Zennenex.Reporting.Base.Logic.DatePeriodType), datePeriodType);
            controller.Filters.BranchId = branchId;

            DateTime? fD = string.IsNullOrEmpty(fromDate) ? null : (DateTime?)DateTime.Parse(fromDate);
            DateTime? tD = string.IsNullOrEmpty(toDate) ? null : (DateTime?)DateTime.Parse(toDate);

            return controller.GetSimpleChartData(fD, tD);
        }

        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController controller = new ReportController();
            // DatePeriodType is needed here even when both dates are given, because the series
            // labels come from it.
            controller.Filters.DatePeriodType = (Zennenex.Reporting.Base.Logic.DatePeriodType)Enum.Parse(typeof(Zennenex.Reporting.Base.Logic.DatePeriodType), datePeriodType);
            controller.Filters.BranchId = branchId;

            DateTime? fD = string.IsNullOrEmpty(fromDate) ? null : (DateTime?)DateTime.Parse(fromDate);
            DateTime? tD = string.IsNullOrEmpty(toDate) ? null : (DateTime?)DateTime.Parse(toDate);

            // With explicit dates the previous period is the range of the same length that ends
            // where the given one starts.
            return controller.GetComarativeChartData(fD, tD);
        }
    }
}
