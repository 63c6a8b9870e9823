/*
 * Holds the single row returned by the summary function. Entity Framework fills the properties by
 * column name, so each name must match a result column of that function. Figures are grouped by
 * measure, each with variants prefixed Service0, Service1 and Service2, numbered like the kind
 * codes used in chart rows. Not every measure exists for every kind: table figures exist only for
 * Service0, while member, delivery and preparation-time figures exist only for Service2.
 */
using Zennenex.Reporting.Base.Model;
using System;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Model
{
    public class SummaryData : EntityBase
    {
        /// <summary>
        /// Sales totals per kind; the average price and invoice count groups below follow the same
        /// three-way split.
        /// </summary>
        public Double Service0TotalSale { get; set; }
        public Double Service1TotalSale { get; set; }
        public Double Service2TotalSale { get; set; }

        public int Service0TotalFactureCount { get; set; }
        public int Service1TotalFactureCount { get; set; }
        public int Service2TotalFactureCount { get; set; }

        public Double Service0AveragePrice { get; set; }
        public Double Service1AveragePrice { get; set; }
        public Double Service2AveragePrice { get; set; }

        /// <summary>
        /// Only kinds 0 and 1 are declared in this cash group; the Service2 cash total is declared
        /// with the Service2-only figures further down.
        /// </summary>
        public Double Service0PaidOffByCashPrice { get; set; }
        public Double Service1PaidOffByCashPrice { get; set; }

        public Double Service0PaidOffByPosPrice { get; set; }
        public Double Service1PaidOffByPosPrice { get; set; }
        public Double Service2PaidOffByPosPrice { get; set; }

        public Double Service0PaidOffByCompanyCardPrice { get; set; }
        public Double Service1PaidOffByCompanyCardPrice { get; set; }
        public Double Service2PaidOffByCompanyCardPrice { get; set; }

        public Double Service0DebitPrice { get; set; }
        public Double Service1DebitPrice { get; set; }
        public Double Service2DebitPrice { get; set; }

        public Double Service0UnpaidPrice { get; set; }
        public Double Service1UnpaidPrice { get; set; }
        public Double Service2UnpaidPrice { get; set; }

        /// <summary>
        /// Table usage and table counts appear only with the Service0 prefix.
        /// </summary>
        public int Service0AverageTableUsageTime { get; set; }
        public int Service0FreeTablesCount { get; set; }
        public int Service0BusyTablesCount { get; set; }

        /// <summary>
        /// Member, delivery and preparation-time figures appear only with the Service2 prefix.
        /// </summary>
        public int Service2NewMembersCount { get; set; }
        public int Service2DeliveredFacturesCount { get; set; }
        public int Service2NotDeliveredFacturesCount { get; set; }
        public Double Service2PaidOffByCashPrice { get; set; }
        public int Service2AverageProductTime { get; set; }
    }
}
