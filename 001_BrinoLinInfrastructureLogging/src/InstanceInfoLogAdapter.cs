/*
 * Formats an object exposing IInstanceInfo as one line with its instance name and context; any
 * other object, including null, yields an empty string.
 */
namespace BrinoLin.Infrastructure.Logging
{
    using System;

    [LogAdapter]
    class InstanceInfoLogAdapter : ILogAdapter
    {
        public Type GetHandledInterfaceType()
        {
            return typeof(IInstanceInfo);
        }
        public string ObjectToString(Object o)
        {
            IInstanceInfo ii = o as IInstanceInfo;
            if (ii != null)
            {
                return "Instance name: " + ii.InstanceName() + ", Context: " + ii.ContextInfo();
            }
            return "";
        }
    }
}
