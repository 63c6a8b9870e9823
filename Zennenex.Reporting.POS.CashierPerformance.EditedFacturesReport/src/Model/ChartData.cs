/*
 * Holds one service kind's id and name together with its counts of positive and negative edited
 * factures.
 */
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model
{
    public class ChartData : EntityBase
    {
        public int ServiceKindId { get; set; }

        public string ServiceKindName { get; set; }

        public int NegativeEditedFacturesCount { get; set; }

        public int PositiveEditedFacturesCount { get; set; }
    }
}
