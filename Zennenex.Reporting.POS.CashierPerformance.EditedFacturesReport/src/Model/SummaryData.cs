/*
 * Holds positive and negative edit counts for each of service kinds 0, 1 and 2, and derives the
 * totals from them.
 */
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model
{
    public class SummaryData : EntityBase
    {
        public int Service0PositiveEdited { get; set; }
        public int Service0NegativeEdited { get; set; }
        public int Service1PositiveEdited { get; set; }
        public int Service1NegativeEdited { get; set; }
        public int Service2PositiveEdited { get; set; }
        public int Service2NegativeEdited { get; set; }
        /// <summary>
        /// Each sum is computed in int and widened to double; for example, positive 3, 1 and 2 with
        /// negative 0, 4 and 0 give 6 positive, 4 negative and 10 in total.
        /// </summary>
        public double TotalPositiveEdited { get { return Service0PositiveEdited + Service1PositiveEdited + Service2PositiveEdited; } }
        public double TotalNegativeEdited { get { return Service0NegativeEdited + Service1NegativeEdited + Service2NegativeEdited; } }
        public double TotalEdited { get { return TotalPositiveEdited + TotalNegativeEdited; } }
    }
}
