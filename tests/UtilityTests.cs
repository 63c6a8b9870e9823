/*
 * Checks the calendar helpers, the DES string cipher, the config file reader and writer, and the
 * error logger, none of which touches the database. Period bounds follow Persian days, months and
 * years, with weeks that start on Saturday. Each last date is the first day of the next period, so
 * ranges end exclusively, and a negative offset picks an earlier period. Later tests round-trip
 * text through the cipher and typed values through a temporary config file, and append to the
 * logger's file.
 */
using System;
using System.IO;
using Xunit;
using Zennenex.Reporting.Utility;
using Zennenex.Utility;
using Zennenex.Utility.Extenstion;

namespace Reporting.Tests
{
    public class UtilityTests
    {
        private readonly DateTimeUtility _dtu = new DateTimeUtility();
        // 1405/9/23 in the Persian calendar, a Monday.
        private static readonly DateTime Day = new DateTime(2026, 12, 14, 15, 30, 0);

        [Fact]
        public void PeriodBoundsFollowThePersianCalendarAndASaturdayWeek()
        {
            Assert.Equal(new DateTime(2026, 12, 14), _dtu.GetFirstDateOfPeriod(Day, "Daily"));
            // The period name is matched without regard to case, as "daily" shows. The daily end
            // is the next midnight.
            Assert.Equal(new DateTime(2026, 12, 15), _dtu.GetLastDateOfPeriod(Day, "daily"));
            // Monday 14 December goes back to Saturday 12 December, and the week ends at the next
            // Saturday, the 19th.
            Assert.Equal(new DateTime(2026, 12, 12), _dtu.GetFirstDateOfPeriod(Day, "Weekly"));
            Assert.Equal(new DateTime(2026, 12, 19), _dtu.GetLastDateOfPeriod(Day, "Weekly"));
            // Azar 1405 starts on 22 November and has 30 days, so it ends at 1 Dey, 22 December.
            Assert.Equal(new DateTime(2026, 11, 22), _dtu.GetFirstDateOfPeriod(Day, "Monthly"));
            Assert.Equal(new DateTime(2026, 12, 22), _dtu.GetLastDateOfPeriod(Day, "Monthly"));
            Assert.Equal(new DateTime(2026, 3, 21), _dtu.GetFirstDateOfPeriod(Day, "Yearly"));
            Assert.Equal(new DateTime(2027, 3, 21), _dtu.GetLastDateOfPeriod(Day, "Yearly"));
        }

        [Fact]
        public void OffsetsReachThePreviousPeriodAcrossAYear()
        {
            Assert.Equal(new DateTime(2026, 12, 13), _dtu.GetFirstDateOfPeriod(Day, "Daily", -1));
            // One week back runs from 5 to 12 December, ending where the current week starts.
            Assert.Equal(new DateTime(2026, 12, 5), _dtu.GetFirstDateOfPeriod(Day, "Weekly", -1));
            Assert.Equal(new DateTime(2026, 12, 12), _dtu.GetLastDateOfPeriod(Day, "Weekly", -1));
            // Aban has 30 days: 22 November minus 30 days gives 23 October.
            Assert.Equal(new DateTime(2026, 10, 23), _dtu.GetFirstDateOfPeriod(Day, "Monthly", -1));
            Assert.Equal(new DateTime(2026, 11, 22), _dtu.GetLastDateOfPeriod(Day, "Monthly", -1));
            // Farvardin 1405 minus one month is Esfand 1404.
            Assert.Equal(new DateTime(2026, 2, 20), _dtu.GetFirstDateOfMonth(new DateTime(2026, 4, 1), -1));
            // 1 March 2026 lies in Esfand 1404, which ends where Farvardin 1405 begins.
            Assert.Equal(new DateTime(2026, 3, 21), _dtu.GetLastDateOfMonth(new DateTime(2026, 3, 1)));
            Assert.Equal(new DateTime(2025, 3, 21), _dtu.GetFirstDateOfPeriod(Day, "Yearly", -1));
            // Counts the Persian months the two dates span, later date first. 20 October is in
            // Mehr, so Mehr, Aban and Azar give 3.
            Assert.Equal(3, _dtu.GetCountDateOfMonth(new DateTime(2026, 12, 14), new DateTime(2026, 10, 20)));
            // The last day of Esfand and the first day of Farvardin span two months across the
            // year change.
            Assert.Equal(2, _dtu.GetCountDateOfMonth(new DateTime(2026, 3, 20), new DateTime(2026, 3, 21)));
        }

        [Fact]
        public void AnUnknownPeriodNameThrows()
        {
            // An unknown name throws a plain Exception whose message contains that name.
            var e = Assert.Throws<Exception>(() => _dtu.GetFirstDateOfPeriod(Day, "Today"));
            Assert.Contains("Today", e.Message);
            // CustomDate is not a period here either, though the report services accept it.
            Assert.Throws<Exception>(() => _dtu.GetLastDateOfPeriod(Day, "CustomDate", -1));
        }

