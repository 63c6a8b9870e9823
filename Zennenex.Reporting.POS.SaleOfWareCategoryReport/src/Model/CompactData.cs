/*
 * Bundles the two compact result lists, categories and wares, that the controller fills from one
 * date range and branch.
 */
using Zennenex.Reporting.Base.Model;
using System.Collections.Generic;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model
{
    public class CompactData : EntitySetBase
    {
        public List<CompactDataWareCategory> WareCategories { get; set; }
        public List<CompactDataWare> Wares { get; set; }
        /// <summary>
        /// Both lists start empty, so a new instance can be enumerated before any query fills it.
        /// </summary>
        public CompactData()
        {
            this.WareCategories = new List<CompactDataWareCategory>();
            this.Wares = new List<CompactDataWare>();
        }
    }
}
