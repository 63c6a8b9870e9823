using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.Base.Logic
{
    /// <summary>
    /// A named filter of a report.
    /// </summary>
    public class Filter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The filters of a report, reached by name, and the branch every report is limited to.
    /// </summary>
    public abstract class FilterCollectionBase
    {
        public List<Filter> Filters { get; private set; }

        public int? BranchId { get; set; }

        protected FilterCollectionBase()
        {
            Filters = new List<Filter>();
        }

        public object this[string name]
        {
            get { return Filters.First(f => f.Name == name).Value; }
            set { Filters.First(f => f.Name == name).Value = value; }
        }
    }
}
