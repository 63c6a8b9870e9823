/*
 * Result of the compact report. CompactData carries the per-region rows that GetCompactData
 * returns; each row holds totals, an average and member counts.
 */
using Zennenex.Reporting.Base.Model;
using System.Collections.Generic;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.Model
{
    public class CompactData : EntitySetBase
    {
        public List<CompactDataRegion> Regions { get; set; }

        public CompactData()
        {
            // Starts as an empty list, so Regions is not null before rows are assigned.
            Regions = new List<CompactDataRegion>();
        }
    }

    public class CompactDataRegion : EntityBase
    {
        public string Name { get; set; }
        public int TotalFactureCount { get; set; }
        public double TotalPrice { get; set; }
        public double AverageFacturePrice { get; set; }
        public int Id { get; set; }
        public int NewMemberCount { get; set; }
        public int TotalMemberCount { get; set; }
    }
}
