/*
 * Builds and caches the look-and-feel settings for device-parameter controls: border size, inner
 * padding, status-icon position, edit-mode type, width limits, tooltip and bit-enum flags, and one
 * style object per parameter mode held in a Hashtable. Each of the four static factory methods
 * starts from the default constructor and overlays values read through CConfiguration.Navigator
 * from its own branch of the configuration tree. It then derives the Edit, ReadOnly and BrowseOnly
 * styles from the finished Editable style, hides some sub-elements, and stores the result in a
 * static field. Later calls return that same instance, so a change one caller makes is seen by all
 * callers; the copy constructor gives a separate instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Controls.Style;

namespace ZenbeFen.GenericUI.Framework.Configuration
{
    /// <summary>
    /// Defines the configuration for controls like device parameters or gauges in menu elements or in the header area.
    /// </summary>
    public class CDeviceParameterConfiguration
    {
        /// <summary>
        /// Cache for GetHeaderMenuElementParameterConfiguration. It is null until the first call,
        /// then holds the one instance that every later call returns.
        /// </summary>
        private static CDeviceParameterConfiguration _HeaderDevParamConf;
        /// <summary>
        /// Cache for GetMenuElementParameterConfiguration, filled on its first call from the
        /// View.Display.MenuElementParameter branch and returned unchanged afterwards.
        /// </summary>
        private static CDeviceParameterConfiguration _DisplayDevParamConf;
        /// <summary>
        /// Cache for GetMenuElementMethodConfiguration, filled on its first call from the
        /// View.Display.MenuElementMethod branch and returned unchanged afterwards.
        /// </summary>
        private static CDeviceParameterConfiguration _DisplayDevParamMethodConf;
        /// <summary>
        /// Cache for GetMenuElementEditDisplayConfiguration, filled on its first call from the
        /// View.Display.MenuElementEditDisplay branch and returned unchanged afterwards.
        /// </summary>
        private static CDeviceParameterConfiguration _DisplayDevParamEditDisplayConf;


        /// <summary>
        /// Border width in pixels. It stays 0 unless the active branch defines a BorderSize item
        /// whose type code is Int32.
        /// </summary>
        private int _iBorderSize;
        /// <summary>
        /// Width holds the horizontal padding and Height the vertical padding. The factory methods
        /// overwrite the two halves separately, so a branch that sets only the horizontal item
        /// keeps the Height from CDeviceParameterHelper.DefaultElementsPadding.
        /// </summary>
        private Size _sElementsPadding;
        /// <summary>
        /// Where the status icon is placed. Defaults to AfterLabel and is only replaced by a
        /// StatusIcon.Position value that passes Enum.IsDefined.
        /// </summary>
        private enumDeviceParameterStatusIconPosition _enStatusIconPosition;
        /// <summary>
        /// Edit-mode type taken from Common.EditMode. In GetMenuElementParameterConfiguration any
        /// value other than DirectModeA causes the edit, cancel and help buttons to be hidden.
        /// </summary>
        private enumDeviceParameterEditModeType _enEditModeType;
        /// <summary>
        /// Backs MaximumWidth; the sign rules are in that property's remarks. The default of -2 is
        /// kept unless View.Display.MenuElementMaxWidth is defined as an Int32.
        /// </summary>
        private int _iMaximumWidth;
        /// <summary>
        /// Maps each EnumDeviceParameterMode value, boxed as the key, to its CDeviceParameterStyle.
        /// Both constructors add one entry per enum value, and the factory methods only replace
        /// entries through the indexer. So every defined mode always has a style here.
        /// </summary>
        private Hashtable _htStyles;
        /// <summary>
        /// Backs ReportDataInfoToTooltip; all four factory methods read it from the shared
        /// Common.DataReportInTooltip item.
        /// </summary>
        private bool _bReportDataInfoToTooltip;
        /// <summary>
        /// Backs FlatBitEnums. Only the header and the View.Display parameter factory methods set
        /// it; the method and edit-display variants keep false.
        /// </summary>
        private bool _bFlatBitEnums;
        /// <summary>
        /// Editor width limit that only the three View.Display factory methods fill. The header
        /// variant leaves it at 0.
        /// </summary>
        private int _iEditorMaxWidth;
        /// <summary>
        /// Editor minimum width, filled the same way as _iEditorMaxWidth and left at 0 in the
        /// header variant.
        /// </summary>
        private int _iEditorMinWidth;

        //---------------------------------------------------------------------
        static CDeviceParameterConfiguration()
        {
            // The static constructor runs once, before the first instance is created or any static
            // member is used. These assignments set the same null that static reference fields
            // already start with, so all four caches begin empty.
            _HeaderDevParamConf = null;
            _DisplayDevParamConf = null;
            _DisplayDevParamMethodConf = null;
            _DisplayDevParamEditDisplayConf = null;

            // Logging is initialized here so that the Log.Error calls in the factory methods have
            // a working log. Because this is in the static constructor, it happens before any of
            // those methods can run.
            BrinoLin.Infrastructure.Logging.Log.Initialize();
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Default constructor
        /// </summary>
        public CDeviceParameterConfiguration()
        {
            // These defaults are exactly what a factory method returns for any item that is
            // missing, wrongly typed or invalid, and for everything when the navigator item is
            // null.
            _iBorderSize = 0;
            // The padding starts from the shared helper default; the factory methods may replace
            // only its Width or only its Height.
            _sElementsPadding = CDeviceParameterHelper.DefaultElementsPadding;
            _enStatusIconPosition = enumDeviceParameterStatusIconPosition.AfterLabel;
            // Example: with no Common.EditMode item, DirectModeB stays. Because that is not
            // DirectModeA, GetMenuElementParameterConfiguration then hides the edit, cancel and
            // help buttons in every mode.
            _enEditModeType = enumDeviceParameterEditModeType.DirectModeB;
            // This value stays when MenuElementMaxWidth is absent or not Int32. What a negative
            // value means is given in the MaximumWidth remarks.
            _iMaximumWidth = -2;
            // Zero for both editor widths means, per the property remarks, no maximum and no
            // enlargement.
            _iEditorMaxWidth = 0;
            _iEditorMinWidth = 0;
            // Bit enumerations are not shown flat unless a FlatBitEnums item of type Boolean is
            // true.
            _bFlatBitEnums = false;

            // A new table per instance, so the styles of two configurations never share a table.
            _htStyles = new Hashtable();

            // Enum.GetValues yields one entry per enum name. Hashtable.Add throws
            // ArgumentException on a duplicate key, so if two names of EnumDeviceParameterMode had
            // the same value, this constructor would fail.
            foreach (EnumDeviceParameterMode enMode in Enum.GetValues(typeof(EnumDeviceParameterMode)))
            {
                // Each style is built with its mode, so any mode-specific defaults come from the
                // CDeviceParameterStyle constructor rather than from here.
                _htStyles.Add(enMode, new CDeviceParameterStyle(enMode));
            }

            // The data report is not put into the tooltip unless Common.DataReportInTooltip is a
            // Boolean true.
            _bReportDataInfoToTooltip = false;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="pSource">source configuration to initialize this configuration</param>
        public CDeviceParameterConfiguration(CDeviceParameterConfiguration pSource)
        {
            // pSource must not be null, because reading its first property would throw
            // NullReferenceException. The Size and enum fields below are value types and are
            // copied by value.
            _iBorderSize = pSource.BorderSize;
            _sElementsPadding = pSource.ElementsPadding;
            _enStatusIconPosition = pSource.StatusIconPosition;
            _enEditModeType = pSource.EditModeType;
            _iMaximumWidth = pSource.MaximumWidth;
            _iEditorMaxWidth = pSource.EditorMaxWidth;
            _iEditorMinWidth = pSource.EditorMinWidth;
            // The private field is read directly because pSource is the same class; the
            // FlatBitEnums getter would return the same value.
            _bFlatBitEnums = pSource._bFlatBitEnums;

            // The copy gets its own table. Replacing an entry on the copy therefore never touches
            // the source's table.
            _htStyles = new Hashtable();

            foreach (EnumDeviceParameterMode enMode in Enum.GetValues(typeof(EnumDeviceParameterMode)))
            {
                // Each entry is a new CDeviceParameterStyle built from the source's style for the
                // same mode, so the copy does not hold the source's style objects. This relies on
                // pSource.GetStyle returning a style for every mode, which both constructors
                // ensure.
                _htStyles.Add(enMode, new CDeviceParameterStyle(pSource.GetStyle(enMode)));
            }

            // Set last, after the styles. It does not depend on the loop, so the order here is
            // free.
            _bReportDataInfoToTooltip = pSource.ReportDataInfoToTooltip;
        }
        //---------------------------------------------------------------------
        #region public methods
        /// <summary>
        /// Get the style for the corresponding mode.
        /// </summary>
        /// <param name="enMode">the corresponding mode</param>
        /// <returns>The style</returns>
        public CDeviceParameterStyle GetStyle(EnumDeviceParameterMode enMode)
        {
            // Returns the stored object itself, not a copy, so changes made through it alter this
            // configuration. For a cached factory instance that means every caller sees them. A
            // key missing from the table gives null, because both the Hashtable indexer and the as
            // cast yield null.
            return (_htStyles[enMode] as CDeviceParameterStyle);
        }
        //---------------------------------------------------------------------
        #region static methods

        /// <summary>
        /// Initialize the configuration data for a customized look and feel
        /// </summary>
        public static CDeviceParameterConfiguration GetHeaderMenuElementParameterConfiguration()
        {
            // The instance is built only while the cache is null; after the assignment at the end,
            // later calls skip this body. The field is private and never reset in this class, so
            // configuration changes after the first call are not picked up.
            if (_HeaderDevParamConf == null)
            {
                // Starting from the default constructor means any item that is not defined or
                // fails its checks simply leaves the default value.
                CDeviceParameterConfiguration pDevParamConfig = new CDeviceParameterConfiguration();

                // Most header values come from Header.MenuElementParameter. The maximum width,
                // tooltip flag, edit mode and fallback font come from the View.Display and Common
                // branches instead.
                CConfigurationNavigator.CHeaderNavigationItem.CMenuElementParameterNavigationItem pMenuElementParameterNavigationItem = CConfiguration.Navigator._Header._MenuElementParameter;

                CDeviceParameterStyle pStyle;

                // When the branch is null, nothing below is read and the default styles stay. The
                // loop after this block still runs, so the buttons are hidden even then.
                if (pMenuElementParameterNavigationItem != null)
                {
                    // Each numeric item is checked in two steps: IsDefined, then the type code.
                    // Example: an Int32 value of 2 sets the border to 2. A value whose type code
                    // is not Int32 is logged, and the border stays 0.
                    if (pMenuElementParameterNavigationItem.BorderSize.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.BorderSize.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iBorderSize = (Int32)pMenuElementParameterNavigationItem.BorderSize.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.BorderSize' configuration item must be of type Int32."); }

                    }

                    // Same two-step check for the horizontal padding; only this half of the
                    // padding is touched.
                    if (pMenuElementParameterNavigationItem.InnerElementsPaddingHorizontal.IsDefined)
                    {
                        // Width is written in place because _sElementsPadding is a field. Through
                        // the ElementsPadding property the getter returns a copy of the Size
                        // struct, and assigning its Width would not compile.
                        if (pMenuElementParameterNavigationItem.InnerElementsPaddingHorizontal.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Width = (Int32)pMenuElementParameterNavigationItem.InnerElementsPaddingHorizontal.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.InnerElementsPaddingHorizontal' configuration item must be of type Int32."); }
                    }

                    // The vertical padding goes into Height independently; for example, horizontal
                    // 4 with no vertical item gives Width 4 and the helper's default Height.
                    if (pMenuElementParameterNavigationItem.InnerElementsPaddingVertical.IsDefined)
                    {
                        // Writing Height in place leaves the Width set just above intact.
                        if (pMenuElementParameterNavigationItem.InnerElementsPaddingVertical.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Height = (Int32)pMenuElementParameterNavigationItem.InnerElementsPaddingVertical.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.InnerElementsPaddingVertical' configuration item must be of type Int32."); }
                    }

                    // An invalid position is logged with the offending value and the AfterLabel
                    // default is kept.
                    if (pMenuElementParameterNavigationItem._StatusIcon.Position.IsDefined)
                    {
                        // Enum.IsDefined accepts either a name string, matched case-sensitively,
                        // or an integer of the enum's underlying type checked by value. Only
                        // values that pass are converted below.
                        if (Enum.IsDefined(typeof(enumDeviceParameterStatusIconPosition), pMenuElementParameterNavigationItem._StatusIcon.Position.Value.Value))
                        {
                            // Enum.Parse gets the value's text, so both accepted forms work: a
                            // name is parsed as written, and an integer is parsed from its decimal
                            // digits. For a name, the check above has already required the exact
                            // spelling.
                            pDevParamConfig._enStatusIconPosition = (enumDeviceParameterStatusIconPosition)Enum.Parse(typeof(enumDeviceParameterStatusIconPosition), pMenuElementParameterNavigationItem._StatusIcon.Position.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Header.MenuElementParameter.StatusIcon.Position' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._StatusIcon.Position.Value.Value)); }
                    }

                    // This reads View.Display.MenuElementMaxWidth, the same item the three
                    // View.Display methods read, so header and display elements share one maximum
                    // width.
                    if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iMaximumWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementMaxWidth' configuration item must be of type Int32."); }

                    }

                    // The tooltip flag is shared: all four factory methods read this Common item,
                    // and only a Boolean type code is accepted.
                    if (CConfiguration.Navigator._Common.DataReportInTooltip.IsDefined)
                    {
                        if (CConfiguration.Navigator._Common.DataReportInTooltip.Value.TypeCode == TypeCode.Boolean) { pDevParamConfig._bReportDataInfoToTooltip = (Boolean)CConfiguration.Navigator._Common.DataReportInTooltip.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Common.DataReportInTooltip' configuration item must be of type Boolean."); }
                    }

                    // The edit mode is parsed and stored here, but in this method the buttons are
                    // hidden at the end whatever its value.
                    if (CConfiguration.Navigator._Common.EditMode.IsDefined)
                    {
                        // Same name-or-integer check as the status-icon position; a failure is
                        // logged and DirectModeB stays.
                        if (Enum.IsDefined(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value))
                        {
                            pDevParamConfig._enEditModeType = (enumDeviceParameterEditModeType)Enum.Parse(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Common.EditMode' configuration item has invalid value: {0}", CConfiguration.Navigator._Common.EditMode.Value.Value)); }
                    }

                    // The navigator path reaches the same Header.MenuElementParameter item held in
                    // the local variable; only a Boolean type code is accepted.
                    if (CConfiguration.Navigator._Header._MenuElementParameter.FlatBitEnums.IsDefined)
                    {
                        if (CConfiguration.Navigator._Header._MenuElementParameter.FlatBitEnums.Value.TypeCode == TypeCode.Boolean) { pDevParamConfig._bFlatBitEnums = (Boolean)CConfiguration.Navigator._Header._MenuElementParameter.FlatBitEnums.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.FlatBitEnums' configuration item must be of type Boolean."); }
                    }

                  #region Editable mode style settings
                    // GetStyle returns the object stored in the table, so changes in this region
                    // update the Editable entry directly and need no write-back. This region must
                    // run first, because the Edit and ReadOnly styles below are copies of the
                    // finished Editable style.
                    pStyle = pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable);

                    // Colors are assigned as read, with no type check. Only IsDefined decides
                    // whether the style default is replaced.
                    if (pMenuElementParameterNavigationItem.BackColor.IsDefined) { pStyle.BackColor = pMenuElementParameterNavigationItem.BackColor.Value.Value; }

                    // The border color is set before DrawBorder is evaluated, so a false
                    // DrawBorder can still clear it afterwards.
                    if (pMenuElementParameterNavigationItem.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementParameterNavigationItem.BorderColor.Value.Value; }
                    
                    // DrawBorder false wins over any BorderColor: the color becomes Color.Empty.
                    // DrawBorder true changes nothing and leaves whatever color is already set.
                    if (pMenuElementParameterNavigationItem.DrawBorder.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Each gradient item replaces only its own half and keeps the other half from
                    // the current value. Example: if only GradientBackColor2 is defined, Color1
                    // keeps the style's default.
                    if (pMenuElementParameterNavigationItem.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementParameterNavigationItem.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    // This runs after the Color1 update, so when both items are defined the new
                    // Color1 survives here.
                    if (pMenuElementParameterNavigationItem.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementParameterNavigationItem.GradientBackColor2.Value.Value); }

                    // This check comes after both gradient colors, so DrawGradientBackground false
                    // discards them. True leaves the gradient as it is.
                    if (pMenuElementParameterNavigationItem.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            // SGradientColor.Empty replaces both colors at once, whatever the two
                            // items above set.
                            if (!(Boolean)pMenuElementParameterNavigationItem.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }


                    // The four link colors are independent: any subset can be given, and the rest
                    // keep the label defaults.
                    if (pMenuElementParameterNavigationItem._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementParameterNavigationItem._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementParameterNavigationItem._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementParameterNavigationItem._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementParameterNavigationItem._Label.LinkColor.Value.Value; }

                    // Plain back and fore colors of the label, separate from the element's own
                    // BackColor set above.
                    if (pMenuElementParameterNavigationItem._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementParameterNavigationItem._Label.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementParameterNavigationItem._Label.ForeColor.Value.Value; }

                    // Font precedence is the item's own font, then Common.DefaultFont, then the
                    // label's constructor default.
                    if (pMenuElementParameterNavigationItem._Label.Font.IsDefined) { pStyle.Label.Font = pMenuElementParameterNavigationItem._Label.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Label.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // An invalid alignment is logged with its value and the label keeps its
                    // default alignment.
                    if (pMenuElementParameterNavigationItem._Label.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._Label.TextAlign.Value.Value))
                        {
                            // The label receives the value converted by
                            // CCommonUsed.ConvertAlignmentHorizontalToContent, while the editor
                            // alignments below take the HorizontalAlignment itself.
                            pStyle.Label.TextAlign = CCommonUsed.ConvertAlignmentHorizontalToContent((HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._Label.TextAlign.Value.Value.ToString(), true));
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Header.MenuElementParameter.Label.TextAlign' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._Label.TextAlign.Value.Value)); }
                    }

                    // Editor colors apply to the value editor only; the label and unit have their
                    // own items.
                    if (pMenuElementParameterNavigationItem._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementParameterNavigationItem._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementParameterNavigationItem._ValueEditor.ForeColor.Value.Value; }

                    // Same fallback chain as the label font: the editor item's font, then
                    // Common.DefaultFont.
                    if (pMenuElementParameterNavigationItem._ValueEditor.Font.IsDefined) { pStyle.Editor.Font = pMenuElementParameterNavigationItem._ValueEditor.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Editor.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // The TextAlign item feeds StringValueAlign; numeric values use the separate
                    // NumericValueAlign item, so text and numbers can be aligned differently.
                    if (pMenuElementParameterNavigationItem._ValueEditor.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.TextAlign.Value.Value))
                        {
                            // Unlike the label, no conversion is applied; the parsed
                            // HorizontalAlignment is stored directly.
                            pStyle.Editor.StringValueAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.TextAlign.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Header.MenuElementParameter.ValueEditor.TextAlign' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._ValueEditor.TextAlign.Value.Value)); }
                    }

                    // Only the two MenuElementParameter branches read NumericValueAlign; the
                    // method and edit-display variants keep the editor default.
                    if (pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.Value.Value))
                        {
                            pStyle.Editor.NumericValueAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Header.MenuElementParameter.ValueEditor.NumericValueAlign' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.Value.Value)); }
                    }

                    // Unit colors are set only for Editable here; Edit and ReadOnly inherit them
                    // through their copies unless they define their own.
                    if (pMenuElementParameterNavigationItem._Unit.BackColor.IsDefined) { pStyle.Unit.BackColor = pMenuElementParameterNavigationItem._Unit.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Unit.ForeColor.IsDefined) { pStyle.Unit.ForeColor = pMenuElementParameterNavigationItem._Unit.ForeColor.Value.Value; }

                    // The unit font follows the same fallback as the label and editor fonts and is
                    // not overridable per mode below.
                    if (pMenuElementParameterNavigationItem._Unit.Font.IsDefined) { pStyle.Unit.Font = pMenuElementParameterNavigationItem._Unit.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Unit.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }
                                        
                  #endregion

                  #region Edit mode style settings
                    // The Edit style is a new object built from the finished Editable style. It
                    // therefore inherits fonts, alignments and everything set above, and only the
                    // colors and flags below can differ.
                    pStyle = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                    // Overrides the inherited back color for edit mode only; the Editable entry is
                    // a different object and stays unchanged.
                    if (pMenuElementParameterNavigationItem._EditMode.BackColor.IsDefined) { pStyle.BackColor = pMenuElementParameterNavigationItem._EditMode.BackColor.Value.Value; }

                    if (pMenuElementParameterNavigationItem._EditMode.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementParameterNavigationItem._EditMode.BorderColor.Value.Value; }

                    // Same DrawBorder rule as for Editable, applied to the copy. False clears the
                    // border color even when it was inherited.
                    if (pMenuElementParameterNavigationItem._EditMode.DrawBorder.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._EditMode.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._EditMode.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.EditMode.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // The gradient halves start from the values inherited from Editable, so
                    // defining only one half here keeps the other Editable half.
                    if (pMenuElementParameterNavigationItem._EditMode.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementParameterNavigationItem._EditMode.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    if (pMenuElementParameterNavigationItem._EditMode.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementParameterNavigationItem._EditMode.GradientBackColor2.Value.Value); }

                    // A false value removes the inherited gradient as well as any gradient set
                    // just above.
                    if (pMenuElementParameterNavigationItem._EditMode.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._EditMode.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._EditMode.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.EditMode.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }


                    // Link colors for edit mode, each overriding the inherited one only when
                    // defined.
                    if (pMenuElementParameterNavigationItem._EditMode._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementParameterNavigationItem._EditMode._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementParameterNavigationItem._EditMode._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementParameterNavigationItem._EditMode._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementParameterNavigationItem._EditMode._Label.LinkColor.Value.Value; }

                    // Label colors for edit mode; the label font and alignment stay as inherited
                    // from Editable.
                    if (pMenuElementParameterNavigationItem._EditMode._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementParameterNavigationItem._EditMode._Label.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementParameterNavigationItem._EditMode._Label.ForeColor.Value.Value; }


                    // Only editor colors can change in edit mode; fonts and alignments come from
                    // Editable.
                    if (pMenuElementParameterNavigationItem._EditMode._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementParameterNavigationItem._EditMode._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementParameterNavigationItem._EditMode._ValueEditor.ForeColor.Value.Value; }

                    // Unit colors for edit mode; the unit font stays as inherited.
                    if (pMenuElementParameterNavigationItem._EditMode._Unit.BackColor.IsDefined) { pStyle.Unit.BackColor = pMenuElementParameterNavigationItem._EditMode._Unit.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Unit.ForeColor.IsDefined) { pStyle.Unit.ForeColor = pMenuElementParameterNavigationItem._EditMode._Unit.ForeColor.Value.Value; }

                    // The indexer replaces the entry the constructor created. Hashtable.Add would
                    // throw here, because the Edit key already exists.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.Edit] = pStyle;
                  #endregion

                  #region ReadOnly mode style settings
                    // ReadOnly also starts from Editable, not from Edit, so the edit-mode
                    // overrides above do not carry into read-only mode.
                    pStyle = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                    // Read-only back color, applied to the fresh copy only.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.BackColor.IsDefined) { pStyle.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode.BackColor.Value.Value; }

                    // Read-only border color; the DrawBorder check below can still clear it.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementParameterNavigationItem._ReadOnlyMode.BorderColor.Value.Value; }

                    // Same rule: false clears the border color, true leaves it.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawBorder.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._ReadOnlyMode.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.ReadOnlyMode.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Read-only gradient halves, each keeping the other half from the Editable
                    // copy.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor2.Value.Value); }

                    // False empties the read-only gradient after both halves have been applied.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Header.MenuElementParameter.ReadOnlyMode.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }

                    // Read-only link colors, overriding the Editable values only where defined.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.LinkColor.Value.Value; }

                    // Read-only label colors; the font and alignment come from Editable.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ForeColor.Value.Value; }


                    // Read-only editor colors.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.ForeColor.Value.Value; }

                    // Read-only unit colors.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.BackColor.IsDefined) { pStyle.Unit.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.ForeColor.IsDefined) { pStyle.Unit.ForeColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.ForeColor.Value.Value; }

                    // Stored through the indexer for the same reason as the Edit style.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.ReadOnly] = pStyle;

                    // BrowseOnly receives a separate object built from the finished ReadOnly
                    // style. It looks like read-only, has no items of its own in this branch, and
                    // is not the same reference as the ReadOnly entry.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.BrowseOnly] = new CDeviceParameterStyle(pStyle);
                }
                  #endregion

                // This runs for every mode, whether or not the branch existed. In this method the
                // edit, cancel and help buttons are hidden unconditionally.
                foreach (EnumDeviceParameterMode enMode in Enum.GetValues(typeof(EnumDeviceParameterMode)))
                {
                    pStyle = pDevParamConfig.GetStyle(enMode);
                    pStyle.EditButton.Visible = false;
                    pStyle.CancelButton.Visible = false;
                    pStyle.HelpButton.Visible = false;
                }

                // The cache is filled only after every style is finished. If anything throws
                // before this point, the field stays null and the next call rebuilds from the
                // start.
                _HeaderDevParamConf = pDevParamConfig;
            }

            // Every call after the first returns this same object.
            return _HeaderDevParamConf;
        }
        /// <summary>
        /// Initialize the configuration data for a customized look and feel
        /// </summary>
        public static CDeviceParameterConfiguration GetMenuElementParameterConfiguration()
        {
            // Same lazy pattern as the header variant, keyed on its own cache field, so each
            // variant is built once, independently of the others.
            if (_DisplayDevParamConf == null)
            {
                // The defaults from the constructor remain for anything the View.Display branch
                // does not define.
                CDeviceParameterConfiguration pDevParamConfig = new CDeviceParameterConfiguration();

                // All element-specific items are read from View.Display.MenuElementParameter. Max
                // width, tooltip and edit mode come from shared items, as in the header variant.
                CConfigurationNavigator.CViewNavigationItem.CDisplayNavigationItem.CMenuElementParameterNavigationItem pMenuElementParameterNavigationItem = CConfiguration.Navigator._View._Display._MenuElementParameter;

                CDeviceParameterStyle pStyle;

                // If the branch is null, EditModeType stays DirectModeB, so the check at the end
                // still hides the buttons.
                if (pMenuElementParameterNavigationItem != null)
                {
                    // Border size from the display branch; only an Int32 type code is accepted.
                    if (pMenuElementParameterNavigationItem.BorderSize.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.BorderSize.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iBorderSize = (Int32)pMenuElementParameterNavigationItem.BorderSize.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.BorderSize' configuration item must be of type Int32."); }

                    }

                    // Horizontal padding, written into Width in place as in the header variant.
                    if (pMenuElementParameterNavigationItem.InnerElementsPaddingHorizontal.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.InnerElementsPaddingHorizontal.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Width = (Int32)pMenuElementParameterNavigationItem.InnerElementsPaddingHorizontal.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.InnerElementsPaddingHorizontal' configuration item must be of type Int32."); }
                    }

                    // Vertical padding, written into Height in place, independent of Width.
                    if (pMenuElementParameterNavigationItem.InnerElementsPaddingVertical.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.InnerElementsPaddingVertical.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Height = (Int32)pMenuElementParameterNavigationItem.InnerElementsPaddingVertical.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.InnerElementsPaddingVertical' configuration item must be of type Int32."); }
                    }

                    // Status-icon position for display elements; an invalid value is logged and
                    // AfterLabel stays.
                    if (pMenuElementParameterNavigationItem._StatusIcon.Position.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(enumDeviceParameterStatusIconPosition), pMenuElementParameterNavigationItem._StatusIcon.Position.Value.Value))
                        {
                            pDevParamConfig._enStatusIconPosition = (enumDeviceParameterStatusIconPosition)Enum.Parse(typeof(enumDeviceParameterStatusIconPosition), pMenuElementParameterNavigationItem._StatusIcon.Position.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementParameter.StatusIcon.Position' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._StatusIcon.Position.Value.Value)); }
                    }

                    // The same shared maximum-width item as in the other three factory methods.
                    if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iMaximumWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMaxWidth' configuration item must be of type Int32."); }

                    }
                    // Example: MenuElementEditorMaxWidth 150 gives EditorMaxWidth 150. A value at
                    // or below zero means no maximum, per the property remarks.
                    if (CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iEditorMaxWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditorMaxWidth' configuration item must be of type Int32."); }

                    }
                    // Example: MenuElementEditorMinWidth 80 gives EditorMinWidth 80; the default 0
                    // means no enlargement.
                    if (CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iEditorMinWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditorMinWidth' configuration item must be of type Int32."); }

                    }

                    // Shared Common tooltip flag; Boolean only.
                    if (CConfiguration.Navigator._Common.DataReportInTooltip.IsDefined)
                    {
                        if (CConfiguration.Navigator._Common.DataReportInTooltip.Value.TypeCode == TypeCode.Boolean) { pDevParamConfig._bReportDataInfoToTooltip = (Boolean)CConfiguration.Navigator._Common.DataReportInTooltip.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Common.DataReportInTooltip' configuration item must be of type Boolean."); }
                    }

                    // In this variant the edit mode matters: it decides at the end whether the
                    // buttons stay visible.
                    if (CConfiguration.Navigator._Common.EditMode.IsDefined)
                    {
                        // Name-or-integer check as before. A rejected value is logged, and
                        // DirectModeB then leads to hidden buttons.
                        if (Enum.IsDefined(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value))
                        {
                            pDevParamConfig._enEditModeType = (enumDeviceParameterEditModeType)Enum.Parse(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Common.EditMode' configuration item has invalid value: {0}", CConfiguration.Navigator._Common.EditMode.Value.Value)); }
                    }

                    // Flat bit enumeration display for display elements; Boolean only.
                    if (CConfiguration.Navigator._View._Display._MenuElementParameter.FlatBitEnums.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display._MenuElementParameter.FlatBitEnums.Value.TypeCode == TypeCode.Boolean) { pDevParamConfig._bFlatBitEnums = (Boolean)CConfiguration.Navigator._View._Display._MenuElementParameter.FlatBitEnums.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.FlatBitEnums' configuration item must be of type Boolean."); }
                    }

                  #region Editable mode style settings
                    // The Editable style is edited in place and must be finished before the Edit
                    // and ReadOnly copies are taken.
                    pStyle = pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable);

                    // Display back color for the Editable style.
                    if (pMenuElementParameterNavigationItem.BackColor.IsDefined) { pStyle.BackColor = pMenuElementParameterNavigationItem.BackColor.Value.Value; }

                    // Border color, which the DrawBorder check below may still clear.
                    if (pMenuElementParameterNavigationItem.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementParameterNavigationItem.BorderColor.Value.Value; }
                    
                    // DrawBorder false makes the border color Color.Empty regardless of the item
                    // above.
                    if (pMenuElementParameterNavigationItem.DrawBorder.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Gradient Color1 for the display element, keeping the current Color2.
                    if (pMenuElementParameterNavigationItem.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementParameterNavigationItem.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    // Gradient Color2, keeping the Color1 set above.
                    if (pMenuElementParameterNavigationItem.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementParameterNavigationItem.GradientBackColor2.Value.Value); }

                    // False replaces the whole gradient with SGradientColor.Empty.
                    if (pMenuElementParameterNavigationItem.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }


                    // Link colors of the label, each one optional.
                    if (pMenuElementParameterNavigationItem._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementParameterNavigationItem._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementParameterNavigationItem._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementParameterNavigationItem._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementParameterNavigationItem._Label.LinkColor.Value.Value; }

                    // Label back and fore colors.
                    if (pMenuElementParameterNavigationItem._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementParameterNavigationItem._Label.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementParameterNavigationItem._Label.ForeColor.Value.Value; }

                    // Label font with fallback to Common.DefaultFont.
                    if (pMenuElementParameterNavigationItem._Label.Font.IsDefined) { pStyle.Label.Font = pMenuElementParameterNavigationItem._Label.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Label.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // Label alignment, converted through CCommonUsed before it is stored.
                    if (pMenuElementParameterNavigationItem._Label.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._Label.TextAlign.Value.Value))
                        {
                            pStyle.Label.TextAlign = CCommonUsed.ConvertAlignmentHorizontalToContent((HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._Label.TextAlign.Value.Value.ToString(), true));
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementParameter.Label.TextAlign' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._Label.TextAlign.Value.Value)); }
                    }

                    // Value editor colors.
                    if (pMenuElementParameterNavigationItem._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementParameterNavigationItem._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementParameterNavigationItem._ValueEditor.ForeColor.Value.Value; }

                    // Editor font with fallback to Common.DefaultFont.
                    if (pMenuElementParameterNavigationItem._ValueEditor.Font.IsDefined) { pStyle.Editor.Font = pMenuElementParameterNavigationItem._ValueEditor.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Editor.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // The editor TextAlign item sets StringValueAlign.
                    if (pMenuElementParameterNavigationItem._ValueEditor.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.TextAlign.Value.Value))
                        {
                            pStyle.Editor.StringValueAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.TextAlign.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementParameter.ValueEditor.TextAlign' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._ValueEditor.TextAlign.Value.Value)); }
                    }

                    // NumericValueAlign is read for display parameters, as in the header variant.
                    if (pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.Value.Value))
                        {
                            pStyle.Editor.NumericValueAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementParameter.ValueEditor.NumericValueAlign' configuration item has invalid value: {0}", pMenuElementParameterNavigationItem._ValueEditor.NumericValueAlign.Value.Value)); }
                    }

                    // Unit colors for Editable, inherited by the Edit and ReadOnly copies.
                    if (pMenuElementParameterNavigationItem._Unit.BackColor.IsDefined) { pStyle.Unit.BackColor = pMenuElementParameterNavigationItem._Unit.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._Unit.ForeColor.IsDefined) { pStyle.Unit.ForeColor = pMenuElementParameterNavigationItem._Unit.ForeColor.Value.Value; }

                    // Unit font with fallback to the common default.
                    if (pMenuElementParameterNavigationItem._Unit.Font.IsDefined) { pStyle.Unit.Font = pMenuElementParameterNavigationItem._Unit.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Unit.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }
                                        
                  #endregion

                  #region Edit mode style settings
                    // Edit starts as a copy of the finished Editable style; only the colors and
                    // flags below may change it.
                    pStyle = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                    if (pMenuElementParameterNavigationItem._EditMode.BackColor.IsDefined) { pStyle.BackColor = pMenuElementParameterNavigationItem._EditMode.BackColor.Value.Value; }

                    if (pMenuElementParameterNavigationItem._EditMode.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementParameterNavigationItem._EditMode.BorderColor.Value.Value; }

                    // Edit-mode DrawBorder false clears the border color on this copy only.
                    if (pMenuElementParameterNavigationItem._EditMode.DrawBorder.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._EditMode.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._EditMode.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.EditMode.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Edit-mode gradient halves, each keeping the inherited other half.
                    if (pMenuElementParameterNavigationItem._EditMode.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementParameterNavigationItem._EditMode.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    if (pMenuElementParameterNavigationItem._EditMode.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementParameterNavigationItem._EditMode.GradientBackColor2.Value.Value); }

                    // False empties the edit-mode gradient.
                    if (pMenuElementParameterNavigationItem._EditMode.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._EditMode.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._EditMode.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.EditMode.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }


                    // Edit-mode link colors.
                    if (pMenuElementParameterNavigationItem._EditMode._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementParameterNavigationItem._EditMode._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementParameterNavigationItem._EditMode._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementParameterNavigationItem._EditMode._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementParameterNavigationItem._EditMode._Label.LinkColor.Value.Value; }

                    // Edit-mode label colors.
                    if (pMenuElementParameterNavigationItem._EditMode._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementParameterNavigationItem._EditMode._Label.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementParameterNavigationItem._EditMode._Label.ForeColor.Value.Value; }


                    // Edit-mode editor colors.
                    if (pMenuElementParameterNavigationItem._EditMode._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementParameterNavigationItem._EditMode._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementParameterNavigationItem._EditMode._ValueEditor.ForeColor.Value.Value; }

                    // Edit-mode unit colors.
                    if (pMenuElementParameterNavigationItem._EditMode._Unit.BackColor.IsDefined) { pStyle.Unit.BackColor = pMenuElementParameterNavigationItem._EditMode._Unit.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._EditMode._Unit.ForeColor.IsDefined) { pStyle.Unit.ForeColor = pMenuElementParameterNavigationItem._EditMode._Unit.ForeColor.Value.Value; }

                    // Replaces the constructor's Edit entry through the indexer.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.Edit] = pStyle;
                  #endregion

                  #region ReadOnly mode style settings
                    // ReadOnly is built from Editable, not from the Edit style just stored.
                    pStyle = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.BackColor.IsDefined) { pStyle.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode.BackColor.Value.Value; }

                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementParameterNavigationItem._ReadOnlyMode.BorderColor.Value.Value; }

                    // Read-only DrawBorder rule, applied to this copy.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawBorder.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._ReadOnlyMode.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.ReadOnlyMode.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Read-only gradient halves.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementParameterNavigationItem._ReadOnlyMode.GradientBackColor2.Value.Value); }

                    // False empties the read-only gradient.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementParameterNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementParameterNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementParameter.ReadOnlyMode.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }

                    // Read-only link colors.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.LinkColor.Value.Value; }

                    // Read-only label colors.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Label.ForeColor.Value.Value; }


                    // Read-only editor colors.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementParameterNavigationItem._ReadOnlyMode._ValueEditor.ForeColor.Value.Value; }

                    // Read-only unit colors.
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.BackColor.IsDefined) { pStyle.Unit.BackColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.BackColor.Value.Value; }
                    if (pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.ForeColor.IsDefined) { pStyle.Unit.ForeColor = pMenuElementParameterNavigationItem._ReadOnlyMode._Unit.ForeColor.Value.Value; }

                    // Stored through the indexer, replacing the default entry.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.ReadOnly] = pStyle;

                    // BrowseOnly gets its own object copied from the finished ReadOnly style.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.BrowseOnly] = new CDeviceParameterStyle(pStyle);
                }
                  #endregion

                // Buttons are hidden for every mode unless the edit mode is DirectModeA. Example:
                // Common.EditMode set to DirectModeA keeps each style's button defaults, while
                // DirectModeB, the default, hides all three.
                if (pDevParamConfig.EditModeType != enumDeviceParameterEditModeType.DirectModeA)
                {
                    // Runs only in the non-DirectModeA case and covers every mode, including
                    // BrowseOnly.
                    foreach (EnumDeviceParameterMode enMode in Enum.GetValues(typeof(EnumDeviceParameterMode)))
                    {
                        pStyle = pDevParamConfig.GetStyle(enMode);
                        pStyle.EditButton.Visible = false;
                        pStyle.CancelButton.Visible = false;
                        pStyle.HelpButton.Visible = false;
                    }
                }

                // Cached only when complete; later calls return this instance.
                _DisplayDevParamConf = pDevParamConfig;
            }

            // The same instance for every caller after the first build.
            return _DisplayDevParamConf;
        }
        /// <summary>
        /// Initialize the configuration data for a customized look and feel
        /// </summary>
        public static CDeviceParameterConfiguration GetMenuElementMethodConfiguration()
        {
            // Lazily builds the method variant once, like the other factory methods.
            if (_DisplayDevParamMethodConf == null)
            {
                // Fresh defaults; items this variant never reads, such as the status-icon position
                // and FlatBitEnums, keep them.
                CDeviceParameterConfiguration pDevParamConfig = new CDeviceParameterConfiguration();

                // Element items come from View.Display.MenuElementMethod.
                CConfigurationNavigator.CViewNavigationItem.CDisplayNavigationItem.CMenuElementMethodNavigationItem pMenuElementMethodNavigationItem = CConfiguration.Navigator._View._Display._MenuElementMethod;

                CDeviceParameterStyle pStyle;

                // A null branch leaves the default styles; the loop at the end still hides the
                // icons, unit and buttons.
                if (pMenuElementMethodNavigationItem != null)
                {
                    // Method border size; Int32 only.
                    if (pMenuElementMethodNavigationItem.BorderSize.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem.BorderSize.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iBorderSize = (Int32)pMenuElementMethodNavigationItem.BorderSize.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.BorderSize' configuration item must be of type Int32."); }

                    }

                    // Method horizontal padding, written into Width in place.
                    if (pMenuElementMethodNavigationItem.InnerElementsPaddingHorizontal.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem.InnerElementsPaddingHorizontal.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Width = (Int32)pMenuElementMethodNavigationItem.InnerElementsPaddingHorizontal.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.InnerElementsPaddingHorizontal' configuration item must be of type Int32."); }
                    }

                    // Method vertical padding, written into Height in place.
                    if (pMenuElementMethodNavigationItem.InnerElementsPaddingVertical.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem.InnerElementsPaddingVertical.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Height = (Int32)pMenuElementMethodNavigationItem.InnerElementsPaddingVertical.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.InnerElementsPaddingVertical' configuration item must be of type Int32."); }
                    }

                    // Shared maximum-width item, the same one the other variants read.
                    if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iMaximumWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMaxWidth' configuration item must be of type Int32."); }

                    }
                    // Editor maximum width from the shared View.Display item, identical for all
                    // three display variants.
                    if (CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iEditorMaxWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditorMaxWidth' configuration item must be of type Int32."); }

                    }
                    // Editor minimum width from the shared View.Display item.
                    if (CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iEditorMinWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditorMinWidth' configuration item must be of type Int32."); }

                    }

                    // Shared tooltip flag.
                    if (CConfiguration.Navigator._Common.DataReportInTooltip.IsDefined)
                    {
                        if (CConfiguration.Navigator._Common.DataReportInTooltip.Value.TypeCode == TypeCode.Boolean) { pDevParamConfig._bReportDataInfoToTooltip = (Boolean)CConfiguration.Navigator._Common.DataReportInTooltip.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Common.DataReportInTooltip' configuration item must be of type Boolean."); }
                    }

                    // Edit mode is stored, but this variant hides the buttons at the end whatever
                    // its value.
                    if (CConfiguration.Navigator._Common.EditMode.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value))
                        {
                            pDevParamConfig._enEditModeType = (enumDeviceParameterEditModeType)Enum.Parse(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Common.EditMode' configuration item has invalid value: {0}", CConfiguration.Navigator._Common.EditMode.Value.Value)); }
                    }


                  #region Editable mode style settings
                    // Editable is edited in place first, because the Edit and ReadOnly styles are
                    // copied from it.
                    pStyle = pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable);

                    // Method back color.
                    if (pMenuElementMethodNavigationItem.BackColor.IsDefined) { pStyle.BackColor = pMenuElementMethodNavigationItem.BackColor.Value.Value; }

                    // Method border color, which DrawBorder may clear.
                    if (pMenuElementMethodNavigationItem.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementMethodNavigationItem.BorderColor.Value.Value; }
                    
                    // DrawBorder false gives Color.Empty.
                    if (pMenuElementMethodNavigationItem.DrawBorder.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementMethodNavigationItem.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Method gradient Color1, keeping the current Color2.
                    if (pMenuElementMethodNavigationItem.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementMethodNavigationItem.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    // Method gradient Color2.
                    if (pMenuElementMethodNavigationItem.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementMethodNavigationItem.GradientBackColor2.Value.Value); }

                    // False empties the method gradient.
                    if (pMenuElementMethodNavigationItem.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementMethodNavigationItem.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }


                    // Method label link colors.
                    if (pMenuElementMethodNavigationItem._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementMethodNavigationItem._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementMethodNavigationItem._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementMethodNavigationItem._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementMethodNavigationItem._Label.LinkColor.Value.Value; }

                    // Method label colors.
                    if (pMenuElementMethodNavigationItem._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementMethodNavigationItem._Label.BackColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementMethodNavigationItem._Label.ForeColor.Value.Value; }

                    // Method label font with the common fallback.
                    if (pMenuElementMethodNavigationItem._Label.Font.IsDefined) { pStyle.Label.Font = pMenuElementMethodNavigationItem._Label.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Label.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // Method label alignment, converted through CCommonUsed.
                    if (pMenuElementMethodNavigationItem._Label.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementMethodNavigationItem._Label.TextAlign.Value.Value))
                        {
                            pStyle.Label.TextAlign = CCommonUsed.ConvertAlignmentHorizontalToContent((HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementMethodNavigationItem._Label.TextAlign.Value.Value.ToString(), true));
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementMethod.Label.TextAlign' configuration item has invalid value: {0}", pMenuElementMethodNavigationItem._Label.TextAlign.Value.Value)); }
                    }

                    // Method editor colors.
                    if (pMenuElementMethodNavigationItem._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementMethodNavigationItem._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementMethodNavigationItem._ValueEditor.ForeColor.Value.Value; }

                    // Method editor font with the common fallback.
                    if (pMenuElementMethodNavigationItem._ValueEditor.Font.IsDefined) { pStyle.Editor.Font = pMenuElementMethodNavigationItem._ValueEditor.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Editor.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // Only the string alignment is read here; NumericValueAlign keeps the editor
                    // default, and no unit items are read in this variant.
                    if (pMenuElementMethodNavigationItem._ValueEditor.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementMethodNavigationItem._ValueEditor.TextAlign.Value.Value))
                        {
                            pStyle.Editor.StringValueAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementMethodNavigationItem._ValueEditor.TextAlign.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementMethod.ValueEditor.TextAlign' configuration item has invalid value: {0}", pMenuElementMethodNavigationItem._ValueEditor.TextAlign.Value.Value)); }
                    }


                    // there will be no editing necessary
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.Edit] =  new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                  #endregion
                                        
                  #region ReadOnly mode style settings
                    // ReadOnly is a copy of Editable taken after the Edit copy. Both inherit the
                    // same finished Editable values.
                    pStyle = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                    // Read-only back color for methods.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode.BackColor.IsDefined) { pStyle.BackColor = pMenuElementMethodNavigationItem._ReadOnlyMode.BackColor.Value.Value; }

                    // Read-only border color for methods.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementMethodNavigationItem._ReadOnlyMode.BorderColor.Value.Value; }

                    // Read-only DrawBorder rule.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode.DrawBorder.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem._ReadOnlyMode.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementMethodNavigationItem._ReadOnlyMode.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.ReadOnlyMode.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Read-only gradient halves for methods.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementMethodNavigationItem._ReadOnlyMode.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    if (pMenuElementMethodNavigationItem._ReadOnlyMode.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementMethodNavigationItem._ReadOnlyMode.GradientBackColor2.Value.Value); }

                    // False empties the read-only gradient.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementMethodNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementMethodNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMethod.ReadOnlyMode.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }

                    // Read-only link colors for methods.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementMethodNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementMethodNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementMethodNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementMethodNavigationItem._ReadOnlyMode._Label.LinkColor.Value.Value; }

                    // Only label colors are read for method read-only mode; the editor and unit
                    // keep the Editable values.
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementMethodNavigationItem._ReadOnlyMode._Label.BackColor.Value.Value; }
                    if (pMenuElementMethodNavigationItem._ReadOnlyMode._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementMethodNavigationItem._ReadOnlyMode._Label.ForeColor.Value.Value; }

                    // Replaces the default ReadOnly entry.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.ReadOnly] = pStyle;

                    // BrowseOnly gets a separate copy of the read-only style.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.BrowseOnly] = new CDeviceParameterStyle(pStyle);
                }
                  #endregion

                // For every mode, including when the branch was null, the status icon, source
                // icon, unit and all three buttons are hidden.
                foreach (EnumDeviceParameterMode enMode in Enum.GetValues(typeof(EnumDeviceParameterMode)))
                {
                    pStyle = pDevParamConfig.GetStyle(enMode);
                    // Hiding the status icon here leaves the constructor's AfterLabel position
                    // unused in this variant.
                    pStyle.StatusIcon.Visible = false;
                    pStyle.SourceIcon.Visible = false;
                    pStyle.Unit.Visible = false;
                    pStyle.EditButton.Visible = false;
                    pStyle.CancelButton.Visible = false;
                    pStyle.HelpButton.Visible = false;
                }

                // Stored only after the hide loop, so the cached instance already has these
                // elements hidden.
                _DisplayDevParamMethodConf = pDevParamConfig;
            }

            // Every later call returns this cached object.
            return _DisplayDevParamMethodConf;
        }
        /// <summary>
        /// Initialize the configuration data for a customized look and feel
        /// </summary>
        public static CDeviceParameterConfiguration GetMenuElementEditDisplayConfiguration()
        {
            // Lazily builds the edit-display variant once.
            if (_DisplayDevParamEditDisplayConf == null)
            {
                // Defaults cover everything the branch leaves out, including FlatBitEnums and
                // NumericValueAlign.
                CDeviceParameterConfiguration pDevParamConfig = new CDeviceParameterConfiguration();

                // Element items come from View.Display.MenuElementEditDisplay.
                CConfigurationNavigator.CViewNavigationItem.CDisplayNavigationItem.CMenuElementEditDisplayNavigationItem pMenuElementEditDisplayNavigationItem = CConfiguration.Navigator._View._Display._MenuElementEditDisplay;

                CDeviceParameterStyle pStyle;

                // A null branch still leads to the hiding loop at the end.
                if (pMenuElementEditDisplayNavigationItem != null)
                {
                    // Edit-display border size; Int32 only.
                    if (pMenuElementEditDisplayNavigationItem.BorderSize.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem.BorderSize.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iBorderSize = (Int32)pMenuElementEditDisplayNavigationItem.BorderSize.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.BorderSize' configuration item must be of type Int32."); }

                    }

                    // Edit-display horizontal padding.
                    if (pMenuElementEditDisplayNavigationItem.InnerElementsPaddingHorizontal.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem.InnerElementsPaddingHorizontal.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Width = (Int32)pMenuElementEditDisplayNavigationItem.InnerElementsPaddingHorizontal.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.InnerElementsPaddingHorizontal' configuration item must be of type Int32."); }
                    }

                    // Edit-display vertical padding.
                    if (pMenuElementEditDisplayNavigationItem.InnerElementsPaddingVertical.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem.InnerElementsPaddingVertical.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._sElementsPadding.Height = (Int32)pMenuElementEditDisplayNavigationItem.InnerElementsPaddingVertical.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.InnerElementsPaddingVertical' configuration item must be of type Int32."); }
                    }

                    // The position is parsed and stored, although the loop at the end hides the
                    // status icon in every mode.
                    if (pMenuElementEditDisplayNavigationItem._StatusIcon.Position.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(enumDeviceParameterStatusIconPosition), pMenuElementEditDisplayNavigationItem._StatusIcon.Position.Value.Value))
                        {
                            pDevParamConfig._enStatusIconPosition = (enumDeviceParameterStatusIconPosition)Enum.Parse(typeof(enumDeviceParameterStatusIconPosition), pMenuElementEditDisplayNavigationItem._StatusIcon.Position.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementEditDisplay.StatusIcon.Position' configuration item has invalid value: {0}", pMenuElementEditDisplayNavigationItem._StatusIcon.Position.Value.Value)); }
                    }

                    // Shared maximum-width item.
                    if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iMaximumWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementMaxWidth' configuration item must be of type Int32."); }

                    }
                    // Shared editor maximum width.
                    if (CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iEditorMaxWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementEditorMaxWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditorMaxWidth' configuration item must be of type Int32."); }

                    }
                    // Shared editor minimum width.
                    if (CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.IsDefined)
                    {
                        if (CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.Value.TypeCode == TypeCode.Int32) { pDevParamConfig._iEditorMinWidth = (Int32)CConfiguration.Navigator._View._Display.MenuElementEditorMinWidth.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditorMinWidth' configuration item must be of type Int32."); }

                    }

                    // Shared tooltip flag.
                    if (CConfiguration.Navigator._Common.DataReportInTooltip.IsDefined)
                    {
                        if (CConfiguration.Navigator._Common.DataReportInTooltip.Value.TypeCode == TypeCode.Boolean) { pDevParamConfig._bReportDataInfoToTooltip = (Boolean)CConfiguration.Navigator._Common.DataReportInTooltip.Value.Value; }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'Common.DataReportInTooltip' configuration item must be of type Boolean."); }
                    }

                    // Edit mode is stored; in this variant the buttons are hidden regardless.
                    if (CConfiguration.Navigator._Common.EditMode.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value))
                        {
                            pDevParamConfig._enEditModeType = (enumDeviceParameterEditModeType)Enum.Parse(typeof(enumDeviceParameterEditModeType), CConfiguration.Navigator._Common.EditMode.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'Common.EditMode' configuration item has invalid value: {0}", CConfiguration.Navigator._Common.EditMode.Value.Value)); }
                    }


                  #region Editable mode style settings
                    // Editable is edited in place and must be finished before the copies below are
                    // taken.
                    pStyle = pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable);

                    // Edit-display back color.
                    if (pMenuElementEditDisplayNavigationItem.BackColor.IsDefined) { pStyle.BackColor = pMenuElementEditDisplayNavigationItem.BackColor.Value.Value; }

                    // Edit-display border color.
                    if (pMenuElementEditDisplayNavigationItem.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementEditDisplayNavigationItem.BorderColor.Value.Value; }
                    
                    // DrawBorder false clears the border color.
                    if (pMenuElementEditDisplayNavigationItem.DrawBorder.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementEditDisplayNavigationItem.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Edit-display gradient Color1.
                    if (pMenuElementEditDisplayNavigationItem.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementEditDisplayNavigationItem.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    // Edit-display gradient Color2.
                    if (pMenuElementEditDisplayNavigationItem.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementEditDisplayNavigationItem.GradientBackColor2.Value.Value); }

                    // False empties the gradient.
                    if (pMenuElementEditDisplayNavigationItem.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementEditDisplayNavigationItem.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }


                    // Edit-display label link colors.
                    if (pMenuElementEditDisplayNavigationItem._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementEditDisplayNavigationItem._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementEditDisplayNavigationItem._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementEditDisplayNavigationItem._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementEditDisplayNavigationItem._Label.LinkColor.Value.Value; }

                    // Edit-display label colors.
                    if (pMenuElementEditDisplayNavigationItem._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementEditDisplayNavigationItem._Label.BackColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementEditDisplayNavigationItem._Label.ForeColor.Value.Value; }

                    // Label font with the common fallback.
                    if (pMenuElementEditDisplayNavigationItem._Label.Font.IsDefined) { pStyle.Label.Font = pMenuElementEditDisplayNavigationItem._Label.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Label.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // Label alignment converted through CCommonUsed.
                    if (pMenuElementEditDisplayNavigationItem._Label.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementEditDisplayNavigationItem._Label.TextAlign.Value.Value))
                        {
                            pStyle.Label.TextAlign = CCommonUsed.ConvertAlignmentHorizontalToContent((HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementEditDisplayNavigationItem._Label.TextAlign.Value.Value.ToString(), true));
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementEditDisplay.Label.TextAlign' configuration item has invalid value: {0}", pMenuElementEditDisplayNavigationItem._Label.TextAlign.Value.Value)); }
                    }

                    // Edit-display editor colors.
                    if (pMenuElementEditDisplayNavigationItem._ValueEditor.BackColor.IsDefined) { pStyle.Editor.BackColor = pMenuElementEditDisplayNavigationItem._ValueEditor.BackColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._ValueEditor.ForeColor.IsDefined) { pStyle.Editor.ForeColor = pMenuElementEditDisplayNavigationItem._ValueEditor.ForeColor.Value.Value; }

                    // Editor font with the common fallback.
                    if (pMenuElementEditDisplayNavigationItem._ValueEditor.Font.IsDefined) { pStyle.Editor.Font = pMenuElementEditDisplayNavigationItem._ValueEditor.Font.Value.Value; }
                    else if (CConfiguration.Navigator._Common.DefaultFont.IsDefined) { pStyle.Editor.Font = CConfiguration.Navigator._Common.DefaultFont.Value.Value; }

                    // String alignment only; no numeric alignment or unit items are read here.
                    if (pMenuElementEditDisplayNavigationItem._ValueEditor.TextAlign.IsDefined)
                    {
                        if (Enum.IsDefined(typeof(HorizontalAlignment), pMenuElementEditDisplayNavigationItem._ValueEditor.TextAlign.Value.Value))
                        {
                            pStyle.Editor.StringValueAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), pMenuElementEditDisplayNavigationItem._ValueEditor.TextAlign.Value.Value.ToString(), true);
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, string.Format("The 'View.Display.MenuElementEditDisplay.ValueEditor.TextAlign' configuration item has invalid value: {0}", pMenuElementEditDisplayNavigationItem._ValueEditor.TextAlign.Value.Value)); }
                    }

                  #endregion

                  #region Edit mode style settings

                    // there will be no editing necessary
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.Edit] = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));
                  #endregion
                                        
                  #region ReadOnly mode style settings
                    // ReadOnly is built from the finished Editable style, after the Edit copy has
                    // been stored.
                    pStyle = new CDeviceParameterStyle(pDevParamConfig.GetStyle(EnumDeviceParameterMode.Editable));

                    // Read-only back color for edit display.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.BackColor.IsDefined) { pStyle.BackColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode.BackColor.Value.Value; }

                    // Read-only border color for edit display.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.BorderColor.IsDefined) { pStyle.BorderColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode.BorderColor.Value.Value; }

                    // Read-only DrawBorder rule.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.DrawBorder.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.DrawBorder.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementEditDisplayNavigationItem._ReadOnlyMode.DrawBorder.Value.Value) { pStyle.BorderColor = Color.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.ReadOnlyMode.DrawBorder' configuration item must be of type Boolean."); }
                    }

                    // Read-only gradient halves for edit display.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.GradientBackColor1.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pMenuElementEditDisplayNavigationItem._ReadOnlyMode.GradientBackColor1.Value.Value, pStyle.GradienBackColor.Color2); }

                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.GradientBackColor2.IsDefined) { pStyle.GradienBackColor = new SGradientColor(pStyle.GradienBackColor.Color1, pMenuElementEditDisplayNavigationItem._ReadOnlyMode.GradientBackColor2.Value.Value); }

                    // False empties the read-only gradient.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.DrawGradientBackground.IsDefined)
                    {
                        if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.TypeCode == TypeCode.Boolean)
                        {
                            if (!(Boolean)pMenuElementEditDisplayNavigationItem._ReadOnlyMode.DrawGradientBackground.Value.Value) { pStyle.GradienBackColor = SGradientColor.Empty; }
                        }
                        else { BrinoLin.Infrastructure.Logging.Log.Error(null, "The 'View.Display.MenuElementEditDisplay.ReadOnlyMode.DrawGradientBackground' configuration item must be of type Boolean."); }
                    }

                    // Read-only link colors for edit display.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.IsDefined) { pStyle.Label.ActiveLinkColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.ActiveLinkColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.IsDefined) { pStyle.Label.DisabledLinkColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.DisabledLinkColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.IsDefined) { pStyle.Label.VisitedLinkColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.VisitedLinkColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.LinkColor.IsDefined) { pStyle.Label.LinkColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.LinkColor.Value.Value; }

                    // Only label colors are read for read-only mode here; the editor keeps the
                    // Editable colors.
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.BackColor.IsDefined) { pStyle.Label.BackColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.BackColor.Value.Value; }
                    if (pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.ForeColor.IsDefined) { pStyle.Label.ForeColor = pMenuElementEditDisplayNavigationItem._ReadOnlyMode._Label.ForeColor.Value.Value; }

                    // Replaces the default ReadOnly entry.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.ReadOnly] = pStyle;

                    // BrowseOnly gets its own copy of the read-only style.
                    pDevParamConfig._htStyles[EnumDeviceParameterMode.BrowseOnly] = new CDeviceParameterStyle(pStyle);
                }
                  #endregion

                // Same hiding as the method variant, applied to every mode's style.
                foreach (EnumDeviceParameterMode enMode in Enum.GetValues(typeof(EnumDeviceParameterMode)))
                {
                    pStyle = pDevParamConfig.GetStyle(enMode);
                    // The status icon, source icon and unit are hidden together with the three
                    // buttons.
                    pStyle.StatusIcon.Visible = false;
                    pStyle.SourceIcon.Visible = false;
                    pStyle.Unit.Visible = false;
                    pStyle.EditButton.Visible = false;
                    pStyle.CancelButton.Visible = false;
                    pStyle.HelpButton.Visible = false;
                }

                // Cached after hiding, so callers never see a half-built instance from this
                // method.
                _DisplayDevParamEditDisplayConf = pDevParamConfig;
            }

            // The same cached instance is returned on every later call.
            return _DisplayDevParamEditDisplayConf;
        }

        #endregion
        #endregion
        #region public properties

        /// <summary>
        /// Get a value that indicate whether empty bit enumeration items will be shown in flat view or not.
        /// </summary>
        public Boolean FlatBitEnums
        {
            // Read-only property; the value can only come from the constructors or a factory
            // method.
            get { return _bFlatBitEnums; }
        }

        /// <summary>
        /// Get a value that indicate whether data report info appears in tooltip or not.
        /// </summary>
        public Boolean ReportDataInfoToTooltip
        {
            // Read-only property, filled from Common.DataReportInTooltip by the factory methods.
            get { return _bReportDataInfoToTooltip; }
        }

        /// <summary>
        /// Get or set an integer value defining the control's border width in pixels.
        /// </summary>
        public Int32 BorderSize
        {
            // The setter changes this instance only. On an object returned by a factory method,
            // that is the shared cached instance.
            get { return _iBorderSize; }
            set { _iBorderSize = value; }
        }

        /// <summary>
        /// Get or set the horizontal and vertical padding distance to space the internal items apart.
        /// </summary>
        public Size ElementsPadding
        {
            // The getter returns a copy of the Size struct, so the padding must be changed by
            // assigning a whole new Size through the setter.
            get { return _sElementsPadding; }
            set { _sElementsPadding = value; }
        }

        /// <summary>
        /// Get or set the indication where to position the display status icons
        /// </summary>
        public enumDeviceParameterStatusIconPosition StatusIconPosition
        {
            // The setter exists, but the method and edit-display variants hide the status icon
            // anyway.
            get { return _enStatusIconPosition; }
            set { _enStatusIconPosition = value; }
        }

        /// <summary>
        /// Get or set the indication to toggle the direct or indirect mode for navigation.
        /// </summary>
        public enumDeviceParameterEditModeType EditModeType
        {
            // Changing this after GetMenuElementParameterConfiguration has run does not bring back
            // the buttons; they were hidden while the instance was built.
            get { return _enEditModeType; }
            set { _enEditModeType = value; }
        }
        /// <summary>
        /// Get or set the indication if menu elements shall be clipped to that width.	
        /// </summary>
        /// <remarks>
        /// Values greater than zero (0) defines a maximum pixel based dimension,
		/// values lesser than zero (0) defines a rate of the maximum screen width or
		/// the value zero (0) defines that there is no maximum width.
        /// </remarks>
        public Int32 MaximumWidth
        {
            // Plain field access. For the header variant, the value comes from
            // View.Display.MenuElementMaxWidth.
            get { return _iMaximumWidth; }
            set { _iMaximumWidth = value; }
        }

        /// <summary>
        /// Get the indication if menu elements shall be clipped at it's editor to that width.	
        /// </summary>
        /// <remarks>
        /// Values greater than zero (0) defines a maximum pixel based dimension,
		/// values lesser than or equal to zero (0) defines that there is no maximum width.
        /// </remarks>
        public Int32 EditorMaxWidth
        {
            // There is no setter; the value comes only from the View.Display factory methods or a
            // copy.
            get { return _iEditorMaxWidth; }
        }
        /// <summary>
        /// Get the indication if menu elements shall be enlarged at it's editor to that width.	
        /// </summary>
        /// <remarks>
        /// Values greater than zero (0) defines a maximum pixel based dimension,
		/// values lesser than or equal to zero (0) defines that there is no enlargement of the width.
        /// </remarks>
        public Int32 EditorMinWidth
        {
            // There is no setter; it is 0 in the header variant and in default instances.
            get { return _iEditorMinWidth; }
        }
        #endregion
    }
}
