using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using CWBaseDefinitions;

namespace CWGenericBase
{
    /// <summary>The variables of a DTM: one table of CWGenericDataType keyed by id, seen through the data sets,
    /// persisted with the DTM and bound to the GUI by name.</summary>
    public abstract class CWBaseBusinessObject
    {
        private readonly Dictionary<int, CWGenericDataType> _objects = new Dictionary<int, CWGenericDataType>();
        private readonly Dictionary<int, ObjectChanged> _callbacks = new Dictionary<int, ObjectChanged>();

        public CWBaseDTM DTMModule { get; internal set; }

        /// <summary>Adds (or replaces) the variable with the id; callback is called whenever its value
        /// changes.</summary>
        public void AddObject(int id, CWGenericDataType dataType, ObjectChanged callback)
        {
            CWGenericDataType old;
            if (_objects.TryGetValue(id, out old))
            {
                old.Changed -= OnObjectChanged;
            }
            _objects[id] = dataType;
            _callbacks[id] = callback;
            dataType.Changed += OnObjectChanged;
        }

        /// <summary>The variable with the id, or null.</summary>
        public CWGenericDataType GetObject(DATASET dataSet, int id)
        {
            CWGenericDataType dataType;
            return _objects.TryGetValue(id, out dataType) ? dataType : null;
        }

        /// <summary>The variable of that name, or null.</summary>
        public CWGenericDataType GetObject(string name)
        {
            foreach (CWGenericDataType dataType in _objects.Values)
            {
                if (dataType.Name == name)
                {
                    return dataType;
                }
            }
            return null;
        }

        /// <summary>Sets the value of the variable; false when there is none with that id.</summary>
        public bool WriteValue(DATASET dataSet, int id, object value)
        {
            CWGenericDataType dataType = GetObject(dataSet, id);
            if (dataType == null)
            {
                return false;
            }
            dataType.Value = value;
            return true;
        }

        /// <summary>A user's edit: refused (false) for a read-only variable and for a value that does not
        /// convert to the variable's type or lies out of its range.</summary>
        public virtual bool WriteGUIValue(DATASET dataSet, int id, object value)
        {
            CWGenericDataType dataType = GetObject(dataSet, id);
            if (dataType == null || dataType.Handling == HANDLING.READ_ONLY)
            {
                return false;
            }
            object converted;
            try
            {
                converted = dataType.ConvertValue(value);
            }
            catch (System.Exception e)
            {
                DTMModule.Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, e);
                return false;
            }
            dataType.Value = converted;
            return true;
        }

        /// <summary>A user's edit of the variable of that name (see WriteGUIValue).</summary>
        public bool WriteGUIValue(string name, object value)
        {
            foreach (KeyValuePair<int, CWGenericDataType> entry in _objects)
            {
                if (entry.Value.Name == name)
                {
                    return WriteGUIValue(DATASET.GUI, entry.Key, value);
                }
            }
            return false;
        }

        public CWDataSet DataSet(DATASET dataSet)
        {
            return new CWDataSet(this, dataSet);
        }

        /// <summary>Adds the variables every DTM has (CWBaseDTM.eConfigData, CWBaseDTM.eLicenseData); a DTM
        /// adds its own after calling this and may replace them under the same id.</summary>
        public virtual void InitializeDataSet(string strDtmDeviceName)
        {
            AddObject((int)CWBaseDTM.eConfigData.SHOW_PRIVATE_DIALOG, new CWGenericDataType("ShowPrivateDialog", true, "", PERSISTENT.NOT), null);
            AddObject((int)CWBaseDTM.eConfigData.COMM_LOG, new CWGenericDataType("CommunicationLog", "", "", PERSISTENT.FULL), null);
            AddObject((int)CWBaseDTM.eConfigData.LONGTAG, new CWGenericDataType("LongTag", strDtmDeviceName, "", PERSISTENT.FULL), null);
            AddObject((int)CWBaseDTM.eLicenseData.DEVICELICENSESTATE, new CWGenericDataType("LicenseState", 0, "", PERSISTENT.NOT), null);
            AddObject((int)CWBaseDTM.eLicenseData.DEVICEUNLICENSED, new CWGenericDataType("NOLicense", "", "", PERSISTENT.NOT), null);
            AddObject((int)CWBaseDTM.eLicenseData.DEVICEDEMOMODE, new CWGenericDataType("RestrictedLicense", "", "", PERSISTENT.NOT), null);
        }

        /// <summary>Writes the persistent variables that changed (or are forced) since the last save and marks
        /// them unchanged.</summary>
        public virtual void SavePersistentData(ResXResourceWriter resWriter)
        {
            foreach (CWGenericDataType dataType in _objects.Values)
            {
                if (dataType.Persistent == PERSISTENT.FULL && dataType.Status != OBJECT_STATUS.UNCHANGED)
                {
                    resWriter.AddResource(dataType.Name, dataType.Value);
                    dataType.Status = OBJECT_STATUS.UNCHANGED;
                }
            }
        }

        /// <summary>Sets the persistent variables from the saved values, by name.</summary>
        internal void LoadPersistentData(Hashtable values)
        {
            foreach (CWGenericDataType dataType in _objects.Values)
            {
                if (dataType.Persistent == PERSISTENT.FULL && values.ContainsKey(dataType.Name))
                {
                    dataType.Value = values[dataType.Name];
                    dataType.Status = OBJECT_STATUS.UNCHANGED;
                }
            }
        }

