/*
 * One chart row from the function: a driver's id, name and facture count, each of which may be
 * null.
 */
using Zennenex.Reporting.Base.Model;
using System;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Model
{
    public class ChartData: EntityBase
    {
        public Nullable<int> DriverId { get; set; }
        public string DriverName { get; set; }
        public Nullable<int> FactureCount { get; set; }
    }
}