        [Fact]
        public void PersianFormats()
        {
            var d = new DateTime(2026, 4, 5, 9, 7, 3);
            // 5 April 2026 is the 16th day of Farvardin 1405, counting from 21 March. Doubled
            // letters pad to two digits.
            Assert.Equal("1405/01/16 09:07:03", d.ToLocalizedString("YYYY/MM/DD hh:mm:ss"));
            // YY keeps two year digits, and single letters do not pad.
            Assert.Equal("05/1/16", d.ToLocalizedString("YY/M/D"));
            Assert.Equal("0:0", d.Date.ToLocalizedString("h:m"));
            // The integer forms pack yyyymmdd and hhmmss, so 9:07:03 becomes 90703 with no leading
            // zero.
            Assert.Equal(14050116, d.ToLocalizedIntegerDate());
            Assert.Equal(90703, d.ToIntegerTime());
            Assert.Equal(new DateTime(2026, 4, 5), d.DatePart());
            Assert.Equal("1405/9/23", _dtu.GetPersianDate(Day));
            Assert.Equal("دوشنبه", _dtu.GetDayName(Day));
            Assert.Equal(30, _dtu.GetDaysInMonth(Day));
        }

        [Fact]
        public void DesCipherRoundTrips()
        {
            // The ciphertext is upper-case hex, and mixed Persian and Latin text must survive the
            // round trip.
            var secret = DesStringCipher.Encrypt("رمز pass");
            Assert.Matches("^[0-9A-F]+$", secret);
            Assert.Equal("رمز pass", DesStringCipher.Decrypt(secret));
            // A caller's key gives a different ciphertext from the default key, and decrypting
            // with the wrong key throws.
            var other = DesStringCipher.Encrypt("رمز pass", "12345678");
            Assert.NotEqual(secret, other);
            Assert.Equal("رمز pass", DesStringCipher.Decrypt(other, "12345678"));
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => DesStringCipher.Decrypt(secret, "12345678"));
        }

        [Fact]
        public void ConfigFileValuesRoundTripAndFallBackToDefaults()
        {
            // The path names an executable, whose settings are in the file beside it.
            var exe = Path.Combine(Path.GetTempPath(), "zn" + Guid.NewGuid().ToString("N"));
            var path = exe + ".config";
            File.WriteAllText(exe, "");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><configuration><appSettings/></configuration>");
            // Every write returns true, even a value that no typed getter can parse.
            Assert.True(ConfigFileUtility.SetValue(path, "s", "text"));
            Assert.True(ConfigFileUtility.SetValue(path, "b", "True"));
            Assert.True(ConfigFileUtility.SetValue(path, "i", "42"));
            Assert.True(ConfigFileUtility.SetValue(path, "f", "2.5"));
            Assert.True(ConfigFileUtility.SetValue(path, "bad", "x"));
            Assert.Equal("text", ConfigFileUtility.GetStringValue(path, "s", "d"));
            Assert.True(ConfigFileUtility.GetBoolValue(path, "b", false));
            Assert.Equal(42, ConfigFileUtility.GetIntValue(path, "i", 0));
            Assert.Equal(2.5f, ConfigFileUtility.GetFloatValue(path, "f", 0));
            Assert.Equal("d", ConfigFileUtility.GetStringValue(path, "missing", "d"));
            // Text that fails to parse as an int, bool or float yields the given default rather
            // than an error.
            Assert.Equal(7, ConfigFileUtility.GetIntValue(path, "bad", 7));
            Assert.True(ConfigFileUtility.GetBoolValue(path, "bad", true));
            Assert.Equal(1.5f, ConfigFileUtility.GetFloatValue(path, "bad", 1.5f));
            // A path with no file behind it also falls back to the default.
            Assert.Equal("d", ConfigFileUtility.GetStringValue(exe + "x", "s", "d"));
            File.Delete(path);
            File.Delete(exe);
        }

        [Fact]
        public void ErrorLoggerAppendsItsEntry()
        {
            var log = Path.GetDirectoryName(typeof(SimpleErrorLogger).Assembly.Location) + "\\log.txt";
            // The log is deleted first so that only this test's two entries are counted.
            File.Delete(log);
            Assert.True(SimpleErrorLogger.LogError("first"));
            Assert.True(SimpleErrorLogger.LogError("second"));
            var text = File.ReadAllText(log);
            // Each entry holds the message after two spaces and a colon, and later calls append
            // after earlier ones.
            Assert.Contains("  :first", text);
            Assert.True(text.IndexOf("first") < text.IndexOf("  :second"));
            // Splitting on the entry heading gives one more piece than there are headings.
            Assert.Equal(2, text.Split(new[] { "Log Entry : " }, StringSplitOptions.None).Length - 1);
        }
    }
}
