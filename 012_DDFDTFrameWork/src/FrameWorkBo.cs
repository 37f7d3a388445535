using System.Runtime.InteropServices;
using CWGenericBase;

namespace DDFDTFrameWork
{
    /// <summary>The business object of the backplane DTM: the device driver's data set, saved with the DTM.</summary>
    [ComVisible(false)]
    public class FrameWorkBo : CWDDBusinessObject
    {
    }
}
