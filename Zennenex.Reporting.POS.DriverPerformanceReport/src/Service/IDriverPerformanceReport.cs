/*
 * Web contract for the report. Each operation is an HTTP GET whose query string binds by name to
 * the method arguments and returns bare JSON. All three take the same five values: uniqueName, the
 * period type as an enum name, an integer branch, and optional date strings. Dates are passed as
 * text so that the service, not the binder, can treat empty values as absent.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.DriverPerformanceReport.Model;
using Zennenex.Reporting.POS.DriverPerformanceReport.Service;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Service
{
    [ServiceContract]
    public interface IDriverPerformanceReport
    {
        /// <summary>
        /// The branchId value in the query string must convert to int, while the other four values
        /// bind as strings.
        /// </summary>
        [OperationContract()]
        [WebInvoke(UriTemplate = "/GetCompactData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        DriverPerformanceDataMapper GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);


        /// <summary>
        /// Returns the single-series chart for the same query values.
        /// </summary>
        [OperationContract()]
        [WebInvoke(UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);


        /// <summary>
        /// Returns the two-series chart comparing the current and previous periods.
        /// </summary>
        [OperationContract()]
        [WebInvoke(UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }
}
