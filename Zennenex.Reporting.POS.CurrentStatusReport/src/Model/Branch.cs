/*
 * Row type for the context's Branches set: a branch's id, name, address and description, followed
 * by nullable numeric references to related records.
 */
namespace Zennenex.Reporting.POS.CurrentStatusReport.Model
{
    public class Branch : Base.Model.EntityBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public string Descriptions { get; set; }
        public bool? IsCallCenterClient { get; set; }
        public byte[] RowRevision { get; set; }
        public string PayvastDbName { get; set; }
        /// <summary>
        /// Each nullable column comes back as null, not zero, when the database holds NULL, so
        /// readers must check HasValue.
        /// </summary>
        public int? FiscalPeriod { get; set; }
        public int? SalesCenter { get; set; }
        public int? Customer { get; set; }
        public int? SalesAccount { get; set; }
        public int? SalesFloatingAccount { get; set; }
        public int? DeliveryAccount { get; set; }
        public int? DeliveryFloatingAccount { get; set; }
        public int? ServiceAccount { get; set; }
        public int? ServiceFloatingAccount { get; set; }
        public int? StockRoom { get; set; }
        public int? CostCenterAccount { get; set; }
        public int? CostCenterFloatingAccount { get; set; }
    }
}
