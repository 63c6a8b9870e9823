/*
 * Builds the report from the data-access context: a summary row, a one-series chart and a
 * two-series chart that compares the current period with the previous one. Each method resolves
 * its dates the same way. An explicit date is used as given; otherwise the first or last date of
 * the period containing now is used, according to the DatePeriodType filter. The method then opens
 * a context, reads all rows with ToList and disposes the context before shaping the output. The
 * caller must set DatePeriodType and BranchId on Filters first. Service kind codes become display
 * labels through getServiceName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Model;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.DataAccess;
using Zennenex.Utility;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Logic
{
    public class ReportController : ReportControllerBase<FilterCollection>, ISummaryDataSupport<SummaryData>,
    ISimpleChartSupport, IComparativeChartSupport
    {
        #region Fields

        /// <summary>
        /// The one filter set this controller reads; callers fill it through Filters before calling
        /// a report method.
        /// </summary>
        private FilterCollection _filters;
        #endregion

        #region Properties

        public override FilterCollection Filters => _filters;


        public override string ReportName
        {
            get
            {
                return "SaleOfServiceKindReport";
            }
        }
        #endregion

        #region Constructors

        public ReportController()
        {
            _filters = new FilterCollection();
        }
        #endregion

        #region Methods

        public SummaryData GetSummaryData(DateTime? fDate = null, DateTime? tDate = null)
        {
            #region Declarations

            DateTimeUtility dateTimeUtiliy = new DateTimeUtility();
            // Each end is resolved on its own, so a caller can give one date and let the other
            // come from the period. The period type is passed by its enum name.
            DateTime _fromDate = (!fDate.HasValue) ?
                dateTimeUtiliy.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString())
                :
                fDate.Value;
            DateTime _toDate = (!tDate.HasValue) ?
                dateTimeUtiliy.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString())
                :
                tDate.Value;
            // The context is disposed once its rows are read.
            var sp = new SaleOfServiceKindReportEntities(Settings.ConnectionString);
            #endregion
            // ToList runs the function and reads every row while the context is still open.
            var rawData = sp.GetSummaryData
                (
                _fromDate,
                _toDate,
                _filters.BranchId
                ).ToList();
            sp.Dispose();

            // Only the first row is used; an empty result gives null.
            return rawData.FirstOrDefault();
        }

        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            #region Declarations

            DateTimeUtility dateTimeUtiliy = new DateTimeUtility();
            DateTime _fromDate = (!fDate.HasValue) ?
                dateTimeUtiliy.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString())
                :
                fDate.Value;
            DateTime _toDate = (!tDate.HasValue) ?
                dateTimeUtiliy.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString())
                :
                tDate.Value;
            #endregion

            var sp = new SaleOfServiceKindReportEntities(Settings.ConnectionString);

            // ToList must run before Dispose below, because the rows are read from the open
            // context.
            var rawData = sp.GetChartData
                (
                _fromDate,
                _toDate,
                _filters.BranchId
                ).ToList();
            sp.Dispose();

            var chart = new Chart
            {
                Name = GetSimpleChartName()
            };
            // A single series receives one point per returned row, in row order.
            chart.Series.Add(new ChartSeri());
            foreach (var item in rawData)
            {
                // Each point is labelled by the kind's display name and valued by its total price.
                chart.Series[0].Points.Add(new ChartPoint(getServiceName(item.ServiceKind), item.TotalPrice));
            }
            // The name is left blank because the chart has only one series.
            chart.Series[0].Name = "";
            return chart;
        }

        /// <summary>
        /// Maps service kind codes 0, 1 and 2 to display labels. Any other code gives an empty
        /// label, so all such points share a blank name.
        /// </summary>
        string getServiceName(int serviceKind)
        {
            switch (serviceKind)
            {
                case 0:
                    return "سالن";
                case 1:
                    return "بسته بندی";
                case 2:
                    return "ارسال";
                default:
                    return "";
            }
        }

        public Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            #region Declarations
            // One context serves both queries and is disposed once both lists are read.
            var sp = new SaleOfServiceKindReportEntities(Settings.ConnectionString);
            DateTimeUtility dateTimeUtiliy = new DateTimeUtility();
            DateTime _currentPeriodFromDate = (!fDate.HasValue) ?
                dateTimeUtiliy.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString())
                :
                fDate.Value;
            DateTime _currentPeriodToDate = (!tDate.HasValue) ?
                dateTimeUtiliy.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString())
                :
                tDate.Value;



            // With explicit dates the previous period is the one of the same length that ends
            // where the current one starts; without dates it is the whole previous period of the
            // chosen type.
            DateTime _previousPeriodFromDate = (!fDate.HasValue) ?
               dateTimeUtiliy.GetFirstDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString(), -1)
               :
               _currentPeriodFromDate.Add(_currentPeriodFromDate - _currentPeriodToDate);
            // Example with explicit dates: from day 10 to day 17 gives a difference of minus 7
            // days, so the previous period runs from day 3 to day 10.
            DateTime _previousPeriodToDate = (!tDate.HasValue) ?
                dateTimeUtiliy.GetLastDateOfPeriod(DateTime.Now, _filters.DatePeriodType.ToString(), -1)
                :
                _currentPeriodFromDate;


            // Rows for the current range; the same branch filter applies to both queries.
            var currentPeriodRawData = sp.GetChartData(
                                _currentPeriodFromDate,
                                    _currentPeriodToDate,
                                    _filters.BranchId
                                    ).ToList();
            var previousPeriodRawData = sp.GetChartData(
                                    _previousPeriodFromDate,
                                    _previousPeriodToDate,
                                    _filters.BranchId
                                    ).ToList();
            sp.Dispose();

            ChartSeri currentPeriodSeri = new ChartSeri();

            ChartSeri previousPeriodSeri = new ChartSeri();

            // First pass: for each current kind, the current total goes to one series and the
            // previous total to the other. The previous total is the first matching row, or 0 if
            // none. Example: current {0: 500, 2: 300} and previous {0: 400, 1: 100} give current
            // [0: 500, 2: 300] and previous [0: 400, 2: 0].
            for (int i = 0; i < currentPeriodRawData.Count; i++)
            {
                currentPeriodSeri.Points.Add(new ChartPoint(getServiceName(currentPeriodRawData[i].ServiceKind), currentPeriodRawData[i].TotalPrice));
                if (previousPeriodRawData.Where(d => d.ServiceKind == currentPeriodRawData[i].ServiceKind).Any())
                {
                    previousPeriodSeri.Points.Add(new ChartPoint(getServiceName(currentPeriodRawData[i].ServiceKind), previousPeriodRawData.Where(d => d.ServiceKind == currentPeriodRawData[i].ServiceKind).First().TotalPrice));
                }
                else
                {
                    previousPeriodSeri.Points.Add(new ChartPoint(getServiceName(currentPeriodRawData[i].ServiceKind), 0));
                }
            }
            // Second pass: kinds found only in the previous period are added with 0 for the
            // current period. The example above gains kind 1 (current 0, previous 100), so both
            // series keep the same labels in the same order.
            for (int i = 0; i < previousPeriodRawData.Count; i++)
            {
                if (!currentPeriodRawData.Where(d => d.ServiceKind == previousPeriodRawData[i].ServiceKind).Any())
                {
                    currentPeriodSeri.Points.Add(new ChartPoint(getServiceName(previousPeriodRawData[i].ServiceKind), 0));
                    previousPeriodSeri.Points.Add(new ChartPoint(getServiceName(previousPeriodRawData[i].ServiceKind), previousPeriodRawData[i].TotalPrice));
                }
            }
            previousPeriodSeri.Name = GetPreviousPeriodName();
            currentPeriodSeri.Name = GetCurrentPeriodName();
            // The previous-period series comes first and the current-period series second.
            var chart = new Chart
            {
                Name = GetComparativeChartName(),
                Series = new List<ChartSeri>
               {
                   previousPeriodSeri,
                   currentPeriodSeri
               }
            };

            return chart;
            #endregion

        }


        /// <summary>
        /// A null text adds nothing after the line break, since string concatenation treats null as
        /// empty.
        /// </summary>
        public string GetSimpleChartName(string text = null)
        {
            return $@"نمودار فروش انواع سرویس " + "\r\n" + text;
        }

        public string GetComparativeChartName()
        {
            return $@"نمودار مقایسه ای فروش انواع سرویس";
        }

        /// <summary>
        /// Labels the current period by DatePeriodType; values other than the four listed give an
        /// empty name.
        /// </summary>
        public string GetCurrentPeriodName()
        {
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "امروز";
                case DatePeriodType.Weekly:
                    return "هفته جاری";
                case DatePeriodType.Monthly:
                    return "ماه جاری";
                case DatePeriodType.Yearly:
                    return "سال جاری";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matches GetCurrentPeriodName case by case, with labels for the preceding period.
        /// </summary>
        public string GetPreviousPeriodName()
        {
            switch (_filters.DatePeriodType)
            {
                case DatePeriodType.Daily:
                    return "دیروز";
                case DatePeriodType.Weekly:
                    return "هفته گذشته";
                case DatePeriodType.Monthly:
                    return "ماه گذشته";
                case DatePeriodType.Yearly:
                    return "سال گذشته";
                default:
                    return "";
            }
        }

        #endregion
    }
}
