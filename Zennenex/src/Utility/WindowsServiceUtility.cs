using System;
using System.ServiceProcess;

namespace Zennenex.Utility
{
    public static class WindowsServiceUtility
    {
        /// <summary>
        /// Starts a windows service.
        /// </summary>
        /// <param name="serviceName">The name of the windows service to start.</param>
        /// <returns>true if starts the service.</returns>
        public static bool StartService(string serviceName)
        {
            // An unknown service throws. False is returned only when Start itself fails.
            if (!IsServiceExists(serviceName))
                throw new Exception(string.Format("The '{0} service does not exists.", serviceName));
                
            using (ServiceController controller = new ServiceController(serviceName))
            {
                if (controller.Status != ServiceControllerStatus.Running)
                {
                    try
                    {
                        // Start only issues the request and returns without waiting for the
                        // Running status.
                        controller.Start();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Stops a windows service.
        /// </summary>
        /// <param name="serviceName">The name of the wondows service to stop.</param>
        public static void StopService(string serviceName)
        {
            if (!IsServiceExists(serviceName))
                throw new Exception(string.Format("The '{0} service does not exists.", serviceName));

            using (ServiceController controller = new ServiceController(serviceName))
            {
                // Failures from Stop are not caught, and the method returns without waiting for
                // Stopped.
                if (controller.Status != ServiceControllerStatus.Stopped)
                    controller.Stop();
            }
        }

        /// <summary>
        /// Restarts a windows service.
        /// </summary>
        /// <param name="serviceName">The name of windows service to restart.</param>
        /// <returns>true if successful.</returns>
        public static bool RestartService(string serviceName)
        {
            if (!IsServiceExists(serviceName))
                throw new Exception(string.Format("The '{0}' service does not exists.", serviceName));

            using (ServiceController controller = new ServiceController(serviceName))
            {
                try
                {
                    if (controller.Status != ServiceControllerStatus.Stopped)
                        controller.Stop();
                    // This has no timeout, so it blocks until the service reports Stopped. It
                    // returns at once if the service is already stopped.
                    controller.WaitForStatus(ServiceControllerStatus.Stopped);
                    controller.Start();
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determinates whether specified windows service exists.
        /// </summary>
        /// <param name="serviceName">The name of windpws service to check the exstintece.</param>
        /// <returns>true if exsists.</returns>
        public static bool IsServiceExists(string serviceName)
        {
            using (ServiceController controller = new ServiceController(serviceName))
            {
                try
                {
                    // The constructor does not check that the name exists. Reading CanStop queries
                    // the service and throws for an unknown name, and any such failure, including
                    // a denied query, is reported as false.
                    bool stoppable = controller.CanStop;
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets status of windows service.
        /// </summary>
        /// <param name="serviceName">The name of specified windows service.</param>
        /// <returns>Status of the windows service.</returns>
        public static ServiceControllerStatus GetServiceStatus(string serviceName)
        {
            if (!IsServiceExists(serviceName))
                throw new Exception(string.Format("The '{0}' service does not exists.", serviceName));

            using (ServiceController controller = new ServiceController(serviceName))
            {
                return controller.Status;
            }
        }

        /// <summary>
        /// Waits until the windows service reaches the specified status.
        /// </summary>
        /// <param name="serviceName">The name of windows service.</param>
        /// <param name="status">The status to wait until the service reaches that status.</param>
        public static void WaitForStatus(string serviceName, ServiceControllerStatus status)
        {
            // There is no existence check here, so an unknown name throws from the controller.
            using (ServiceController controller = new ServiceController(serviceName))
            {
                controller.WaitForStatus(status);
            }
        }
    }
}
