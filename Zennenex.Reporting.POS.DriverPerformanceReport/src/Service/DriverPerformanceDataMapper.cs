/*
 * Response shape for the compact endpoint, carrying the driver rows out of CompactData.
 */
using Zennenex.Reporting.POS.DriverPerformanceReport.Model;
using System.Collections.Generic;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Service
{
    public class DriverPerformanceDataMapper
    {
        public List<CompactDataDriver> Drivers { get; set; }
        
    }
}
