/*
 * One row of the chart function: a service kind code and its total price.
 */
using Zennenex.Reporting.Base.Model;
using System;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Model
{
    public class ChartData : EntityBase
    {
        public int ServiceKind { get; set; }
        public  Double TotalPrice { get; set; }
    }
}
