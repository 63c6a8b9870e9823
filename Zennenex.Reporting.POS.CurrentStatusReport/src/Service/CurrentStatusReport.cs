/*
 * Implements the report web service on top of ReportController: GetSummaryData sets the branch
 * filter and returns the controller's totals, while Authenticate looks the user up, accepts only
 * users flagged by IsRMUser and returns the branches to choose from.
 */
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CurrentStatusReport.Logic;
using Zennenex.Reporting.POS.CurrentStatusReport.Model;
using Zennenex.Reporting.Utility;
using System;
using System.Linq;

namespace Zennenex.Reporting.POS.CurrentStatusReport.Service
{
    /// <summary>
    ///  Current Status Report
    /// </summary>
    public class CurrentStatusReport : ICurrentStatusReport
    {
        public Model.SummaryData GetSummaryData(string uniqueName, int branchId)
        {
            // The nested initializer sets BranchId on the Filters object the controller already
            // holds instead of creating a new filter set.
            ReportController controller = new ReportController() { Filters = { BranchId = branchId } };
            return controller.GetSummaryData();
        }

        public AuthenticateResultModel Authenticate(string userName, string password)
        {
            AuthenticateResultModel result = new AuthenticateResultModel();
            var controller = new ReportController();
            // The password goes through DesStringCipher.Encrypt first, so the lookup receives that
            // output and not the text that was sent.
            ReportingAuthenticate_Result authenticateResult = controller.Authenticate(userName, DesStringCipher.Encrypt(password));
            if (authenticateResult == null)
            {
                result.IsAuthenticate = false;
                result.Description = "کاربری با این مشخصات در سیستم موجود نمی باشد.";
            }
            else if (authenticateResult.IsRMUser == true)
            {
                result.IsAuthenticate = true;
                var branches = controller.GetBranches();
                // The Id 0 entry is placed first, and only when branches exist; with none, the
                // user is still authenticated but gets an empty list.
                if (branches.Count() > 0)
                {
                    result.Branches.Add(new Base.Model.Branch() { Id = 0, Name = "تمام شعب" });
                    foreach (var branch in branches)
                    {
                        result.Branches.Add(new Base.Model.Branch() { Id = branch.Id, Name = branch.Name });
                    }
                }
            }
            else
            {
                result.IsAuthenticate = false;
                result.Description = "کاربر مجاز به استفاده از سیستم نمی باشد.";
            }
            return result;
        }
    }
}
