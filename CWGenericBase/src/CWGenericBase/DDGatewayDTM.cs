using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using CWBaseDefinitions;
using DeviceDriverAccess;
using SDKTYPELIBLib;

namespace CWGenericBase
{
    /// <summary>A gateway DTM run by a device driver: the driver (the IDeviceDriver of the assembly the DTM's
    /// build names, or among the assemblies the DTM is built with) is created and started on first use with the DTM's "SDKManager" component as its
    /// host, told when the DTM goes on- and offline, persisted with the DTM and stopped on release.</summary>
    public abstract class DDGatewayDTM : CWBaseDTM
    {
        /// <summary>Name under which the driver's data is saved with the DTM.</summary>
        public const string DeviceDriverPersistencyName = "DeviceDriver";

        private IDeviceDriver _deviceDriver;
        private object _persistency;

        protected DDGatewayDTM()
        {
            Delegates.DelegateStateChanged += OnGatewayStateChanged;
        }

        public IDeviceDriver DeviceDriver
        {
            get
            {
                if (_deviceDriver == null)
                {
                    _deviceDriver = StartDeviceDriver();
                }
                return _deviceDriver;
            }
        }

        /// <summary>The FDT user levels in the order of the driver's __DDC__FDTUserLevel values.</summary>
        private static readonly string[] FdtUserLevels = { "observer", "operator", "maintenance", "planningEngineer", "administrator" };

        /// <summary>The frame's user level (FDT UserInformation) goes to the driver's __DDC__FDTUserLevel, from which
        /// the screens take what the user may edit.</summary>
        protected override bool HandleIDtm_Config(string userInfo)
        {
            System.Xml.XmlAttribute level = string.IsNullOrEmpty(userInfo) ? null
                : new XmlSeeker(userInfo).SelectSingleNode("//@userLevel") as System.Xml.XmlAttribute;
            int index = level == null ? -1 : Array.IndexOf(FdtUserLevels, level.Value);
            short tlo = index < 0 ? (short)0 : DeviceDriver.GetTLOId("__DDC__FDTUserLevel");
            if (tlo != 0)
            {
                DeviceDriver.ValueMenuItemSetValue(DeviceDriver.GetTLOAttributeId(tlo, (short)Functions.eAttrVariable.Value), Types.eOnOfflineIdx.Offline,
                    index, (value, flags, attrId, dataSet) => { });
            }
            return base.HandleIDtm_Config(userInfo);
        }

        private IDeviceDriver StartDeviceDriver()
        {
            IDeviceDriver driver = (IDeviceDriver)Activator.CreateInstance(FindDeviceDriverType());
            ((ISDKModule)driver).Initialize(SystemTag ?? GetType().Name, 0, "", Components.GetComponent("SDKManager") as ISDKManager);
            driver.StartDeviceDriver();
            if (_persistency != null)
            {
                driver.ReadPersistency(_persistency);
            }
            ThisDeviceType = new CWDeviceType(driver.ManufacturerId, driver.DeviceTypeId, driver.DeviceRevisionId);
            return driver;
        }

        /// <summary>The device driver class: in the assembly the DTM's build names (assembly metadata
        /// "DeviceDriver"), else among the DTM's assembly and the assemblies it references.</summary>
        private Type FindDeviceDriverType()
        {
            Assembly own = GetType().Assembly;
            foreach (AssemblyMetadataAttribute metadata in own.GetCustomAttributes(typeof(AssemblyMetadataAttribute), false))
            {
                Type named = metadata.Key == "DeviceDriver" ? Array.Find(Assembly.Load(metadata.Value).GetExportedTypes(), IsDriver) : null;
                if (named != null)
                {
                    return named;
                }
            }
            foreach (AssemblyName name in own.GetReferencedAssemblies())
            {
                Type type = Array.Find(Assembly.Load(name).GetExportedTypes(), IsDriver);
                if (type != null)
                {
                    return type;
                }
            }
            Type local = Array.Find(own.GetTypes(), IsDriver);
            if (local == null)
            {
                throw new InvalidOperationException("no device driver for " + GetType().FullName);
            }
            return local;
        }

