/*
 * Describes the shape of a report controller. A base class ties a report's name to its own filter
 * collection type, and separate interfaces cover each kind of output a controller may offer:
 * summary, detail rows, compact data, or a simple or comparative chart. Every data method takes an
 * optional from and to date, both null by default.
 */
using System;
using System.Collections.Generic;
using Zennenex.Reporting.Base.Model;

namespace Zennenex.Reporting.Base.Logic
{
    public abstract class ReportControllerBase<TFilters> where TFilters : FilterCollectionBase
    {
        public abstract TFilters Filters { get; }

        public abstract string ReportName { get; }
    }

    public interface ISummaryDataSupport<T>
    {
        T GetSummaryData(DateTime? fDate = null, DateTime? tDate = null);
    }

    public interface IDetailsDataSupport<T>
    {
        List<T> GetDetailsData(DateTime? fDate = null, DateTime? tDate = null);
    }

    public interface ICompactDataSupport<T>
    {
        T GetCompactData(DateTime? fDate = null, DateTime? tDate = null);
    }

    public interface ISimpleChartSupport
    {
        Chart GetSimpleChartData(DateTime? fDate = null, DateTime? tDate = null);
    }

    public interface IComparativeChartSupport
    {
        Chart GetComarativeChartData(DateTime? fDate = null, DateTime? tDate = null);
    }

    /// <summary>
    /// The period a report covers; the first four are the names DateTimeUtility takes.
    /// </summary>
    public enum DatePeriodType
    {
        Daily,
        Weekly,
        Monthly,
        Yearly,
        CustomDate
    }
}
