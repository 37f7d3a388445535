/*
 * Builds a fixed tree of navigation nodes that mirrors the layout of a UI configuration, so a
 * caller reaches one setting through a chain of fields such as navigator._View._Display._Label...
 * down to a leaf. The root holds the configuration collection and returns it from its GetValue
 * override. Every other node is created with a name string and the node that built it, and both
 * are passed on to the base class. Fields whose names start with an underscore hold group nodes of
 * types declared in this file; the other fields hold leaf nodes of value, color, font or control
 * kind. The constructors build the whole tree eagerly, top-down, and every link is readonly, so
 * the tree's shape cannot change once the navigator exists.
 */
using System;
using ZenbeFen.WinForms.Configuration;

namespace ZenbeFen.GenericUI.Framework.Configuration
{
    /// <summary>
    /// This class is a navigational class that helps to read and change UI configuration values.
    /// It uses the fluent - wrapper approach - 
    /// to make sure there is no danger to access wrong properties or provide wrong parameters,
    /// because all configuration value access methods depends on the current navigation position.
    /// The member names are identical with the configuration member names, so the correct value
    /// access methods are invoked.
    /// The navigation is done by simple dot-statements based on the member names from
    /// the root to the final item.
    /// </summary>
    public class CConfigurationNavigator : CNavigationItem
    {
        #region Local Members
        /// <summary>
        /// Holds the collection passed to the constructor and is the root's value, returned by
        /// GetValue. It is assigned only in the constructor, after the null check and before any
        /// child node is built, so it is never null on a constructed navigator.
        /// </summary>
        private CConfigurationItemCollection _pUIConfiguration;
        #endregion

        #region Navigation Items
        /// <summary>
        /// Top-level group created with the name "Common" and the navigator as its parent. It is
        /// one of seven top-level groups, all built in the root constructor in the order they
        /// appear there.
        /// </summary>
        public readonly CCommonNavigationItem           _Common;

        /// <summary>
        /// Group whose children are all leaves: one font node and seven value nodes, with no nested
        /// groups. Its constructor is internal, so code outside this assembly can only reach an
        /// instance through the root's _Common field, never create one.
        /// </summary>
        public class CCommonNavigationItem : CNavigationItem
        {
            public readonly CFontNavigationItem         DefaultFont;
            public readonly CValueNavigationItem        ShowHelpWhenPrivateDialogsDisallowed;
            public readonly CValueNavigationItem        DtmHelpFile;
            public readonly CValueNavigationItem        TopControl;
            public readonly CValueNavigationItem        EddMenuStyleAttributeSupported;
            public readonly CValueNavigationItem        EditMode;
            public readonly CValueNavigationItem        MenuContextHelpEnabled;
            public readonly CValueNavigationItem        DataReportInTooltip;
            /// <summary>
            /// Passes the name and parent straight to the base class and then builds every child
            /// with this node as the parent. Through that, the parent chain of each leaf leads back
            /// to the navigator. The string given to each child matches its field name here because
            /// leaf fields carry no underscore prefix. Changing a field name does not change the
            /// string, and the reverse is true as well; the two must be kept in step by hand.
            /// </summary>
            internal CCommonNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                // The only font leaf in this group. It is built like the value leaves but has its
                // own node type, so the access methods it offers differ from those of a
                // CValueNavigationItem.
                DefaultFont = new CFontNavigationItem("DefaultFont", this);
                ShowHelpWhenPrivateDialogsDisallowed = new CValueNavigationItem("ShowHelpWhenPrivateDialogsDisallowed", this);
                DtmHelpFile = new CValueNavigationItem("DtmHelpFile", this);
                TopControl = new CValueNavigationItem("TopControl", this);
                EddMenuStyleAttributeSupported = new CValueNavigationItem("EddMenuStyleAttributeSupported", this);
                // This EditMode is a value leaf. The name "EditMode" is also used, at other paths,
                // for group nodes of type CEditModeNavigationItem; those are unrelated objects,
                // and a node is told apart from them only by its parent chain.
                EditMode = new CValueNavigationItem("EditMode", this);
                MenuContextHelpEnabled = new CValueNavigationItem("MenuContextHelpEnabled", this);
                DataReportInTooltip = new CValueNavigationItem("DataReportInTooltip", this);
            }
        }
        /// <summary>
        /// Top-level group created with the name "Header". It holds the deepest subtree under the
        /// root outside the View group.
        /// </summary>
        public readonly CHeaderNavigationItem           _Header;

        /// <summary>
        /// Mixes leaves with a single nested group, _MenuElementParameter. Its constructor builds
        /// that group third, between two leaves; only the order inside the constructor decides
        /// creation order, not the order of the field declarations.
        /// </summary>
        public class CHeaderNavigationItem : CNavigationItem
        {
            public readonly CValueNavigationItem        Visible;
            public readonly CColorNavigationItem        ManufacturerLogoTransparentColor;
            /// <summary>
            /// Built with the name "MenuElementParameter" and no underscore. The View._Display
            /// group declares a class with the same name and the same members. The two are separate
            /// declarations, so an edit to one class is not carried over to the other.
            /// </summary>
            public readonly CMenuElementParameterNavigationItem  _MenuElementParameter;

            /// <summary>
            /// Group with 17 children: five nested groups (_Unit, _StatusIcon, _ReadOnlyMode,
            /// _Label, _ValueEditor, _EditMode minus one, see constructor) and leaves for borders,
            /// padding, gradients and colors. Nested classes here reuse simple names such as
            /// CLabelNavigationItem that also appear one level deeper; C# resolves each use to the
            /// innermost enclosing declaration.
            /// </summary>
            public class CMenuElementParameterNavigationItem : CNavigationItem
            {
                /// <summary>
                /// Group created with the name "Unit". Its type is the CUnitNavigationItem declared
                /// directly in this class, not the smaller one nested inside the read-only and edit
                /// mode groups.
                /// </summary>
                public readonly CUnitNavigationItem _Unit;

                /// <summary>
                /// Unit group at the parameter level with three children: two colors and a font.
                /// The Unit groups nested under _ReadOnlyMode and _EditMode have only the two
                /// colors.
                /// </summary>
                public class CUnitNavigationItem : CNavigationItem
                {
                    public readonly CColorNavigationItem ForeColor;
                    public readonly CColorNavigationItem BackColor;
                    public readonly CFontNavigationItem Font;
                    /// <summary>
                    /// Builds the two color leaves and the font leaf, each with this group as
                    /// parent, so their names sit under "Unit" in the chain of names.
                    /// </summary>
                    internal CUnitNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        ForeColor = new CColorNavigationItem("ForeColor", this);
                        BackColor = new CColorNavigationItem("BackColor", this);
                        Font      = new CFontNavigationItem("Font", this);
                    }
                }
                /// <summary>
                /// Group created with the name "StatusIcon" that has a single child.
                /// </summary>
                public readonly CStatusIconNavigationItem _StatusIcon;

                /// <summary>
                /// Holds only a Position value leaf. The group still exists as its own node so that
                /// Position sits under "StatusIcon" in the chain of names rather than directly
                /// under the parameter group.
                /// </summary>
                public class CStatusIconNavigationItem : CNavigationItem
                {
                    public readonly CValueNavigationItem Position;
                    internal CStatusIconNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        // Single value leaf. The same leaf name "Position" also appears under
                        // View._MenuTree, as a different node at a different path.
                        Position = new CValueNavigationItem("Position", this);
                    }
                }
                /// <summary>
                /// Value leaf. It appears in both MenuElementParameter groups and in neither the
                /// edit display nor the method group.
                /// </summary>
                public readonly CValueNavigationItem FlatBitEnums;
                /// <summary>
                /// Group created with the name "ReadOnlyMode". Its class has the same members as
                /// the class behind _EditMode, but the two are declared separately.
                /// </summary>
                public readonly CReadOnlyModeNavigationItem _ReadOnlyMode;

                /// <summary>
                /// Read-only mode group with nine children: three nested groups (_Label, _Unit,
                /// _ValueEditor) and six leaves for border and background. Inside this class the
                /// simple names CLabelNavigationItem, CUnitNavigationItem and
                /// CValueEditorNavigationItem resolve to the classes nested here, not to the
                /// same-named classes of the parameter group.
                /// </summary>
                public class CReadOnlyModeNavigationItem : CNavigationItem
                {
                    public readonly CValueNavigationItem   DrawBorder;
                    public readonly CColorNavigationItem   GradientBackColor2;
                    /// <summary>
                    /// Created with the name "Label". Because of name lookup, the type here is the
                    /// six-color label class nested just below, not the parameter-level label that
                    /// also has Font and TextAlign.
                    /// </summary>
                    public readonly CLabelNavigationItem   _Label;

