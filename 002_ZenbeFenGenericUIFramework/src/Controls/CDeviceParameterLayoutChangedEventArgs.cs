/*
 * Event arguments with no data; the shared Empty instance can be passed instead of allocating a
 * new one per event.
 */
namespace ZenbeFen.GenericUI.Framework.Controls
{
    using System;

    public class CDeviceParameterLayoutChangedEventArgs: EventArgs
    {
        public static readonly CDeviceParameterLayoutChangedEventArgs Empty = new CDeviceParameterLayoutChangedEventArgs();

        public CDeviceParameterLayoutChangedEventArgs()
        {
        }
    }
}
