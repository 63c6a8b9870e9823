/*
 * Checks the sale-of-region service's list, chart and comparative chart, where an invoice reaches
 * a region through its member. The constructor loads three members, two in region 1 and one in
 * region 2, plus invoices for 2024-01-10 and the day after. Each test gets a fresh instance and
 * therefore this data.
 */
using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.SaleOfRegionReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class SaleOfRegionTests
    {
        private readonly StandIn _db;
        private readonly SaleOfRegionReport _service = new SaleOfRegionReport();
        private const string Member = ", MEMBER_ID";
        private static readonly DateTime Day = new DateTime(2024, 1, 10);
        /// <summary>
        /// Member 1 joins on the report day itself and so counts as new; members 2 and 3 joined
        /// earlier.
        /// </summary>
        private const string Members = "INSERT INTO MEMBER VALUES (1, 'م1', 1, '2024-01-10 09:00:00'), (2, 'م2', 2, '2023-05-01 00:00:00'), (3, 'م3', 1, '2020-01-01 00:00:00')";

        public SaleOfRegionTests(StandIn db)
        {
            _db = db;
            // Invoice 4 is kind 0 with no member and is left out, and invoice 5 falls on the next
            // day.
            _db.Reset(Members, Invoice(1, 1, Day.AddHours(10), 2, 100, Member, ", 1"), Invoice(2, 1, Day.AddHours(11), 2, 300, Member, ", 3"),
                      Invoice(3, 2, Day.AddHours(12), 2, 500, Member, ", 2"), Invoice(4, 1, Day.AddHours(13), 0, 700), Invoice(5, 1, Day.AddDays(1), 2, 900, Member, ", 2"));
        }

        [Fact]
        public void RegionsWithTheirFigures()
        {
            var regions = _service.GetCompactData("x", "Daily", 0, "2024-01-10", "2024-01-11").Regions;
            // Region 1 has invoices 1 and 2, worth 100 + 300 = 400, an average of 200, and one new
            // member out of two. Region 2 has invoice 3 of 500 and its single member.
            Assert.Equal(new[] { "1:شمال:2:400:200:1:2", "2:جنوب:1:500:500:0:1" },
                regions.Select(r => r.Id + ":" + r.Name + ":" + r.TotalFactureCount + ":" + r.TotalPrice + ":" + r.AverageFacturePrice + ":" + r.NewMemberCount + ":" + r.TotalMemberCount));
            // Invoice 3, the only sale in region 2, is on branch 2.
            Assert.Equal(new[] { "شمال" }, _service.GetCompactData("x", "Daily", 1, "2024-01-10", "2024-01-11").Regions.Select(r => r.Name));
        }

        [Fact]
        public void ChartHasOnePointPerRegion()
        {
            var chart = _service.GetChartData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            // Point values are invoice counts.
            Assert.Equal(new[] { "شمال:2", "جنوب:1" }, chart.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartWithDatesComparesTheRangeBefore()
        {
            // The first series covers 2024-01-10, the day before, and the second covers the
            // requested day, where only region 2 sold. The regions of the requested range come
            // first in both.
            var chart = _service.GetComparativeChartData("x", "CustomDate", 0, "2024-01-11", "2024-01-12");
            Assert.Equal(new[] { "جنوب:1", "شمال:2" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            Assert.Equal(new[] { "جنوب:1", "شمال:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartPutsARegionOfOnePeriodInBoth()
        {
            var today = DateTime.Today;
            // Today there is one sale in region 1. Yesterday there is one in region 2 (member 2)
            // and one in region 1 (member 3).
            _db.Reset(Members, Invoice(1, 1, today.AddMinutes(5), 2, 100, Member, ", 1"), Invoice(2, 1, today.AddHours(-3), 2, 100, Member, ", 2"),
                      Invoice(3, 1, today.AddHours(-4), 2, 100, Member, ", 3"));
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            Assert.Equal("نمودار مقایسه ای فروش مناطق", chart.Name);
            Assert.Equal(new[] { "دیروز", "امروز" }, chart.Series.Select(s => s.Name));
            Assert.Equal(new[] { "شمال:1", "جنوب:1" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            // Region 2 sold nothing today but keeps a zero point.
            Assert.Equal(new[] { "شمال:1", "جنوب:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }
    }
}
