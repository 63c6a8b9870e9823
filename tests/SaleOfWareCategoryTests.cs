/*
 * Checks the ware-category sales report on three seeded invoices: the compact list with its wares,
 * a one-series chart, and a two-series comparative chart. Each test calls the service with a
 * period name, a branch (0 for all) and start and end dates, then compares joined name, count and
 * sum strings.
 */
using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.SaleOfWareCategoryReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    /// <summary>
    /// Shares one StandIn database with the other test classes. xUnit runs a collection's tests one
    /// at a time, so one test's Reset cannot clash with another's rows.
    /// </summary>
    [Collection("database")]
    public class SaleOfWareCategoryTests
    {
        private readonly StandIn _db;
        private readonly SaleOfWareCategoryReport _service = new SaleOfWareCategoryReport();
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        public SaleOfWareCategoryTests(StandIn db)
        {
            // xUnit builds a new instance for each test, so this reseed runs before every test.
            _db = db;
            // Pizzas (1, 2) sell 3 for 200, drinks (3, 4) 4 for 50.
            _db.Reset(Invoice(1, 1, Day.AddHours(10), 0, 0), Item(1, 1, 100, 1), Item(1, 3, 10, 3),
                      Invoice(2, 2, Day.AddHours(11), 0, 0), Item(2, 2, 50, 2), Item(2, 4, 20, 1),
                      Invoice(3, 1, Day.AddDays(1), 0, 0), Item(3, 5, 10, 9));
        }

        [Fact]
        public void CategoriesAndTheirWaresByQuantitySold()
        {
            // The end date is exclusive, so invoice 3, at midnight of 2024-01-11, is left out.
            // Price is the sum of price times quantity, so pizzas give 100*1 + 50*2 = 200.
            var categories = _service.GetCompactData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            // Categories are ordered by count, largest first: drinks 3+1 = 4 come before pizzas
            // 1+2 = 3. Wares within a category follow the same order, so ware 2 (2 sold) comes
            // before ware 1.
            Assert.Equal(new[] { "نوشیدنی:4:50", "پیتزا:3:200" }, categories.Select(c => c.Name + ":" + c.Count + ":" + c.Price));
            Assert.Equal(new[] { "نوشابه:3:30", "دوغ:1:20" }, categories[0].Wares.Select(w => w.Name + ":" + w.Count + ":" + w.Price));
            Assert.Equal(new int?[] { 2, 1 }, categories[1].Wares.Select(w => w.Id));

            // Branch 1 keeps only invoice 1, which has drinks 3 and pizzas 1.
            categories = _service.GetCompactData("x", "Daily", 1, "2024-01-10", "2024-01-11");
            Assert.Equal(new[] { "نوشیدنی:3", "پیتزا:1" }, categories.Select(c => c.Name + ":" + c.Count));
        }

        [Fact]
        public void ChartHasOnePointPerCategory()
        {
            var chart = _service.GetChartData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            // Chart points are ordered by sum, so pizzas (200) come before drinks (50).
            Assert.Equal(new[] { "پیتزا:200", "نوشیدنی:50" }, chart.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartWithDatesComparesTheRangeBefore()
        {
            // Series 0 is the range of the same length just before, 2024-01-10. Salad is ware 5 of
            // invoice 3, 10*9 = 90. A category with no sales in a period still gets a 0 point.
            var chart = _service.GetComparativeChartData("x", "CustomDate", 0, "2024-01-11", "2024-01-12");
            Assert.Equal(new[] { "سالاد:0", "پیتزا:200", "نوشیدنی:50" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            Assert.Equal(new[] { "سالاد:90", "پیتزا:0", "نوشیدنی:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartPutsACategoryOfOnePeriodInBoth()
        {
            var today = DateTime.Today;
            _db.Reset(Invoice(1, 1, today.AddMinutes(5), 0, 0), Item(1, 1, 100, 1),
                      Invoice(2, 1, today.AddHours(-3), 0, 0), Item(2, 5, 30, 2), Item(2, 2, 50, 1));
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            Assert.Equal(new[] { "دیروز", "امروز" }, chart.Series.Select(s => s.Name));
            // Yesterday salad is 30*2 = 60 and pizza 50*1 = 50. Today only pizza sold, yet salad
            // keeps a 0 point.
            Assert.Equal(new[] { "پیتزا:50", "سالاد:60" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            Assert.Equal(new[] { "پیتزا:100", "سالاد:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }
    }
}
