/*
 * Holds one ware's sold count and price; WareCategoryId links it to the category row whose Id
 * matches.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Utility;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model
{
    public class CompactDataWare : EntityBase
    {
        public int? Id { get; set; }
        public double Count { get; set; }
        public double Price { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A null here matches only a category whose Id is also null when the service groups wares.
        /// </summary>
        public int? WareCategoryId { get; set; }
    }
}
