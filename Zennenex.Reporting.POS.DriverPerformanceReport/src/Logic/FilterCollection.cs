/*
 * Filter set for the report that adds a DatePeriodType filter, typed as an enum, to the base
 * filters.
 */
using Zennenex.Reporting.Base.Logic;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Logic
{
    public class FilterCollection : FilterCollectionBase
    {
        public DatePeriodType DatePeriodType { get { return (DatePeriodType)base["DatePeriodType"]; } set { base["DatePeriodType"] = value; } }


        public FilterCollection()
        {
            // Registers the filter under the same name that the property indexes, so the property
            // getter can find its entry.
            this.Filters.Add(new Filter() { Name = "DatePeriodType" });
        }
    }
}
