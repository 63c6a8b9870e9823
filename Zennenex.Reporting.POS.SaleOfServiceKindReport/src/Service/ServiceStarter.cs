/*
 * Hosts the report service through one static ServiceHost: Start creates and opens it, and Stop
 * closes it.
 */
using System.ServiceModel;

namespace Zennenex.Reporting.POS.SaleOfServiceKindReport.Service
{
    public class ServiceStarter
	{
		public static ServiceHost host;
		public static void Start()
		{
			host = new ServiceHost(typeof(SaleOfServiceKindReport));
			host.Open();
		}
		public static void Stop()
		{
			// Calling Stop before Start does nothing.
			if (host != null)
			{
				host.Close();
			}
		}
	}
}
