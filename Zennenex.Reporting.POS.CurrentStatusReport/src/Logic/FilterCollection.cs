namespace Zennenex.Reporting.POS.CurrentStatusReport.Logic
{
    /// <summary>
    /// مجموعه فیلتر های گزارش وضعیت لحظه ای
    /// </summary>
    public class FilterCollection : Base.Logic.FilterCollectionBase
    {

    }
}
