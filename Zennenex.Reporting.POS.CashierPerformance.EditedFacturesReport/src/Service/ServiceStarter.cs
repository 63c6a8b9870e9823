/*
 * Hosts EditedFacturesReport as a WCF service through one static ServiceHost. Start opens it, and
 * Stop closes it only if it was created.
 */
using System.ServiceModel;

namespace Zennenex.Reporting.POS.CashierPerformance.EditedFacturesReport.Service
{
    public class ServiceStarter
    {
        public static ServiceHost host;
        public static void Start()
        {
            host = new ServiceHost(typeof(EditedFacturesReport));
            host.Open();
        }

        public static void Stop()
        {
            if (host != null)
                host.Close();
        }
    }
}
