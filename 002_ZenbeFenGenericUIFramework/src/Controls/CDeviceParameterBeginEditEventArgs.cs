/*
 * Event data that carries the value a device parameter held just before an edit begins, stored at
 * construction and exposed read-only.
 */
namespace ZenbeFen.GenericUI.Framework.Controls
{
    using System;

    public class CDeviceParameterBeginEditEventArgs
    {
        private Object _oValueBeforeChange;

        public CDeviceParameterBeginEditEventArgs(Object oValueBeforeChange)
        {
            _oValueBeforeChange = oValueBeforeChange;
        }

        public Object ValueBeforeChange
        {
            get
            {
                return _oValueBeforeChange;
            }
        }
    }
}
