/*
 * Checks the edited-invoices report: its version list, the per-service-kind chart and comparative
 * chart, the summary of price rises and falls, and the detail rows built by ReportController under
 * its filters. Invoices() fills the last-version, version and line-item tables, and the list picks
 * each version's items by invoice and version number. Settings.ConnectionString is global state
 * that one test changes and must put back.
 */
using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Logic;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class EditedFacturesTests
    {
        private readonly StandIn _db;
        private readonly EditedFacturesReport _service = new EditedFacturesReport();
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        public EditedFacturesTests(StandIn db)
        {
            _db = db;
        }

        /// <summary>Invoice 1: created, then edited once; 2: edited twice; 3: never edited.</summary>
        private void Invoices()
        {
            // Invoice 1 is kind 0 and rises from 100000 to 120000. Invoice 2 is kind 2 and falls
            // from 50000 through 40000 to 30000. Each invoice's last-version row carries its
            // highest version number.
            _db.Reset(
                "INSERT INTO FACTURE_LAST_VERSION (FACTURE_ID, FACTURE_LAST_VERSION_VERSION_IN, BRANCH_ID, USERS_ID, FACTURE_PAYOFF_USERS_ID, FACTURE_TIMEDATE_DT, FACTURE_SERVICE_KIND_IN, TABLE_ID, GARCON_ID) VALUES " +
                "(1, 2, 1, 2, 2, " + D(Day.AddHours(9)) + ", 0, 1, 1), (2, 3, 1, 1, 1, " + D(Day.AddHours(10)) + ", 2, NULL, NULL), (3, 1, 1, 2, 2, " + D(Day.AddHours(11)) + ", 0, 1, 1)",
                "INSERT INTO FACTURE_VERSION VALUES " +
                "(1, 1, 1, 2, " + D(Day.AddHours(9)) + ", 100000, 0, 5000, 9000, 1, 1), (1, 2, 1, 2, " + D(Day.AddHours(9.5)) + ", 120000, 1000, 6000, 9500, NULL, 2), " +
                "(2, 1, 1, 2, " + D(Day.AddHours(10)) + ", 50000, 0, 0, 4500, 1, 1), (2, 2, 1, 2, " + D(Day.AddHours(10.2)) + ", 40000, 0, 0, 3600, 1, 1), " +
                "(2, 3, 1, 1, " + D(Day.AddHours(10.4)) + ", 30000, 0, 0, 2700, 2, 3), (3, 1, 1, 2, " + D(Day.AddHours(11)) + ", 70000, 0, 0, 6300, 1, 1)",
                "INSERT INTO FACTURE_CONTAINER VALUES (1, 1, 1, 50000, 2, NULL), (1, 2, 1, 50000, 2, NULL), (1, 2, 3, 20000, 1, 'سرد'), " +
                "(2, 1, 5, 25000, 2, NULL), (2, 2, 5, 20000, 2, NULL), (2, 3, 5, 30000, 1, NULL), (3, 1, 2, 70000, 1, NULL)");
        }

        [Fact]
        public void ListHoldsEveryVersionOfTheEditedInvoices()
        {
            Invoices();
            var list = _service.GetCompactData("x", "CustomDate", 0, "2024-01-10 00:00:00", "2024-01-11 00:00:00");

            // Invoice 3 has a single version and is left out. The other two appear with every
            // version, ordered by invoice and then by version.
            Assert.Equal(new[] { "1/1", "1/2", "2/1", "2/2", "2/3" }, list.Select(f => f.FactureNo + "/" + f.Version));
            var edit = list[1];
            Assert.Equal(Day.AddHours(9.5), edit.EditedDateTime);
            Assert.Equal(120000, edit.TotalPrice);
            Assert.Equal(1000, edit.Discount);
            Assert.Equal(6000, edit.ServicePrice);
            Assert.Equal(9500, edit.Tax);
            // The NULL kitchen print count of version 1/2 comes back as 0.
            Assert.Equal(0, edit.KitchenPrintedCount);
            Assert.Equal(2, edit.PrintedCount);
            // These are the container rows of invoice 1, version 2, not those of version 1.
            Assert.Equal(new[] { "پیتزا مخصوص:2:50000:", "نوشابه:1:20000:سرد" }, edit.Items.Select(i => i.WareName + ":" + i.Count + ":" + i.Price + ":" + i.Description));
            Assert.Single(list[4].Items);
            // Invoice 2, version 3, has a single item row with a count of 1.
            Assert.Equal(1.0, list[4].Items[0].Count);
            // Only the last version carries the name of the user who saved it.
            Assert.Equal("صندوقدار", edit.Username);
            Assert.Equal("مدیر سیستم", list[4].Username);
            Assert.Null(list[3].Username);
        }

        [Fact]
        public void ChartCountsInvoicesPerServiceKindUpToAndIncludingTheEnd()
        {
            Invoices();
            // Both ends are inclusive, because the invoices at exactly 09:00 and 11:00 are
            // counted. Invoice 3 is counted as well, though it was never edited, which makes سالن
            // 2.
            var chart = _service.GetChartData("x", "CustomDate", 0, "2024-01-10 09:00:00", "2024-01-10 11:00:00");

            Assert.Equal("تعداد ویرایشات بر اساس سرویس", chart.Name);
            var points = chart.Series.Single().Points.ToDictionary(p => p.Name, p => p.Value);
            // All three kinds get a point, even a kind with no invoices.
            Assert.Equal(3, points.Count);
            Assert.Equal(2, points["سالن"]);
            Assert.Equal(1, points["ارسال"]);
            Assert.Equal(0, points["بسته بندی"]);
        }

        [Fact]
        public void ComparativeChartHasTodayAndYesterday()
        {
            var today = DateTime.Today;
            // Only the id, date and service kind are filled in. Today has one kind-1 invoice, and
            // yesterday has two of kind 2.
            _db.Reset("INSERT INTO FACTURE_LAST_VERSION (FACTURE_ID, FACTURE_TIMEDATE_DT, FACTURE_SERVICE_KIND_IN) VALUES " +
                      "(1, " + D(today.AddMinutes(1)) + ", 1), (2, " + D(today.AddHours(-2)) + ", 2), (3, " + D(today.AddHours(-3)) + ", 2)");
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            // Here today's series comes before yesterday's, the reverse of the other reports'
            // comparative charts.
            Assert.Equal(new[] { "امروز", "دیروز" }, chart.Series.Select(s => s.Name));
            Assert.Equal(1, chart.Series[0].Points.Single(p => p.Name == "بسته بندی").Value);
            Assert.Equal(0, chart.Series[0].Points.Single(p => p.Name == "ارسال").Value);
            Assert.Equal(2, chart.Series[1].Points.Single(p => p.Name == "ارسال").Value);
            Assert.Equal(0, chart.Series[1].Points.Single(p => p.Name == "بسته بندی").Value);
        }

        [Fact]
        public void CustomComparativeChartComparesTheRangeBefore()
        {
            Invoices();
            // The requested day, 2024-01-11, has no invoices. The day before holds invoices 1 and
            // 3 of kind 0 and invoice 2 of kind 2.
            var chart = _service.GetComparativeChartData("x", "CustomDate", 0, "2024-01-11 00:00:00", "2024-01-12 00:00:00");

            // The first series is the requested range, and the second is the range before it.
            Assert.Equal(0, chart.Series[0].Points.Sum(p => p.Value));
            Assert.Equal(new[] { "سالن:2", "ارسال:1", "بسته بندی:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ChartsAndListKeepToTheBranch()
        {
            Invoices();
            // All three invoices are on branch 1, so branch 2 finds nothing in any of the reports.
            Assert.Equal(3, _service.GetChartData("x", "CustomDate", 1, "2024-01-10 00:00:00", "2024-01-11 00:00:00").Series.Single().Points.Sum(p => p.Value));
            Assert.Equal(0, _service.GetChartData("x", "CustomDate", 2, "2024-01-10 00:00:00", "2024-01-11 00:00:00").Series.Single().Points.Sum(p => p.Value));
            Assert.Equal(0, _service.GetComparativeChartData("x", "CustomDate", 2, "2024-01-11 00:00:00", "2024-01-12 00:00:00").Series.Sum(s => s.Points.Sum(p => p.Value)));
            Assert.Empty(_service.GetCompactData("x", "CustomDate", 2, "2024-01-10 00:00:00", "2024-01-11 00:00:00"));
        }

        [Fact]
        public void ReportsGiveTheirConnectionBack()
        {
            Invoices();
            // With one pooled connection, a report that kept its own would leave the next waiting.
            Settings.ConnectionString = _db.ConnectionString + ";Max Pool Size=1;Connect Timeout=3";
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    // Two rounds of two reports need four checkouts of the single pooled
                    // connection. With a 3-second connect timeout, a connection that is never
                    // returned turns into a failure instead of a hang.
                    Assert.Equal(5, _service.GetCompactData("x", "CustomDate", 0, "2024-01-10 00:00:00", "2024-01-11 00:00:00").Count);
                    Assert.Equal(3, _service.GetChartData("x", "CustomDate", 0, "2024-01-10 00:00:00", "2024-01-11 00:00:00").Series.Single().Points.Sum(p => p.Value));
                }
            }
            finally
            {
                // The plain connection string is put back even when an assertion fails, because
                // every later test reads the same setting.
                Settings.ConnectionString = _db.ConnectionString;
            }
        }

        [Fact]
        public void SummaryCountsPositiveAndNegativeEditsPerKind()
        {
            Invoices();
            // Comparing first and last versions, invoice 1 (kind 0) rose by 20000 and invoice 2
            // (kind 2) fell by 20000. Invoice 3 has no edit.
            var summary = _service.GetSummaryData("2024-01-10 00:00:00", "2024-01-11 00:00:00", "");

            Assert.Equal(1, summary.Service0PositiveEdited);
            Assert.Equal(1, summary.Service2NegativeEdited);
            Assert.Equal(0, summary.Service0NegativeEdited + summary.Service1PositiveEdited + summary.Service1NegativeEdited + summary.Service2PositiveEdited);
            Assert.Equal(1, summary.TotalPositiveEdited);
            // Edited invoices are counted, not edits: the total is 2, though invoice 2 was edited
            // twice.
            Assert.Equal(2, summary.TotalEdited);

            // With "2" as the third argument, only invoice 2's fall is counted.
            summary = _service.GetSummaryData("2024-01-10 00:00:00", "2024-01-11 00:00:00", "2");
            Assert.Equal(0, summary.TotalPositiveEdited);
            Assert.Equal(1, summary.TotalNegativeEdited);
        }

        [Fact]
        public void DetailsHoldTheFirstAndLastVersionOfEachEditedInvoice()
        {
            Invoices();
            var controller = new ReportController();
            // One row per edited invoice, comparing its first version with its last.
            var details = controller.GetDetailsData(Day, Day.AddDays(1));

            Assert.Equal(new[] { 1, 2 }, details.Select(d => d.FactureId));
            var d2 = details[1];
            Assert.Equal(2, d2.ServiceKind);
            Assert.Equal("صندوقدار", d2.FirstUserName);
            Assert.Equal(50000, d2.FirstTotalPrice);
            Assert.Equal(1, d2.LastUserId);
            Assert.Equal("مدیر سیستم", d2.LastUserName);
            Assert.Equal(30000, d2.LastTotalPrice);
            // Three versions make two edits, and the change is 30000 - 50000 = -20000.
            Assert.Equal(2, d2.EditCount);
            Assert.Equal(-20000, d2.PriceChange);
            // 2024-01-10 is 1402/10/20 in the Persian calendar, and 10.4 hours past midnight
            // prints as 10:24:00.
            Assert.Equal("1402/10/20 10:00:00", d2.FirstDatePersian);
            Assert.Equal("1402/10/20 10:24:00", d2.LastDatePersian);
            // Invoice 2's NULL table id comes back as 0.
            Assert.Equal(0, d2.TableId);
            // The table and GARCON names come from the ids on invoice 1's last-version row.
            Assert.Equal("میز 1", details[0].TableName);
            Assert.Equal("گارسن یک", details[0].GarconName);
        }

        [Fact]
        public void AUserFilterLimitsTheDetails()
        {
            Invoices();
            var controller = new ReportController();
            // Only invoice 2 has payoff user 1.
            controller.Filters.PayoffUserId = 1;
            Assert.Equal(new[] { 2 }, controller.GetDetailsData(Day, Day.AddDays(1)).Select(d => d.FactureId));
            controller.Filters.PayoffUserId = null;
            // The payoff filter is cleared so that only the owner filter applies, and no edited
            // invoice matches owner 1.
            controller.Filters.OwnerUserId = 1;
            Assert.Empty(controller.GetDetailsData(Day, Day.AddDays(1)));
        }

        [Fact]
        public void APeriodThatIsNotANameThrows()
        {
            // "Daily" and "CustomDate" are accepted as periods, but "Today" is not, and is
            // expected to throw ArgumentException.
            Assert.Throws<ArgumentException>(() => _service.GetChartData("x", "Today", 0, "", ""));
        }
    }
}
