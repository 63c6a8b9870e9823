/*
 * Hosts the report service in a static ServiceHost. Endpoints are not added in code here, so they
 * must come from configuration. Stop closes the host only if Start has created it.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Zennenex.Reporting.POS.DriverPerformanceReport.Service
{
    public class ServiceStarter
    {
        public static ServiceHost host;
        public static void Start()
        {
            host = new ServiceHost(typeof(DriverPerformanceReport));

            host.Open();
        }

        public static void Stop()
        {
            if (host != null)
            {
                host.Close();
            }
        }


    }
}
