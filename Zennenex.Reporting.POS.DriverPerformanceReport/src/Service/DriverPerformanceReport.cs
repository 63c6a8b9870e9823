/*
 * Service implementation behind the web contract. Each operation creates a fresh ReportController,
 * so filter state is never shared between requests. It copies the period type and branch from the
 * query values into the controller's filters, converts the date strings, and returns the
 * controller's result.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.DriverPerformanceReport.Logic;
using System;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Service
{
    public class DriverPerformanceReport : IDriverPerformanceReport
    {
        public DriverPerformanceDataMapper GetCompactData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {


            var reportController = new ReportController();

            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a DatePeriodType member.
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;



            // A null or empty date string becomes null, so the controller falls back to the period
            // boundary. DateTime.Parse uses the current culture and throws FormatException on text
            // it cannot read.
            var data = reportController.GetCompactData(!string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : (DateTime?)null, !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : (DateTime?)null);

            // Only the driver list is copied into the response object.
            return new DriverPerformanceDataMapper()
            {
                Drivers = data.Drivers
            };
        }

        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var reportController = new ReportController();

            // Same filter setup as GetCompactData, with the same parse failures for a bad period
            // name.
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;




            return reportController.GetSimpleChartData(!string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : (DateTime?)null, !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : (DateTime?)null);
        }

        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            var reportController = new ReportController();

            // Same filter setup. The dates then go to the comparative builder, which derives the
            // previous range from them.
            reportController.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            reportController.Filters.BranchId = branchId;



            return reportController.GetComarativeChartData(!string.IsNullOrEmpty(fromDate) ? DateTime.Parse(fromDate) : (DateTime?)null, !string.IsNullOrEmpty(toDate) ? DateTime.Parse(toDate) : (DateTime?)null);
        }


    }
}
