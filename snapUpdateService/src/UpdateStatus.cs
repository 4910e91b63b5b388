/*
 * Keeps the subscribed callback channels and the current Status for service clients. Subscribe and
 * Unsubscribe add or remove the caller's channel after an auth check. NotifyClients calls back
 * every subscriber and drops those that throw. GetStatus returns Status as XML, re-serialized at
 * most every 500 ms. SetServiceStopping stops new subscribers from getting a catch-up
 * notification.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using snapUpdateGUI;

namespace snapUpdateService
{


    /// <summary>
    /// One instance serves every session, so Clients is shared across callers and every access to
    /// it takes ClientsLock.
    /// </summary>
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdateStatus : IUpdateStatus
    {
        private readonly object ClientsLock = new object();
        private List<IClientCallbackService> Clients = new List<IClientCallbackService>();
        public Status Status = new Status();
        private bool ServiceIsStopping = false;
        private DateTime? lastserialized;
        private string statusxmlserialized;
        public string StatusXmlSerialized
        {
            get
            {
                // Reads at 0, 300 and 600 ms serialize at 0 and 600; the 300 ms read returns the
                // older text even if Status changed.
                if (!lastserialized.HasValue || DateTime.Now - lastserialized > TimeSpan.FromMilliseconds(500.0))
                {
                    statusxmlserialized = Helper.ObjectToXMLString<Status>(Status);
                    lastserialized = DateTime.Now;
                }
                return statusxmlserialized;
            }
        }

        public void SetServiceStopping(bool stopping = true)
        {
            ServiceIsStopping = stopping;
        }

        public int NotifyClients(bool servicestopping = false)
        {

            int notified = 0;
            lock (ClientsLock)
            {
                if (Clients.Count > 0)
                {
                    // Failing clients are removed after the loop, because removing from Clients
                    // while enumerating it would throw.
                    List<IClientCallbackService> faulty = new List<IClientCallbackService>();
                    foreach (var client in Clients)
                    {
                        try
                        {
                            client.NotifyClient(Helper.GetAuthData(), servicestopping);
                            notified++;
                        }
                        catch
                        {
                            if (client != null)
                                faulty.Add(client);
                        }
                    }
                    // On stop there is no pruning one by one, since the whole list is cleared
                    // below.
                    if (!servicestopping && faulty.Count > 0)
                    {
                        foreach (var f in faulty)
                        {
                            Clients.Remove(f);
                        }
                    }
                    if (servicestopping)
                    {
                        Clients.Clear();
                    }
                }
            }

            return notified;
        }

        public bool Subscribe(string auth)
        {
            bool subscribed = false;

            if (Helper.CheckAuthData(auth))
            {
                var channel = OperationContext.Current.GetCallbackChannel<IClientCallbackService>();
                lock (ClientsLock)
                {
                    if (channel != null)   // test channel against null
                    {
                        // Removing before adding keeps one entry per channel, so a repeated
                        // Subscribe cannot cause duplicate callbacks.
                        if (Clients.Contains(channel))
                            Clients.Remove(channel);
                        Clients.Add(channel);

                        // A client joining mid-update gets one notification; the task is not
                        // awaited, so Subscribe returns without waiting for it.
                        if (!ServiceIsStopping && Status.State != State.IDLE)
                        {
                            NotifyDelayed(channel);
                        }
                        subscribed = true;
                    }
                }
            }

            return subscribed;
        }

        private async Task NotifyDelayed(IClientCallbackService client)
        {
            // The await hands control back to Subscribe before any callback, so that caller
            // releases its lock first.
            await Task.Delay(250);

            try
            {
                client.NotifyClient(Helper.GetAuthData());
            }
            catch
            {
                lock (ClientsLock)
                {
                    // Runs outside Subscribe's lock, so it takes ClientsLock itself.
                    Clients.Remove(client);
                }
            }
        }

        public bool Unsubscribe(string auth)
        {
            bool unsubscribed = false;
            if (Helper.CheckAuthData(auth))
            {
                var channel = OperationContext.Current.GetCallbackChannel<IClientCallbackService>();
                lock (ClientsLock)
                {
                    if (channel != null && Clients.Contains(channel))   // test channel against null
                    {
                        // True only when the channel was present and removed; failed auth or an
                        // unknown channel gives false.
                        if (Clients.Remove(channel))
                            unsubscribed = true;
                    }
                }
            }

            return unsubscribed;
        }

        public string GetStatus(string auth)
        {
            if (Helper.CheckAuthData(auth))
                return StatusXmlSerialized;
            return null;
        }
    }
}
