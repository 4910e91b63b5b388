/*
 * One-way callback the service invokes on subscribed clients, with a stopping flag.
 */
using System.ServiceModel;

namespace snapUpdateService {
    public interface IClientCallbackService
    {
        [OperationContract(IsOneWay = true)]
        void NotifyClient(string auth, bool servicestopping = false);
    }
}
