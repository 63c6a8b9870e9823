/*
 * Declares a WCF REST contract with three GET operations that return JSON. Each operation takes a
 * report unique name, a date period type, a branch id and a from/to date pair as query-string
 * values. GetCompactData yields a list of EditedFacture records, while the two chart operations
 * each yield a single Chart.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.ServiceModel;
using System.ServiceModel.Web;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.DataAccess;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model;
using Zennenex.Reporting.Utility;
namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Service
{
    /// <summary>
    /// ServiceContract together with the WebInvoke attributes lets a WebHttp endpoint route
    /// requests by URI to these methods.
    /// </summary>
    [ServiceContract]
    public interface IEditedFacturesReport
    {
        /// <summary>
        /// Each {name} in the UriTemplate binds by name to the method parameter of the same name,
        /// and WCF converts branchId to int. Bare body style writes the returned value straight to
        /// JSON with no wrapper object.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            UriTemplate = "/GetCompactData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        IList<EditedFacture> GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
        [OperationContract]
        [WebInvoke(
            UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
        [OperationContract]
        [WebInvoke(
            UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }
}
