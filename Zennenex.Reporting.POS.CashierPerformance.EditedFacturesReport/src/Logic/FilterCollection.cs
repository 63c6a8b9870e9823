/*
 * Gives the edited-factures report its filters as typed properties over the base collection's
 * string-keyed indexer. The constructor registers one entry per property so each key exists before
 * it is read or written. ReportController reads these properties at query time to build its
 * arguments, and the service layer sets them on a new controller for each request.
 */
using Zennenex.Reporting.Base.Logic;
using System;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Logic
{
    public class FilterCollection : FilterCollectionBase
    {
        /// <summary>
        /// Non-nullable, unlike the other filters: ReportController reads it only when its caller
        /// passes no date of its own.
        /// </summary>
        public DateTime FromDate
        {
            // Every entry starts as null, so reading a date getter before its setter is called throws
            // NullReferenceException when unboxing; the id and flag getters give null instead.
            get { return (DateTime)this["FromDate"]; }
            set { this["FromDate"] = value; }
        }

        public DateTime ToDate
        {
            get { return (DateTime)this["ToDate"]; }
            set { this["ToDate"] = value; }
        }

        public int? FromFactureId
        {
            get { return (int?)this["FromFactureId"]; }
            set { this["FromFactureId"] = value; }
        }

        public int? ToFactureId
        {
            get { return (int?)this["ToFactureId"]; }
            set { this["ToFactureId"] = value; }
        }

        public int? OwnerUserId
        {
            get { return (int?)this["OwnerUserId"]; }
            set { this["OwnerUserId"] = value; }
        }

        public int? PayoffUserId
        {
            get { return (int?)this["PayoffUserId"]; }
            set { this["PayoffUserId"] = value; }
        }

        public bool? OnlyCreatedFactures
        {
            get { return (bool?)this["OnlyCreatedFactures"]; }
            set { this["OnlyCreatedFactures"] = value; }
        }

        /// <summary>
        /// Registers the seven keys with null values; each property reads and writes by the same
        /// name string, so a new property needs a matching entry here.
        /// </summary>
        public FilterCollection()
        {
            this.Filters.Add(new Filter { Name = "FromDate", Value = null });
            this.Filters.Add(new Filter { Name = "ToDate", Value = null });
            this.Filters.Add(new Filter { Name = "FromFactureId", Value = null });
            this.Filters.Add(new Filter { Name = "ToFactureId", Value = null });
            this.Filters.Add(new Filter { Name = "OwnerUserId", Value = null });
            this.Filters.Add(new Filter { Name = "PayoffUserId", Value = null });
            this.Filters.Add(new Filter { Name = "OnlyCreatedFactures", Value = null });
        }
    }
}
