/*
 * One row from the GetChartData function: a region's id, name and nullable FactureCount.
 */
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.Model
{
    public class ChartData : EntityBase
    {
        public int RegionId { get; set; }
        public string RegionName { get; set; }
        public int? FactureCount { get; set; }
    }
}
