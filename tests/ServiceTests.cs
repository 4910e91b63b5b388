using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using snapUpdateGUI;
using snapUpdateService;
using snapUpdateService.snapupdatewebservice;
using Xunit;

namespace Tests
{
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Callback : IClientCallbackService
    {
        public readonly BlockingCollection<bool> Heard = new BlockingCollection<bool>();

        public void NotifyClient(string auth, bool servicestopping = false)
        {
            if (Helper.CheckAuthData(auth))
                Heard.Add(servicestopping);
        }
    }

    public static class Run
    {
        public static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));

        // The tests make and check tokens with the same AuthKey as the programs in bin/.
        static Run()
        {
            Helper.GetAuthKey();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuthKey"), Path.Combine(Bin, "AuthKey"), true);
        }

        public static Process Start(string file, string args = "")
        {
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
        }

        public static int Exe(string exe)
        {
            using (var process = Start("mono", Path.Combine(Bin, exe)))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        // 32 hex digits and the SHA-256 of them with the machine name, without the AuthKey.
        public static string UnkeyedToken()
        {
            string guid = Guid.NewGuid().ToString("N");
            return guid + Helper.GetSHA256Hash(guid + Environment.MachineName);
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    public class ServiceTests
    {
        [Fact]
        public void ServiceServesSubscribersUntilStopUpdateServiceStopsIt()
        {
            string exe = Path.Combine(Run.Bin, "snapUpdateService.exe");
            string lockFile = Path.Combine(Path.GetTempPath(), "Alvotec_Konzepte_snapUpdate.lock");
            var services = ServiceModelSectionGroup.GetSectionGroup(ConfigurationManager.OpenExeConfiguration(exe)).Services;
            var address = services.Services["snapUpdateService.UpdateStatus"].Endpoints[0].Address;

            Run.Start("mono-service", $"-l:{lockFile} -d:{Run.Bin} {exe}").WaitForExit();
            try
            {
                for (int i = 0; i < 40 && !CanConnect(address); i++)
                    Thread.Sleep(250);

                var callback = new Callback();
                var service = DuplexChannelFactory<IUpdateStatus>.CreateChannel(new InstanceContext(callback), new NetTcpBinding(), new EndpointAddress(address));
                Assert.True(service.Subscribe(Helper.GetAuthData()));
                Assert.Equal(State.IDLE, Helper.XMLStringToObject<Status>(service.GetStatus(Helper.GetAuthData())).State);

                string bad = Helper.GetAuthData().Substring(1);
                Assert.False(service.Subscribe(bad));
                Assert.False(service.Subscribe(Run.UnkeyedToken()));
                Assert.Null(service.GetStatus(bad));
                Assert.False(service.Unsubscribe(bad));

                Assert.Equal(0, Run.Exe("StopUpdateService.exe"));
                Assert.False(File.Exists(lockFile));
                Assert.True(callback.Heard.TryTake(out bool stopping, 5000));
                Assert.True(stopping);

                Assert.Equal(255, Run.Exe("StopUpdateService.exe"));
            }
            finally
            {
                if (File.Exists(lockFile))
                    Run.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit();
            }
        }

        private static bool CanConnect(Uri address)
        {
            try
            {
                using (new TcpClient(address.Host, address.Port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void SubscribeNotifiesOnceOnlyWhileNotIdle()
        {
            var updateStatus = new UpdateStatus();
            var address = new EndpointAddress($"net.tcp://localhost:{Run.FreePort()}/UpdateStatus");
            var host = new ServiceHost(updateStatus);
            host.AddServiceEndpoint(typeof(IUpdateStatus), new NetTcpBinding(), address.Uri);
            host.Open();
            try
            {
                var callback = new Callback();
                var service = DuplexChannelFactory<IUpdateStatus>.CreateChannel(new InstanceContext(callback), new NetTcpBinding(), address);

                Assert.True(service.Subscribe(Helper.GetAuthData()));
                Assert.False(callback.Heard.TryTake(out _, 1000));

                updateStatus.Status.State = State.DOWNLOADING;
                Assert.True(service.Subscribe(Helper.GetAuthData()));
                Assert.True(callback.Heard.TryTake(out bool stopping, 5000));
                Assert.False(stopping);
                Assert.False(callback.Heard.TryTake(out _, 1000));
            }
            finally
            {
                host.Abort();
            }
        }

        [Fact]
        public void StatusXmlKeepsVersionsAndLeavesMissingOnesNull()
        {
            var status = new Status { CurrentVersion = new Version(2, 1, 0, 7), State = State.ERROR, Error = Error.INSTALLING };

            var read = Helper.XMLStringToObject<Status>(Helper.ObjectToXMLString(status));

            Assert.Equal(status.CurrentVersion, read.CurrentVersion);
            Assert.Null(read.LatestVersion);
            Assert.Null(read.LastUpdated);
            Assert.Equal(Error.INSTALLING, read.Error);
        }

        [ServiceContract(Namespace = "Reporting")]
        public interface IReportingEndpoint
        {
            [OperationContract(Action = "https://download.vendor.example/snapUpdate/reporting.php", ReplyAction = "*")]
            [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
            [return: MessageParameter(Name = "errorcode")]
            int Send(string auth, ClientStatus status);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class ReportingEndpoint : IReportingEndpoint
        {
            public string Auth;
            public ClientStatus Received;

            public int Send(string auth, ClientStatus status)
            {
                Auth = auth;
                Received = status;
                return 7;
            }
        }

        [Fact]
        public void ReportingClientSendsClientStatusAndReturnsErrorcode()
        {
            var endpoint = new ReportingEndpoint();
            var address = new EndpointAddress($"http://localhost:{Run.FreePort()}/Reporting");
            var host = new ServiceHost(endpoint);
            host.AddServiceEndpoint(typeof(IReportingEndpoint), new BasicHttpBinding(), address.Uri);
            host.Open();
            try
            {
                var client = new ReportingClient(new BasicHttpBinding(), address);
                var status = new ClientStatus { machinename = "PC-7", snapversion = "4.2", installduration = 93, errornumber = 3, errormessage = "setup failed" };

                Assert.Equal(7, client.Send("token", status));
                Assert.Equal("token", endpoint.Auth);
                Assert.Equal("PC-7", endpoint.Received.machinename);
                Assert.Equal("4.2", endpoint.Received.snapversion);
                Assert.Equal(93, endpoint.Received.installduration);
                Assert.Equal(3, endpoint.Received.errornumber);
                Assert.Equal("setup failed", endpoint.Received.errormessage);
            }
            finally
            {
                host.Abort();
            }
        }
    }
}
