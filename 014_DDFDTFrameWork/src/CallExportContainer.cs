/*
 * Bundles a DTM module, an invoke id and a file name into one object whose public fields the
 * constructor sets, so the three can pass as a single argument.
 */
using System.Runtime.InteropServices;
using CWGenericBase;

namespace DDFDTFrameWork
{
    [ComVisible(false)]
    public class CallExportContainer
    {
        public CWBaseDTM m_DTMModule;
        public string m_invokeID;
        public string m_strFileName;

        public CallExportContainer(CWBaseDTM DTMModule, string invokeID, string strFileName)
        {
            this.m_DTMModule = DTMModule;
            this.m_invokeID = invokeID;
            this.m_strFileName = strFileName;
        }
    }
}
