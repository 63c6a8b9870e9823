/*
 * Declares the web contract of the report service as three HTTP GET operations that return JSON.
 * All three take the same query parameters, which the UriTemplate binds by name to the method
 * arguments. The bare body style sends the returned object as the whole response, with no wrapper
 * element. The dates arrive as text and are parsed by the implementation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Model;
using Zennenex.Reporting.Base.Model;
using Zennenex.Utility;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Service
{
    [ServiceContract]
    public interface ISaleOfServiceKindReport
    {

        /// <summary>
        /// branchId must parse as an integer when the query is bound; empty date values let the
        /// period bounds apply.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetSummaryData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        SummaryData GetSummaryData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        /// <summary>
        /// Returns the one-series chart built from the chart function.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        /// <summary>
        /// Returns the two-series chart that sets the current period against the previous one.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }
}
