/*
 * Answers the report's queries by combining the caller's optional date range with the stored
 * FilterCollection. Summary and detail rows come through an EditedFacturesEntities context that is
 * created and disposed within each call. The edited-facture list and the service-kind chart
 * instead run SQL on a connection that GetSqlCommand opens and the calling method closes. Every
 * query reads the filters when it runs, so they must be set on the instance first, and for each
 * date either the argument or the filter date must be given.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.DataAccess;
using Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Logic
{
    /// <summary>
    /// Each report query opens its own SQL connection and closes it when its rows are read.
    /// </summary>
    public class ReportController :
        ReportControllerBase<FilterCollection>,
        ISummaryDataSupport<Model.SummaryData>, //فاکتورها
        IDetailsDataSupport<DetailData>, //جزئیات مربوط به فاکتورها
        ISimpleChartSupport //نمودارها
    {
        /// <summary>
        /// Created once by the constructor and handed out through Filters, so callers change this
        /// instance's filter values in place.
        /// </summary>
        private FilterCollection _filters;

        public override FilterCollection Filters
        {
            get { return _filters; }
        }

        public override string ReportName
        {
            get { return "EditedFactures"; }
        }

        /// <summary>
        /// Returns the first row of the summary query, or null when it yields none, since
        /// SummaryData is a class and FirstOrDefault gives its default.
        /// </summary>
        public SummaryData GetSummaryData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var fromDate = fDate == null ? this._filters.FromDate : fDate.Value;
            var toDate = tDate == null ? this._filters.ToDate : tDate.Value;
            // An unset facture, user or flag filter is null and reaches the procedure as NULL.
            var fromFactureId = this._filters.FromFactureId;
            var toFactureId = this._filters.ToFactureId;
            var ownerUserId = this._filters.OwnerUserId;
            var payOffUserId = this._filters.PayoffUserId;
            var onlyCreatedFactures = this._filters.OnlyCreatedFactures;

            EditedFacturesEntities context = new EditedFacturesEntities(Settings.ConnectionString);
            var summaryData = context.GetSummaryData(
                fromDate, toDate,
                fromFactureId, toFactureId,
                ownerUserId, payOffUserId,
                onlyCreatedFactures).FirstOrDefault();
            context.Dispose();
            return summaryData;
        }

        /// <summary>
        /// Takes the same arguments as GetSummaryData, but ToList keeps every row, so the list is
        /// complete before the context is disposed.
        /// </summary>
        public List<DetailData> GetDetailsData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var fromDate = fDate == null ? this._filters.FromDate : fDate.Value;
            var toDate = tDate == null ? this._filters.ToDate : tDate.Value;
            var fromFactureId = this._filters.FromFactureId;
            var toFactureId = this._filters.ToFactureId;
            var ownerUserId = this._filters.OwnerUserId;
            var payOffUserId = this._filters.PayoffUserId;
            var onlyCreatedFactures = this._filters.OnlyCreatedFactures;

            EditedFacturesEntities context = new EditedFacturesEntities(Settings.ConnectionString);
            var detailsData = context.GetDetailsData(
                fromDate, toDate,
                fromFactureId, toFactureId,
                ownerUserId, payOffUserId,
                onlyCreatedFactures).ToList();
            context.Dispose();
            return detailsData;
        }

        /// <summary>
        /// Only the date range and BranchId reach this list; the facture id, user and flag filters
        /// are not passed on to GetFactures.
        /// </summary>
        public IList<EditedFacture> GetEditedFacturesData(DateTime? fDate = null, DateTime? tDate = null)
        {
            var fromDate = fDate == null ? this._filters.FromDate : fDate.Value;
            var toDate = tDate == null ? this._filters.ToDate : tDate.Value;
            return GetFactures(fromDate, toDate);
        }

        public Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null)
        {
            // A null argument falls back to the filter, as in the other report methods.
            return getServiceKindData(fDate == null ? this._filters.FromDate : fDate.Value, tDate == null ? this._filters.ToDate : tDate.Value);
        }

        public ReportController()
        {
            _filters = new FilterCollection();
        }

        /// <summary>
        /// Counts facture rows per service kind within the date range and branch and returns one
        /// series. It holds a point for each kind the query returned, in row order, then a zero
        /// point for each of the three known kinds with no rows. For example, rows for kind 0 with
        /// 5 and kind 2 with 3 give points for kinds 0 and 2, followed by kind 1 with 0.
        /// </summary>
        private Chart getServiceKindData(DateTime fromDate, DateTime toDate)
        {
            // Maps each known service kind to its label. Entries are removed as rows arrive, so
            // afterwards only kinds without rows remain. A kind value missing from this map makes
            // the lookup throw KeyNotFoundException.
            Dictionary<int, string> serviceKindNames = new Dictionary<int, string>
            {
                [0] = "سالن",
                [1] = "بسته بندی",
                [2] = "ارسال",
            };
            var sqlCommand = GetSqlCommand();
            // The upper bound is inclusive, so a row stamped exactly at toDate is counted; branch 0
            // or none counts every branch.
            sqlCommand.CommandText = "SELECT Facture_Service_kind_in, COUNT(*)\r\n" +
                                     "FROM  FACTURE_LAST_VERSION\r\n" +
                                     "WHERE (FACTURE_TIMEDATE_DT >= @fromDate and FACTURE_TIMEDATE_DT <= @toDate)\r\n" +
                                     "and (coalesce(@branchId, 0) = 0 or BRANCH_ID = @branchId)\r\n" +
                                     "group by FACTURE_SERVICE_KIND_IN";

            sqlCommand.CommandType = System.Data.CommandType.Text;
            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("fromDate", fromDate));
            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("toDate", toDate));
            // SqlParameter needs DBNull.Value rather than null to send SQL NULL; the cast to
            // object lets ?? choose between the boxed id and DBNull.Value.
            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("branchId", (object)_filters.BranchId ?? DBNull.Value));

            // The chart name set here is overwritten with the same text by
            // EditedFacturesReport.GetChartData.
            Chart mainChart = new Chart { Name = "تعداد ویرایشات بر اساس سرویس", Series = new List<ChartSeri>() };

            var reader = sqlCommand.ExecuteReader();
            ChartSeri chartSeri = new ChartSeri();
            chartSeri.Points = new List<ChartPoint>();
            while (reader.Read())
            {
                // Both casts expect int columns; COUNT(*) yields int in SQL Server.
                chartSeri.Points.Add(new ChartPoint(serviceKindNames[(int)reader[0]], (int)reader[1]));
                serviceKindNames.Remove((int)reader[0]);
            }

            // Zero points come after the counted ones, so the point order depends on which kinds
            // had rows.
            foreach (var item in serviceKindNames)
            {
                chartSeri.Points.Add(new ChartPoint(item.Value, 0));
            }

            mainChart.Series.Add(chartSeri);
            // Closes the connection that GetSqlCommand opened for this call.
            sqlCommand.Connection.Close();

            return mainChart;
        }

        /// <summary>
        /// Reads the detail procedure's results. The first result set is skipped, the second gives
        /// one EditedFacture per facture version, and the third gives items, each attached to the
        /// facture with the same id and version. A second query then fills Username from each
        /// facture's last-version row.
        /// </summary>
        private IList<EditedFacture> GetFactures(DateTime fromDate, DateTime toDate)
        {
            var sqlCommand = GetSqlCommand();
            // The dates are always limited, the invoice id limits are off, and the branch is the
            // BranchId filter.
            sqlCommand.CommandText = "exec dbo.GET_EDITED_FACTURE_DETAIL_REPORT @HAS_DATE_LIMIT=1,@FROM_DATETIME=@fromDate,@TO_DATETIME=@toDate,@HAS_FROM_FACTURE_ID_LIMIT=0,@FROM_FACTURE_ID=0,@HAS_TO_FACTURE_ID_LIMIT=0,@TO_FACTURE_ID=0,@BRANCH_ID=@branchId";
            sqlCommand.CommandType = System.Data.CommandType.Text;
            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("fromDate", fromDate));
            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("toDate", toDate));
            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("branchId", (object)_filters.BranchId ?? DBNull.Value));

            var reader = sqlCommand.ExecuteReader();
            List<EditedFacture> editedFactures = new List<EditedFacture>();
            // Moves past the first result set; only the second and third are read.
            reader.NextResult();
            while (reader.Read())
            {
                // The two print counts and the service price become 0 when the column's string
                // form is empty, as it is for DBNull. The other columns are cast directly and must
                // not be NULL.
                EditedFacture facture = new EditedFacture
                {
                    Discount = (int)reader["FACTURE_DAMPING_PRICE_IN"],
                    EditedDateTime = (DateTime)reader["FACTURE_EDIT_TIMEDATE_DT"],
                    FactureNo = reader["FACTURE_ID"].ToString(),
                    KitchenPrintedCount = !string.IsNullOrEmpty(reader["FACTURE_ORDER_PRINT_NO_IN"].ToString()) ? (int)reader["FACTURE_ORDER_PRINT_NO_IN"] : 0,
                    PrintedCount = !string.IsNullOrEmpty(reader["FACTURE_LAST_PRINT_NO_IN"].ToString()) ? (int)reader["FACTURE_LAST_PRINT_NO_IN"] : 0,
                    ServicePrice = !string.IsNullOrEmpty(reader["FACTURE_SERVICE_TAX_PRICE_IN"].ToString()) ? (int)reader["FACTURE_SERVICE_TAX_PRICE_IN"] : 0,
                    TotalPrice = (int)reader["FACTURE_TOTAL_PRICE_IN"],
                    Tax = (int)reader["FACTURE_TAX_IN"],
                    Version = (int)reader["FACTURE_VERSION_IN"],
                    Items = new List<EditedFactureItem>()
                };
                editedFactures.Add(facture);
            }
            reader.NextResult();
            while (reader.Read())
            {
                var factureNo = reader["FACTURE_ID"].ToString();
                var version = (int)reader["FACTURE_VERSION_IN"];
                // First throws InvalidOperationException if an item row has no facture with the
                // same id and version from the previous set.
                editedFactures.First(x => x.FactureNo == factureNo && x.Version == version).Items.Add(
                    new EditedFactureItem
                    {
                        Count = (double)reader["WARE_QUANTITY_VC"],
                        Description = reader["FACTURE_CONTAINER_DESCRIPTION_VC"]?.ToString(),
                        Price = (int)reader["WARE_PRICE_IN"],
                        WareName = reader["WARE_NAME_VC"].ToString()
                    });
            }
            // The reader is closed so the same command and connection can run the user query next.
            reader.Close();


            // Skipped when the list is empty, since IN () with no ids is not valid SQL.
            if (editedFactures.Count() > 0)
            {
                // Ids are parsed to long before joining, so each entry in the IN list is a number;
                // for example, ids "12" and "15" give "12,15". A non-numeric FactureNo makes Parse
                // throw FormatException.
                var factureNos = string.Join(",", editedFactures.Select(x => long.Parse(x.FactureNo)));

                // The command still carries the three parameters added for the procedure; this
                // text does not use them.
                sqlCommand.CommandText = @"SELECT USERS.USERS_FULL_NAME_VC, FACTURE_LAST_VERSION.FACTURE_ID, FACTURE_LAST_VERSION.FACTURE_LAST_VERSION_VERSION_IN
FROM  FACTURE_LAST_VERSION INNER JOIN
         USERS ON FACTURE_LAST_VERSION.USERS_ID = USERS.USERS_ID
WHERE (FACTURE_LAST_VERSION.FACTURE_ID IN(" + factureNos + "))";
                sqlCommand.CommandType = System.Data.CommandType.Text;


                reader = sqlCommand.ExecuteReader();
                while (reader.Read())
                {
                    var factureNo = reader["FACTURE_ID"].ToString();
                    var version = (int)reader["FACTURE_LAST_VERSION_VERSION_IN"];
                    // Only a facture whose Version equals the last version gets a Username, and
                    // other versions of the same facture keep null. First throws if no loaded
                    // facture matches.
                    editedFactures.First(x => x.FactureNo == factureNo && x.Version == version).Username = reader["USERS_FULL_NAME_VC"].ToString();
                }
            }
            // Closes the connection used by both queries, including when the list was empty and
            // the second query did not run.
            sqlCommand.Connection.Close();

            return editedFactures;
        }

        /// <summary>
        /// Returns a command on a newly opened connection; the caller owns that connection and must
        /// close it, as both SQL methods do.
        /// </summary>
        private System.Data.SqlClient.SqlCommand GetSqlCommand()
        {
            System.Data.SqlClient.SqlConnection sqlConnection = new System.Data.SqlClient.SqlConnection(Settings.ConnectionString);
            sqlConnection.Open();

            System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand { Connection = sqlConnection };
            return sqlCommand;
        }
    }
}
