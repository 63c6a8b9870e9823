/*
 * Exposes the cash report as a WCF REST interface with three GET operations that take their
 * arguments from the query string and reply in JSON. Each call builds a new ReportController,
 * copies the period type and branch into its filters, turns the optional date strings into
 * nullable dates and forwards to the matching controller method. ServiceStarter owns the single
 * static host that publishes the implementation.
 */
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CashReport.Logic;
using Zennenex.Reporting.POS.CashReport.Model;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.CashReport.Service
{
    # region service contract

    [ServiceContract]
    public interface ICashReport
    {
        /// <summary>
        /// The bare body style sends the returned object itself as the JSON body, with no wrapper
        /// named after the operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetSummaryData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json)]
        SummaryData GetSummaryData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json)]
        Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetComparativeChartData?uniqueName={uniqueName}&datePeriodType={datePeriodType}&branchId={branchId}&fromDate={fromDate}&toDate={toDate}",
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Json)]
        Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate);
    }

    #endregion

    #region service implementation

    public class CashReport : ICashReport
    {
        public SummaryData GetSummaryData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var controller = new ReportController();
            // Enum.Parse is case-sensitive here and accepts a member name or a numeric string; an
            // unknown name throws ArgumentException, and a null one throws ArgumentNullException.
            controller.Filters.DatePeriodType = (Base.Logic.DatePeriodType)Enum.Parse(typeof(Base.Logic.DatePeriodType), datePeriodType);
            controller.Filters.BranchId = branchId;

            // An empty or missing date becomes null, which makes the controller fall back to the
            // current period. Otherwise DateTime.Parse reads the text with the current culture and
            // throws FormatException on text it cannot parse.
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);


            return controller.GetSummaryData(fDate,tDate);
        }

        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var controller = new ReportController();
            controller.Filters.DatePeriodType = (Base.Logic.DatePeriodType)Enum.Parse(typeof(Base.Logic.DatePeriodType), datePeriodType);
            controller.Filters.BranchId = branchId;

            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);


            // For CustomDate the caller must send both fromDate and toDate, because the controller
            // reads both values.
            return controller.GetSimpleChartData(fDate, tDate);
        }

        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var controller = new ReportController();
            controller.Filters.DatePeriodType = (Base.Logic.DatePeriodType)Enum.Parse(typeof(Base.Logic.DatePeriodType), datePeriodType);
            controller.Filters.BranchId = branchId;

            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? (DateTime?)null : DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? (DateTime?)null : DateTime.Parse(toDate);


            return controller.GetComarativeChartData(fDate, tDate);
        }
    }

    public class ServiceStarter
    {
        /// <summary>
        /// Start and Stop share this field; it stays null until Start runs, so Stop before Start
        /// does nothing.
        /// </summary>
        public static ServiceHost host = null;

        public static void Start()
        {
            // No base addresses or endpoints are passed here, so they must come from the
            // application configuration for the CashReport service type.
            host = new ServiceHost(typeof(CashReport));
            host.Open();
        }

        public static void Stop()
        {
            if (host != null)
            {
                host.Close();
            }
        }
    }

    #endregion
}
