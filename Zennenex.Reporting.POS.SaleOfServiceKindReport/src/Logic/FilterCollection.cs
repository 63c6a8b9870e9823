/*
 * Extends the base filter set with a date-period filter stored under the key "DatePeriodType" and
 * exposed through a typed property.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Model;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.DataAccess;
using Zennenex.Utility;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Logic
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
            // The filter starts with a null value, so DatePeriodType must be assigned before the
            // property is read, as the service layer does.
            Filters.Add(new Filter() { Name = "DatePeriodType", Value = null });
        }
    }
}
