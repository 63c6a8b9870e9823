using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.CurrentStatusReport.Service;
using Zennenex.Reporting.Utility;
using Zennenex.Utility;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class CurrentStatusTests
    {
        private readonly StandIn _db;
        private readonly CurrentStatusReport _service = new CurrentStatusReport();

        public CurrentStatusTests(StandIn db)
        {
            _db = db;
        }

        [Fact]
        public void SummaryHasTheFiguresAsOfNow()
        {
            var today = DateTime.Today;
            // The week start is worked out here from the real clock, because whether yesterday
            // belongs to this week or the last one depends on the weekday the test runs on.
            var weekStart = new DateTimeUtility().GetFirstDateOfWeek(DateTime.Now);
            var yesterday = today.AddHours(-12);
            // Invoice 4 lies eight days before the week start, outside both weeks. Invoice 5 is on
            // branch 2 but still counts for branch 0.
            _db.Reset(Invoice(1, 1, today.AddMinutes(1), 1, 100), Invoice(2, 1, yesterday, 0, 20), Invoice(3, 1, weekStart.AddDays(-3), 2, 3000),
                      Invoice(4, 1, weekStart.AddDays(-8), 2, 40000), Invoice(5, 2, today.AddMinutes(2), 2, 500));

            var s = _service.GetSummaryData("x", 0);
            // Today's sales from both branches: 100 + 500.
            Assert.Equal(600, s.TodayTotalSale);
            Assert.Equal(20, s.YeserdayTotalSale);
            Assert.Equal(600 + (yesterday >= weekStart ? 20 : 0), s.CurrentWeekTotalSale);
            Assert.Equal(3000 + (yesterday < weekStart ? 20 : 0), s.PreviousWeekTotalSale);
            // Per-kind totals cover today only. Yesterday's kind-0 sale of 20 is missing from
            // Service0, and the older kind-2 invoices 3 and 4 are missing from Service2.
            Assert.Equal(new double[] { 0, 100, 500 }, new[] { s.Service0TotalSale, s.Service1TotalSale, s.Service2TotalSale });
            Assert.Equal(500, _service.GetSummaryData("x", 2).TodayTotalSale);
        }

        [Fact]
        public void AuthenticateLetsInOnlyAnRMUserWithItsPassword()
        {
            // Deleting users from id 10 upward lets the inserts reuse the same ids on every run.
            // Passwords are stored encrypted with DesStringCipher.
            _db.Reset("DELETE FROM USERS WHERE USERS_ID >= 10",
                      "INSERT INTO USERS VALUES (10, 'rm', '" + DesStringCipher.Encrypt("secret") + "', 'مدیر', 1), (11, 'clerk', '" + DesStringCipher.Encrypt("pw") + "', 'کاربر', 0)");

            var rm = _service.Authenticate("rm", "secret");
            Assert.True(rm.IsAuthenticate);
            // Branch 0 comes first in the list, followed by the real branches.
            Assert.Equal(new[] { "0:تمام شعب", "1:شعبه مرکزی", "2:شعبه غرب" }, rm.Branches.Select(b => b.Id + ":" + b.Name));

            var clerk = _service.Authenticate("clerk", "pw");
            // The clerk gives the right password, but its last column is 0, so it is refused with
            // an empty branch list.
            Assert.False(clerk.IsAuthenticate);
            Assert.Equal("کاربر مجاز به استفاده از سیستم نمی باشد.", clerk.Description);
            Assert.Empty(clerk.Branches);

            // A wrong password and an unknown user name both get the same not-found message.
            foreach (var wrong in new[] { _service.Authenticate("rm", "pw"), _service.Authenticate("nobody", "secret") })
            {
                Assert.False(wrong.IsAuthenticate);
                Assert.Equal("کاربری با این مشخصات در سیستم موجود نمی باشد.", wrong.Description);
            }
        }
    }
}