                    /// <summary>
                    /// Label group with six color leaves only. It has no font and no alignment
                    /// leaf, unlike the label class declared directly under the parameter group.
                    /// </summary>
                    public class CLabelNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   LinkColor;
                        public readonly CColorNavigationItem   ActiveLinkColor;
                        public readonly CColorNavigationItem   VisitedLinkColor;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CColorNavigationItem   DisabledLinkColor;
                        /// <summary>
                        /// Builds the six color leaves in declaration order, each with this label
                        /// group as parent.
                        /// </summary>
                        internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            LinkColor = new CColorNavigationItem("LinkColor", this);
                            ActiveLinkColor = new CColorNavigationItem("ActiveLinkColor", this);
                            VisitedLinkColor = new CColorNavigationItem("VisitedLinkColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                            DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                        }
                    }
                    /// <summary>
                    /// Declared after _Label, which has no effect. The constructor below builds
                    /// GradientBackColor2, then _Label, then GradientBackColor1.
                    /// </summary>
                    public readonly CColorNavigationItem   GradientBackColor1;
                    /// <summary>
                    /// Created with the name "Unit". It resolves to the two-color class nested in
                    /// this read-only mode class.
                    /// </summary>
                    public readonly CUnitNavigationItem   _Unit;

                    /// <summary>
                    /// Two-color Unit group. It shares its simple name with the three-member Unit
                    /// class one level up, and only the enclosing class tells the two apart.
                    /// </summary>
                    public class CUnitNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   BackColor;
                        /// <summary>
                        /// Builds ForeColor and BackColor under this group, which nests them as
                        /// read-only mode → Unit → color in the chain of names.
                        /// </summary>
                        internal CUnitNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    /// <summary>
                    /// Color leaf for the border of the read-only mode group, separate from the
                    /// BorderColor leaf of the parameter group itself.
                    /// </summary>
                    public readonly CColorNavigationItem   BorderColor;
                    /// <summary>
                    /// Created with the name "ValueEditor". It resolves to the two-color class
                    /// nested here, not to the five-member value editor of the parameter group.
                    /// </summary>
                    public readonly CValueEditorNavigationItem   _ValueEditor;

