/*
 * Lists the possible outcomes of a user selection, including time-out and inactivity.
 */
namespace DDFDTFrameWork
{
    public enum enumDRUserSelection
    {
        /// <summary>
        /// NoSelection is zero, so it is the default value.
        /// </summary>
        NoSelection,
        Wait,
        Retry,
        Abort,
        TimeOut,
        Inactive
    }
}
