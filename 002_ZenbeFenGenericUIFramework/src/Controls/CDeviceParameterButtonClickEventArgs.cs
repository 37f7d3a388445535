/*
 * Event data that tells handlers which kind of device parameter button was clicked; the button
 * type is fixed at construction and exposed through a read-only property.
 */
namespace ZenbeFen.GenericUI.Framework.Controls
{
    public class CDeviceParameterButtonClickEventArgs
    {
        private enumDeviceParameterButtonType _enDeviceParameterButtonType;

        public CDeviceParameterButtonClickEventArgs(enumDeviceParameterButtonType enDeviceParameterButtonType)
        {
            _enDeviceParameterButtonType = enDeviceParameterButtonType;
        }

        public enumDeviceParameterButtonType ButtonType
        {
            get
            {
                return _enDeviceParameterButtonType;
            }
        }
    }
}
