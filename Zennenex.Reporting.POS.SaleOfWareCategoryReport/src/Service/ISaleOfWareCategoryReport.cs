/*
 * Declares the report's WCF REST contract: three GET operations that return JSON, each taking the
 * same query-string arguments. uniqueName, datePeriodType, branchId, fromDate and toDate come from
 * the query string through the UriTemplate. Bare body style returns the list or chart itself as
 * the JSON body, not wrapped in an outer object. Empty fromDate and toDate let the implementation
 * fall back to the date period's own range.
 */
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Service
{
    [ServiceContract]
    public interface ISaleOfWareCategoryReport
    {
        /// <summary>
        /// Returns categories with their wares nested under each.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
        ResponseFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "/GetCompactData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}")]
        List<SaleOfWareCategoryDataMapper> GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        /// <summary>
        /// Returns a single-series chart of sales per category.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
        ResponseFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}")]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        /// <summary>
        /// Returns previous- and current-period series for the same categories.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
        ResponseFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}")]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }
}
