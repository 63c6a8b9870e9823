/*
 * Checks the sale-by-service-kind service: per-kind summary figures, a chart of sales per kind and
 * a comparative chart. In the charts, kinds 0, 1 and 2 appear as سالن, بسته بندی and ارسال. The
 * constructor loads five invoices for 2024-01-10 across two branches and one for the next day, and
 * each test gets a fresh instance.
 */
using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class SaleOfServiceKindTests
    {
        private readonly StandIn _db;
        private readonly SaleOfServiceKindReport _service = new SaleOfServiceKindReport();
        /// <summary>
        /// The payment split, the table and its usage time, and the delivered flag and product
        /// time, in the order of the value strings below. A value is NULL where the column does not
        /// fit the kind.
        /// </summary>
        private const string More = ", FACTURE_PAID_CASH_IN, FACTURE_PAID_POS_IN, FACTURE_PAID_COMPANY_CARD_IN, FACTURE_DEBIT_IN, FACTURE_UNPAID_IN, TABLE_ID, FACTURE_TABLE_USAGE_TIME_IN, FACTURE_DELIVERED_BT, FACTURE_PRODUCT_TIME_IN";
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        public SaleOfServiceKindTests(StandIn db)
        {
            _db = db;
            _db.Reset("INSERT INTO MEMBER VALUES (1, 'م1', 1, '2024-01-10 09:00:00'), (2, 'م2', 2, '2023-05-01 00:00:00')",
                      Invoice(1, 1, Day.AddHours(10), 0, 100, More, ", 100, 0, 0, 0, 0, 1, 30, NULL, NULL"),
                      Invoice(2, 1, Day.AddHours(11), 0, 300, More, ", 0, 200, 0, 0, 100, 2, 50, NULL, NULL"),
                      Invoice(3, 2, Day.AddHours(12), 1, 50, More, ", 0, 0, 50, 0, 0, NULL, NULL, NULL, NULL"),
                      Invoice(4, 1, Day.AddHours(13), 2, 200, More, ", 0, 0, 0, 200, 0, NULL, NULL, 1, 20"),
                      Invoice(5, 2, Day.AddHours(14), 2, 400, More, ", 400, 0, 0, 0, 0, NULL, NULL, 0, 40"),
                      Invoice(6, 1, Day.AddDays(1), 2, 900));
        }

        [Fact]
        public void SummaryHasEachKindsFigures()
        {
            var s = _service.GetSummaryData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            // Kind 0 is invoices 1 and 2: 100 + 300 = 400, an average of 200, 100 cash, 200 POS,
            // 100 unpaid, and an average table time of (30 + 50) / 2 = 40.
            Assert.Equal(new double[] { 400, 2, 200, 100, 200, 0, 0, 100, 40, 2, 1 },
                new double[] { s.Service0TotalSale, s.Service0TotalFactureCount, s.Service0AveragePrice, s.Service0PaidOffByCashPrice, s.Service0PaidOffByPosPrice, s.Service0PaidOffByCompanyCardPrice,
                               s.Service0DebitPrice, s.Service0UnpaidPrice, s.Service0AverageTableUsageTime, s.Service0FreeTablesCount, s.Service0BusyTablesCount });
            Assert.Equal(new double[] { 50, 1, 50, 50 }, new double[] { s.Service1TotalSale, s.Service1TotalFactureCount, s.Service1AveragePrice, s.Service1PaidOffByCompanyCardPrice });
            // Kind 2 is invoices 4 and 5: 200 + 400 = 600, an average of 300, one delivered and
            // one not, and a product time of (20 + 40) / 2 = 30. The new member is member 1, who
            // joined on the report day, although neither invoice names a member.
            Assert.Equal(new double[] { 600, 2, 300, 400, 200, 1, 1, 1, 30 },
                new double[] { s.Service2TotalSale, s.Service2TotalFactureCount, s.Service2AveragePrice, s.Service2PaidOffByCashPrice, s.Service2DebitPrice,
                               s.Service2NewMembersCount, s.Service2DeliveredFacturesCount, s.Service2NotDeliveredFacturesCount, s.Service2AverageProductTime });

            // Branch 2 holds only invoices 3 and 5.
            s = _service.GetSummaryData("x", "Daily", 2, "2024-01-10", "2024-01-11");
            Assert.Equal(new double[] { 0, 50, 400 }, new[] { s.Service0TotalSale, s.Service1TotalSale, s.Service2TotalSale });
        }

        [Fact]
        public void ChartHasOnePointPerKindSold()
        {
            var chart = _service.GetChartData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            // Points follow kind order 0, 1, 2, and each is valued by sales amount.
            Assert.Equal(new[] { "سالن:400", "بسته بندی:50", "ارسال:600" }, chart.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartWithDatesComparesTheRangeBefore()
        {
            // The first series covers 2024-01-10, the day before, and the second covers the
            // requested day, whose only sale is invoice 6's 900 of kind 2. The kinds of the
            // requested range come first in both.
            var chart = _service.GetComparativeChartData("x", "CustomDate", 0, "2024-01-11", "2024-01-12");
            Assert.Equal(new[] { "ارسال:600", "سالن:400", "بسته بندی:50" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            Assert.Equal(new[] { "ارسال:900", "سالن:0", "بسته بندی:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartPutsAKindOfOnePeriodInBoth()
        {
            var today = DateTime.Today;
            // Yesterday has kinds 0 and 2, today only kind 0, and kind 1 sells in neither period.
            _db.Reset(Invoice(1, 1, today.AddMinutes(5), 0, 100), Invoice(2, 1, today.AddHours(-3), 2, 700), Invoice(3, 1, today.AddHours(-4), 0, 50));
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            Assert.Equal(new[] { "دیروز", "امروز" }, chart.Series.Select(s => s.Name));
            Assert.Equal(new[] { "سالن:50", "ارسال:700" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            // Kind 2 gets a zero point today, while kind 1, with no sales in either period, gets
            // no point at all.
            Assert.Equal(new[] { "سالن:100", "ارسال:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }
    }
}
