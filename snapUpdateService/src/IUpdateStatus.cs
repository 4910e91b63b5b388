/*
 * Session-based service contract for subscribing, unsubscribing and reading status, each guarded
 * by an auth string; callbacks reach clients through IClientCallbackService.
 */
using System.ServiceModel;

namespace snapUpdateService
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IClientCallbackService))]
    public interface IUpdateStatus
    {
        [OperationContract()]
        bool Subscribe(string auth);
        [OperationContract()]
        bool Unsubscribe(string auth);
        [OperationContract()]
        string GetStatus(string auth);
    }
}
