/*
 * Serves the current status report: a FilterCollection whose BranchId narrows the summary query,
 * plus a credential check and a branch list. Each method opens its own CurrentStatusReportEntities
 * context on the shared connection string, reads its rows, and disposes it before returning.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.POS.CurrentStatusReport.DataAccess;
using Zennenex.Reporting.POS.CurrentStatusReport.Model;
using Zennenex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.CurrentStatusReport.Logic
{
    public class ReportController : ReportControllerBase<FilterCollection>, ISummaryDataSupport<SummaryData>
    {
        private FilterCollection _filters;

        public override FilterCollection Filters { get { return _filters; } }

        public override string ReportName
        {
            get { return "CurrentStatusReport"; }
        }

        public ReportController()
        {
            this._filters = new FilterCollection();
        }

        public Model.SummaryData GetSummaryData(DateTime? fDate = null, DateTime? tDate = null)
        {
            DateTimeUtility dtUtility = new DateTimeUtility();
            // Each missing bound is resolved on its own from DateTime.Now; a missing start becomes
            // the first date of the current daily period.
            DateTime from = !fDate.HasValue ? dtUtility.GetFirstDateOfPeriod(DateTime.Now, DatePeriodType.Daily.ToString()) : fDate.Value;
            // A missing end comes from GetFirstDateOfPeriod with the Weekly name, so it is the
            // first date of the current week by that utility's rule.
            DateTime to = !tDate.HasValue ? dtUtility.GetFirstDateOfPeriod(DateTime.Now, DatePeriodType.Weekly.ToString()) : tDate.Value;

            CurrentStatusReportEntities context = new DataAccess.CurrentStatusReportEntities(Base.Logic.Settings.ConnectionString);
            // No row gives null to the caller.
            Model.SummaryData summarydata = context.GetSummaryData(from , to ,  this._filters.BranchId).FirstOrDefault();
            context.Dispose();

            return summarydata;
        }

        public ReportingAuthenticate_Result Authenticate(string userName, string password)
        {
            CurrentStatusReportEntities context = new CurrentStatusReportEntities(Base.Logic.Settings.ConnectionString);
            // No matching row gives null.
            var authenticateResult = context.ReportingAuthenticate(userName, password).FirstOrDefault();
            context.Dispose();
            return authenticateResult;
        }

        public IEnumerable<Model.Branch> GetBranches()
        {
            CurrentStatusReportEntities context = new CurrentStatusReportEntities(Base.Logic.Settings.ConnectionString);
            // ToList reads all branches before the context is disposed.
            var branches = context.Branches.ToList();
            context.Dispose();
            return branches;
        }

    }
}
