using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZenbeFen.Wgw.Pf.Serializable;
using enumTLO = DeviceDriver.enumTLO;

namespace DDFDTFrameWork
{
    /// <summary>The lists the printout reads from the device driver: XML documents held in driver variables.</summary>
    internal partial class MenuPrinter
    {
        /// <summary>The instrument list of the data set (var_instrument_item_list), or null.</summary>
        private InstrumentItemList GetInstrumentItemList(Types.eOnOfflineIdx onOffline)
        {
            return ReadList<InstrumentItemList>(enumTLO.var_instrument_item_list, onOffline);
        }

        /// <summary>The device list with the devices' communication figures (var_device_kpi_list_print), or null.</summary>
        private DeviceList GetDeviceList(Types.eOnOfflineIdx onOffline)
        {
            return ReadList<DeviceList>(enumTLO.var_device_kpi_list_print, onOffline);
        }

        private T ReadList<T>(enumTLO tlo, Types.eOnOfflineIdx onOffline) where T : class
        {
            int attrId;
            Types.IAttrValueSingleValueBase value = StartAttributeObserving(tlo.ToString(), null, onOffline,
                (short)DeviceDriverAccess.Functions.eAttrVariable.Value, out attrId) as Types.IAttrValueSingleValueBase;
            if (value == null)
            {
                return null;
            }
            _deviceDriver.StopObserve(attrId, onOffline, null);
            string xml = value.GetValueString();
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            XmlTextReader reader = new XmlTextReader(new StringReader(xml));
            reader.XmlResolver = null;
            return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
        }
    }
}
