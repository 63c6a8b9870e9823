/*
 * Sales totals returned by the GetSummaryData function import, with figures for today, yesterday,
 * the current and previous weeks, and three numbered services, all as doubles.
 */
using Zennenex.Reporting.Base.Model;
using System;
namespace Zennenex.Reporting.POS.CurrentStatusReport.Model
{
    public class SummaryData : EntityBase
    {
        public Double TodayTotalSale { get; set; }

        public Double YeserdayTotalSale { get; set; }

        public Double PreviousWeekTotalSale { get; set; }

        public Double CurrentWeekTotalSale { get; set; }

        public Double Service0TotalSale { get; set; }
        public Double Service1TotalSale { get; set; }
        public Double Service2TotalSale { get; set; }
    }
}
