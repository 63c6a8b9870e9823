/*
 * Builds the report's table data and charts. Each method takes an optional date range and, for any
 * missing end, falls back to the current period of the filter's DatePeriodType. It opens a context
 * on the configured connection string, runs the stored functions with the filter's BranchId, and
 * materialises the rows before disposing the context. The comparative chart runs the query a
 * second time for the previous period and aligns both result sets into two series that share
 * labels.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.DriverPerformanceReport.DataAccess;
using Zennenex.Reporting.POS.DriverPerformanceReport.Model;
using Zennenex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Logic
{
    public class ReportController : ReportControllerBase<FilterCollection>, ICompactDataSupport<CompactData>, ISimpleChartSupport, IComparativeChartSupport
    {
        /// <summary>
        /// Created once in the constructor and returned by Filters, so callers set filter values on
        /// this instance before calling a Get method.
        /// </summary>
        private FilterCollection _filters;

        
        public override FilterCollection Filters
        {
            get
            {
                return _filters;
            }
        }


        public override string ReportName
        {
            get
            {
                return "DriverPerformanceReport";
            }
        }

        public ReportController() : base()
        {
            _filters = new FilterCollection();
        }


        /// <summary>
        /// Each missing date is resolved on its own. Passing only fDate still uses the current
        /// period's last date as the end.
        /// </summary>
        public CompactData GetCompactData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var dtUtil = new DateTimeUtility();

            // The period type's name is passed to DateTimeUtility, which computes the period
            // boundary around DateTime.Now.
            var fromDate = !fDate.HasValue ? dtUtil.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : fDate.Value;
            var toDate = !tDate.HasValue ? dtUtil.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : tDate.Value;


            
            
            var dap = new DriverPerformanceReportEntities(Settings.ConnectionString);
            
            // ToList pulls every row before Dispose, so the returned list does not depend on the
            // closed context.
            var compactData = new CompactData()
            {
                Drivers = dap.GetCompactData(fromDate, toDate, Filters.BranchId).ToList()
            };
            dap.Dispose();
            return compactData;
        }

        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var dtUtil = new DateTimeUtility();

            var dap = new DriverPerformanceReportEntities(Settings.ConnectionString);

            var fromDate = !fDate.HasValue ? dtUtil.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : fDate.Value;
            var toDate = !tDate.HasValue ? dtUtil.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : tDate.Value;



            // The rows are materialised here so that the context can be disposed before the chart
            // is built.
            var rawData = dap.GetChartData(fromDate, toDate, Filters.BranchId).ToList();
            dap.Dispose();




            

            // GetSimpleChartName is called with no text, so the title is the fixed label followed
            // only by its line break.
            Chart chart = new Chart() { Name = GetSimpleChartName() };


            chart.Series.Add(new ChartSeri());

            foreach(var item in rawData)
            {
                // Each row must have a FactureCount, because reading Value on a null count throws.
                // The rows keep the order the function returns.
                chart.Series[0].Points.Add(new ChartPoint(item.DriverName, item.FactureCount.Value));
            }

            // The only series is left unnamed, and the chart's Name carries the title.
            chart.Series[0].Name = "";

            return chart;


        }

        /// <summary>
        /// Produces a previous-period series and a current-period series. Both series hold one
        /// point per driver, labelled and ordered the same way.
        /// </summary>
        public Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var dtUtil = new DateTimeUtility();

            var dap = new DriverPerformanceReportEntities(Settings.ConnectionString);
            
            var fromDate = !fDate.HasValue ? dtUtil.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : fDate.Value;
            var toDate = !tDate.HasValue ? dtUtil.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString()) : tDate.Value;



            // With no dates the previous whole period is used. With explicit dates it is the range
            // of the same length that ends where the current one starts; 10–20 gives the ten days before the 10th.
            var previousFromDate = !fDate.HasValue ? dtUtil.GetFirstDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString(), -1) : fromDate.Add(fromDate - toDate);
            // The previous range ends at the current start date, so the date passed as ToDate is
            // the same one the current query gets as FromDate.
            var previousToDate = !tDate.HasValue ? dtUtil.GetLastDateOfPeriod(DateTime.Now, Filters.DatePeriodType.ToString(), -1) : fromDate;




            // Both queries share one context, which is disposed only after both result lists are
            // materialised.
            var currentPeriodRawData = dap.GetChartData(fromDate, toDate, Filters.BranchId).ToList();
            var previousPeriodRawData = dap.GetChartData(previousFromDate, previousToDate, Filters.BranchId).ToList();
            dap.Dispose();

            ChartSeri currentPeriodSeri = new ChartSeri();
            ChartSeri previousPeriodSeri = new ChartSeri();


            // First pass: each current driver gets a previous-period point at the same index. The
            // value comes from the first matching DriverId, or 0 if the driver had no rows.
            for (int i = 0; i < currentPeriodRawData.Count; i++)
            {
                currentPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].DriverName, currentPeriodRawData[i].FactureCount.Value));


                if (previousPeriodRawData.Where(d => d.DriverId == currentPeriodRawData[i].DriverId).Any())
                {
                    previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].DriverName, previousPeriodRawData.Where(d => d.DriverId == currentPeriodRawData[i].DriverId).First().FactureCount.Value));

                }
                else
                {
                    previousPeriodSeri.Points.Add(new ChartPoint(currentPeriodRawData[i].DriverName, 0));
                }
            }

            // Second pass: drivers seen only in the previous period are appended to both series,
            // with 0 for the current one. For example, current A=5, B=3 and previous B=2, C=4 give
            // current A5, B3, C0 and previous A0, B2, C4.
            for (int i = 0; i < previousPeriodRawData.Count; i++)
            {
                if (!currentPeriodRawData.Where(d => d.DriverId == previousPeriodRawData[i].DriverId).Any())
                {
                    currentPeriodSeri.Points.Add(new ChartPoint(previousPeriodRawData[i].DriverName, 0));
                    previousPeriodSeri.Points.Add(new ChartPoint(previousPeriodRawData[i].DriverName, previousPeriodRawData[i].FactureCount.Value));
                }
            }


            previousPeriodSeri.Name = GetPreviousPeriodName();
            currentPeriodSeri.Name = GetCurrentPeriodName();

            // The series list is ordered previous first, then current.
            return new Chart() { Name = GetComparativeChartName(), Series = new List<ChartSeri>() { previousPeriodSeri, currentPeriodSeri } };




        }


        /// <summary>
        /// A null text concatenates as empty, leaving the title plus a trailing line break.
        /// </summary>
        public string GetSimpleChartName(string text = null)
        {
            return "نمودار کارکرد پیک ها \r\n" + text;
        }

        public string GetComparativeChartName()
        {
            return "نمودار مقایسه ای کارکرد پیک ها";
        }

        public string GetCurrentPeriodName()
        {
            // A DatePeriodType outside the four listed cases falls through to an empty name.
            switch (Filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "امروز";
                case DatePeriodType.Weekly:
                    return "هفته جاری";
                case DatePeriodType.Monthly:
                    return "ماه جاری";
                case DatePeriodType.Yearly:
                    return "سال جاری";
            }

            return "";

        }
        public string GetPreviousPeriodName()
        {
            // Mirrors GetCurrentPeriodName, with one previous-period label per case and the same
            // empty fallback.
            switch (Filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "دیروز";
                case DatePeriodType.Weekly:
                    return "هفته گذشته";
                case DatePeriodType.Monthly:
                    return "ماه گذشته";
                case DatePeriodType.Yearly:
                    return "سال گذشته";
            }

            return "";
        }




    }

}
