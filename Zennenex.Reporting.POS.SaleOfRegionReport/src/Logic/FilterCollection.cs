/*
 * Report filters that add one DatePeriodType entry to those of FilterCollectionBase.
 */
using Zennenex.Reporting.Base.Logic;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.Logic
{
    public class FilterCollection : FilterCollectionBase
    {
        public DatePeriodType DatePeriodType
        {
            get { return (DatePeriodType)this["DatePeriodType"]; }
            set { this["DatePeriodType"] = value; }
        }

        public FilterCollection()
        {
            // Seeds the entry with a null value until a caller assigns a period type.
            this.Filters.Add(new Filter()
            {
                Name = "DatePeriodType",
                Value = null
            });
        }
    }
}
