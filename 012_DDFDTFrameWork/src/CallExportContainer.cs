/*
 * Holds a DTM module, an invoke ID and a file name together in public fields so they travel as one
 * object; the class is hidden from COM.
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
            m_DTMModule = DTMModule;
            m_invokeID = invokeID;
            m_strFileName = strFileName;
        }
    }
}
