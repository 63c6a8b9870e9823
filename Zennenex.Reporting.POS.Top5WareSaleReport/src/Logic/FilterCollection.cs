/*
 * Adds a DatePeriodType filter to the base filter set, read and written through the base indexer
 * under the key the constructor registers.
 */
using Zennenex.Reporting.Base.Logic;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Logic
{
    public class FilterCollection : FilterCollectionBase
    {
        public DatePeriodType DatePeriodType
        {
            get { return (DatePeriodType)this["DatePeriodType"]; }
            set { this["DatePeriodType"] = value; }
        }

        public FilterCollection() : base()
        {
            Filters.Add(new Filter() { Name = "DatePeriodType", Value = null });
        }
    }
}
