/*
 * Renders an IInstancePropertyInfo object's properties as comma-separated key/value pairs; null or
 * non-matching objects and a null enumeration yield an empty string.
 */
namespace BrinoLin.Infrastructure.Logging
{
    using System;
    using System.Collections;

    [LogAdapter]
    class InstancePropertyInfoAdapter : ILogAdapter
    {
        public Type GetHandledInterfaceType()
        {
            return typeof(IInstancePropertyInfo);
        }

        public string ObjectToString(Object o)
        {
            IInstancePropertyInfo pi = o as IInstancePropertyInfo; 
            String result = "";
            if ((pi != null) && (pi.GetProperties() != null))
            {
                foreach (DictionaryEntry prop in pi.GetProperties())
                {
                    if (result != "") result += ", ";
                    // Example: entries (a,1) and (b,2) give ["a"]="1", ["b"]="2"; a null key or
                    // value would throw here.
                    result += "[\"" + prop.Key.ToString() + "\"]=\"" + prop.Value.ToString() + "\"";
                }
            }
            return result;
        }
    
    }
}
