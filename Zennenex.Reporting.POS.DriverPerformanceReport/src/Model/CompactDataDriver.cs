/*
 * One driver row of the compact report: id, name, and the count and price of delivered factures.
 */
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Model
{
    public class CompactDataDriver : EntityBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DeliveredFactureCount { get; set; }
        public double DeliveredFacturePrice { get; set; }
    }
}
