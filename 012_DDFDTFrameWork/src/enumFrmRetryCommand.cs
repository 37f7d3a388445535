/*
 * Enumerates four commands: Show, Close, Dispose and Shutdown.
 */
namespace DDFDTFrameWork
{
    public enum enumFrmRetryCommand
    {
        Show,
        Close,
        Dispose,
        Shutdown
    }
}
