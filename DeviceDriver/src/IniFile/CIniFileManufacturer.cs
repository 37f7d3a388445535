/*
 * Holds one manufacturer's name and its device types, keyed by boxed uint device ID, with each
 * type parsed from its INI value into a CIniFileDeviceType.
 */
using System;
using System.Collections;

namespace IniFile
{
   public class CIniFileManufacturer
   {
      private string _sManfacturerName = string.Empty;

      // List of all device types, and their data
      // Device type is key
      private Hashtable _htDeviceTypes = new Hashtable();

      //-------------------------------------------------
      public CIniFileManufacturer(string sName)
      {
         _sManfacturerName = sName;
      }

      //-------------------------------------------------
      public void Add(  uint uiDeviceTypeId,
                        string sDeviceData)
      {
         // The value is parsed before the check, and an existing ID is overwritten, so the last
         // line for an ID wins.
         CIniFileDeviceType dt = new CIniFileDeviceType(sDeviceData);

         if (_htDeviceTypes.Contains(uiDeviceTypeId))
         {
            _htDeviceTypes[uiDeviceTypeId] = dt;
         }
         else
         {
            _htDeviceTypes.Add(uiDeviceTypeId, dt);
         }
      }

      //-------------------------------------------------
      public ICollection DeviceTypeKeys()
      {
        ICollection c = null;

        if (_htDeviceTypes != null)
        {
           // Hashtable.Keys is a live view of the table, not a snapshot.
           c = _htDeviceTypes.Keys;
        }
        return c;
      }

      //-------------------------------------------------
      public bool ContainsId(uint uiDeviceTypeId)
      {
         return (_htDeviceTypes.Contains(uiDeviceTypeId));
      }

      //-------------------------------------------------
      public CIniFileDeviceType DeviceData(uint uiDeviceTypeId)
      {
         // Null when the ID is unknown; otherwise the stored object itself.
         CIniFileDeviceType dtHelper = null;

         if (ContainsId(uiDeviceTypeId))
         {
            dtHelper = _htDeviceTypes[uiDeviceTypeId] as CIniFileDeviceType;
         }

         return dtHelper;
      }

      //-------------------------------------------------
      public string ManfacturerName
      {
         get
         {
            return _sManfacturerName;
         }
         set
         {
            _sManfacturerName = value;
         }
      }
   }
}
