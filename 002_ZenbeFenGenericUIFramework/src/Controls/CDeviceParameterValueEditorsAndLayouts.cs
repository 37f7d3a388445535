/*
 * Declares the contracts for parameter value editors and their layouts. A layout exposes layout
 * info, performs element layout and raises a layout-changed event, and a device-parameter layout
 * adds status icon position, width, border and padding settings. An editor extends the
 * module-control and releasable contracts with initialization by parameter name, styling, sizing,
 * value and edit-state members, and change events. Enums and delegates complete the set, and each
 * interface is marked invisible to COM.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZenbeFen.GenericUI.Framework.Interface;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    // ICustomControlLayout for outsource implementation
    #region definition interface ICustomControlLayout
    [ComVisible(false)]
    public interface ICustomControlLayout
    {
        ZenbeFen.GenericUI.Framework.Controls.CDeviceParameterLayoutInfo LayoutInfo { get; }
        void PerformElementsLayout();
        event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;
    }
    #endregion definition interface ICustomControlLayout

    #region definition interface IDeviceParameterLayout
    [ComVisible(false)]
    public interface IDeviceParameterLayout : ICustomControlLayout
    {
        enumDeviceParameterStatusIconPosition StatusIconPosition { get; set; }
        int MaximumWidth { get; set; }
        int BorderSize { get; set; }
        System.Drawing.Size ElementsPadding { get; set; }
    }
    #endregion definition interface IDeviceParameterLayout

    #region definition interface IDeviceParameterValueEditor
    [ComVisible(false)]
    public interface IDeviceParameterValueEditor : ZenbeFen.GenericUI.Framework.Interface.IModuleControl, ZenbeFen.GenericUI.Framework.Interface.IReleasable
    {
        #region interface methods
        /// <summary>
        /// Overloads IModuleControl's Initialize with an extra parameter name, so an implementing
        /// editor must provide both forms.
        /// </summary>
        void Initialize(
            ZenbeFen.GenericUI.Framework.Interface.IViewContainer pViewContainer,
            string strParameterName
            );

        void ApplyStyle(Style.CEditorControlStyle pStyle);
        #endregion interface methods

        #region properties
        int MinimumWidth { get; }
        event System.EventHandler MinimumWidthChanged;

        bool MultiLine { get; }

        int LineHeight { get; }
        event System.EventHandler LineHeightChanged;

        void Focus();

        bool ReadOnly { get; set; }
        bool Editable { get; set; }
        /// <summary>
        /// Value is untyped, and its SDK type is held separately in ValueSdkType.
        /// IsSupportedValueSdkType answers for a given SDK type whether the editor supports it.
        /// </summary>
        object Value { get; set; }

        event System.EventHandler  ValueChanged;
        event System.EventHandler  ValueObserverTriggered;

        SDKTYPELIBLib.enumSDKVariableType ValueSdkType { get; set; }
        bool IsSupportedValueSdkType(SDKTYPELIBLib.enumSDKVariableType enSdkValueType);
        bool IsValidValueEntered { get; }

        event DeviceParameterBeginEditEventHandler BeginEdit;
        bool EditModeEnabled { get; set; }

        void RefreshValue();
        #endregion properties
    }
    #endregion definition interface IDeviceParameterValueEditor

    #region definition enums
    public enum EnumDeviceParameterMode { ReadOnly, Editable, Edit, BrowseOnly };
    public enum enumDeviceParameterButtonType { Edit, Help, Confirm, Cancel };
    public enum enumDeviceParameterEditModeType { DirectModeA, DirectModeB, BlockMode };
    public enum enumDeviceParameterStatusIconPosition { AfterLabel, Last };

    public enum enumDeviceParameterStatusIconType 
    {
        /// <summary>
        /// The Description attributes hold texts that can be read through System.ComponentModel or
        /// reflection. NotChanged has none, and both dynamic members share the same text.
        /// </summary>
        NotChanged, [Description("Value is changed by user.")] ChangedByUser, [Description("Invalid value.")] Invalid,
        [Description("Dynamic value.")] DynamicValid1, [Description("Dynamic value.")] DynamicValid2, [Description("Insecure value.")] Insecure
    };
    #endregion definition enums

    #region defining event handlers
    /// <summary>
    /// All three delegates follow the sender-plus-event-args shape used by .NET events.
    /// </summary>
    public delegate void DeviceParameterLayoutChangedEventHandler(object sender, CDeviceParameterLayoutChangedEventArgs e);
    public delegate void DeviceParameterButtonClickEventHandler(object oSender, CDeviceParameterButtonClickEventArgs e);
    public delegate void DeviceParameterBeginEditEventHandler(object oSender, CDeviceParameterBeginEditEventArgs e);
    #endregion defining event handlers
}
