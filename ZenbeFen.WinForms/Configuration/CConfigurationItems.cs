using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace ZenbeFen.WinForms.Configuration
{
    /// <summary>
    /// A named entry of a configuration: a value, a colour, a font, a control or a collection of entries.
    /// </summary>
    public abstract class CConfigurationItem
    {
        private readonly string _strName;

        protected CConfigurationItem(string strName)
        {
            _strName = strName;
        }

        /// <summary>The name the entry is found by in its collection.</summary>
        public string Name
        {
            get { return _strName; }
        }
    }

    /// <summary>
    /// A named collection of entries, looked up by name and enumerated in document order.
    /// </summary>
    public class CConfigurationItemCollection : CConfigurationItem, IEnumerable
    {
        private readonly CConfigurationItem[] _apItems;

        public CConfigurationItemCollection(string strName, CConfigurationItem[] apItems) : base(strName)
        {
            _apItems = apItems ?? new CConfigurationItem[0];
        }

        /// <summary>The entry of that name, or null if the collection has none.</summary>
        public CConfigurationItem this[string strName]
        {
            get
            {
                foreach (CConfigurationItem pItem in _apItems)
                {
                    if (pItem.Name == strName)
                    {
                        return pItem;
                    }
                }
                return null;
            }
        }

        public bool Contains(string strName)
        {
            return this[strName] != null;
        }

        public IEnumerator GetEnumerator()
        {
            return _apItems.GetEnumerator();
        }
    }

    /// <summary>
    /// A typed value (string, Boolean, Int32, Double).
    /// </summary>
    public class CValueItem : CConfigurationItem
    {
        private readonly object _oValue;

        public CValueItem(string strName, object oValue) : base(strName)
        {
            _oValue = oValue;
        }

        public object Value
        {
            get { return _oValue; }
        }

        /// <summary>The type code of <see cref="Value"/>.</summary>
        public TypeCode TypeCode
        {
            get { return Convert.GetTypeCode(_oValue); }
        }
    }

    public class CColorItem : CConfigurationItem
    {
        private readonly Color _clrValue;

        public CColorItem(string strName, Color clrValue) : base(strName)
        {
            _clrValue = clrValue;
        }

        public Color Value
        {
            get { return _clrValue; }
        }
    }

    public class CFontItem : CConfigurationItem
    {
        private readonly Font _pValue;

        public CFontItem(string strName, Font pValue) : base(strName)
        {
            _pValue = pValue;
        }

        public Font Value
        {
            get { return _pValue; }
        }
    }

    /// <summary>
    /// A control to be created: its class and the assembly that holds it.
    /// </summary>
    public class CControlItem : CConfigurationItem
    {
        private readonly string _strAssemblyName;
        private readonly string _strTypeName;

        public CControlItem(string strName, string strAssemblyName, string strTypeName) : base(strName)
        {
            _strAssemblyName = strAssemblyName;
            _strTypeName = strTypeName;
        }

        /// <summary>
        /// Creates an instance of the configured class with its parameterless constructor. The class is looked
        /// up among the loaded assemblies first; otherwise its assembly is loaded by name, or from
        /// "&lt;assembly&gt;.dll" in one of the folders given in <paramref name="aoSearchFolders"/>.
        /// </summary>
        public object CreateInstance(object[] aoSearchFolders)
        {
            Type pType = FindLoadedType();
            if (pType == null)
            {
                pType = LoadAssembly(aoSearchFolders).GetType(_strTypeName, true);
            }
            return Activator.CreateInstance(pType);
        }

        private Type FindLoadedType()
        {
            foreach (Assembly pAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type pType = pAssembly.GetType(_strTypeName, false);
                if (pType != null)
                {
                    return pType;
                }
            }
            return null;
        }

        private Assembly LoadAssembly(object[] aoSearchFolders)
        {
            if (aoSearchFolders != null)
            {
                foreach (object oFolder in aoSearchFolders)
                {
                    string strPath = Path.Combine(Convert.ToString(oFolder, CultureInfo.InvariantCulture), _strAssemblyName + ".dll");
                    if (File.Exists(strPath))
                    {
                        return Assembly.LoadFrom(strPath);
                    }
                }
            }
            return Assembly.Load(_strAssemblyName);
        }
    }
}
