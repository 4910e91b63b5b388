// Stand-in for the Windows service control manager's ServiceController, compiled into
// StopUpdateService only where the build is not on Windows. It finds a service the way
// mono-service runs it: the lock file given with -l: in the temp folder, named after the service
// name with its spaces as '_', holds the pid; SIGTERM stops it and mono-service removes the file.
using System.IO;
using System.Runtime.InteropServices;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StopPending = 3,
        Running = 4,
    }

    public class ServiceController
    {
        private const int SIGTERM = 15;
        private readonly string LockFile;
        private readonly bool Exists;
        private bool StopRequested;
        private ServiceControllerStatus status;

        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);

        public ServiceController(string name)
        {
            LockFile = Path.Combine(Path.GetTempPath(), name.Replace(' ', '_') + ".lock");
            Exists = File.Exists(LockFile);
            Refresh();
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (!Exists)
                    throw new InvalidOperationException("Service was not found: " + LockFile);
                return status;
            }
        }

        public void Refresh()
        {
            if (!File.Exists(LockFile))
                status = ServiceControllerStatus.Stopped;
            else
                status = StopRequested ? ServiceControllerStatus.StopPending : ServiceControllerStatus.Running;
        }

        public void Stop()
        {
            if (kill(int.Parse(File.ReadAllText(LockFile).Trim()), SIGTERM) != 0)
                throw new InvalidOperationException("Cannot stop service: " + Marshal.GetLastWin32Error());
            StopRequested = true;
        }
    }
}
