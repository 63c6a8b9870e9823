/*
 * Holds one version of an edited facture and its items as GetFactures fills them. FactureNo and
 * Version together identify a record, and items and user names are attached by matching both.
 */
using System;
using System.Collections.Generic;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Model
{
    public class EditedFacture
    {
        public int Id { get; set; }
        
        /// <summary>
        /// Kept as a string; GetFactures parses it back to long to build the user query.
        /// </summary>
        public string FactureNo { get; set; }
        
        public int UserId { get; set; }
        
        public string Username { get; set; }
        
        public int Version { get; set; }
        
        public DateTime EditedDateTime { get; set; }
        
        public int PrintedCount { get; set; }
        
        public int KitchenPrintedCount { get; set; }
        
        public int ServicePrice { get; set; }
        
        public int Discount { get; set; }
        
        public int Tax { get; set; }
        
        public int TotalPrice { get; set; }
        
        public IList<EditedFactureItem> Items { get; set; }
    }

    /// <summary>
    /// One ware line of a facture version; Count is a double, so fractional quantities fit.
    /// </summary>
    public class EditedFactureItem
    {
        public int Id { get; set; }

        public int WareId { get; set; }

        public string WareName { get; set; }

        public string Description { get; set; }
        
        public int Price { get; set; }
        
        public double Count { get; set; }
    }
}
