/*
 * Error categories, mostly naming update stages from download to installing.
 */
namespace snapUpdateService
{
    public enum Error
    {
        NONE,
        DOWNLOADING,
        DOWNLOAD_VERIFICATION,
        PREPARE_INSTALL,
        INSTALLING,
        UNDEFINED,
    }
}
