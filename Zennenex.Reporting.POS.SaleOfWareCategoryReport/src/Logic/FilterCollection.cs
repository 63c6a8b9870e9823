/*
 * Extends the base filter set with a date-period filter that sets the default range the report
 * queries when no explicit dates are given.
 */
using Zennenex.Reporting.Base.Logic;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Logic
{
    public class FilterCollection :
        FilterCollectionBase
    {
        public DatePeriodType DatePeriodType
        {
            get { return (DatePeriodType)this["DatePeriodType"]; }
            set { this["DatePeriodType"] = value; }
        }

        /// <summary>
        /// Registers the entry under the same key the property reads and writes, with no value
        /// until a caller sets one.
        /// </summary>
        public FilterCollection()
        {
            this.Filters.Add(new Filter() { Name = "DatePeriodType", Value = null });
        }
    }
}
