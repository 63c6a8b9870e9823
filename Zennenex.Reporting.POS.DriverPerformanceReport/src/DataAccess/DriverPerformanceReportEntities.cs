/*
 * Runs the report's two stored functions through an Entity Framework model that is loaded from
 * embedded mapping resources. A caller builds the context from a plain SQL Server connection
 * string, then calls GetCompactData or GetChartData with an optional date range and branch, and
 * gets back typed rows.
 */
namespace Zennenex.Reporting.POS.DriverPerformanceReport.DataAccess
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using Zennenex.Reporting.POS.DriverPerformanceReport.Model;

    public class DriverPerformanceReportEntities : DbContext
    {
        /// <summary>
        /// {0} receives the caller's SQL Server connection string. The rest points the entity
        /// connection at the model's embedded conceptual, storage and mapping resources.
        /// </summary>
        const string connectionStringScheme = "metadata=res://Zennenex.Reporting.POS.DriverPerformanceReport/Model.DriverPerformanceReportModel.csdl|res://Zennenex.Reporting.POS.DriverPerformanceReport/Model.DriverPerformanceReportModel.ssdl|res://Zennenex.Reporting.POS.DriverPerformanceReport/Model.DriverPerformanceReportModel.msl;provider=System.Data.SqlClient;provider connection string=\"{0}\"";


        /// <summary>
        /// The caller passes only the provider connection string, and the constructor wraps it in
        /// the entity connection string.
        /// </summary>
        public DriverPerformanceReportEntities(string connectionString)
            : base(string.Format(connectionStringScheme, connectionString))
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model comes only from the mapping resources, so any attempt to build it
            // code-first fails here.
            throw new UnintentionalCodeFirstException();
        }
    
    
        /// <summary>
        /// A null argument still becomes a typed parameter with no value, so the function always
        /// receives all three parameters.
        /// </summary>
        public virtual ObjectResult<CompactDataDriver> GetCompactData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));
    
            var branchIdParameter = branchId.HasValue ?
                new ObjectParameter("BranchId", branchId) :
                new ObjectParameter("BranchId", typeof(int));
    
            // ExecuteFunction returns a one-pass ObjectResult. It has to be enumerated while this
            // context is still open.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<CompactDataDriver>("GetCompactData", fromDateParameter, toDateParameter, branchIdParameter);
        }
    
        public virtual ObjectResult<ChartData> GetChartData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));
    
            var branchIdParameter = branchId.HasValue ?
                new ObjectParameter("BranchId", branchId) :
                new ObjectParameter("BranchId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ChartData>("GetChartData", fromDateParameter, toDateParameter, branchIdParameter);
        }
    }
}
