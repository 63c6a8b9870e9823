/*
 * Database-first Entity Framework context for the current status report: it wraps a plain SQL
 * Server connection string in an entity connection string, exposes the branch table, and calls two
 * stored functions, one for sales totals and one for checking credentials, whose results the
 * report service consumes.
 */
using Zennenex.Reporting.POS.CurrentStatusReport.Model;
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace Zennenex.Reporting.POS.CurrentStatusReport.DataAccess
{
    /// <summary>
    /// Entity framework class for creating connection scheme.
    /// </summary>
    public class CurrentStatusReportEntities : DbContext
    {
        /// <summary>
        /// The {0} placeholder takes the caller's connection string inside the quotes, so passing
        /// Data Source=srv;Initial Catalog=db yields provider connection string="Data
        /// Source=srv;Initial Catalog=db" next to the embedded csdl, ssdl and msl resources.
        /// </summary>
        private const string connectionStringScheme = @"metadata=res://Zennenex.Reporting.POS.CurrentStatusReport/Model.CurrentStatusReportModel.csdl|res://Zennenex.Reporting.POS.CurrentStatusReport/Model.CurrentStatusReportModel.ssdl|res://Zennenex.Reporting.POS.CurrentStatusReport/Model.CurrentStatusReportModel.msl;provider=System.Data.SqlClient;provider connection string=""{0}""";
        /// <summary>
        /// Entity framework class for creating connection scheme.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        public CurrentStatusReportEntities(string connectionString)
            : base(string.Format(connectionStringScheme, connectionString))
        {
        }

        public DbSet<Branch> Branches { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing stops Entity Framework from building a model by convention, so the mapping
            // must come from the metadata resources named in the connection string.
            throw new UnintentionalCodeFirstException();
        }

        public virtual ObjectResult<SummaryData> GetSummaryData(DateTime? todayStartDate, DateTime? currentWeekStartDate, int? branchId)
        {
            // A null argument becomes a typed parameter with no value, which reaches the function
            // as a database NULL instead of being dropped.
            var todayStartDateParameter = todayStartDate.HasValue
                ? new ObjectParameter("TodayStartDate", todayStartDate)
                : new ObjectParameter("TodayStartDate", typeof(DateTime));

            var currentWeekStartDateParameter = currentWeekStartDate.HasValue
                ? new ObjectParameter("CurrentWeekStartDate", currentWeekStartDate)
                : new ObjectParameter("CurrentWeekStartDate", typeof(DateTime));

            var branchIdParameter = branchId.HasValue
                ? new ObjectParameter("BranchId", branchId)
                : new ObjectParameter("BranchId", typeof(int));

            // ObjectResult reads rows as they are enumerated and can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SummaryData>("GetSummaryData", todayStartDateParameter, currentWeekStartDateParameter, branchIdParameter);
        }

        public virtual ObjectResult<ReportingAuthenticate_Result> ReportingAuthenticate(string userName, string password)
        {
            var userNameParameter = userName != null
                ? new ObjectParameter("UserName", userName)
                : new ObjectParameter("UserName", typeof(string));

            var passwordParameter = password != null
                ? new ObjectParameter("Password", password)
                : new ObjectParameter("Password", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReportingAuthenticate_Result>("ReportingAuthenticate", userNameParameter, passwordParameter);
        }
    }
}
