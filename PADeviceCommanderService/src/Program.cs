/*
 * Entry point that runs srvMain as a Windows service through ServiceBase.Run, which blocks until
 * the service stops.
 */
using System.ServiceProcess;

namespace PADeviceCommanderService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new srvMain() 
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
