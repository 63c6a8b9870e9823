/*
 * Hosts the CurrentStatusReport service in one shared static ServiceHost; Stop closes that host
 * only if Start has created it.
 */
namespace Zennenex.Reporting.POS.CurrentStatusReport.Service
{
    public class ServiceStarter
    {
        public static System.ServiceModel.ServiceHost host;

        public static void Start()
        {
            host = new System.ServiceModel.ServiceHost(typeof(CurrentStatusReport));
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
