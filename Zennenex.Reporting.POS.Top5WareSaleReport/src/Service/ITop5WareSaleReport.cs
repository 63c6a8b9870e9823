/*
 * Declares the web contract of the report service: three HTTP GET operations that take the same
 * query-string parameters and return a bare JSON body. Dates travel as strings so that an empty
 * value can mean the period given by datePeriodType, while WCF binds branchId as an int.
 */
using Zennenex.Reporting.Base.Model;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Service
{
    [ServiceContract]
    public interface ITop5WareSaleReport
    {
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/GetCompactData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Top5WareSaleDataMapper GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        /// <summary>
        /// Returns the single-series chart; GetComparativeChartData below returns the two-series
        /// chart built from the same parameters.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }
}
