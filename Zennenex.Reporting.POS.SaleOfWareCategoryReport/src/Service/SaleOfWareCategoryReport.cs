/*
 * Implements the REST operations by setting up a fresh ReportController from the query arguments
 * and reshaping its results. Every operation parses datePeriodType and the optional dates the same
 * way, then calls one controller method. ServiceStarter hosts this implementation in a WCF
 * ServiceHost, with Start opening it and Stop closing it.
 */
using Zennenex.Reporting.Base.Logic;
using Zennenex.Reporting.Base.Model;
using Zennenex.Reporting.POS.SaleOfWareCategoryReport.Logic;
using Zennenex.Reporting.POS.SaleOfWareCategoryReport.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennenex.Reporting.POS.SaleOfWareCategoryReport.Service
{
    /// <summary>
    /// Gives the JSON shape of one category in the compact response, with its wares nested in a
    /// list.
    /// </summary>
    public class SaleOfWareCategoryDataMapper
    {
        public double Count { get; set; }
        public int? Id { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public List<CompactDataWare> Wares { get; set; }

        public SaleOfWareCategoryDataMapper()
        {
            Wares = new List<CompactDataWare>();
        }
    }

    public class SaleOfWareCategoryReport 
        : ISaleOfWareCategoryReport
    {
        /// <summary>
        /// A new controller per request keeps one caller's filters separate from another's.
        /// </summary>
        public List<SaleOfWareCategoryDataMapper> GetCompactData(string uniqueName ,string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController rc = new ReportController();
            // Enum.Parse throws when the text is not a member name or number of DatePeriodType, so
            // the request fails before any query runs.
            rc.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            rc.Filters.BranchId = branchId;
            // An empty or missing value becomes null, which makes the controller use the period's
            // default bound; other text goes through DateTime.Parse with the current culture.
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? null : (DateTime?)DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? null : (DateTime?)DateTime.Parse(toDate);
            var cData = rc.GetCompactData(fDate, tDate);
            var result = new List<SaleOfWareCategoryDataMapper>();
            // Categories are listed by sold count, highest first.
            foreach (var wareCategory in cData.WareCategories.OrderByDescending(w => w.Count))
            {
                var wareCategoryItem = new SaleOfWareCategoryDataMapper()
                {
                    Id = wareCategory.Id,
                    Name = wareCategory.Name,
                    Count = wareCategory.Count,
                    Price = wareCategory.Price,
                };
                // Each category keeps only the wares whose category id equals its own, also by
                // count, highest first; wares whose category id matches no category row do not
                // appear.
                foreach (var ware in cData.Wares.Where(w => w.WareCategoryId == wareCategory.Id).OrderByDescending(w => w.Count))
                    wareCategoryItem.Wares.Add(ware);
                result.Add(wareCategoryItem);
            }
            return result;
        }   

        /// <summary>
        /// Same setup as GetCompactData, returning the controller's simple chart unchanged.
        /// </summary>
        public Chart GetChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController rc = new ReportController();
            rc.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            rc.Filters.BranchId = branchId;
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? null : (DateTime?)DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? null : (DateTime?)DateTime.Parse(toDate);
            return rc.GetSimpleChartData(fDate, tDate);
        }

        /// <summary>
        /// Same setup again, returning the controller's comparative chart.
        /// </summary>
        public Chart GetComparativeChartData(string uniqueName, string datePeriodType, int branchId, string fromDate, string toDate)
        {
            ReportController rc = new ReportController();
            rc.Filters.DatePeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), datePeriodType);
            rc.Filters.BranchId = branchId;
            DateTime? fDate = string.IsNullOrEmpty(fromDate) ? null : (DateTime?)DateTime.Parse(fromDate);
            DateTime? tDate = string.IsNullOrEmpty(toDate) ? null : (DateTime?)DateTime.Parse(toDate);
            return rc.GetComarativeChartData(fDate, tDate);
        }

      
    }

    /// <summary>
    /// Hosts the service implementation in a WCF ServiceHost held in a static field.
    /// </summary>
    public class ServiceStarter
    {
        public static System.ServiceModel.ServiceHost host;
        public static void Start()
        {
            // The host is given only the service type, with no base addresses in code.
            host = new System.ServiceModel.ServiceHost(typeof(SaleOfWareCategoryReport));
            host.Open();
        }

        public static void Stop()
        {
            // Stop does nothing if Start has not run.
            if (host != null)
            {
                host.Close();
            }
        }
    }


}
