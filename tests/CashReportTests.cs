using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.CashReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class CashReportTests
    {
        private readonly StandIn _db;
        private readonly CashReport _service = new CashReport();
        /// <summary>
        /// Extra invoice columns, matched value for value with the value strings passed beside
        /// them: wares, service tax, delivery, discount and tax, then the POS, cash, company-card,
        /// unpaid and debit amounts.
        /// </summary>
        private const string Money = ", FACTURE_WARES_PRICE_IN, FACTURE_SERVICE_TAX_PRICE_IN, FACTURE_DELIVERY_PRICE_IN, FACTURE_DAMPING_PRICE_IN, FACTURE_TAX_IN, FACTURE_PAID_POS_IN, FACTURE_PAID_CASH_IN, FACTURE_PAID_COMPANY_CARD_IN, FACTURE_UNPAID_IN, FACTURE_DEBIT_IN";

        public CashReportTests(StandIn db)
        {
            _db = db;
        }

        private void January()
        {
            // Two January invoices, one per branch, and a third stamped 2024-02-01 at midnight.
            // Bills 1 and 2 are a receipt (kind 0) and a payment (kind 1) inside the range, and
            // bill 3 falls in February.
            _db.Reset(Invoice(1, 1, new DateTime(2024, 1, 5, 10, 0, 0), 0, 110000, Money, ", 100000, 5000, 0, 4000, 9000, 60000, 50000, 0, 0, 0"),
                      Invoice(2, 2, new DateTime(2024, 1, 6), 2, 52000, Money, ", 40000, 0, 8000, 0, 4000, 0, 30000, 12000, 10000, 3000"),
                      Invoice(3, 1, new DateTime(2024, 2, 1), 0, 999, Money, ", 999, 0, 0, 0, 0, 0, 999, 0, 0, 0"),
                      "INSERT INTO BILL VALUES (1, 1, 0, 7000, '2024-01-07 10:00:00'), (2, 2, 1, 2000, '2024-01-08 10:00:00'), (3, 1, 0, 500, '2024-02-03 10:00:00')");
        }

        [Fact]
        public void SummaryTotalsTheRange()
        {
            January();
            // The range ends at 2024-02-01, and invoice 3, stamped exactly then, is not counted.
            var s = _service.GetSummaryData("x", "CustomDate", 0, "2024-01-01", "2024-02-01");

            // Each figure sums invoices 1 and 2, for example wares 100000 + 40000 = 140000.
            // Current cash is cash paid plus receipts minus payments: 80000 + 7000 - 2000 = 85000.
            Assert.Equal(new double[] { 140000, 5000, 8000, 4000, 60000, 80000, 12000, 10000, 3000, 7000, 2000, 85000, 13000 },
                new[] { s.TotalWaresPrices, s.TotalServiceTaxPrice, s.TotalDelieveryPrice, s.TotalDiscountPrice, s.TotalPaidOffByPosPrice, s.TotalPaidOffByCashPrice,
                        s.TotalPaidOffByCompanyCardPrice, s.TotalUnpaidPrice, s.TotalDebitPrice, s.TotalReceiptBillPrice, s.TotalPaymentBillPrice, s.CurrentCashPrice, s.TotalTaxPrice });
        }

        [Fact]
        public void OneBranchAgainstAllBranches()
        {
            January();
            // Branch 1 holds only invoice 1 and the receipt bill, so branch 2's payment bill drops
            // out.
            var s = _service.GetSummaryData("x", "CustomDate", 1, "2024-01-01", "2024-02-01");

            Assert.Equal(100000, s.TotalWaresPrices);
            Assert.Equal(0, s.TotalPaymentBillPrice);
            // Invoice 1's 50000 cash plus the 7000 receipt, with no payment to subtract.
            Assert.Equal(57000, s.CurrentCashPrice);
        }

        [Fact]
        public void ChartHasHourlyPointsForTheDayAndMonthlyPointsForARange()
        {
            var today = DateTime.Today;
            // Invoice 4, 21.5 hours before midnight, falls on yesterday and must stay out of the
            // daily chart. The dated invoices are for the custom range further down.
            _db.Reset(Invoice(1, 1, today.AddHours(2.5), 0, 100), Invoice(2, 1, today.AddHours(2.9), 0, 50), Invoice(3, 2, today.AddHours(5), 0, 7),
                      Invoice(4, 1, today.AddHours(-21.5), 0, 1000),
                      Invoice(5, 1, new DateTime(2023, 12, 1), 0, 10), Invoice(6, 1, new DateTime(2023, 12, 23), 0, 20),
                      Invoice(7, 1, new DateTime(2024, 1, 22), 0, 40), Invoice(8, 1, new DateTime(2024, 1, 26), 0, 80));

            // Branch 0 covers both branches, so branch 2's invoice 3 shows at hour 5.
            var day = _service.GetChartData("x", "Daily", 0, "", "").Series.Single().Points;
            Assert.Equal(24, day.Count);
            // Points are named by hour. The invoices at 02:30 and 02:54 share the hour-2 point:
            // 100 + 50 = 150.
            Assert.Equal("2", day[2].Name);
            Assert.Equal(150, day[2].Value);
            Assert.Equal(7, day[5].Value);
            Assert.Equal(157, day.Sum(p => p.Value));

            // 1402/9/4 to 1402/11/5: Azar from its 4th day, all of Dey, the first days of Bahman.
            var range = _service.GetChartData("x", "CustomDate", 0, "2023-11-25", "2024-01-25");
            Assert.Equal("نمودار فروش\r\n از تاریخ 1402/9/4 تا تاریخ 1402/11/5", range.Name);
            // Only months with sales get a point. The 10 of 2023-12-01 falls in Azar, the 20 of
            // 2023-12-23 in Dey and the 40 of 2024-01-22 in Bahman; the 80 of 2024-01-26 lies
            // after the end date.
            Assert.Equal(new[] { "آذر:10", "دی:20", "بهمن:40" }, range.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartHasYesterdayThenToday()
        {
            var today = DateTime.Today;
            _db.Reset(Invoice(1, 1, today.AddHours(-14), 0, 300), Invoice(2, 1, today.AddMinutes(30), 0, 200));
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            Assert.Equal("نمودار مقایسه ای فروش در ساعات روز", chart.Name);
            Assert.Equal(new[] { "دیروز", "امروز" }, chart.Series.Select(s => s.Name));
            // Yesterday's series comes first, and its 10:00 sale lands on point 10.
            Assert.Equal(300, chart.Series[0].Points[10].Value);
            Assert.Equal(300, chart.Series[0].Points.Sum(p => p.Value));
            // Today's 00:30 sale lands on point 0 of the second series.
            Assert.Equal(200, chart.Series[1].Points[0].Value);
            Assert.Equal(200, chart.Series[1].Points.Sum(p => p.Value));
        }

        [Fact]
        public void CustomDateWithoutDatesThrows()
        {
            // A custom period with empty dates is expected to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => _service.GetChartData("x", "CustomDate", 0, "", ""));
        }
    }
}
