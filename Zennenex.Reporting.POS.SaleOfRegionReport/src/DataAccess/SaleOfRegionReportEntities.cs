/*
 * Entity Framework context for the region sales report. It wraps a plain SQL Server connection
 * string into an entity connection string that points at the embedded model mapping resources. It
 * exposes two stored functions, GetCompactData and GetChartData, which return typed rows. Both
 * take the same optional date range and branch and pass them straight to the database. The caller
 * must enumerate the returned ObjectResult while the context is still open.
 */
using Zennenex.Reporting.POS.SaleOfRegionReport.Model;
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.DataAccess
{
    public class SaleOfRegionReportEntities : DbContext
    {
        /// <summary>
        /// The {0} slot receives the caller's SQL Server connection string. It is placed in double
        /// quotes as the provider connection string, after the metadata resource paths and the
        /// SqlClient provider.
        /// </summary>
        private const string connectionStringScheme = @"metadata=res://Zennenex.Reporting.POS.SaleOfRegionReport/Model.SaleOfRegionReportModel.csdl|res://Zennenex.Reporting.POS.SaleOfRegionReport/Model.SaleOfRegionReportModel.ssdl|res://Zennenex.Reporting.POS.SaleOfRegionReport/Model.SaleOfRegionReportModel.msl;provider=System.Data.SqlClient;provider connection string=""{0}""";

        public SaleOfRegionReportEntities(string connectionString)
            : base(string.Format(connectionStringScheme, connectionString))
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model is taken only from the mapping resources named in the connection string.
            // If EF ever tries to build it from these classes, this exception stops it.
            throw new UnintentionalCodeFirstException();
        }

        public virtual ObjectResult<CompactDataRegion> GetCompactData(DateTime? fromDate, DateTime? toDate, int? branchId)
        {
            // A missing value still becomes a typed parameter with a null value, so the function
            // always receives all three of FromDate, ToDate and BranchId.
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(DateTime));

            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(DateTime));

            var branchIdParameter = branchId.HasValue ?
                new ObjectParameter("BranchId", branchId) :
                new ObjectParameter("BranchId", typeof(int));

            // Runs the function import named GetCompactData from the mapping and maps each row
            // onto CompactDataRegion. The ObjectResult can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<CompactDataRegion>("GetCompactData", fromDateParameter, toDateParameter, branchIdParameter);
        }

        public virtual ObjectResult<ChartData> GetChartData(DateTime? fromDate, DateTime? toDate, int? branchId)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(DateTime));

            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(DateTime));

            var branchIdParameter = branchId.HasValue ?
                new ObjectParameter("BranchId", branchId) :
                new ObjectParameter("BranchId", typeof(int));

            // Parameters are handled the same way as in GetCompactData; rows map onto ChartData.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ChartData>("GetChartData", fromDateParameter, toDateParameter, branchIdParameter);
        }
    }
}
