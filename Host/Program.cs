/*
 * Runs the eight report services in one process until it is told to stop. Main pairs each
 * service's static Start and Stop and calls every Start in list order. It then prints every
 * endpoint address of each service's static host and blocks on a Unix signal wait. After the wait
 * it calls every Stop, in the same order as the starts rather than reversed.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Mono.Unix;
using Mono.Unix.Native;

namespace Zennenex.Reporting.Host
{
    /// <summary>
    /// Starts the eight reporting services, whose endpoints come from App.config, and stops them on
    /// Ctrl+C or SIGTERM.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // A service added here needs its host in the array below as well, or its endpoints are
            // never listed.
            var starters = new List<KeyValuePair<Action, Action>>
            {
                Pair(POS.CashierPerformance.EditedFacturesReport.Service.ServiceStarter.Start, POS.CashierPerformance.EditedFacturesReport.Service.ServiceStarter.Stop),
                Pair(POS.CashReport.Service.ServiceStarter.Start, POS.CashReport.Service.ServiceStarter.Stop),
                Pair(POS.CurrentStatusReport.Service.ServiceStarter.Start, POS.CurrentStatusReport.Service.ServiceStarter.Stop),
                Pair(POS.DriverPerformanceReport.Service.ServiceStarter.Start, POS.DriverPerformanceReport.Service.ServiceStarter.Stop),
                Pair(POS.SaleOfRegionReport.Service.ServiceStarter.Start, POS.SaleOfRegionReport.Service.ServiceStarter.Stop),
                Pair(POS.SaleOfServiceKindReport.Service.ServiceStarter.Start, POS.SaleOfServiceKindReport.Service.ServiceStarter.Stop),
                Pair(POS.SaleOfWareCategoryReport.Service.ServiceStarter.Start, POS.SaleOfWareCategoryReport.Service.ServiceStarter.Stop),
                Pair(POS.Top5WareSaleReport.Service.ServiceStarter.Start, POS.Top5WareSaleReport.Service.ServiceStarter.Stop)
            };
            foreach (var starter in starters)
                starter.Key();
            // The hosts are read only after every Start has returned, so each must be set by then.
            // A Start that throws ends Main before any Stop runs.
            foreach (var host in new ServiceHost[] { POS.CashierPerformance.EditedFacturesReport.Service.ServiceStarter.host, POS.CashReport.Service.ServiceStarter.host,
                POS.CurrentStatusReport.Service.ServiceStarter.host, POS.DriverPerformanceReport.Service.ServiceStarter.host, POS.SaleOfRegionReport.Service.ServiceStarter.host,
                POS.SaleOfServiceKindReport.Service.ServiceStarter.host, POS.SaleOfWareCategoryReport.Service.ServiceStarter.host, POS.Top5WareSaleReport.Service.ServiceStarter.host })
                foreach (var endpoint in host.Description.Endpoints)
                    Console.WriteLine("Listening at " + endpoint.Address);
            Console.WriteLine("Reporting services started; Ctrl+C or SIGTERM stops them.");

            // Blocks the main thread until SIGINT (Ctrl+C) or SIGTERM is delivered.
            UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) });
            // A Stop that throws skips the Stops that follow it in the list.
            foreach (var starter in starters)
                starter.Value();
        }

        private static KeyValuePair<Action, Action> Pair(Action start, Action stop)
        {
            return new KeyValuePair<Action, Action>(start, stop);
        }
    }
}