                    /// <summary>
                    /// Value editor group with only foreground and background colors. It has no
                    /// font, alignment or numeric alignment leaves.
                    /// </summary>
                    public class CValueEditorNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   BackColor;
                        /// <summary>
                        /// Builds the two color leaves with this group as parent.
                        /// </summary>
                        internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    /// <summary>
                    /// Value leaf paired with the two gradient color leaves of this group.
                    /// </summary>
                    public readonly CValueNavigationItem   DrawGradientBackground;
                    public readonly CColorNavigationItem   BackColor;
                    /// <summary>
                    /// Builds all nine children. Every readonly field declared in this class is
                    /// assigned exactly once here. A field added above but left out of this list
                    /// would stay null, and the fault would only show when a caller navigated
                    /// through it.
                    /// </summary>
                    internal CReadOnlyModeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        DrawBorder            = new CValueNavigationItem("DrawBorder", this);
                        GradientBackColor2    = new CColorNavigationItem("GradientBackColor2", this);
                        // The string is "Label" without the underscore of the field name, the same
                        // rule every group field follows.
                        _Label                = new CLabelNavigationItem("Label", this);
                        GradientBackColor1    = new CColorNavigationItem("GradientBackColor1", this);
                        _Unit                 = new CUnitNavigationItem("Unit", this);
                        BorderColor           = new CColorNavigationItem("BorderColor", this);
                        _ValueEditor          = new CValueEditorNavigationItem("ValueEditor", this);
                        DrawGradientBackground= new CValueNavigationItem("DrawGradientBackground", this);
                        BackColor             = new CColorNavigationItem("BackColor", this);
                    }
                }
                /// <summary>
                /// Created with the name "Label". Here the type is the eight-member label class
                /// declared directly in the parameter group.
                /// </summary>
                public readonly CLabelNavigationItem   _Label;

                /// <summary>
                /// Label group with a font leaf, six color leaves and a TextAlign value leaf. The
                /// smaller label classes in the read-only and edit mode groups lack the font and
                /// the alignment.
                /// </summary>
                public class CLabelNavigationItem : CNavigationItem
                {
                    public readonly CFontNavigationItem    Font;
                    public readonly CColorNavigationItem   DisabledLinkColor;
                    public readonly CColorNavigationItem   ForeColor;
                    public readonly CColorNavigationItem   ActiveLinkColor;
                    public readonly CColorNavigationItem   LinkColor;
                    public readonly CColorNavigationItem   VisitedLinkColor;
                    public readonly CValueNavigationItem   TextAlign;
                    public readonly CColorNavigationItem   BackColor;
                    /// <summary>
                    /// Builds all eight leaves, with the font first. The order has no visible
                    /// effect beyond the order of creation.
                    /// </summary>
                    internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        Font = new CFontNavigationItem("Font", this);
                        DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                        ForeColor         = new CColorNavigationItem("ForeColor", this);
                        ActiveLinkColor   = new CColorNavigationItem("ActiveLinkColor", this);
                        LinkColor         = new CColorNavigationItem("LinkColor", this);
                        VisitedLinkColor  = new CColorNavigationItem("VisitedLinkColor", this);
                        TextAlign         = new CValueNavigationItem("TextAlign", this);
                        BackColor         = new CColorNavigationItem("BackColor", this);
                    }
                }
                /// <summary>
                /// Value leaf for the border size. BorderColor and DrawBorder follow a few fields
                /// below.
                /// </summary>
                public readonly CValueNavigationItem   BorderSize;
                /// <summary>
                /// Leaf of control kind. Its node type, CControlNavigationItem, is used throughout
                /// this file wherever a group carries a "Control" entry.
                /// </summary>
                public readonly CControlNavigationItem   Control;
                public readonly CColorNavigationItem   BorderColor;
                public readonly CValueNavigationItem   DrawBorder;
                /// <summary>
                /// Vertical padding value leaf. InnerElementsPaddingHorizontal is declared
                /// separately, four fields below, and the two are independent nodes.
                /// </summary>
                public readonly CValueNavigationItem   InnerElementsPaddingVertical;
                public readonly CValueNavigationItem   DrawGradientBackground;
                public readonly CColorNavigationItem   GradientBackColor2;
                public readonly CColorNavigationItem   BackColor;
                public readonly CValueNavigationItem   InnerElementsPaddingHorizontal;
                public readonly CColorNavigationItem   GradientBackColor1;
                /// <summary>
                /// Created with the name "ValueEditor". It resolves to the five-member class
                /// declared just below.
                /// </summary>
                public readonly CValueEditorNavigationItem   _ValueEditor;

                /// <summary>
                /// Parameter-level value editor with five leaves: two colors, a font, TextAlign and
                /// NumericValueAlign. The value editor classes under the edit display and method
                /// groups have no NumericValueAlign; the ones inside the read-only and edit mode
                /// groups have only the two colors.
                /// </summary>
                public class CValueEditorNavigationItem : CNavigationItem
                {
                    public readonly CColorNavigationItem   ForeColor;
                    public readonly CValueNavigationItem   TextAlign;
                    public readonly CColorNavigationItem   BackColor;
                    public readonly CFontNavigationItem   Font;
                    public readonly CValueNavigationItem   NumericValueAlign;
                    /// <summary>
                    /// Builds the five leaves with this editor group as parent.
                    /// </summary>
                    internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        ForeColor = new CColorNavigationItem("ForeColor", this);
                        TextAlign = new CValueNavigationItem("TextAlign", this);
                        BackColor = new CColorNavigationItem("BackColor", this);
                        Font = new CFontNavigationItem("Font", this);
                        NumericValueAlign = new CValueNavigationItem("NumericValueAlign", this);
                    }
                }
                /// <summary>
                /// Created with the name "EditMode". It is a group here, while the top-level
                /// _Common group uses the same name for a value leaf.
                /// </summary>
                public readonly CEditModeNavigationItem _EditMode;

                /// <summary>
                /// Edit mode group. Its nine members match the read-only mode group member for
                /// member, including the nested Label, Unit and ValueEditor. The classes are
                /// separate, so an edit to one mode's class leaves the other unchanged.
                /// </summary>
                public class CEditModeNavigationItem : CNavigationItem
                {
                    public readonly CValueNavigationItem DrawBorder;
                    public readonly CColorNavigationItem GradientBackColor2;
                    public readonly CLabelNavigationItem _Label;
                    /// <summary>
                    /// Six-color label class for edit mode, declared without a blank line before it
                    /// and otherwise identical in shape to the one in read-only mode.
                    /// </summary>
                    public class CLabelNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   LinkColor;
                        public readonly CColorNavigationItem   ActiveLinkColor;
                        public readonly CColorNavigationItem   VisitedLinkColor;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CColorNavigationItem   DisabledLinkColor;
                        internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            LinkColor = new CColorNavigationItem("LinkColor", this);
                            ActiveLinkColor = new CColorNavigationItem("ActiveLinkColor", this);
                            VisitedLinkColor = new CColorNavigationItem("VisitedLinkColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                            DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                        }
                    }
                    public readonly CColorNavigationItem GradientBackColor1;
                    public readonly CUnitNavigationItem _Unit;
                    /// <summary>
                    /// Two-color Unit class for edit mode. Inside CEditModeNavigationItem, the
                    /// simple name CUnitNavigationItem resolves here.
                    /// </summary>
                    public class CUnitNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   BackColor;
                        internal CUnitNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    public readonly CColorNavigationItem BorderColor;
                    public readonly CValueEditorNavigationItem _ValueEditor;
                    /// <summary>
                    /// Two-color value editor for edit mode. Inside CEditModeNavigationItem, the
                    /// simple name CValueEditorNavigationItem resolves here.
                    /// </summary>
                    public class CValueEditorNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   BackColor;
                        internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    public readonly CValueNavigationItem DrawGradientBackground;
                    public readonly CColorNavigationItem BackColor;
                    /// <summary>
                    /// Builds the nine children in the same order as the read-only mode
                    /// constructor, which keeps the two modes easy to compare line by line.
                    /// </summary>
                    internal CEditModeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        DrawBorder            = new CValueNavigationItem("DrawBorder", this);
                        GradientBackColor2    = new CColorNavigationItem("GradientBackColor2", this);
                        _Label                = new CLabelNavigationItem("Label", this);
                        GradientBackColor1    = new CColorNavigationItem("GradientBackColor1", this);
                        _Unit                 = new CUnitNavigationItem("Unit", this);
                        BorderColor           = new CColorNavigationItem("BorderColor", this);
                        _ValueEditor          = new CValueEditorNavigationItem("ValueEditor", this);
                        DrawGradientBackground= new CValueNavigationItem("DrawGradientBackground", this);
                        BackColor             = new CColorNavigationItem("BackColor", this);
                    }
                }
                /// <summary>
                /// Builds all 17 children, with this group as their parent. Each nested group's
                /// constructor runs to completion before the next line, so the whole _Unit subtree
                /// exists before _StatusIcon is started, and so on down to _EditMode.
                /// </summary>
                internal CMenuElementParameterNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    // Leaves here and groups nested deeper share names such as "Unit", "Label" and
                    // "ValueEditor"; each name only identifies a node when read with its parents.
                    _Unit = new CUnitNavigationItem("Unit", this);
                    _StatusIcon = new CStatusIconNavigationItem("StatusIcon", this);
                    FlatBitEnums         = new CValueNavigationItem("FlatBitEnums", this);
                    _ReadOnlyMode        = new CReadOnlyModeNavigationItem("ReadOnlyMode", this);
                    _Label               = new CLabelNavigationItem("Label", this);
                    BorderSize           = new CValueNavigationItem("BorderSize", this);
                    Control              = new CControlNavigationItem("Control", this);
                    BorderColor          = new CColorNavigationItem("BorderColor", this);
                    DrawBorder           = new CValueNavigationItem("DrawBorder", this);
                    InnerElementsPaddingVertical = new CValueNavigationItem("InnerElementsPaddingVertical", this);
                    DrawGradientBackground = new CValueNavigationItem("DrawGradientBackground", this);
                    GradientBackColor2   = new CColorNavigationItem("GradientBackColor2", this);
                    BackColor            = new CColorNavigationItem("BackColor", this);
                    InnerElementsPaddingHorizontal = new CValueNavigationItem("InnerElementsPaddingHorizontal", this);
                    GradientBackColor1   = new CColorNavigationItem("GradientBackColor1", this);
                    _ValueEditor         = new CValueEditorNavigationItem("ValueEditor", this);
                    // The last child built. Building _ReadOnlyMode and _EditMode alone creates two
                    // nine-member subtrees, each with three nested groups.
                    _EditMode            = new CEditModeNavigationItem("EditMode", this);
                }
            }
            /// <summary>
            /// Header-level Control leaf, a different node from the Control leaf inside
            /// _MenuElementParameter.
            /// </summary>
            public readonly CControlNavigationItem          Control;
            /// <summary>
            /// Color leaf. The field name and the string passed in its constructor are spelled
            /// identically, and a name-based match elsewhere has to use the same spelling.
            /// </summary>
            public readonly CColorNavigationItem            DTMLogoTranstarentColor;
            public readonly CValueNavigationItem            ManufacturerLogo;
            public readonly CColorNavigationItem            BackColor;
            public readonly CValueNavigationItem            DTMLogo;
            /// <summary>
            /// Builds the eight header children. The full _MenuElementParameter subtree is built
            /// while this constructor runs, so creating the header also creates every node below
            /// it.
            /// </summary>
            internal CHeaderNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                Visible = new CValueNavigationItem("Visible", this);
                ManufacturerLogoTransparentColor = new CColorNavigationItem("ManufacturerLogoTransparentColor", this);
                _MenuElementParameter = new CMenuElementParameterNavigationItem("MenuElementParameter", this);
                Control = new CControlNavigationItem("Control", this);
                DTMLogoTranstarentColor = new CColorNavigationItem("DTMLogoTranstarentColor", this);
                ManufacturerLogo = new CValueNavigationItem("ManufacturerLogo", this);
                BackColor        = new CColorNavigationItem("BackColor", this);
                DTMLogo = new CValueNavigationItem("DTMLogo", this);
            }
        }
        /// <summary>
        /// Top-level group created with the name "Menu".
        /// </summary>
        public readonly CMenuNavigationItem             _Menu;

        /// <summary>
        /// Three leaves: a background color, a control entry and a Visible value. Footer has
        /// exactly the same members in a separate class.
        /// </summary>
        public class CMenuNavigationItem : CNavigationItem
        {
            public readonly CColorNavigationItem          BackColor;
            public readonly CControlNavigationItem        Control;
            public readonly CValueNavigationItem          Visible;
            /// <summary>
            /// Builds the three leaves with this group as parent.
            /// </summary>
            internal CMenuNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                BackColor = new CColorNavigationItem("BackColor", this);
                Control   = new CControlNavigationItem("Control", this);
                Visible = new CValueNavigationItem("Visible", this);
            }
        }
        /// <summary>
        /// Top-level group created with the name "Toolbar".
        /// </summary>
        public readonly CToolbarNavigationItem          _Toolbar;

        /// <summary>
        /// Same three leaves as Menu, plus a ShowDDMnemonicButtonVisible value leaf, for four
        /// children.
        /// </summary>
        public class CToolbarNavigationItem : CNavigationItem
        {
            public readonly CColorNavigationItem          BackColor;
            public readonly CValueNavigationItem          ShowDDMnemonicButtonVisible;
            public readonly CControlNavigationItem        Control;
            public readonly CValueNavigationItem          Visible;
            /// <summary>
            /// Builds the four leaves. Visible is created last, after Control.
            /// </summary>
            internal CToolbarNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                BackColor        = new CColorNavigationItem("BackColor", this);
                ShowDDMnemonicButtonVisible = new CValueNavigationItem("ShowDDMnemonicButtonVisible", this);
                Control = new CControlNavigationItem("Control", this);
                Visible = new CValueNavigationItem("Visible", this);
            }
        }
        /// <summary>
        /// Top-level group created with the name "View". It holds the largest subtree, through
        /// _Display.
        /// </summary>
        public readonly CViewNavigationItem             _View;

        /// <summary>
        /// View group with three leaves (BackColor, Control, Visible) and two nested groups,
        /// _MenuTree and _Display.
        /// </summary>
        public class CViewNavigationItem : CNavigationItem
        {
            public readonly CColorNavigationItem     BackColor;
            /// <summary>
            /// Created with the name "MenuTree".
            /// </summary>
            public readonly CMenuTreeNavigationItem  _MenuTree;

            /// <summary>
            /// Four leaves: Position, BackColor, Control and Visible. Its Position leaf is a
            /// different node from the one under the StatusIcon groups.
            /// </summary>
            public class CMenuTreeNavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem        Position;
                public readonly CColorNavigationItem        BackColor;
                public readonly CControlNavigationItem      Control;
                public readonly CValueNavigationItem        Visible;
                /// <summary>
                /// Builds the four leaves with this group as parent.
                /// </summary>
                internal CMenuTreeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Position = new CValueNavigationItem("Position", this);
                    BackColor = new CColorNavigationItem("BackColor", this);
                    Control = new CControlNavigationItem("Control", this);
                    Visible = new CValueNavigationItem("Visible", this);
                }
            }
            /// <summary>
            /// Created with the name "Display". Its constructor builds three large nested groups.
            /// </summary>
            public readonly CDisplayNavigationItem  _Display;

            /// <summary>
            /// Display group with nine children: four value leaves, one color, one control entry
            /// and three nested groups for parameter, edit display and method elements.
            /// </summary>
            public class CDisplayNavigationItem : CNavigationItem
            {
                /// <summary>
                /// Value leaf that exists only in this group.
                /// </summary>
                public readonly CValueNavigationItem NoParameterInfoImage;
                /// <summary>
                /// Resolves to the CMenuElementParameterNavigationItem nested in this Display
                /// class. The header holds a class with the same name and identical members,
                /// declared on its own.
                /// </summary>
                public readonly CMenuElementParameterNavigationItem  _MenuElementParameter;

                /// <summary>
                /// Copy in shape of the header's parameter group: the same 17 members, and nested
                /// classes of the same names and contents. A setting added to one of the two
                /// classes is missing from the other until it is added there too.
                /// </summary>
                public class CMenuElementParameterNavigationItem : CNavigationItem
                {
                    public readonly CUnitNavigationItem _Unit;

                    /// <summary>
                    /// Three-member Unit class (two colors and a font) for the display-level
                    /// parameter group.
                    /// </summary>
                    public class CUnitNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem ForeColor;
                        public readonly CColorNavigationItem BackColor;
                        public readonly CFontNavigationItem Font;
                        internal CUnitNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                            Font = new CFontNavigationItem("Font", this);
                        }
                    }
                    public readonly CStatusIconNavigationItem _StatusIcon;

                    /// <summary>
                    /// StatusIcon group with one Position leaf, as in the header's parameter group.
                    /// </summary>
                    public class CStatusIconNavigationItem : CNavigationItem
                    {
                        public readonly CValueNavigationItem Position;
                        internal CStatusIconNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            Position = new CValueNavigationItem("Position", this);
                        }
                    }
                    public readonly CValueNavigationItem FlatBitEnums;
                    public readonly CReadOnlyModeNavigationItem _ReadOnlyMode;

                    /// <summary>
                    /// Nine-member read-only mode class for display parameters. Inside it the
                    /// simple names of the label, unit and value editor classes resolve to the
                    /// classes nested here.
                    /// </summary>
                    public class CReadOnlyModeNavigationItem : CNavigationItem
                    {
                        public readonly CValueNavigationItem   DrawBorder;
                        public readonly CColorNavigationItem   GradientBackColor2;
                        public readonly CLabelNavigationItem   _Label;

                        /// <summary>
                        /// Six-color label class with no font or alignment.
                        /// </summary>
                        public class CLabelNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   LinkColor;
                            public readonly CColorNavigationItem   ActiveLinkColor;
                            public readonly CColorNavigationItem   VisitedLinkColor;
                            public readonly CColorNavigationItem   BackColor;
                            public readonly CColorNavigationItem   DisabledLinkColor;
                            internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                LinkColor = new CColorNavigationItem("LinkColor", this);
                                ActiveLinkColor = new CColorNavigationItem("ActiveLinkColor", this);
                                VisitedLinkColor = new CColorNavigationItem("VisitedLinkColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                                DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            }
                        }
                        public readonly CColorNavigationItem   GradientBackColor1;
                        public readonly CUnitNavigationItem   _Unit;

                        /// <summary>
                        /// Two-color Unit class for display read-only mode.
                        /// </summary>
                        public class CUnitNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   BackColor;
                            internal CUnitNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                            }
                        }
                        public readonly CColorNavigationItem   BorderColor;
                        public readonly CValueEditorNavigationItem   _ValueEditor;

                        /// <summary>
                        /// Two-color value editor class for display read-only mode.
                        /// </summary>
                        public class CValueEditorNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   BackColor;
                            internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                            }
                        }
                        public readonly CValueNavigationItem   DrawGradientBackground;
                        public readonly CColorNavigationItem   BackColor;
                        /// <summary>
                        /// Builds the nine children in the same order as the header's read-only
                        /// mode constructor.
                        /// </summary>
                        internal CReadOnlyModeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            DrawBorder            = new CValueNavigationItem("DrawBorder", this);
                            GradientBackColor2    = new CColorNavigationItem("GradientBackColor2", this);
                            _Label                = new CLabelNavigationItem("Label", this);
                            GradientBackColor1    = new CColorNavigationItem("GradientBackColor1", this);
                            _Unit                 = new CUnitNavigationItem("Unit", this);
                            BorderColor           = new CColorNavigationItem("BorderColor", this);
                            _ValueEditor          = new CValueEditorNavigationItem("ValueEditor", this);
                            DrawGradientBackground= new CValueNavigationItem("DrawGradientBackground", this);
                            BackColor             = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    public readonly CLabelNavigationItem   _Label;

                    /// <summary>
                    /// Eight-member label class with a font, six colors and TextAlign.
                    /// </summary>
                    public class CLabelNavigationItem : CNavigationItem
                    {
                        public readonly CFontNavigationItem    Font;
                        public readonly CColorNavigationItem   DisabledLinkColor;
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   ActiveLinkColor;
                        public readonly CColorNavigationItem   LinkColor;
                        public readonly CColorNavigationItem   VisitedLinkColor;
                        public readonly CValueNavigationItem   TextAlign;
                        public readonly CColorNavigationItem   BackColor;
                        internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            Font = new CFontNavigationItem("Font", this);
                            DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            ForeColor         = new CColorNavigationItem("ForeColor", this);
                            ActiveLinkColor   = new CColorNavigationItem("ActiveLinkColor", this);
                            LinkColor         = new CColorNavigationItem("LinkColor", this);
                            VisitedLinkColor  = new CColorNavigationItem("VisitedLinkColor", this);
                            TextAlign         = new CValueNavigationItem("TextAlign", this);
                            BackColor         = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    public readonly CValueNavigationItem   BorderSize;
                    public readonly CControlNavigationItem   Control;
                    public readonly CColorNavigationItem   BorderColor;
                    public readonly CValueNavigationItem   DrawBorder;
                    public readonly CValueNavigationItem   InnerElementsPaddingVertical;
                    public readonly CValueNavigationItem   DrawGradientBackground;
                    public readonly CColorNavigationItem   GradientBackColor2;
                    public readonly CColorNavigationItem   BackColor;
                    public readonly CValueNavigationItem   InnerElementsPaddingHorizontal;
                    public readonly CColorNavigationItem   GradientBackColor1;
                    public readonly CValueEditorNavigationItem   _ValueEditor;

                    /// <summary>
                    /// Five-member value editor class that includes NumericValueAlign, as at header
                    /// level.
                    /// </summary>
                    public class CValueEditorNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CValueNavigationItem   TextAlign;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CFontNavigationItem   Font;
                        public readonly CValueNavigationItem   NumericValueAlign;
                        internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            TextAlign = new CValueNavigationItem("TextAlign", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                            Font = new CFontNavigationItem("Font", this);
                            NumericValueAlign = new CValueNavigationItem("NumericValueAlign", this);
                        }
                    }
                    public readonly CEditModeNavigationItem _EditMode;

                    /// <summary>
                    /// Nine-member edit mode class for display parameters. It matches its read-only
                    /// counterpart member for member.
                    /// </summary>
                    public class CEditModeNavigationItem : CNavigationItem
                    {
                        public readonly CValueNavigationItem   DrawBorder;
                        public readonly CColorNavigationItem   GradientBackColor2;
                        public readonly CLabelNavigationItem   _Label;

                        /// <summary>
                        /// Six-color label class for display edit mode.
                        /// </summary>
                        public class CLabelNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   LinkColor;
                            public readonly CColorNavigationItem   ActiveLinkColor;
                            public readonly CColorNavigationItem   VisitedLinkColor;
                            public readonly CColorNavigationItem   BackColor;
                            public readonly CColorNavigationItem   DisabledLinkColor;
                            internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                LinkColor = new CColorNavigationItem("LinkColor", this);
                                ActiveLinkColor = new CColorNavigationItem("ActiveLinkColor", this);
                                VisitedLinkColor = new CColorNavigationItem("VisitedLinkColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                                DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            }
                        }
                        public readonly CColorNavigationItem   GradientBackColor1;
                        public readonly CUnitNavigationItem   _Unit;

                        /// <summary>
                        /// Two-color Unit class for display edit mode.
                        /// </summary>
                        public class CUnitNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   BackColor;
                            internal CUnitNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                            }
                        }
                        public readonly CColorNavigationItem   BorderColor;
                        public readonly CValueEditorNavigationItem   _ValueEditor;

                        /// <summary>
                        /// Two-color value editor class for display edit mode.
                        /// </summary>
                        public class CValueEditorNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   BackColor;
                            internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                            }
                        }
                        public readonly CValueNavigationItem   DrawGradientBackground;
                        public readonly CColorNavigationItem   BackColor;
                        /// <summary>
                        /// Builds the nine edit mode children in the same order as the read-only
                        /// mode constructors.
                        /// </summary>
                        internal CEditModeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            DrawBorder            = new CValueNavigationItem("DrawBorder", this);
                            GradientBackColor2    = new CColorNavigationItem("GradientBackColor2", this);
                            _Label                = new CLabelNavigationItem("Label", this);
                            GradientBackColor1    = new CColorNavigationItem("GradientBackColor1", this);
                            _Unit                 = new CUnitNavigationItem("Unit", this);
                            BorderColor           = new CColorNavigationItem("BorderColor", this);
                            _ValueEditor          = new CValueEditorNavigationItem("ValueEditor", this);
                            DrawGradientBackground= new CValueNavigationItem("DrawGradientBackground", this);
                            BackColor             = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    /// <summary>
                    /// Builds the 17 parameter children in the same order as the header's version.
                    /// Keeping the orders equal makes the two declarations easy to diff.
                    /// </summary>
                    internal CMenuElementParameterNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        _Unit = new CUnitNavigationItem("Unit", this);
                        _StatusIcon = new CStatusIconNavigationItem("StatusIcon", this);
                        FlatBitEnums         = new CValueNavigationItem("FlatBitEnums", this);
                        _ReadOnlyMode        = new CReadOnlyModeNavigationItem("ReadOnlyMode", this);
                        _Label               = new CLabelNavigationItem("Label", this);
                        BorderSize           = new CValueNavigationItem("BorderSize", this);
                        Control              = new CControlNavigationItem("Control", this);
                        BorderColor          = new CColorNavigationItem("BorderColor", this);
                        DrawBorder           = new CValueNavigationItem("DrawBorder", this);
                        InnerElementsPaddingVertical = new CValueNavigationItem("InnerElementsPaddingVertical", this);
                        DrawGradientBackground = new CValueNavigationItem("DrawGradientBackground", this);
                        GradientBackColor2   = new CColorNavigationItem("GradientBackColor2", this);
                        BackColor            = new CColorNavigationItem("BackColor", this);
                        InnerElementsPaddingHorizontal = new CValueNavigationItem("InnerElementsPaddingHorizontal", this);
                        GradientBackColor1   = new CColorNavigationItem("GradientBackColor1", this);
                        _ValueEditor         = new CValueEditorNavigationItem("ValueEditor", this);
                        _EditMode            = new CEditModeNavigationItem("EditMode", this);
                    }
                }
                /// <summary>
                /// Display-level Control leaf, separate from the Control leaf of each nested
                /// element group.
                /// </summary>
                public readonly CControlNavigationItem   Control;
                /// <summary>
                /// Created with the name "MenuElementEditDisplay".
                /// </summary>
                public readonly CMenuElementEditDisplayNavigationItem  _MenuElementEditDisplay;

                /// <summary>
                /// Edit display group with 14 children. Next to the parameter group it lacks _Unit,
                /// FlatBitEnums and _EditMode. Its read-only mode is smaller, and its value editor
                /// has no NumericValueAlign.
                /// </summary>
                public class CMenuElementEditDisplayNavigationItem : CNavigationItem
                {
                    public readonly CValueNavigationItem   BorderSize;
                    public readonly CValueNavigationItem   InnerElementsPaddingHorizontal;
                    public readonly CValueNavigationItem   DrawBorder;
                    public readonly CValueNavigationItem   InnerElementsPaddingVertical;
                    /// <summary>
                    /// Created with the name "ReadOnlyMode". It resolves to the seven-member class
                    /// declared just below.
                    /// </summary>
                    public readonly CReadOnlyModeNavigationItem   _ReadOnlyMode;

                    /// <summary>
                    /// Seven-member read-only mode: five leaves for border and background, a second
                    /// gradient color, and one nested Label group. It has no Unit or ValueEditor
                    /// group, unlike the parameter-level read-only mode.
                    /// </summary>
                    public class CReadOnlyModeNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   BorderColor;
                        public readonly CValueNavigationItem   DrawGradientBackground;
                        public readonly CColorNavigationItem   GradientBackColor1;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CValueNavigationItem   DrawBorder;
                        public readonly CLabelNavigationItem   _Label;

                        /// <summary>
                        /// Six-color label class for edit display read-only mode.
                        /// </summary>
                        public class CLabelNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   LinkColor;
                            public readonly CColorNavigationItem   ActiveLinkColor;
                            public readonly CColorNavigationItem   VisitedLinkColor;
                            public readonly CColorNavigationItem   BackColor;
                            public readonly CColorNavigationItem   DisabledLinkColor;
                            internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                LinkColor = new CColorNavigationItem("LinkColor", this);
                                ActiveLinkColor = new CColorNavigationItem("ActiveLinkColor", this);
                                VisitedLinkColor = new CColorNavigationItem("VisitedLinkColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                                DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            }
                        }
                        public readonly CColorNavigationItem   GradientBackColor2;
                        /// <summary>
                        /// Builds the seven children. _Label is created between DrawBorder and
                        /// GradientBackColor2.
                        /// </summary>
                        internal CReadOnlyModeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            BorderColor           = new CColorNavigationItem("BorderColor", this);
                            DrawGradientBackground= new CValueNavigationItem("DrawGradientBackground", this);
                            GradientBackColor1    = new CColorNavigationItem("GradientBackColor1", this);
                            BackColor             = new CColorNavigationItem("BackColor", this);
                            DrawBorder            = new CValueNavigationItem("DrawBorder", this);
                            _Label                = new CLabelNavigationItem("Label", this);
                            GradientBackColor2    = new CColorNavigationItem("GradientBackColor2", this);
                        }
                    }
                    /// <summary>
                    /// Created with the name "StatusIcon". The method group has no counterpart for
                    /// it.
                    /// </summary>
                    public readonly CStatusIconNavigationItem   _StatusIcon;

                    /// <summary>
                    /// Single Position value leaf.
                    /// </summary>
                    public class CStatusIconNavigationItem : CNavigationItem
                    {
                        public readonly CValueNavigationItem   Position;
                        internal CStatusIconNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            Position = new CValueNavigationItem("Position", this);
                        }
                    }
                    public readonly CColorNavigationItem   GradientBackColor2;
                    public readonly CLabelNavigationItem   _Label;

                    /// <summary>
                    /// Eight-member label class with a font, six colors and TextAlign, the same
                    /// shape as the parameter-level label.
                    /// </summary>
                    public class CLabelNavigationItem : CNavigationItem
                    {
                        public readonly CFontNavigationItem    Font;
                        public readonly CColorNavigationItem   DisabledLinkColor;
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   ActiveLinkColor;
                        public readonly CColorNavigationItem   LinkColor;
                        public readonly CColorNavigationItem   VisitedLinkColor;
                        public readonly CValueNavigationItem   TextAlign;
                        public readonly CColorNavigationItem   BackColor;
                        internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            Font = new CFontNavigationItem("Font", this);
                            DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            ForeColor         = new CColorNavigationItem("ForeColor", this);
                            ActiveLinkColor   = new CColorNavigationItem("ActiveLinkColor", this);
                            LinkColor         = new CColorNavigationItem("LinkColor", this);
                            VisitedLinkColor  = new CColorNavigationItem("VisitedLinkColor", this);
                            TextAlign         = new CValueNavigationItem("TextAlign", this);
                            BackColor         = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    public readonly CColorNavigationItem   GradientBackColor1;
                    public readonly CValueNavigationItem   DrawGradientBackground;
                    public readonly CColorNavigationItem   BorderColor;
                    public readonly CValueEditorNavigationItem   _ValueEditor;

                    /// <summary>
                    /// Four-member value editor class: two colors, TextAlign and a font, with no
                    /// NumericValueAlign.
                    /// </summary>
                    public class CValueEditorNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CValueNavigationItem   TextAlign;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CFontNavigationItem   Font;
                        internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            TextAlign = new CValueNavigationItem("TextAlign", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                            Font = new CFontNavigationItem("Font", this);
                        }
                    }
                    public readonly CControlNavigationItem   Control;
                    public readonly CColorNavigationItem   BackColor;
                    /// <summary>
                    /// Builds all 14 children with this group as parent. The nested _ReadOnlyMode
                    /// subtree is complete before _StatusIcon starts.
                    /// </summary>
                    internal CMenuElementEditDisplayNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        BorderSize           = new CValueNavigationItem("BorderSize", this);
                        InnerElementsPaddingHorizontal = new CValueNavigationItem("InnerElementsPaddingHorizontal", this);
                        DrawBorder           = new CValueNavigationItem("DrawBorder", this);
                        InnerElementsPaddingVertical = new CValueNavigationItem("InnerElementsPaddingVertical", this);
                        _ReadOnlyMode        = new CReadOnlyModeNavigationItem("ReadOnlyMode", this);
                        _StatusIcon          = new CStatusIconNavigationItem("StatusIcon", this);
                        GradientBackColor2   = new CColorNavigationItem("GradientBackColor2", this);
                        _Label               = new CLabelNavigationItem("Label", this);
                        GradientBackColor1   = new CColorNavigationItem("GradientBackColor1", this);
                        DrawGradientBackground = new CValueNavigationItem("DrawGradientBackground", this);
                        BorderColor          = new CColorNavigationItem("BorderColor", this);
                        _ValueEditor         = new CValueEditorNavigationItem("ValueEditor", this);
                        Control              = new CControlNavigationItem("Control", this);
                        BackColor            = new CColorNavigationItem("BackColor", this);
                    }
                }
                /// <summary>
                /// Created with the name "MenuElementMethod".
                /// </summary>
                public readonly CMenuElementMethodNavigationItem  _MenuElementMethod;

                /// <summary>
                /// Method element group with 13 children. It has the same members as the edit
                /// display group apart from _StatusIcon, which it lacks. Its nested classes are
                /// declared separately from the edit display ones.
                /// </summary>
                public class CMenuElementMethodNavigationItem : CNavigationItem
                {
                    public readonly CValueNavigationItem   BorderSize;
                    public readonly CValueNavigationItem   InnerElementsPaddingHorizontal;
                    public readonly CValueNavigationItem   DrawBorder;
                    public readonly CValueNavigationItem   InnerElementsPaddingVertical;
                    public readonly CReadOnlyModeNavigationItem   _ReadOnlyMode;

                    /// <summary>
                    /// Seven-member read-only mode class for method elements. It has only a nested
                    /// Label group.
                    /// </summary>
                    public class CReadOnlyModeNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   BorderColor;
                        public readonly CValueNavigationItem   DrawGradientBackground;
                        public readonly CColorNavigationItem   GradientBackColor1;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CValueNavigationItem   DrawBorder;
                        public readonly CLabelNavigationItem   _Label;

                        /// <summary>
                        /// Six-color label class for method read-only mode.
                        /// </summary>
                        public class CLabelNavigationItem : CNavigationItem
                        {
                            public readonly CColorNavigationItem   ForeColor;
                            public readonly CColorNavigationItem   LinkColor;
                            public readonly CColorNavigationItem   ActiveLinkColor;
                            public readonly CColorNavigationItem   VisitedLinkColor;
                            public readonly CColorNavigationItem   BackColor;
                            public readonly CColorNavigationItem   DisabledLinkColor;
                            internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                            {
                                ForeColor = new CColorNavigationItem("ForeColor", this);
                                LinkColor = new CColorNavigationItem("LinkColor", this);
                                ActiveLinkColor = new CColorNavigationItem("ActiveLinkColor", this);
                                VisitedLinkColor = new CColorNavigationItem("VisitedLinkColor", this);
                                BackColor = new CColorNavigationItem("BackColor", this);
                                DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            }
                        }
                        public readonly CColorNavigationItem   GradientBackColor2;
                        /// <summary>
                        /// Builds the seven children in the same order as the edit display
                        /// read-only mode constructor.
                        /// </summary>
                        internal CReadOnlyModeNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            BorderColor           = new CColorNavigationItem("BorderColor", this);
                            DrawGradientBackground= new CValueNavigationItem("DrawGradientBackground", this);
                            GradientBackColor1    = new CColorNavigationItem("GradientBackColor1", this);
                            BackColor             = new CColorNavigationItem("BackColor", this);
                            DrawBorder            = new CValueNavigationItem("DrawBorder", this);
                            _Label                = new CLabelNavigationItem("Label", this);
                            GradientBackColor2    = new CColorNavigationItem("GradientBackColor2", this);
                        }
                    }
                    public readonly CColorNavigationItem   GradientBackColor2;
                    public readonly CLabelNavigationItem   _Label;

                    /// <summary>
                    /// Eight-member label class for method elements, with a font, six colors and
                    /// TextAlign.
                    /// </summary>
                    public class CLabelNavigationItem : CNavigationItem
                    {
                        public readonly CFontNavigationItem    Font;
                        public readonly CColorNavigationItem   DisabledLinkColor;
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CColorNavigationItem   ActiveLinkColor;
                        public readonly CColorNavigationItem   LinkColor;
                        public readonly CColorNavigationItem   VisitedLinkColor;
                        public readonly CValueNavigationItem   TextAlign;
                        public readonly CColorNavigationItem   BackColor;
                        internal CLabelNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            Font = new CFontNavigationItem("Font", this);
                            DisabledLinkColor = new CColorNavigationItem("DisabledLinkColor", this);
                            ForeColor         = new CColorNavigationItem("ForeColor", this);
                            ActiveLinkColor   = new CColorNavigationItem("ActiveLinkColor", this);
                            LinkColor         = new CColorNavigationItem("LinkColor", this);
                            VisitedLinkColor  = new CColorNavigationItem("VisitedLinkColor", this);
                            TextAlign         = new CValueNavigationItem("TextAlign", this);
                            BackColor         = new CColorNavigationItem("BackColor", this);
                        }
                    }
                    public readonly CColorNavigationItem   GradientBackColor1;
                    public readonly CValueNavigationItem   DrawGradientBackground;
                    public readonly CColorNavigationItem   BorderColor;
                    public readonly CValueEditorNavigationItem   _ValueEditor;

                    /// <summary>
                    /// Four-member value editor class for method elements, the same shape as the
                    /// edit display one.
                    /// </summary>
                    public class CValueEditorNavigationItem : CNavigationItem
                    {
                        public readonly CColorNavigationItem   ForeColor;
                        public readonly CValueNavigationItem   TextAlign;
                        public readonly CColorNavigationItem   BackColor;
                        public readonly CFontNavigationItem   Font;
                        internal CValueEditorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                        {
                            ForeColor = new CColorNavigationItem("ForeColor", this);
                            TextAlign = new CValueNavigationItem("TextAlign", this);
                            BackColor = new CColorNavigationItem("BackColor", this);
                            Font = new CFontNavigationItem("Font", this);
                        }
                    }
                    public readonly CControlNavigationItem   Control;
                    public readonly CColorNavigationItem   BackColor;
                    /// <summary>
                    /// Builds the 13 children. Leaving out _StatusIcon is the only difference from
                    /// the edit display constructor's list.
                    /// </summary>
                    internal CMenuElementMethodNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                    {
                        BorderSize           = new CValueNavigationItem("BorderSize", this);
                        InnerElementsPaddingHorizontal = new CValueNavigationItem("InnerElementsPaddingHorizontal", this);
                        DrawBorder           = new CValueNavigationItem("DrawBorder", this);
                        InnerElementsPaddingVertical = new CValueNavigationItem("InnerElementsPaddingVertical", this);
                        _ReadOnlyMode        = new CReadOnlyModeNavigationItem("ReadOnlyMode", this);
                        GradientBackColor2   = new CColorNavigationItem("GradientBackColor2", this);
                        _Label               = new CLabelNavigationItem("Label", this);
                        GradientBackColor1   = new CColorNavigationItem("GradientBackColor1", this);
                        DrawGradientBackground = new CValueNavigationItem("DrawGradientBackground", this);
                        BorderColor          = new CColorNavigationItem("BorderColor", this);
                        _ValueEditor         = new CValueEditorNavigationItem("ValueEditor", this);
                        Control              = new CControlNavigationItem("Control", this);
                        BackColor            = new CColorNavigationItem("BackColor", this);
                    }
                }
                /// <summary>
                /// Width leaf for the editor part of a menu element. It and the next two width
                /// leaves hang directly off the Display group, not off any element group.
                /// </summary>
                public readonly CValueNavigationItem   MenuElementEditorMaxWidth;
                public readonly CValueNavigationItem   MenuElementEditorMinWidth;
                public readonly CValueNavigationItem   MenuElementMaxWidth;
                public readonly CColorNavigationItem   BackColor;
                /// <summary>
                /// Builds the nine display children. Three of them are whole subtrees, so this one
                /// constructor creates most of the nodes under View.
                /// </summary>
                internal CDisplayNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    NoParameterInfoImage = new CValueNavigationItem("NoParameterInfoImage", this);
                    _MenuElementParameter = new CMenuElementParameterNavigationItem("MenuElementParameter", this);
                    Control = new CControlNavigationItem("Control", this);
                    _MenuElementEditDisplay = new CMenuElementEditDisplayNavigationItem("MenuElementEditDisplay", this);
                    _MenuElementMethod = new CMenuElementMethodNavigationItem("MenuElementMethod", this);
                    MenuElementEditorMaxWidth = new CValueNavigationItem("MenuElementEditorMaxWidth", this);
                    MenuElementEditorMinWidth = new CValueNavigationItem("MenuElementEditorMinWidth", this);
                    MenuElementMaxWidth = new CValueNavigationItem("MenuElementMaxWidth", this);
                    BackColor = new CColorNavigationItem("BackColor", this);
                }
            }
            public readonly CControlNavigationItem  Control;
            public readonly CValueNavigationItem    Visible;
            /// <summary>
            /// Builds the View children. _Display is built after _MenuTree and before the Control
            /// and Visible leaves.
            /// </summary>
            internal CViewNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                BackColor  = new CColorNavigationItem("BackColor", this);
                _MenuTree  = new CMenuTreeNavigationItem("MenuTree", this);
                _Display   = new CDisplayNavigationItem("Display", this);
                Control    = new CControlNavigationItem("Control", this);
                Visible = new CValueNavigationItem("Visible", this);
            }
        }
        /// <summary>
        /// Top-level group created with the name "Footer".
        /// </summary>
        public readonly CFooterNavigationItem           _Footer;

        /// <summary>
        /// Same three leaves as the Menu group: BackColor, Control and Visible.
        /// </summary>
        public class CFooterNavigationItem : CNavigationItem
        {
            public readonly CColorNavigationItem          BackColor;
            public readonly CControlNavigationItem        Control;
            public readonly CValueNavigationItem          Visible;
            /// <summary>
            /// Builds the three leaves with this group as parent.
            /// </summary>
            internal CFooterNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                BackColor        = new CColorNavigationItem("BackColor", this);
                Control = new CControlNavigationItem("Control", this);
                Visible = new CValueNavigationItem("Visible", this);
            }
        }
        /// <summary>
        /// Top-level group created with the name "CustomControlSettings".
        /// </summary>
        public readonly CCustomControlSettingsNavigationItem  _CustomControlSettings;

        /// <summary>
        /// Settings group with 19 children: five numbered event control groups, the
        /// HeadCustomControls group, two error status groups, ten numbered burst mode groups and
        /// the MenuStyles group. Each numbered group has its own class, even though all of them
        /// hold just an Index leaf.
        /// </summary>
        public class CCustomControlSettingsNavigationItem : CNavigationItem
        {
            /// <summary>
            /// The numbers in these group names are part of the name strings. The fields are
            /// declared as 1, 0, 3, 2, 4, and nothing in this file depends on that order.
            /// </summary>
            public readonly CMenuStyleCustomEventControl_1NavigationItem  _MenuStyleCustomEventControl_1;

            /// <summary>
            /// One-leaf group holding an Index value. The four other event control classes are
            /// identical except for the number in their names.
            /// </summary>
            public class CMenuStyleCustomEventControl_1NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                /// <summary>
                /// Builds the Index leaf with this group as parent, so "Index" is read under
                /// "MenuStyleCustomEventControl_1".
                /// </summary>
                internal CMenuStyleCustomEventControl_1NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomEventControl_0NavigationItem  _MenuStyleCustomEventControl_0;

            public class CMenuStyleCustomEventControl_0NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomEventControl_0NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomEventControl_3NavigationItem  _MenuStyleCustomEventControl_3;

            public class CMenuStyleCustomEventControl_3NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomEventControl_3NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomEventControl_2NavigationItem  _MenuStyleCustomEventControl_2;

            public class CMenuStyleCustomEventControl_2NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomEventControl_2NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomEventControl_4NavigationItem  _MenuStyleCustomEventControl_4;

            public class CMenuStyleCustomEventControl_4NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomEventControl_4NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            /// <summary>
            /// Created with the name "HeadCustomControls".
            /// </summary>
            public readonly CHeadCustomControlsNavigationItem  _HeadCustomControls;

            /// <summary>
            /// Holds one control leaf and no value leaves.
            /// </summary>
            public class CHeadCustomControlsNavigationItem : CNavigationItem
            {
                public readonly CControlNavigationItem   MenuElementDiagnosticStatus;
                internal CHeadCustomControlsNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    MenuElementDiagnosticStatus = new CControlNavigationItem("MenuElementDiagnosticStatus", this);
                }
            }
            /// <summary>
            /// Group with a single Category value leaf.
            /// </summary>
            public readonly CMenuStyleCustomNAMURErrorStatusControlNavigationItem  _MenuStyleCustomNAMURErrorStatusControl;

            public class CMenuStyleCustomNAMURErrorStatusControlNavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Category;
                internal CMenuStyleCustomNAMURErrorStatusControlNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Category = new CValueNavigationItem("Category", this);
                }
            }
            /// <summary>
            /// Group with two value leaves, Category and Configuration.
            /// </summary>
            public readonly CMenuStyleCustomASMErrorStatusControlNavigationItem  _MenuStyleCustomASMErrorStatusControl;

            public class CMenuStyleCustomASMErrorStatusControlNavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Category;
                /// <summary>
                /// A field named Configuration, the same as the last part of the enclosing
                /// namespace. The constructor refers to it as this.Configuration.
                /// </summary>
                public readonly CValueNavigationItem  Configuration;
                internal CMenuStyleCustomASMErrorStatusControlNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Category = new CValueNavigationItem("Category", this);
                    // The this. qualifier makes the assignment explicitly target the field
                    // declared above.
                    this.Configuration = new CValueNavigationItem("Configuration", this);
                }
            }
            /// <summary>
            /// The ten burst mode groups follow, declared as 4, 5, 6, 7, 0, 1, 2, 3, 8, 9. Each is
            /// a one-leaf group holding an Index value.
            /// </summary>
            public readonly CMenuStyleCustomBurstModeControl_4NavigationItem  _MenuStyleCustomBurstModeControl_4;

            /// <summary>
            /// Index-only group. The nine other burst mode classes are identical except for the
            /// number in their names.
            /// </summary>
            public class CMenuStyleCustomBurstModeControl_4NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_4NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_5NavigationItem  _MenuStyleCustomBurstModeControl_5;

            public class CMenuStyleCustomBurstModeControl_5NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_5NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_6NavigationItem  _MenuStyleCustomBurstModeControl_6;

            public class CMenuStyleCustomBurstModeControl_6NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_6NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_7NavigationItem  _MenuStyleCustomBurstModeControl_7;

            public class CMenuStyleCustomBurstModeControl_7NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_7NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            /// <summary>
            /// Burst mode group number 0, declared after 4 through 7. Only the name string ties it
            /// to its number.
            /// </summary>
            public readonly CMenuStyleCustomBurstModeControl_0NavigationItem  _MenuStyleCustomBurstModeControl_0;

            public class CMenuStyleCustomBurstModeControl_0NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_0NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_1NavigationItem  _MenuStyleCustomBurstModeControl_1;

            public class CMenuStyleCustomBurstModeControl_1NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_1NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_2NavigationItem  _MenuStyleCustomBurstModeControl_2;

            public class CMenuStyleCustomBurstModeControl_2NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_2NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_3NavigationItem  _MenuStyleCustomBurstModeControl_3;

            public class CMenuStyleCustomBurstModeControl_3NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_3NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_8NavigationItem  _MenuStyleCustomBurstModeControl_8;

            public class CMenuStyleCustomBurstModeControl_8NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_8NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            public readonly CMenuStyleCustomBurstModeControl_9NavigationItem  _MenuStyleCustomBurstModeControl_9;

            public class CMenuStyleCustomBurstModeControl_9NavigationItem : CNavigationItem
            {
                public readonly CValueNavigationItem   Index;
                internal CMenuStyleCustomBurstModeControl_9NavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    Index = new CValueNavigationItem("Index", this);
                }
            }
            /// <summary>
            /// Created with the name "MenuStyles". It holds the control entries that match the
            /// numbered groups above, plus a few others.
            /// </summary>
            public readonly CMenuStylesNavigationItem  _MenuStyles;

            /// <summary>
            /// 22 control leaves and no nested groups. Five of them (LinTab,
            /// WiredCommunicationStatus, FieldDeviceTable, DeviceStatus, WirelessHealthStatus) have
            /// no sibling settings group under CustomControlSettings. The other 17 share their
            /// names with such groups while being different nodes.
            /// </summary>
            public class CMenuStylesNavigationItem : CNavigationItem
            {
                public readonly CControlNavigationItem   MenuStyleCustomLinTabControl;
                public readonly CControlNavigationItem   MenuStyleCustomEventControl_1;
                public readonly CControlNavigationItem   MenuStyleCustomEventControl_0;
                public readonly CControlNavigationItem   MenuStyleCustomEventControl_3;
                public readonly CControlNavigationItem   MenuStyleCustomEventControl_2;
                public readonly CControlNavigationItem   MenuStyleCustomEventControl_4;
                public readonly CControlNavigationItem   MenuStyleCustomWiredCommunicationStatusControl;
                public readonly CControlNavigationItem   MenuStyleCustomNAMURErrorStatusControl;
                public readonly CControlNavigationItem   MenuStyleCustomFieldDeviceTableControl;
                public readonly CControlNavigationItem   MenuStyleCustomASMErrorStatusControl;
                public readonly CControlNavigationItem   MenuStyleCustomDeviceStatusControl;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_4;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_5;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_6;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_7;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_0;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_1;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_2;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_3;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_8;
                public readonly CControlNavigationItem   MenuStyleCustomBurstModeControl_9;
                public readonly CControlNavigationItem   MenuStyleCustomWirelessHealthStatusControl;
                /// <summary>
                /// Builds all 22 control leaves in declaration order, each with this group as
                /// parent.
                /// </summary>
                internal CMenuStylesNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
                {
                    MenuStyleCustomLinTabControl = new CControlNavigationItem("MenuStyleCustomLinTabControl", this);
                    // Same string as the group field _MenuStyleCustomEventControl_1 uses, but
                    // under a different parent. The two nodes therefore sit at different paths and
                    // are not the same node.
                    MenuStyleCustomEventControl_1 = new CControlNavigationItem("MenuStyleCustomEventControl_1", this);
                    MenuStyleCustomEventControl_0 = new CControlNavigationItem("MenuStyleCustomEventControl_0", this);
                    MenuStyleCustomEventControl_3 = new CControlNavigationItem("MenuStyleCustomEventControl_3", this);
                    MenuStyleCustomEventControl_2 = new CControlNavigationItem("MenuStyleCustomEventControl_2", this);
                    MenuStyleCustomEventControl_4 = new CControlNavigationItem("MenuStyleCustomEventControl_4", this);
                    MenuStyleCustomWiredCommunicationStatusControl = new CControlNavigationItem("MenuStyleCustomWiredCommunicationStatusControl", this);
                    MenuStyleCustomNAMURErrorStatusControl = new CControlNavigationItem("MenuStyleCustomNAMURErrorStatusControl", this);
                    MenuStyleCustomFieldDeviceTableControl = new CControlNavigationItem("MenuStyleCustomFieldDeviceTableControl", this);
                    MenuStyleCustomASMErrorStatusControl = new CControlNavigationItem("MenuStyleCustomASMErrorStatusControl", this);
                    MenuStyleCustomDeviceStatusControl = new CControlNavigationItem("MenuStyleCustomDeviceStatusControl", this);
                    MenuStyleCustomBurstModeControl_4 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_4", this);
                    MenuStyleCustomBurstModeControl_5 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_5", this);
                    MenuStyleCustomBurstModeControl_6 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_6", this);
                    MenuStyleCustomBurstModeControl_7 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_7", this);
                    MenuStyleCustomBurstModeControl_0 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_0", this);
                    MenuStyleCustomBurstModeControl_1 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_1", this);
                    MenuStyleCustomBurstModeControl_2 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_2", this);
                    MenuStyleCustomBurstModeControl_3 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_3", this);
                    MenuStyleCustomBurstModeControl_8 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_8", this);
                    MenuStyleCustomBurstModeControl_9 = new CControlNavigationItem("MenuStyleCustomBurstModeControl_9", this);
                    MenuStyleCustomWirelessHealthStatusControl = new CControlNavigationItem("MenuStyleCustomWirelessHealthStatusControl", this);
                }
            }
            /// <summary>
            /// Builds the 19 children, with _MenuStyles last. Each numbered group's Index leaf is
            /// created inside that group's own constructor.
            /// </summary>
            internal CCustomControlSettingsNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent)
            {
                _MenuStyleCustomEventControl_1 = new CMenuStyleCustomEventControl_1NavigationItem("MenuStyleCustomEventControl_1", this);
                _MenuStyleCustomEventControl_0 = new CMenuStyleCustomEventControl_0NavigationItem("MenuStyleCustomEventControl_0", this);
                _MenuStyleCustomEventControl_3 = new CMenuStyleCustomEventControl_3NavigationItem("MenuStyleCustomEventControl_3", this);
                _MenuStyleCustomEventControl_2 = new CMenuStyleCustomEventControl_2NavigationItem("MenuStyleCustomEventControl_2", this);
                _MenuStyleCustomEventControl_4 = new CMenuStyleCustomEventControl_4NavigationItem("MenuStyleCustomEventControl_4", this);
                _HeadCustomControls = new CHeadCustomControlsNavigationItem("HeadCustomControls", this);
                _MenuStyleCustomNAMURErrorStatusControl = new CMenuStyleCustomNAMURErrorStatusControlNavigationItem("MenuStyleCustomNAMURErrorStatusControl", this);
                _MenuStyleCustomASMErrorStatusControl = new CMenuStyleCustomASMErrorStatusControlNavigationItem("MenuStyleCustomASMErrorStatusControl", this);
                _MenuStyleCustomBurstModeControl_4 = new CMenuStyleCustomBurstModeControl_4NavigationItem("MenuStyleCustomBurstModeControl_4", this);
                _MenuStyleCustomBurstModeControl_5 = new CMenuStyleCustomBurstModeControl_5NavigationItem("MenuStyleCustomBurstModeControl_5", this);
                _MenuStyleCustomBurstModeControl_6 = new CMenuStyleCustomBurstModeControl_6NavigationItem("MenuStyleCustomBurstModeControl_6", this);
                _MenuStyleCustomBurstModeControl_7 = new CMenuStyleCustomBurstModeControl_7NavigationItem("MenuStyleCustomBurstModeControl_7", this);
                _MenuStyleCustomBurstModeControl_0 = new CMenuStyleCustomBurstModeControl_0NavigationItem("MenuStyleCustomBurstModeControl_0", this);
                _MenuStyleCustomBurstModeControl_1 = new CMenuStyleCustomBurstModeControl_1NavigationItem("MenuStyleCustomBurstModeControl_1", this);
                _MenuStyleCustomBurstModeControl_2 = new CMenuStyleCustomBurstModeControl_2NavigationItem("MenuStyleCustomBurstModeControl_2", this);
                _MenuStyleCustomBurstModeControl_3 = new CMenuStyleCustomBurstModeControl_3NavigationItem("MenuStyleCustomBurstModeControl_3", this);
                _MenuStyleCustomBurstModeControl_8 = new CMenuStyleCustomBurstModeControl_8NavigationItem("MenuStyleCustomBurstModeControl_8", this);
                _MenuStyleCustomBurstModeControl_9 = new CMenuStyleCustomBurstModeControl_9NavigationItem("MenuStyleCustomBurstModeControl_9", this);
                _MenuStyles = new CMenuStylesNavigationItem("MenuStyles", this);
            }
        }
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Root constructor. The root passes a null name and a null parent to its base, so it is
        /// the only node in the tree without either. Each call builds a complete new tree of
        /// several hundred node objects; instances are not shared.
        /// </summary>
        public CConfigurationNavigator(CConfigurationItemCollection pUIConfiguration) : base(null, null)
        {
            // Checked before anything is built, so a null collection leaves no partly built tree
            // behind and surfaces at once instead of at the first value access.
            if (null == pUIConfiguration)
            {
                throw new ArgumentNullException("pUIConfiguration");
            }
            // Stored before any child is constructed. If building a child reached back to the
            // root's value, the collection would already be in place.
            _pUIConfiguration = pUIConfiguration;
            // Builds the seven top-level groups in order. Each call returns only after its whole
            // subtree exists, so the tree is complete once this constructor returns. For example,
            // _View._Display._MenuElementEditDisplay._ReadOnlyMode._Label.LinkColor ends up with
            // the names "View", "Display", "MenuElementEditDisplay", "ReadOnlyMode", "Label",
            // "LinkColor" from the root's child down to the leaf.
            _Common = new CCommonNavigationItem("Common", this);
            _Header = new CHeaderNavigationItem("Header", this);
            _Menu = new CMenuNavigationItem("Menu", this);
            _Toolbar = new CToolbarNavigationItem("Toolbar", this);
            _View = new CViewNavigationItem("View", this);
            _Footer = new CFooterNavigationItem("Footer", this);
            _CustomControlSettings = new CCustomControlSettingsNavigationItem("CustomControlSettings", this);
        }
        #endregion

        #region Value Handling
        /// <summary>
        /// The root's own value is the whole collection. The override is protected, so callers
        /// outside the class hierarchy cannot call it directly.
        /// </summary>
        protected override CConfigurationItem GetValue()
        {
            // Returns the stored collection as a CConfigurationItem without copying it, so later
            // changes to the collection are visible through this result.
            return _pUIConfiguration;
        }
        #endregion
    }
}