        /// <summary>Whether the FDT parameter document carries the variable in the export mode.</summary>
        private static bool Exported(CWGenericDataType dataType, EXPORT exportMode)
        {
            return exportMode == EXPORT.GENERIC || dataType.Persistent == PERSISTENT.FULL;
        }

        /// <summary>Writes the variables of the export mode into the FDT parameter document: one fdt:DtmVariable
        /// (its value as fdt:StringData) each, in the group "BaseExportData" of the ExportedVariables below
        /// rootNode.</summary>
        public virtual bool ExportVariables(XmlDocument xmlDocument, XmlNode rootNode, EXPORT exportMode)
        {
            XmlElement exported = xmlDocument.CreateElement("ExportedVariables", rootNode.NamespaceURI);
            XmlElement group = xmlDocument.CreateElement("fdt", "DtmVariables", BaseFunctions.FdtDataTypesNamespace);
            group.SetAttribute("name", "BaseExportData");
            foreach (CWGenericDataType dataType in _objects.Values)
            {
                if (Exported(dataType, exportMode))
                {
                    XmlElement variable = xmlDocument.CreateElement("fdt", "DtmVariable", BaseFunctions.FdtDataTypesNamespace);
                    variable.SetAttribute("name", dataType.Name);
                    XmlElement data = xmlDocument.CreateElement("fdt", "StringData", BaseFunctions.FdtDataTypesNamespace);
                    data.SetAttribute("string", dataType.String);
                    variable.AppendChild(data);
                    group.AppendChild(variable);
                }
            }
            exported.AppendChild(group);
            rootNode.AppendChild(exported);
            return true;
        }

        /// <summary>Sets the variables of the export mode from the fdt:DtmVariable elements (fdt:StringData) of
        /// the FDT parameter document, by name; false when a value does not convert to its variable.</summary>
        public virtual bool ImportVariables(XmlParameters xmlParameters, EXPORT exportMode)
        {
            bool imported = true;
            foreach (XmlElement element in xmlParameters.ExportedVariables)
            {
                CWGenericDataType dataType = GetObject(element.GetAttribute("name"));
                XmlElement data = element["StringData", BaseFunctions.FdtDataTypesNamespace];
                if (dataType == null || data == null || !Exported(dataType, exportMode))
                {
                    continue;
                }
                try
                {
                    dataType.Value = dataType.ConvertValue(data.GetAttribute("string"));
                }
                catch (System.Exception e)
                {
                    DTMModule.Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, e);
                    imported = false;
                }
            }
            return imported;
        }

        /// <summary>Walks the variables of the business object as the one menu rootMenu, telling each to
        /// the events (values of the data set).</summary>
        public virtual void BrowseModule(string rootMenu, DATASET dataSet, IBrowseModuleEvents events)
        {
            events.BeginBrowsing();
            events.FoundRootMenus(new string[] { rootMenu });
            events.EnterMenu(rootMenu, rootMenu, 0);
            foreach (KeyValuePair<int, CWGenericDataType> entry in _objects)
            {
                events.FoundVariable(entry.Key.ToString(), entry.Value.Name, "", entry.Value.String, entry.Value.Unit);
            }
            events.ExitMenu(rootMenu, rootMenu, 0);
            events.EndBrowsing();
        }

        protected virtual void OnInitialized()
        {
            DTMModule.Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, GetType().Name + " initialized");
        }

        /// <summary>Stops the change notifications of all variables.</summary>
        protected virtual void OnRelease()
        {
            foreach (CWGenericDataType dataType in _objects.Values)
            {
                dataType.Changed -= OnObjectChanged;
            }
            _callbacks.Clear();
        }

        internal void Initialize()
        {
            OnInitialized();
        }

        internal void Release()
        {
            OnRelease();
        }

        private void OnObjectChanged(CWGenericDataType dataType, bool valueChanged)
        {
            if (!valueChanged)
            {
                return;
            }
            foreach (KeyValuePair<int, CWGenericDataType> entry in _objects)
            {
                ObjectChanged callback;
                if (entry.Value == dataType && _callbacks.TryGetValue(entry.Key, out callback) && callback != null)
                {
                    callback(dataType);
                }
            }
        }
    }

    /// <summary>Receives what CWBaseBusinessObject.BrowseModule walks: root menus, menus (entered and left, by
    /// level), variables and methods.</summary>
    public interface IBrowseModuleEvents
    {
        void BeginBrowsing();

        void FoundRootMenus(string[] rootMenus);

        void FoundVariable(string varId, string varLabel, string varDescription, string value, string unit);

        void EnterMenu(string menuId, string menuName, int level);

        void ExitMenu(string menuId, string menuName, int level);

        void FoundMethod(string methodId, string methodLabel, string methodDescription);

        void EndBrowsing();
    }

    /// <summary>The variables of the business object as seen through one data set.</summary>
    public class CWDataSet
    {
        private readonly CWBaseBusinessObject _owner;
        private readonly DATASET _dataSet;

        internal CWDataSet(CWBaseBusinessObject owner, DATASET dataSet)
        {
            _owner = owner;
            _dataSet = dataSet;
        }

        public CWGenericDataType this[int id]
        {
            get { return _owner.GetObject(_dataSet, id); }
        }
    }
}
