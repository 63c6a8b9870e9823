/*
 * Holds one static WCF host for the SaleOfRegionReport service. Start creates and opens it, and
 * Stop closes it if Start has run.
 */
using System.ServiceModel;

namespace Zennenex.Reporting.POS.SaleOfRegionReport.Service
{
    public class ServiceStarter
    {
        public static ServiceHost host;

        public static void Start()
        {
            host = new ServiceHost(typeof(SaleOfRegionReport));
            host.Open();
        }
        public static void Stop()
        {
            if (host != null)
                host.Close();
        }
    }
}
