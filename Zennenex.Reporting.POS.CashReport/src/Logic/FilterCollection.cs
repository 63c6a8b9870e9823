/*
 * Adds a date-period filter to the base filter set under one key, and reads it back as a typed
 * enum through the base indexer, so it must be set before it is read.
 */
using Zennenex.Reporting.Base.Logic;

namespace Zennenex.Reporting.POS.CashReport.Logic
{
    public class FilterCollection : FilterCollectionBase
    {
        public FilterCollection()
        {
            Filters.Add(new Filter { Name = "DatePeriodType", Value = null });
        }

        public DatePeriodType DatePeriodType
        {
            get { return (DatePeriodType)this["DatePeriodType"]; }
            set { this["DatePeriodType"] = value; }
        }
    }
}
