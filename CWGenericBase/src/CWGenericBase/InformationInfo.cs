/*
 * Builds the FDT XML documents a DTM hands out: its DTM information with device types, and its
 * function list. The FdtXml helpers make escaped attribute and element fragments. DeviceTypeInfo
 * and InformationInfo append those fragments to StringBuilders as each Add method is called, and
 * their ToXml wraps what was collected in the enclosing elements. FunctionInfo keeps Function
 * objects instead and only splits them into standard and user functions when ToXml runs.
 * InformationInfo.Initialize must run before InformationInfo.ToXml, or the DtmInfo element carries
 * no version information.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using CWBaseDefinitions;

namespace CWGenericBase
{
    /// <summary>Builds the FDT XML fragments of the information classes.</summary>
    internal static class FdtXml
    {
        /// <summary>
        /// Appended to each root element so that the fdt prefix used by every fragment resolves.
        /// </summary>
        internal const string Header = " xmlns:fdt=\"" + BaseFunctions.FdtDataTypesNamespace + "\"";

        internal static string Attr(string name, object value)
        {
            // A null value becomes an empty attribute, and Convert.ToString writes an enum by its
            // name. Escaping also turns any '>' into '&gt;', so no value can contain "/>". A
            // leading blank lets fragments be joined directly, for example Attr("name", "A&B")
            // gives ` name="A&amp;B"`.
            return " " + name + "=\"" + SecurityElement.Escape(Convert.ToString(value ?? "")) + "\"";
        }

        internal static string VersionInformation(string name, string vendor, DTMACCESS access, string version, DateTime date)
        {
            // Only the calendar date is written, as yyyy-MM-dd, so the time of day is dropped;
            // access is written by its enum name.
            return "<fdt:VersionInformation" + Attr("name", name) + Attr("vendor", vendor) + Attr("version", version)
                + Attr("date", date.ToString("yyyy-MM-dd")) + Attr("access", access) + "/>";
        }

        internal static string BusCategory(string id, string name, COMMTYPE type)
        {
            return "<fdt:BusCategory" + Attr("busCategory", id) + Attr("name", name) + Attr("communicationType", type) + "/>";
        }

        internal static string Language(LANGUAGE_ID language)
        {
            // The cast makes the language appear as its numeric value rather than its enum name.
            return "<fdt:LanguageId" + Attr("languageId", (int)language) + "/>";
        }
    }

    /// <summary>A device type a DTM supports, as listed in its DTM information.</summary>
    public class DeviceTypeInfo
    {
        private readonly string _versionInformation;
        private readonly StringBuilder _languages = new StringBuilder();
        private readonly StringBuilder _busCategories = new StringBuilder();
        private string _icon;

        public DeviceTypeInfo(string name, string vendor, string manufacturerId, string deviceTypeId, string deviceTypeRevision,
            DTMACCESS access, string version, DateTime date)
        {
            Name = name;
            _versionInformation = FdtXml.VersionInformation(name, vendor, access, version, date);
            // Because Attr escapes '>', the only "/>" in the version element is its own closing
            // one. Replace therefore inserts the three device attributes just before the end,
            // giving VersionInformation name, vendor, version, date, access, manufacturerId,
            // deviceTypeId and deviceTypeRevision.
            _versionInformation = _versionInformation.Replace("/>", FdtXml.Attr("manufacturerId", manufacturerId)
                + FdtXml.Attr("deviceTypeId", deviceTypeId) + FdtXml.Attr("deviceTypeRevision", deviceTypeRevision) + "/>");
        }

        public string Name { get; private set; }

        public void AddLanguage(LANGUAGE_ID language)
        {
            _languages.Append(FdtXml.Language(language));
        }

        public void AddBusCategory(string id, string name, COMMTYPE type)
        {
            _busCategories.Append(FdtXml.BusCategory(id, name, type));
        }

        public void AddBusCategory(BUSCATEGORIES category, COMMTYPE type)
        {
            // The category's enum name becomes the display name and its GUID the busCategory id.
            AddBusCategory(BaseFunctions.GetCategoryGUID(category), category.ToString(), type);
        }

        public void SetIcon(string path)
        {
            _icon = path;
        }

        internal string ToXml()
        {
            // The icon attribute is left out while no icon is set. With no languages or bus
            // categories added, the empty Languages and BusCategories wrappers are still written.
            return "<DtmDeviceType" + (_icon == null ? "" : FdtXml.Attr("icon", _icon)) + ">" + _versionInformation
                + "<fdt:Languages>" + _languages + "</fdt:Languages><fdt:BusCategories>" + _busCategories
                + "</fdt:BusCategories></DtmDeviceType>";
        }
    }

    /// <summary>The DTM information (FDT DTMInformationSchema) a DTM gives the frame's catalogue.</summary>
    public class InformationInfo
    {
        /// <summary>
        /// Stays empty until Initialize runs, and a second Initialize replaces the first.
        /// </summary>
        private string _versionInformation = "";
        private readonly StringBuilder _schemaPaths = new StringBuilder();
        private readonly List<DeviceTypeInfo> _deviceTypes = new List<DeviceTypeInfo>();

        public void Initialize(string name, string vendor, DTMACCESS access, string version, DateTime date)
        {
            _versionInformation = FdtXml.VersionInformation(name, vendor, access, version, date);
        }

        public void AddSchemaPath(string protocolId, string path)
        {
            // The protocol id is written as the busCategory attribute; calling this twice with the
            // same id yields two SchemaPath entries.
            _schemaPaths.Append("<fdt:SchemaPath" + FdtXml.Attr("busCategory", protocolId) + FdtXml.Attr("path", path) + "/>");
        }

        public void AddDeviceType(DeviceTypeInfo deviceType)
        {
            // The object is kept by reference and its XML is built only when InformationInfo.ToXml
            // runs, so languages or bus categories added to it afterwards still appear. No
            // duplicate check is made.
            _deviceTypes.Add(deviceType);
        }

        internal IList<DeviceTypeInfo> DeviceTypes
        {
            get { return _deviceTypes; }
        }

        internal string ToXml()
        {
            // The default namespace is the DTM information schema, and the Header supplies the fdt
            // prefix.
            StringBuilder xml = new StringBuilder("<FDT xmlns=\"x-schema:DTMInformationSchema.xml\"" + FdtXml.Header + "><DtmInfo>");
            xml.Append(_versionInformation).Append("<fdt:SchemaPaths>").Append(_schemaPaths).Append("</fdt:SchemaPaths></DtmInfo><DtmDeviceTypes>");
            // Device types are written in the order they were added.
            foreach (DeviceTypeInfo deviceType in _deviceTypes)
            {
                xml.Append(deviceType.ToXml());
            }
            return xml.Append("</DtmDeviceTypes></FDT>").ToString();
        }
    }

    /// <summary>The function list of a DTM (FDT DTMFunctionsSchema): standard and user functions, each opened
    /// as an ActiveX user interface.</summary>
    public class FunctionInfo
    {
        /// <summary>One entry of the function list.</summary>
        public class Function
        {
            internal Function(int id, string name, string label, string help, STATUS status, string progId, bool standard)
            {
                Id = id;
                Name = name;
                Label = label;
                Help = help;
                Status = status;
                ProgId = progId;
                Standard = standard;
            }

            public int Id { get; private set; }

            public string Name { get; private set; }

            public string Label { get; private set; }

            public string Help { get; private set; }

            public STATUS Status { get; private set; }

            /// <summary>ProgId of the user interface the function opens.</summary>
            public string ProgId { get; private set; }

            public bool Standard { get; private set; }

            /// <summary>Init string the user interface's SDK module is initialised with.</summary>
            public string Init { get; internal set; }

            internal FEATURE Feature { get; set; }

            /// <summary>Path of the function's icon (null: none).</summary>
            internal string Icon { get; set; }

            internal APPLIDS ApplicationId { get; set; }
        }

        private readonly List<Function> _functions = new List<Function>();

        public void AddStandardFunction(APPLIDS applicationId, string label, string help, int id, STATUS status, string progId,
            string init, DATASET dataSet)
        {
            // The label fills both Name and Label. Only the application id and the init string are
            // set beyond the constructor's arguments.
            _functions.Add(new Function(id, label, label, help, status, progId, true) { ApplicationId = applicationId, Init = init });
        }

        public void AddUserFunction(string label, string name, string help, int id, STATUS status, FEATURE feature, string progId,
            string init, DATASET dataSet, string icon = null)
        {
            // Icon stays null unless passed, so ToXml leaves the icon attribute out.
            _functions.Add(new Function(id, name, label, help, status, progId, false) { Feature = feature, Icon = icon, Init = init });
        }

        /// <summary>Empties the list.</summary>
        public void ClearAll()
        {
            _functions.Clear();
        }

        /// <summary>The function with the id, or null.</summary>
        public Function GetFunction(int id)
        {
            // Find returns the first match, so with duplicate ids the earliest added function
            // wins; it returns null when no function has the id.
            return _functions.Find(f => f.Id == id);
        }

        internal string ToXml()
        {
            StringBuilder xml = new StringBuilder("<FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\"" + FdtXml.Header + "><StandardFunctions>");
            // FindAll keeps insertion order within each group, and all standard functions are
            // written before every user function whatever order they were added in.
            foreach (Function f in _functions.FindAll(f => f.Standard))
            {
                xml.Append("<fdt:StandardFunction" + FdtXml.Attr("functionId", f.Id) + FdtXml.Attr("applicationId", f.ApplicationId)
                    + FdtXml.Attr("status", f.Status) + FdtXml.Attr("progId", f.ProgId) + "/>");
            }
            xml.Append("</StandardFunctions><Functions>");
            foreach (Function f in _functions.FindAll(f => !f.Standard))
            {
                // Only user functions carry label, name, help and feature; the icon attribute
                // appears only when an icon was given.
                xml.Append("<fdt:Function" + FdtXml.Attr("functionId", f.Id) + FdtXml.Attr("label", f.Label) + FdtXml.Attr("name", f.Name)
                    + FdtXml.Attr("help", f.Help) + FdtXml.Attr("status", f.Status) + FdtXml.Attr("feature", f.Feature)
                    + FdtXml.Attr("progId", f.ProgId) + (f.Icon == null ? "" : FdtXml.Attr("icon", f.Icon)) + "/>");
            }
            // Both wrapper elements are written even when a group is empty.
            return xml.Append("</Functions></FDT>").ToString();
        }
    }
}
