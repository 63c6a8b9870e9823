/*
 * Holds one row of cash totals returned by the summary stored function. Entity Framework fills the
 * properties through the model's mapping, and the service sends the object back as JSON.
 */
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.POS.CashReport.Model
{
    public class SummaryData : EntityBase
    {
        public double TotalWaresPrices { get; set; }

        public double TotalServiceTaxPrice { get; set; }

        public double TotalDelieveryPrice { get; set; }

        public double TotalDiscountPrice { get; set; }

        public double TotalPaidOffByPosPrice { get; set; }

        public double TotalPaidOffByCashPrice { get; set; }

        public double TotalPaidOffByCompanyCardPrice { get; set; }

        public double TotalUnpaidPrice { get; set; }

        public double TotalDebitPrice { get; set; }

        public double TotalReceiptBillPrice { get; set; }

        public double TotalPaymentBillPrice { get; set; }

        public double CurrentCashPrice { get; set; }

        public double TotalTaxPrice { get; set; }
    }
}
