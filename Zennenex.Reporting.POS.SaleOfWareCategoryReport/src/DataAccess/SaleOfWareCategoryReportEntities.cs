/*
 * Wraps the report's SQL stored procedures as an Entity Framework 6 context whose model comes from
 * embedded metadata rather than code-first building. Each of the three query methods turns its
 * optional date range and branch into typed parameters and runs the mapped function import,
 * returning materialised rows of a model type. The report controller creates one context per
 * request, reads the rows into lists and then disposes it.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Data.Entity;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.DataAccess
{
    using CompactDataWareCategory = Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model.CompactDataWareCategory;
    using CompactDataWare = Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model.CompactDataWare;
    using ChartData = Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model.ChartData;
    public class SaleOfWareCategoryReportEntities : DbContext
    {
        /// <summary>
        /// The caller passes only a plain SQL Server connection string; the {0} placeholder puts
        /// it, inside the double quotes, into an entity connection string that also names the
        /// conceptual, storage and mapping resources embedded in this assembly.
        /// </summary>
        const string connectionStringScheme = "metadata=res://Zennenex.Reporting.POS.SaleOfWareCategoryReport/Model.SaleOfWareCategoryReportModel.csdl|res://Zennenex.Reporting.POS.SaleOfWareCategoryReport/Model.SaleOfWareCategoryReportModel.ssdl|res://Zennenex.Reporting.POS.SaleOfWareCategoryReport/Model.SaleOfWareCategoryReportModel.msl;provider=System.Data.SqlClient;provider connection string=\"{0}\"";
        public SaleOfWareCategoryReportEntities(string connectionString) 
            : base(string.Format(connectionStringScheme, connectionString)) { }
        /// <summary>
        /// The model is defined by the embedded metadata, so any attempt to build it code-first
        /// stops here with an exception.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder) { throw new UnintentionalCodeFirstException(); }
        /// <summary>
        /// Runs the GetCompactDataWareCategory function import for the given range and branch and
        /// returns one row per ware category.
        /// </summary>
        public virtual ObjectResult<CompactDataWareCategory> GetCompactDataWareCategory(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
        {
            // A missing value still produces a parameter, typed but without a value, so the
            // procedure receives NULL rather than having the argument left out; the same pattern
            // repeats for every parameter below.
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));

            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));

            var branchIdParameter = branchId.HasValue ?
                new ObjectParameter("BranchId", branchId) :
                new ObjectParameter("BranchId", typeof(int));

            // The returned ObjectResult is read lazily and only once, so callers must enumerate it
            // before this context is disposed.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<CompactDataWareCategory>("GetCompactDataWareCategory", fromDateParameter, toDateParameter, branchIdParameter);
        }

        /// <summary>
        /// Same parameters as above, but returns one row per ware; each row carries the category id
        /// it belongs to.
        /// </summary>
        public virtual ObjectResult<CompactDataWare> GetCompactDataWare(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<int> branchId)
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

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<CompactDataWare>("GetCompactDataWare", fromDateParameter, toDateParameter, branchIdParameter);
        }

        /// <summary>
        /// Returns one row per category with its total price; both chart builders in the controller
        /// read this.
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
                new ObjectParameter("BranchId", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ChartData>("GetChartData", fromDateParameter, toDateParameter, branchIdParameter);
        }
    }
}
