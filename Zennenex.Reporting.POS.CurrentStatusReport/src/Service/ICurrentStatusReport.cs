using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.CurrentStatusReport.Model;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.CurrentStatusReport.Service
{
    /// <summary>
    /// گزارش وضعیت لحظه ای
    /// </summary>
    [ServiceContract]
    public interface ICurrentStatusReport
    {
        /// <summary>
        /// متد دستگاه CashBoard برای دریافت اطلاعات
        /// </summary>
        /// <param name="uniqueName">کد یکتایی که برای گزارش تعریف شده</param>
        /// <param name="branchId">شماره شعبه فروشگاه توسط نماینده</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetSummaryData?uniqueName={uniqueName}&branchId={branchId}", Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        SummaryData GetSummaryData(string uniqueName, int branchId);

        /// <summary>
        /// Only userName is in the URI template, so password is read from the JSON request body.
        /// Bare body style allows just one body parameter, so any new parameter must go in the
        /// template.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Authenticate?userName={userName}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        AuthenticateResultModel Authenticate(string userName, string password);
    }
}
