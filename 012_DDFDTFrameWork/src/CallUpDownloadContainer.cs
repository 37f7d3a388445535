/*
 * Pairs an object with an invoke ID; DDFDTFrameWorkComm passes one as the state of each
 * thread-pool upload or download worker.
 */
using System.Runtime.InteropServices;

namespace DDFDTFrameWork
{
    [ComVisible(false)]
    public class CallUpDownloadContainer
    {
        public object m_o;
        public string m_invokeID;

        public CallUpDownloadContainer(object o, string invokeID)
        {
            m_o = o;
            m_invokeID = invokeID;
        }
    }
}
