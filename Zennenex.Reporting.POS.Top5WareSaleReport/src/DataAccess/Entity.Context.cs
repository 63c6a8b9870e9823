/*
 * Runs three database function imports through an Entity Framework database-first context and maps
 * each result row onto a report model type. The constructor wraps a plain provider connection
 * string in an entity connection string that names the embedded model resources. Each method turns
 * its nullable arguments into named ObjectParameters, then executes the function import of the
 * same name. Results come back as ObjectResult sequences that are read through the context's open
 * connection, so callers must materialise them before disposing the context.
 */
namespace Zennenex.Reporting.POS.Top5WareSaleReport.DataAccess
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;

    public class Top5WareSaleReportEntities : DbContext
    {
        /// <summary>
        /// Format string with one placeholder: {0} receives the provider connection string and ends
        /// up inside escaped quotes, while the csdl, ssdl and msl resources and the SqlClient
        /// provider stay fixed.
        /// </summary>
        private const string connectionStringScheme = "metadata=res://Zennenex.Reporting.POS.Top5WareSaleReport/Model.Top5WareSaleReportModel.csdl|res://Zennenex.Reporting.POS.Top5WareSaleReport/Model.Top5WareSaleReportModel.ssdl|res://Zennenex.Reporting.POS.Top5WareSaleReport/Model.Top5WareSaleReportModel.msl;provider=System.Data.SqlClient;provider connection string=\"{0}\"";

        public Top5WareSaleReportEntities(string connectionString) : base(string.Format(connectionStringScheme, connectionString))
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Entity Framework from building a Code First model, so the model
            // comes only from the mapping resources named in the connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual ObjectResult<Zennenex.Reporting.POS.Top5WareSaleReport.Model.CompactDataWare> GetCompactDataWare(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, Nullable<int> branchId)
        {
    		// A null argument still produces a named parameter that has a type but no value, so
    		// the function receives a database null instead of a missing parameter.
    		var fromDateParameter = fromDate.HasValue ?
    			new ObjectParameter("FromDate", fromDate) :
    			new ObjectParameter("FromDate", typeof(System.DateTime));
    
    		var toDateParameter = toDate.HasValue ?
    			new ObjectParameter("ToDate", toDate) :
    			new ObjectParameter("ToDate", typeof(System.DateTime));
    
    		var branchIdParameter = branchId.HasValue ?
    			new ObjectParameter("BranchId", branchId) :
    			new ObjectParameter("BranchId", typeof(int));
    
            // ExecuteFunction runs the GetCompactDataWare import with its parameters matched by
            // name; the returned ObjectResult can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Zennenex.Reporting.POS.Top5WareSaleReport.Model.CompactDataWare>("GetCompactDataWare", fromDateParameter, toDateParameter, branchIdParameter);
        }
    
        public virtual ObjectResult<Zennenex.Reporting.POS.Top5WareSaleReport.Model.ChartData> GetChartData(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, Nullable<int> branchId)
        {
    		var fromDateParameter = fromDate.HasValue ?
    			new ObjectParameter("FromDate", fromDate) :
    			new ObjectParameter("FromDate", typeof(System.DateTime));
    
    		var toDateParameter = toDate.HasValue ?
    			new ObjectParameter("ToDate", toDate) :
    			new ObjectParameter("ToDate", typeof(System.DateTime));
    
    		var branchIdParameter = branchId.HasValue ?
    			new ObjectParameter("BranchId", branchId) :
    			new ObjectParameter("BranchId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Zennenex.Reporting.POS.Top5WareSaleReport.Model.ChartData>("GetChartData", fromDateParameter, toDateParameter, branchIdParameter);
        }
    
        /// <summary>
        /// Same pattern as GetChartData with an extra WareId parameter; ReportController uses it to
        /// fetch one ware's count for a range where that ware was missing from the chart rows.
        /// </summary>
        public virtual ObjectResult<Zennenex.Reporting.POS.Top5WareSaleReport.Model.ChartData> GetChartDataSingle(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, Nullable<int> wareId, Nullable<int> branchId)
        {
    		var fromDateParameter = fromDate.HasValue ?
    			new ObjectParameter("FromDate", fromDate) :
    			new ObjectParameter("FromDate", typeof(System.DateTime));
    
    		var toDateParameter = toDate.HasValue ?
    			new ObjectParameter("ToDate", toDate) :
    			new ObjectParameter("ToDate", typeof(System.DateTime));
    
    		var wareIdParameter = wareId.HasValue ?
    			new ObjectParameter("WareId", wareId) :
    			new ObjectParameter("WareId", typeof(int));
    
    		var branchIdParameter = branchId.HasValue ?
    			new ObjectParameter("BranchId", branchId) :
    			new ObjectParameter("BranchId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Zennenex.Reporting.POS.Top5WareSaleReport.Model.ChartData>("GetChartDataSingle", fromDateParameter, toDateParameter, wareIdParameter, branchIdParameter);
        }
    }
}
