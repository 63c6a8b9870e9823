/*
 * Exposes three database-side report queries through an Entity Framework 6 context whose model
 * comes from embedded EDMX metadata rather than from code. A caller builds the context from a
 * plain SQL Server connection string, and the constructor wraps it into an entity connection
 * string that points at the embedded conceptual, storage and mapping resources. GetChartData,
 * GetDetailsData and GetSummaryData take the same seven optional filters and turn each one into an
 * ObjectParameter. Each then runs its matching function import through the underlying
 * ObjectContext, yielding ChartData, DetailData or SummaryData rows. The context has to stay
 * undisposed until a returned result has been enumerated.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model;
namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.DataAccess
{
    /// <summary>
    /// A database-first context that declares no DbSet properties, so the three function-import
    /// methods below are its only query entry points.
    /// </summary>
    public class EditedFacturesEntities : DbContext
    {
        #region Constructors
        /// <summary>
        /// Template for an entity connection string. The metadata part names the .csdl, .ssdl and
        /// .msl resources embedded in this assembly, and {0} receives the provider connection
        /// string between double quotes. If the assembly or the model resources are renamed, these
        /// paths must change too.
        /// </summary>
        private const string connectionStringScheme = @"metadata=res://Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport/Model.EditedFacturesModel.csdl|res://Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport/Model.EditedFacturesModel.ssdl|res://Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport/Model.EditedFacturesModel.msl;provider=System.Data.SqlClient;provider connection string=""{0}""";
        /// <summary>
        /// Expects a plain SqlClient connection string with server, database and credentials;
        /// passing one that already has a metadata part would nest an entity connection string
        /// inside another.
        /// </summary>
        public EditedFacturesEntities(string connectionString) : base(string.Format(connectionStringScheme, connectionString))
        {
        }
        #endregion
        #region OnModelCreating Event
        /// <summary>
        /// Entity Framework calls this only when it has to build a model from code. The connection
        /// string supplies EDMX metadata, so that path is not expected. Throwing
        /// UnintentionalCodeFirstException makes any accidental code-first model building fail at
        /// once rather than silently produce a different model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder) { throw new UnintentionalCodeFirstException(); }
        #endregion
        #region GetChartData
        /// <summary>
        /// Runs the GetChartData function import with seven filters, any of which may be null. The
        /// method is virtual, so a subclass can override it.
        /// </summary>
        public virtual ObjectResult<ChartData> GetChartData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<global::System.Int32> fromFactureId, Nullable<global::System.Int32> toFactureId, Nullable<global::System.Int32> ownerUserId, Nullable<global::System.Int32> payoffUserId, Nullable<global::System.Boolean> onlyCreatedFactures)
        {
            // A null filter still becomes a parameter, built with only its CLR type, so its value
            // is null and the database receives NULL. The parameter names must match the function
            // import's parameter names exactly.
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));
            var fromFactureIdParameter = fromFactureId.HasValue ?
                new ObjectParameter("FromFactureId", fromFactureId) :
                new ObjectParameter("FromFactureId", typeof(global::System.Int32));
            var toFactureIdParameter = toFactureId.HasValue ?
                new ObjectParameter("ToFactureId", toFactureId) :
                new ObjectParameter("ToFactureId", typeof(global::System.Int32));
            // Example: ownerUserId = 5 with payoffUserId = null gives an OwnerUserId parameter
            // holding 5 and a typed Int32 PayoffUserId parameter holding null.
            var ownerUserIdParameter = ownerUserId.HasValue ?
                new ObjectParameter("OwnerUserId", ownerUserId) :
                new ObjectParameter("OwnerUserId", typeof(global::System.Int32));
            var payoffUserIdParameter = payoffUserId.HasValue ?
                new ObjectParameter("PayoffUserId", payoffUserId) :
                new ObjectParameter("PayoffUserId", typeof(global::System.Int32));
            var onlyCreatedFacturesParameter = onlyCreatedFactures.HasValue ?
                new ObjectParameter("OnlyCreatedFactures", onlyCreatedFactures) :
                new ObjectParameter("OnlyCreatedFactures", typeof(global::System.Boolean));
            // Parameters are passed in the order the function import declares them. The returned
            // ObjectResult streams rows from an open reader and can be enumerated only once, so
            // materialise it, for example with ToList, before disposing the context or reading it
            // twice.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ChartData>("GetChartData", fromDateParameter, toDateParameter, fromFactureIdParameter, toFactureIdParameter, ownerUserIdParameter, payoffUserIdParameter, onlyCreatedFacturesParameter);
        }
        #endregion
        #region GetDetailsData
        /// <summary>
        /// Takes the same seven filters with the same null handling as GetChartData, but runs the
        /// GetDetailsData function import and maps its rows to DetailData.
        /// </summary>
        public virtual ObjectResult<DetailData> GetDetailsData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<global::System.Int32> fromFactureId, Nullable<global::System.Int32> toFactureId, Nullable<global::System.Int32> ownerUserId, Nullable<global::System.Int32> payoffUserId, Nullable<global::System.Boolean> onlyCreatedFactures)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));
            var fromFactureIdParameter = fromFactureId.HasValue ?
                new ObjectParameter("FromFactureId", fromFactureId) :
                new ObjectParameter("FromFactureId", typeof(global::System.Int32));
            var toFactureIdParameter = toFactureId.HasValue ?
                new ObjectParameter("ToFactureId", toFactureId) :
                new ObjectParameter("ToFactureId", typeof(global::System.Int32));
            var ownerUserIdParameter = ownerUserId.HasValue ?
                new ObjectParameter("OwnerUserId", ownerUserId) :
                new ObjectParameter("OwnerUserId", typeof(global::System.Int32));
            var payoffUserIdParameter = payoffUserId.HasValue ?
                new ObjectParameter("PayoffUserId", payoffUserId) :
                new ObjectParameter("PayoffUserId", typeof(global::System.Int32));
            var onlyCreatedFacturesParameter = onlyCreatedFactures.HasValue ?
                new ObjectParameter("OnlyCreatedFactures", onlyCreatedFactures) :
                new ObjectParameter("OnlyCreatedFactures", typeof(global::System.Boolean));
            // The function name string must equal the import name in the conceptual model; a
            // mismatch throws at run time, not at compile time.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<DetailData>("GetDetailsData", fromDateParameter, toDateParameter, fromFactureIdParameter, toFactureIdParameter, ownerUserIdParameter, payoffUserIdParameter, onlyCreatedFacturesParameter);
        }
        #endregion
        #region GetSummaryData
        /// <summary>
        /// Takes the same filters again, mapped to SummaryData rows through the GetSummaryData
        /// function import.
        /// </summary>
        public virtual ObjectResult<SummaryData> GetSummaryData(Nullable<global::System.DateTime> fromDate, Nullable<global::System.DateTime> toDate, Nullable<global::System.Int32> fromFactureId, Nullable<global::System.Int32> toFactureId, Nullable<global::System.Int32> ownerUserId, Nullable<global::System.Int32> payoffUserId, Nullable<global::System.Boolean> onlyCreatedFactures)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(global::System.DateTime));
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(global::System.DateTime));
            var fromFactureIdParameter = fromFactureId.HasValue ?
                new ObjectParameter("FromFactureId", fromFactureId) :
                new ObjectParameter("FromFactureId", typeof(global::System.Int32));
            var toFactureIdParameter = toFactureId.HasValue ?
                new ObjectParameter("ToFactureId", toFactureId) :
                new ObjectParameter("ToFactureId", typeof(global::System.Int32));
            var ownerUserIdParameter = ownerUserId.HasValue ?
                new ObjectParameter("OwnerUserId", ownerUserId) :
                new ObjectParameter("OwnerUserId", typeof(global::System.Int32));
            var payoffUserIdParameter = payoffUserId.HasValue ?
                new ObjectParameter("PayoffUserId", payoffUserId) :
                new ObjectParameter("PayoffUserId", typeof(global::System.Int32));
            var onlyCreatedFacturesParameter = onlyCreatedFactures.HasValue ?
                new ObjectParameter("OnlyCreatedFactures", onlyCreatedFactures) :
                new ObjectParameter("OnlyCreatedFactures", typeof(global::System.Boolean));
            // Like the other two results, this one is single-pass and needs the context alive
            // while it is read.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SummaryData>("GetSummaryData", fromDateParameter, toDateParameter, fromFactureIdParameter, toFactureIdParameter, ownerUserIdParameter, payoffUserIdParameter, onlyCreatedFacturesParameter);
        }
        #endregion
    }
}
