/*
 * Keeps one static WCF ServiceHost for Top5WareSaleReport; Start opens it with endpoints taken
 * from configuration, and Stop closes it once it exists.
 */
namespace Zennenex.Reporting.POS.Top5WareSaleReport.Service
{
    public class ServiceStarter
    {
        public static System.ServiceModel.ServiceHost host;

        public static void Start()
        {
            host = new System.ServiceModel.ServiceHost(typeof(Top5WareSaleReport));
            host.Open();
        }

        public static void Stop()
        {
            if (host != null)
                host.Close();
        }
    }
}
