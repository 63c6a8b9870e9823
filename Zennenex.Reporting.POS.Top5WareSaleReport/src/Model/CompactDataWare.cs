/*
 * One row of GetCompactDataWare results: nullable id, name, count and price, passed unchanged into
 * the service response.
 */
using Zennenex.Reporting.Base.Model;
using System;

namespace Zennenex.Reporting.POS.Top5WareSaleReport.Model
{
    public class CompactDataWare : EntityBase
    {
        public Nullable<int> Id { get; set; }

        public string Name { get; set; }

        public Double Count { get; set; }

        public Double Price { get; set; }
    }
}
