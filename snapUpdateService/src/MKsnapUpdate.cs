using System.ServiceModel;
using System.ServiceProcess;
using snapUpdateGUI;

namespace snapUpdateService {
    /// <summary>
    /// The Windows service; it hosts the one UpdateStatus instance at the endpoint that App.config
    /// names.
    /// </summary>
    public class MKsnapUpdate : ServiceBase {
        private readonly UpdateStatus UpdateStatus = new UpdateStatus();
        private ServiceHost Host;

        public MKsnapUpdate() {
            ServiceName = "Alvotec Konzepte snapUpdate";
        }

        protected override void OnStart(string[] args) {
            // The service may write beside the programs, so it makes the AuthKey that the GUI reads.
            Helper.GetAuthKey();
            Host = new ServiceHost(UpdateStatus);
            Host.Open();
        }

        /// <summary>
        /// Every subscriber hears servicestopping before the host closes.
        /// </summary>
        protected override void OnStop() {
            UpdateStatus.SetServiceStopping();
            UpdateStatus.NotifyClients(true);
            Host.Close();
        }
    }
}
