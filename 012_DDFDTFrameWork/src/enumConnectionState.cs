/*
 * Defines two internal connection states, a wait list and connected.
 */
namespace DDFDTFrameWork
{
    internal enum enumConnectionState
    {
        /// <summary>
        /// WaitList is zero, so it is the default value.
        /// </summary>
        WaitList,
        Connected,
    }
}
