/*
 * Pairs an object with an invoke id so both can pass as the single state argument of
 * ThreadPool.QueueUserWorkItem in DDFDTFrameWorkComm.
 */
using System.Runtime.InteropServices;
using CWGenericBase;

namespace DDFDTFrameWork
{
    [ComVisible(false)]
    public class CallUpDownloadContainer
    {
        public object m_o;
        public string m_invokeID;

        public CallUpDownloadContainer(object o, string invokeID)
        {
            this.m_o = o;
            this.m_invokeID = invokeID;
        }
    }
}
