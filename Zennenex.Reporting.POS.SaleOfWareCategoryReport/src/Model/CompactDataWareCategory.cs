/*
 * Holds one category's id, name, sold count and price for the compact report.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Utility;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model
{
    public class CompactDataWareCategory :
        EntityBase
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public double Count { get; set; }
        public double Price { get; set; }
    }
}
