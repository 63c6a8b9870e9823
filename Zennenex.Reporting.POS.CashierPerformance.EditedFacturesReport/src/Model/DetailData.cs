/*
 * Holds one facture's row from the details query: its service kind, table, staff, member and
 * driver, and the date, user and total of its first and last versions, plus how many times it was
 * edited and how its total changed.
 */
using Zennenex.Reporting.Base.Model;
using Zennenex.Utility.Extenstion;
using System;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model
{
    public class DetailData : EntityBase
    {
        public int FactureId { get; set; }

        public int ServiceKind { get; set; }

        public int TableId { get; set; }

        public string TableName { get; set; }

        public int GarconId { get; set; }

        public string GarconName { get; set; }

        public int MemberId { get; set; }

        public string MemberName { get; set; }

        public int DriverId { get; set; }

        public string DriverName { get; set; }

        public DateTime? FirstDate { get; set; }

        /// <summary>
        /// Formats FirstDate with the ToLocalizedString extension; reading this while FirstDate is
        /// null throws InvalidOperationException from Value.
        /// </summary>
        public string FirstDatePersian
        {
            get
            {
                return FirstDate.Value.ToLocalizedString("YYYY/MM/DD hh:mm:ss");
            }
        }

        public int FirstUserId { get; set; }

        public string FirstUserName { get; set; }

        public int FirstTotalPrice { get; set; }

        public DateTime? LastDate { get; set; }

        public string LastDatePersian
        {
            get
            {
                return LastDate.Value.ToLocalizedString("YYYY/MM/DD hh:mm:ss");
            }
        }

        public int LastUserId { get; set; }

        public string LastUserName { get; set; }

        public int LastTotalPrice { get; set; }

        public int EditCount { get; set; }

        /// <summary>
        /// Last total minus first total, computed as int and then widened to double; for example,
        /// 12000 first and 15000 last give 3000, and a lowered total gives a negative value.
        /// </summary>
        public double PriceChange { get { return LastTotalPrice - FirstTotalPrice; } }
    }
}
