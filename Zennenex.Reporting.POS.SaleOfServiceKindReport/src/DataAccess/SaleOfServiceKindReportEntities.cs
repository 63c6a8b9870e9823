/*
 * Runs two reporting functions of a database-first Entity Framework model and returns their rows
 * as typed objects. The constructor wraps a plain SQL Server connection string in an Entity
 * Framework connection string that points at model metadata resources. OnModelCreating throws, so
 * the model is never built from classes. Each query method turns its nullable arguments into typed
 * ObjectParameters and runs the named function through the underlying ObjectContext.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using Zennenex.Reporting.POS.SaleOfServiceKindReport.Model;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.DataAccess
{
    public class SaleOfServiceKindReportEntities : DbContext
    {
        #region Constructors

        /// <summary>
        /// The {0} slot receives the caller's provider connection string. The csdl, ssdl and msl
        /// parts must exist as resources in the named assembly, or the context cannot load its
        /// model.
        /// </summary>
        private const string connectionStringScheme = "metadata=" +
            "res://Zennenex.Reporting.POS.SaleOfServiceKindReport/Model.SaleOfServiceKindReportModel.csdl|" +
            "res://Zennenex.Reporting.POS.SaleOfServiceKindReport/Model.SaleOfServiceKindReportModel.ssdl|" +
            "res://Zennenex.Reporting.POS.SaleOfServiceKindReport/Model.SaleOfServiceKindReportModel.msl;" +
            "provider=System.Data.SqlClient;" +
            "provider connection string=\"{0}\"";

        /// <summary>
        /// The argument is a plain database connection string, not an Entity Framework one; it is
        /// formatted into the scheme above.
        /// </summary>
        public SaleOfServiceKindReportEntities(string connectionString)
            : base(string.Format(connectionStringScheme, connectionString))
        {
        }
        #endregion

        #region Methods

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here keeps Entity Framework from deriving a model from the classes, so only
            // the mapped metadata is used.
            throw new UnintentionalCodeFirstException();
        }

        public virtual ObjectResult<SummaryData> GetSummaryData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
        {
            // A missing value still produces a parameter of the given type, so the function gets a
            // database null instead of a missing argument.
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));

            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));

            var branchIdParameter = branchId.HasValue ?
                new ObjectParameter("BranchId", branchId) :
                new ObjectParameter("BranchId", typeof(global::System.Int32));

            // Result columns are mapped onto SummaryData properties by name. An ObjectResult can
            // be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SummaryData>("GetSummaryData", fromDateParameter, toDateParameter, branchIdParameter);
        }

        /// <summary>
        /// Works like GetSummaryData but maps the rows of the GetChartData function onto ChartData.
        /// </summary>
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
                new ObjectParameter("BranchId", typeof(global::System.Int32));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ChartData>("GetChartData", fromDateParameter, toDateParameter, branchIdParameter);
        }
        #endregion
    }
}
