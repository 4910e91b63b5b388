/*
 * Update lifecycle states; UpdateStatus treats any non-IDLE state as worth notifying.
 */
namespace snapUpdateService
{
    public enum State
    {
        IDLE,
        DOWNLOADING,
        DOWNLOAD_VERIFICATION,
        WAITING_FOR_RUNNING_APPS,
        INSTALLING,
        ERROR
    }
}
