/*
 * Wraps the compact function's driver rows. The list starts empty, so Drivers is never null after
 * construction.
 */
using Zennenex.Reporting.Base.Model;
using System.Collections.Generic;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Model
{
    public class CompactData : EntitySetBase
    {
        public List<CompactDataDriver> Drivers { get; set; }
        public CompactData()
        {
            Drivers = new List<CompactDataDriver>();
        }
    }
}
