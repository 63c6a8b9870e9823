/*
 * Row type for GetChartData and GetChartDataSingle; ReportController pairs current and previous
 * rows by WareId.
 */
using Zennenex.Reporting.Base.Model;
using System;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Model
{
    public class ChartData : EntityBase
    {
        public Nullable<int> WareId { get; set; }

        public string WareName { get; set; }

        public Double Count { get; set; }
    }
}
