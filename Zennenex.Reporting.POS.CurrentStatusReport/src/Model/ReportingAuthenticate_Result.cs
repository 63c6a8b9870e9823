/*
 * Row returned by the ReportingAuthenticate function; IsRMUser decides whether sign-in succeeds.
 */
namespace Zennenex.Reporting.POS.CurrentStatusReport.Model
{
    public class ReportingAuthenticate_Result : Base.Model.EntityBase
    {
        public string UserName { get; set; }
        public bool IsRMUser { get; set; }
    }
}
