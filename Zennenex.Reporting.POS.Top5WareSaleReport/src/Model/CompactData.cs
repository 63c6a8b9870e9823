/*
 * Holds the compact report's ware rows; the constructor starts Wares as an empty list rather than
 * null.
 */
using Zennenex.Reporting.Base.Model;
using System.Collections.Generic;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Model
{
    public class CompactData : EntitySetBase
    {
        public List<CompactDataWare> Wares { get; set; }

        public CompactData()
        {
            Wares = new List<CompactDataWare>();
        }
    }
}
