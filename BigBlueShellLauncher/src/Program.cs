using System.Net.Sockets;
using System.Diagnostics;
using System.ServiceProcess;
using System.IO;
using System.Threading;

namespace BigBlueShellLauncher
{
    class Program
    {

        static void WaitForServices()
        {
            //wdf
            ServiceController sc = new ServiceController("wudfsvc");
            sc.WaitForStatus(ServiceControllerStatus.Running);

            //Diagnostic Policy Service
            sc = new ServiceController("DPS");
            sc.WaitForStatus(ServiceControllerStatus.Running);

            //Windows Management Instrumentation
            sc = new ServiceController("Winmgmt");
            sc.WaitForStatus(ServiceControllerStatus.Running);


            //Diagnostic Service Host
            sc = new ServiceController("WdiServiceHost");
            sc.WaitForStatus(ServiceControllerStatus.Running);
        }

        static void Main(string[] args)
        {
            // Fixed five-second pause at system start-up before anything else runs.
            Thread.Sleep(5000);

            //need to start in the correct directory
            string file = Process.GetCurrentProcess().MainModule.FileName;
            // Uses the launcher's own folder rather than the current directory, which may point
            // elsewhere when started at start-up.
            string path = Path.GetDirectoryName(file);

            string exe = "BigBlue.exe";

            ProcessStartInfo info = new ProcessStartInfo();
            info.WorkingDirectory = path;
            info.CreateNoWindow = true;
            // The bare file name is looked up in the launcher's own folder, so BigBlue.exe must
            // sit beside the launcher.
            info.FileName = exe;

            Process p = new Process();
            p.StartInfo = info;
            p.Start();
        }

    }
}