        private static bool IsDriver(Type type)
        {
            return !type.IsAbstract && typeof(IDeviceDriver).IsAssignableFrom(type) && typeof(ISDKModule).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>The saved driver data is handed to the driver (at once, or when it starts).</summary>
        protected override void Handle_LoadPersistentData(Hashtable values)
        {
            base.Handle_LoadPersistentData(values);
            if (values.ContainsKey(DeviceDriverPersistencyName))
            {
                _persistency = values[DeviceDriverPersistencyName];
                if (_deviceDriver != null)
                {
                    _deviceDriver.ReadPersistency(_persistency);
                }
            }
        }

        /// <summary>The driver's data to save with the DTM (null while the driver has not started).</summary>
        internal object DeviceDriverPersistency()
        {
            return _deviceDriver == null ? _persistency : _deviceDriver.CreatePersistency();
        }

        protected override void OnConfigured()
        {
            CWBaseDeviceComm comm = CommModule as CWBaseDeviceComm;
            if (comm != null)
            {
                comm.Configured();
            }
            base.OnConfigured();
        }

        protected override bool ReleaseComponents()
        {
            bool released = base.ReleaseComponents();
            if (_deviceDriver != null)
            {
                _deviceDriver.StopDeviceDriver();
                ((ISDKModule)_deviceDriver).Disconnect();
                _deviceDriver = null;
            }
            return released;
        }

        private void OnGatewayStateChanged(FDT_STATE oldState, FDT_STATE newState)
        {
            if (_deviceDriver != null && (newState == FDT_STATE.ONLINE || newState == FDT_STATE.DISCONNECTED))
            {
                ((ISDKModule)_deviceDriver).OnConnectionStatusChange(SystemTag, newState == FDT_STATE.ONLINE
                    ? enumSDKConnectionState.enumSDKConnectionState_ONLINE : enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED);
            }
        }
    }

    /// <summary>Business object of a DTM run by a device driver: the driver's data is saved with the DTM's
    /// variables.</summary>
    public class CWDDBusinessObject : CWBaseBusinessObject
    {
        public override void SavePersistentData(ResXResourceWriter resWriter)
        {
            base.SavePersistentData(resWriter);
            DDGatewayDTM dtm = DTMModule as DDGatewayDTM;
            object persistency = dtm == null ? null : dtm.DeviceDriverPersistency();
            if (persistency != null)
            {
                resWriter.AddResource(DDGatewayDTM.DeviceDriverPersistencyName, persistency);
            }
        }

        /// <summary>Walks the driver's DD menu rootMenu in the data set (OFFLINE: the offline one, else the
        /// device's, whose values not yet read are read first): its menus and sub-menus in order (the root menu at
        /// level 0), variables with label, help, value text (an enumeration's item label) and unit, and methods;
        /// hidden items are left out.</summary>
        public override void BrowseModule(string rootMenu, DATASET dataSet, IBrowseModuleEvents events)
        {
            IDeviceDriver driver = ((DDGatewayDTM)DTMModule).DeviceDriver;
            Types.eOnOfflineIdx index = dataSet == DATASET.OFFLINE ? Types.eOnOfflineIdx.Offline : Types.eOnOfflineIdx.online;
            events.BeginBrowsing();
            events.FoundRootMenus(new string[] { rootMenu });
            BrowseMenu(driver, index, rootMenu, 0, events);
            events.EndBrowsing();
        }

