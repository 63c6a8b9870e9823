/*
 * Holds one row from the chart procedure: a category's id, its name and its summed sales total.
 */
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model
{
    public class ChartData : EntityBase
    {
        public int WareCategoryId { get; set; }
        public string WareCategoryName { get; set; }
        public double TotalPrice { get; set; }
    }
}
