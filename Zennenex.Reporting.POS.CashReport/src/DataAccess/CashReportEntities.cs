/*
 * Wraps an Entity Framework database-first context around two stored functions of the cash report
 * model. The constructor puts the caller's provider connection string into an entity connection
 * string whose metadata points at the model resources in this assembly. Each query method turns
 * its optional arguments into typed function parameters and then runs the function import by name.
 * A caller creates one instance, runs its queries and disposes it.
 */
using Zennenex.Reporting.POS.CashReport.Model;
using Zennenex.Reporting.Base.Model;
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using Zennenex.Reporting.POS.CashReport.Logic;

namespace Zennenex.Reporting.POS.CashReport.DataAccess
{
    public class CashReportEntities : DbContext
    {
        private const string connectionStringScheme = @"metadata=res://Zennenex.Reporting.POS.CashReport/Model.CashReportModel.csdl|res://Zennenex.Reporting.POS.CashReport/Model.CashReportModel.ssdl|res://Zennenex.Reporting.POS.CashReport/Model.CashReportModel.msl;provider=System.Data.SqlClient;provider connection string=""{0}""";

        public CashReportEntities(string connectionString)
            : base(string.Format(connectionStringScheme, connectionString))
        {
        }
        
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here means the model must come from the metadata in the connection string,
            // and Code First model building is refused.
            throw new UnintentionalCodeFirstException();
        }

        public virtual ObjectResult<SummaryData> GetSummaryData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
        {
            // A null argument still produces a parameter that is typed but has no value, so the
            // function receives NULL instead of missing an argument.
            var fromDateParameter = fromDate.HasValue ? new ObjectParameter("FromDate", fromDate) : new ObjectParameter("FromDate", typeof(global::System.DateTime));

            var toDateParameter = toDate.HasValue ? new ObjectParameter("ToDate", toDate) : new ObjectParameter("ToDate", typeof(global::System.DateTime));

            var branchIdParameter = branchId.HasValue ? new ObjectParameter("BranchId", branchId) : new ObjectParameter("BranchId", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SummaryData>("GetSummaryData", fromDateParameter, toDateParameter, branchIdParameter);
        }
        /// <summary>
        /// Returns a sequence of nullable doubles; ReportController reads only the first element of
        /// each call.
        /// </summary>
        public virtual ObjectResult<Nullable<double>> GetChartData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
        {
            var fromDateParameter = fromDate.HasValue ? new ObjectParameter("FromDate", fromDate) : new ObjectParameter("FromDate", typeof(global::System.DateTime));

            var toDateParameter = toDate.HasValue ? new ObjectParameter("ToDate", toDate) : new ObjectParameter("ToDate", typeof(global::System.DateTime));

            var branchIdParameter = branchId.HasValue ? new ObjectParameter("BranchId", branchId) : new ObjectParameter("BranchId", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<global::System.Nullable<double>>("GetChartData", fromDateParameter, toDateParameter, branchIdParameter);
        }
    }
}