        private static void BrowseMenu(IDeviceDriver driver, Types.eOnOfflineIdx index, string menu, int level, IBrowseModuleEvents events)
        {
            short tlo = driver.GetTLOId(menu);
            string label = Text(driver, index, tlo, (short)Functions.eAttrMenu.attrMenuLabel);
            events.EnterMenu(menu, label, level);
            Types.IAttrValueMenuItems items = Attribute(driver, index, tlo, (short)Functions.eAttrMenu.attrMenuItems) as Types.IAttrValueMenuItems;
            for (ushort i = 0; items != null && i < items.GetItemCount(); i++)
            {
                if ((items.GetItem_Flags(i, driver, index) & Types.tListItemFlags.it_flags_Hidden) != 0)
                {
                    continue;
                }
                string name = items.GetItemAttribute_Name(i);
                short item = driver.GetTLOId(name);
                switch (items.GetItemAttribute_Kind(i))
                {
                    case Types.eTLOKind.eTKMenu:
                        BrowseMenu(driver, index, name, level + 1, events);
                        break;
                    case Types.eTLOKind.eTKVariable:
                        events.FoundVariable(name, Text(driver, index, item, (short)Functions.eAttrVariable.Label),
                            Text(driver, index, item, (short)Functions.eAttrVariable.Help), ValueText(driver, index, item),
                            Text(driver, index, item, (short)Functions.eAttrVariable.Represent_Unit));
                        break;
                    case Types.eTLOKind.eTKMethod:
                        events.FoundMethod(name, Text(driver, index, item, (short)Functions.eAttrMethod.attrMethodLabel),
                            Text(driver, index, item, (short)Functions.eAttrMethod.attrMethodHelp));
                        break;
                }
            }
            events.ExitMenu(menu, label, level);
        }

        /// <summary>The attribute in the slot of the TLO, or null where it has none.</summary>
        private static Types.IAttributeValueBase Attribute(IDeviceDriver driver, Types.eOnOfflineIdx index, short tlo, short slot)
        {
            int attrId = tlo == 0 ? 0 : driver.GetTLOAttributeId(tlo, slot);
            return Attribute(driver, index, attrId);
        }

        private static Types.IAttributeValueBase Attribute(IDeviceDriver driver, Types.eOnOfflineIdx index, int attrId)
        {
            Types.tAttributeFlags flags;
            Types.tParamFlags paramFlags;
            return attrId == 0 ? null : driver.StartObserve(attrId, index, null, out flags, out paramFlags);
        }

        private static string Text(IDeviceDriver driver, Types.eOnOfflineIdx index, short tlo, short slot)
        {
            Types.IAttrValueSingleValueBase text = Attribute(driver, index, tlo, slot) as Types.IAttrValueSingleValueBase;
            return text == null ? "" : text.GetValueString();
        }

        /// <summary>The text of the variable's value, once the driver has it (a device value is read first); for an
        /// enumeration the label of its item.</summary>
        private static string ValueText(IDeviceDriver driver, Types.eOnOfflineIdx index, short tlo)
        {
            int attrId = driver.GetTLOAttributeId(tlo, (short)Functions.eAttrVariable.Value);
            if (attrId == 0)
            {
                return "";
            }
            ManualResetEvent told = new ManualResetEvent(false);
            Types.tObserverCallBack observer = (value, attrFlags, paramFlags, id, onOffline) => told.Set();
            Types.tAttributeFlags flags;
            Types.tParamFlags parameterFlags;
            Types.IAttrValueSingleValueBase single = driver.StartObserve(attrId, index, observer, out flags, out parameterFlags) as Types.IAttrValueSingleValueBase;
            told.WaitOne();
            driver.StopObserve(attrId, index, observer);
            string text = single == null ? "" : single.GetValueString();
            Types.IAttrValueEnumList items = Attribute(driver, index, tlo, (short)Functions.eAttrVariable.Enums) as Types.IAttrValueEnumList;
            uint number;
            if (items != null && uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                for (ushort i = 0; i < items.GetItemCount(); i++)
                {
                    if (items.GetItem_Value(i) == number)
                    {
                        Types.IAttrValueSingleValueBase label = Attribute(driver, index, items.GetItem_Label(i)) as Types.IAttrValueSingleValueBase;
                        return label == null ? text : label.GetValueString();
                    }
                }
            }
            return text;
        }
    }
}
