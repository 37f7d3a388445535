/*
 * Tracks the widths of the eight elements of a device parameter row (label, status icon, source
 * icon, editor, unit, and edit, cancel and help buttons), or wraps a custom control, and raises
 * LayoutChanged when those widths or visibilities change. Minimum widths are measured at
 * construction and kept current by handlers on the child controls' TextChanged, SizeChanged and
 * VisibleChanged events. The static GetPrefferedLayoutInfo overloads merge rows column by column
 * with Math.Max into a width-only instance. SetPrefferedLayout then pushes that result back into
 * each row and re-lays it out, so the elements of all rows line up.
 * GetDeviceParameterPrefferedWidth sums the preferred widths with padding and border to give the
 * whole row's width.
 */
namespace ZenbeFen.GenericUI.Framework.Controls
{
    using System;
    using System.Windows.Forms;

    public class CDeviceParameterLayoutInfo
    {
        #region private members
        /// <summary>
        /// Backing delegate for the LayoutChanged event; it is null while nobody is subscribed.
        /// </summary>
        private EventHandler            _evLayoutChanged;
        /// <summary>
        /// Minimum widths are what each element needs by itself. They are updated by the event
        /// handlers below whether or not the element is visible.
        /// </summary>
        private int                     _iLabelMinWidth                 = 0;
        private int                     _iStatusIconMinWidth            = 0;
        private int                     _iSourceIconMinWidth            = 0;
        private int                     _iEditorMinWidth                = 0;
        private int                     _iUnitMinWidth                  = 0;
        private int                     _iEditButtonMinWidth            = 0;
        private int                     _iCancelButtonMinWidth          = 0;
        private int                     _iHelpButtonMinWidth            = 0;
        /// <summary>
        /// Preferred widths are the column widths the row should use. A value of 0 means the
        /// element takes no space, including its padding.
        /// </summary>
        private int                     _iLabelPrefferedWidth           = 0;
        private int                     _iStatusIconPrefferedWidth      = 0;
        private int                     _iSourceIconPrefferedWidth      = 0;
        private int                     _iEditorPrefferedWidth          = 0;
        private int                     _iUnitPrefferedWidth            = 0;
        private int                     _iEditButtonPrefferedWidth      = 0;
        private int                     _iCancelButtonPrefferedWidth    = 0;
        private int                     _iHelpButtonPrefferedWidth      = 0;
        /// <summary>
        /// At most one of these two is set, depending on the constructor used. Instances built by
        /// the private constructor have neither and only carry merged preferred widths.
        /// </summary>
        private CDeviceParameter        _pDeviceParameter               = null;
        private ICustomControlLayout    _pCustomControl                 = null;
        #endregion

        /// <summary>
        /// Initializes a new instance of the CDeviceParameterLayoutInfo class.
        /// </summary>
        private CDeviceParameterLayoutInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDeviceParameterLayoutInfo class.
        /// </summary>
        public CDeviceParameterLayoutInfo(ICustomControlLayout customControl)
        {
            // The is-test is also false for null, so a null argument throws ArgumentException
            // rather than ArgumentNullException.
            if (!(customControl is Control))
            {
                throw new ArgumentException("The customControl must be initialized and inherited from Control.", "customControl");
            }
            // For a custom control, only its visibility and size changes raise LayoutChanged; none
            // of its element widths are tracked.
            _pCustomControl = customControl;
            ((Control)customControl).VisibleChanged += new EventHandler(OnVisibleChanged);
            ((Control)customControl).SizeChanged += new EventHandler(OnCustomControlSizeChanged);
        }

        /// <summary>
        /// Initializes a new instance of the CDeviceParameterLayoutInfo class.
        /// </summary>
        internal CDeviceParameterLayoutInfo(CDeviceParameter pDeviceParameter)
        {
            if (pDeviceParameter == null)
            {
                throw new ArgumentNullException("pDeviceParameter");
            }
            _pDeviceParameter = pDeviceParameter;
            // Label and unit widths come from measured text plus a small fixed offset. Icons and
            // buttons use their current Width, and the editor reports its own MinimumWidth.
            _iLabelMinWidth = CDeviceParameterHelper.GetControlTextWidth(_pDeviceParameter.Label);
            _iStatusIconMinWidth = _pDeviceParameter.StatusIcon.Width;
            _iSourceIconMinWidth = _pDeviceParameter.SourceIcon.Width;
            _iEditorMinWidth = CDeviceParameterHelper.GetControlTextWidth(_pDeviceParameter.Editor);
            _iUnitMinWidth = CDeviceParameterHelper.GetControlTextWidth(_pDeviceParameter.Unit);
            _iEditButtonMinWidth = _pDeviceParameter.EditButton.Width;
            _iCancelButtonMinWidth = _pDeviceParameter.CancelButton.Width;
            _iHelpButtonMinWidth = _pDeviceParameter.HelpButton.Width;
            // Hidden elements start with a preferred width of 0, so they add nothing to the row
            // width. The editor keeps its width either way, because its column is always counted.
            _iLabelPrefferedWidth = pDeviceParameter.Label.Visible ? _iLabelMinWidth : 0;
            _iStatusIconPrefferedWidth = pDeviceParameter.StatusIcon.Visible ? _iStatusIconMinWidth : 0;
            _iSourceIconPrefferedWidth = pDeviceParameter.SourceIcon.Visible ? _iSourceIconMinWidth : 0;
            _iEditorPrefferedWidth = _iEditorMinWidth;
            _iUnitPrefferedWidth = pDeviceParameter.Unit.Visible ? _iUnitMinWidth : 0;
            _iEditButtonPrefferedWidth = pDeviceParameter.EditButton.Visible ? _iEditButtonMinWidth : 0;
            _iCancelButtonPrefferedWidth = pDeviceParameter.CancelButton.Visible ? _iCancelButtonMinWidth : 0;
            _iHelpButtonPrefferedWidth = pDeviceParameter.HelpButton.Visible ? _iHelpButtonMinWidth : 0;

            // These handlers keep the minimum widths in step with the child controls and turn
            // relevant changes into LayoutChanged.
            pDeviceParameter.Label.TextChanged += new EventHandler(Label_TextChanged);
            pDeviceParameter.Label.VisibleChanged += new EventHandler(OnVisibleChanged);
            pDeviceParameter.StatusIcon.SizeChanged += new EventHandler(StatusIcon_SizeChanged);
            pDeviceParameter.StatusIcon.VisibleChanged += new EventHandler(OnVisibleChanged);
            pDeviceParameter.SourceIcon.SizeChanged += new EventHandler(SourceIcon_SizeChanged);
            pDeviceParameter.SourceIcon.VisibleChanged += new EventHandler(OnVisibleChanged);
            // A placeholder editor gets no MinimumWidthChanged handler; ReattachEditor subscribes
            // once the real editor is in place.
            if (!(pDeviceParameter.Editor is CDeviceParameterValueEditorPlaceHolder))
            {
                pDeviceParameter.Editor.MinimumWidthChanged += new EventHandler(Editor_MinimumWidthChanged);
            }
            pDeviceParameter.Unit.TextChanged += new EventHandler(Unit_TextChanged);
            pDeviceParameter.Unit.VisibleChanged += new EventHandler(OnVisibleChanged);
            pDeviceParameter.EditButton.SizeChanged += new EventHandler(EditButton_SizeChanged);
            pDeviceParameter.EditButton.VisibleChanged += new EventHandler(OnVisibleChanged);
            pDeviceParameter.CancelButton.SizeChanged += new EventHandler(CancelButton_SizeChanged);
            pDeviceParameter.CancelButton.VisibleChanged += new EventHandler(OnVisibleChanged);
            pDeviceParameter.HelpButton.SizeChanged += new EventHandler(HelpButton_SizeChanged);
            pDeviceParameter.HelpButton.VisibleChanged += new EventHandler(OnVisibleChanged);
        }

        /// <summary>
        /// Gets the preffered layout of all visible device parameters in the collection.
        /// </summary>
        public static CDeviceParameterLayoutInfo GetPrefferedLayoutInfo(Control.ControlCollection colControls)
        {
            // The private constructor leaves every width at 0, so the Math.Max merge starts from
            // zero. An empty collection, or one with no visible device parameters, yields all
            // zeros.
            CDeviceParameterLayoutInfo pLayout = new CDeviceParameterLayoutInfo();
            foreach (Control pControl in colControls)
            {
                // Hidden rows and controls that are not device parameters are skipped. Within a
                // row, only visible elements contribute their minimum width; for example, visible
                // labels of 60 and 85 give a label column of 85.
                if (pControl.Visible && pControl is CDeviceParameter)
                {
                    CDeviceParameter pDeviceParameterControl = (CDeviceParameter)pControl;
                    pLayout._iLabelPrefferedWidth = Math.Max(pDeviceParameterControl.Label.Visible ? pDeviceParameterControl.LayoutInfo.LabelMinWidth : 0, pLayout._iLabelPrefferedWidth);
                    pLayout._iStatusIconPrefferedWidth = Math.Max(pDeviceParameterControl.StatusIcon.Visible ? pDeviceParameterControl.LayoutInfo.StatusIconMinWidth : 0, pLayout._iStatusIconPrefferedWidth);
                    pLayout._iSourceIconPrefferedWidth = Math.Max(pDeviceParameterControl.SourceIcon.Visible ? pDeviceParameterControl.LayoutInfo.SourceIconMinWidth : 0, pLayout._iSourceIconPrefferedWidth);
                    // The editor is cast to Control to read Visible; an editor that is not a
                    // Control would throw InvalidCastException here.
                    pLayout._iEditorPrefferedWidth = Math.Max(((Control)pDeviceParameterControl.Editor).Visible ? pDeviceParameterControl.LayoutInfo.EditorMinWidth : 0, pLayout._iEditorPrefferedWidth);
                    pLayout._iUnitPrefferedWidth = Math.Max(pDeviceParameterControl.Unit.Visible ? pDeviceParameterControl.LayoutInfo.UnitMinWidth : 0, pLayout._iUnitPrefferedWidth);
                    pLayout._iEditButtonPrefferedWidth = Math.Max(pDeviceParameterControl.EditButton.Visible ? pDeviceParameterControl.LayoutInfo.EditButtonMinWidth : 0, pLayout._iEditButtonPrefferedWidth);
                    pLayout._iCancelButtonPrefferedWidth = Math.Max(pDeviceParameterControl.CancelButton.Visible ? pDeviceParameterControl.LayoutInfo.CancelButtonMinWidth : 0, pLayout._iCancelButtonPrefferedWidth);
                    pLayout._iHelpButtonPrefferedWidth = Math.Max(pDeviceParameterControl.HelpButton.Visible ? pDeviceParameterControl.LayoutInfo.HelpButtonMinWidth : 0, pLayout._iHelpButtonPrefferedWidth);
                }
            }

            return pLayout;
        }

        /// <summary>
        /// Gets the preffered layout of the device parameter combined with the given layouts.
        /// </summary>
        public static CDeviceParameterLayoutInfo GetPrefferedLayoutInfo(CDeviceParameter pDeviceParameter, params CDeviceParameterLayoutInfo[] aLayoutInfos)
        {
            // The given parameter contributes the minimum widths of its visible elements even if
            // the parameter itself is hidden, unlike in the collection overload.
            CDeviceParameterLayoutInfo pLayout = new CDeviceParameterLayoutInfo();
            pLayout._iLabelPrefferedWidth = Math.Max(pDeviceParameter.Label.Visible ? pDeviceParameter.LayoutInfo.LabelMinWidth : 0, pLayout._iLabelPrefferedWidth);
            pLayout._iStatusIconPrefferedWidth = Math.Max(pDeviceParameter.StatusIcon.Visible ? pDeviceParameter.LayoutInfo.StatusIconMinWidth : 0, pLayout._iStatusIconPrefferedWidth);
            pLayout._iSourceIconPrefferedWidth = Math.Max(pDeviceParameter.SourceIcon.Visible ? pDeviceParameter.LayoutInfo.SourceIconMinWidth : 0, pLayout._iSourceIconPrefferedWidth);
            pLayout._iEditorPrefferedWidth = Math.Max(((Control)pDeviceParameter.Editor).Visible ? pDeviceParameter.LayoutInfo.EditorMinWidth : 0, pLayout._iEditorPrefferedWidth);
            pLayout._iUnitPrefferedWidth = Math.Max(pDeviceParameter.Unit.Visible ? pDeviceParameter.LayoutInfo.UnitMinWidth : 0, pLayout._iUnitPrefferedWidth);
            pLayout._iEditButtonPrefferedWidth = Math.Max(pDeviceParameter.EditButton.Visible ? pDeviceParameter.LayoutInfo.EditButtonMinWidth : 0, pLayout._iEditButtonPrefferedWidth);
            pLayout._iCancelButtonPrefferedWidth = Math.Max(pDeviceParameter.CancelButton.Visible ? pDeviceParameter.LayoutInfo.CancelButtonMinWidth : 0, pLayout._iCancelButtonPrefferedWidth);
            pLayout._iHelpButtonPrefferedWidth = Math.Max(pDeviceParameter.HelpButton.Visible ? pDeviceParameter.LayoutInfo.HelpButtonMinWidth : 0, pLayout._iHelpButtonPrefferedWidth);
            // The other layouts are merged through their preferred widths, not their minimum
            // widths; with no extra layouts, the result is the parameter's own widths.
            foreach (CDeviceParameterLayoutInfo pLayoutInfo in aLayoutInfos)
            {
                pLayout._iLabelPrefferedWidth = Math.Max(pLayoutInfo._iLabelPrefferedWidth, pLayout._iLabelPrefferedWidth);
                pLayout._iStatusIconPrefferedWidth = Math.Max(pLayoutInfo._iStatusIconPrefferedWidth, pLayout._iStatusIconPrefferedWidth);
                pLayout._iSourceIconPrefferedWidth = Math.Max(pLayoutInfo._iSourceIconPrefferedWidth, pLayout._iSourceIconPrefferedWidth);
                pLayout._iEditorPrefferedWidth = Math.Max(pLayoutInfo._iEditorPrefferedWidth, pLayout._iEditorPrefferedWidth);
                pLayout._iUnitPrefferedWidth = Math.Max(pLayoutInfo._iUnitPrefferedWidth, pLayout._iUnitPrefferedWidth);
                pLayout._iEditButtonPrefferedWidth = Math.Max(pLayoutInfo._iEditButtonPrefferedWidth, pLayout._iEditButtonPrefferedWidth);
                pLayout._iCancelButtonPrefferedWidth = Math.Max(pLayoutInfo._iCancelButtonPrefferedWidth, pLayout._iCancelButtonPrefferedWidth);
                pLayout._iHelpButtonPrefferedWidth = Math.Max(pLayoutInfo._iHelpButtonPrefferedWidth, pLayout._iHelpButtonPrefferedWidth);
            }

            return pLayout;
        }

        /// <summary>
        /// Needed to make sure the CDeviceParameterValueEditorPlaceHolder is replaced with the real editor objet
        /// </summary>
        internal void ReattachEditor(IDeviceParameterValueEditor pEditor)
        {
            // The placeholder is skipped so that only a real editor's minimum-width changes feed
            // the layout.
            if (!(pEditor is CDeviceParameterValueEditorPlaceHolder))
            {
                pEditor.MinimumWidthChanged += new EventHandler(Editor_MinimumWidthChanged);
            }
        }

        /// <summary>
        /// Sets the preffered widths of all device parameter elements
        /// </summary>
        /// <param name="pPrefferedLayoutInfo">The controls layout</param>
        public void SetPrefferedLayout(CDeviceParameterLayoutInfo pPrefferedLayoutInfo)
        {
            // Only the preferred widths are overwritten; the measured minimum widths stay as they
            // are.
            _iLabelPrefferedWidth = pPrefferedLayoutInfo.LabelPrefferedWidth;
            _iStatusIconPrefferedWidth = pPrefferedLayoutInfo.StatusIconPrefferedWidth;
            _iSourceIconPrefferedWidth = pPrefferedLayoutInfo.SourceIconPrefferedWidth;
            _iEditorPrefferedWidth = pPrefferedLayoutInfo.EditorPrefferedWidth;
            _iUnitPrefferedWidth = pPrefferedLayoutInfo.UnitPrefferedWidth;
            _iEditButtonPrefferedWidth = pPrefferedLayoutInfo.EditButtonPrefferedWidth;
            _iCancelButtonPrefferedWidth = pPrefferedLayoutInfo.CancelButtonPrefferedWidth;
            _iHelpButtonPrefferedWidth = pPrefferedLayoutInfo.HelpButtonPrefferedWidth;
            // Only parameter-backed instances re-lay out their elements; custom-control and merged
            // instances just store the widths.
            if (_pDeviceParameter != null)
            {
                _pDeviceParameter.PerformElementsLayout();
            }
        }

        /// <summary>
        /// Gets the preffered width of the DeviceParameter.
        /// </summary>
        internal int GetDeviceParameterPrefferedWidth()
        {
            // Example with BorderSize 1, padding 4, label 80, editor 100 and all other elements 0:
            // 1 + (4+80) + (4+100) + 4 + 1 = 194.
            int iWidth = 0;
            if (_pDeviceParameter != null)
            {
                // The border is added once here and once at the end, so it covers both sides of
                // the row.
                iWidth += _pDeviceParameter.BorderSize;
                // Each element with a nonzero width adds its width plus one padding; elements with
                // width 0 add nothing at all.
                iWidth += (_iLabelPrefferedWidth == 0)                           ? 0 : _pDeviceParameter.ElementsPadding.Width + _iLabelPrefferedWidth;
                iWidth += (_iStatusIconPrefferedWidth == 0)                      ? 0 : _pDeviceParameter.ElementsPadding.Width + _iStatusIconPrefferedWidth;
                iWidth += (_iSourceIconPrefferedWidth == 0)                      ? 0 : _pDeviceParameter.ElementsPadding.Width + _iSourceIconPrefferedWidth;
                // The editor is always counted with its padding, even when its preferred width is
                // 0.
                iWidth += _pDeviceParameter.ElementsPadding.Width + _iEditorPrefferedWidth;
                iWidth += (_iUnitPrefferedWidth == 0)                            ? 0 : _pDeviceParameter.ElementsPadding.Width + _iUnitPrefferedWidth;
                iWidth += (_iEditButtonPrefferedWidth == 0)                      ? 0 : _pDeviceParameter.ElementsPadding.Width + _iEditButtonPrefferedWidth;
                iWidth += (_iCancelButtonPrefferedWidth == 0)                    ? 0 : _pDeviceParameter.ElementsPadding.Width + _iCancelButtonPrefferedWidth;
                iWidth += (_iHelpButtonPrefferedWidth == 0)                      ? 0 : _pDeviceParameter.ElementsPadding.Width + _iHelpButtonPrefferedWidth;
                // The trailing padding closes the gap after the last element, before the right
                // border.
                iWidth += _pDeviceParameter.ElementsPadding.Width + _pDeviceParameter.BorderSize;  
            }
            else if (_pCustomControl != null)
            {
                // A custom control's preferred width is just its current width.
                iWidth = ((Control)_pCustomControl).Width;
            }
         
            // Instances built by the private constructor return 0.
            return iWidth;
        }

        #region public properties
        /// <summary>
        /// The minimum-width properties return the last measured width of each element, whether or
        /// not it is visible.
        /// </summary>
        public int LabelMinWidth
        {
            get
            {
                return _iLabelMinWidth;
            }
        }
        public int StatusIconMinWidth
        {
            get
            {
                return _iStatusIconMinWidth;
            }
        }
        public int SourceIconMinWidth
        {
            get
            {
                return _iSourceIconMinWidth;
            }
        }
        public int EditorMinWidth
        {
            get
            {
                return _iEditorMinWidth;
            }
        }
        public int UnitMinWidth
        {
            get
            {
                return _iUnitMinWidth;
            }
        }
        public int EditButtonMinWidth
        {
            get
            {
                return _iEditButtonMinWidth;
            }
        }
        public int CancelButtonMinWidth
        {
            get
            {
                return _iCancelButtonMinWidth;
            }
        }
        public int HelpButtonMinWidth
        {
            get
            {
                return _iHelpButtonMinWidth;
            }
        }
        
        /// <summary>
        /// The preferred-width properties return the column widths last computed or set; 0 means
        /// the element is left out of the row.
        /// </summary>
        public int LabelPrefferedWidth
        {
            get
            {
                return _iLabelPrefferedWidth;
            }
        }
        public int StatusIconPrefferedWidth
        {
            get
            {
                return _iStatusIconPrefferedWidth;
            }
        }
        public int SourceIconPrefferedWidth
        {
            get
            {
                return _iSourceIconPrefferedWidth;
            }
        }
        public int EditorPrefferedWidth
        {
            get
            {
                return _iEditorPrefferedWidth;
            }
        }
        public int UnitPrefferedWidth
        {
            get
            {
                return _iUnitPrefferedWidth;
            }
        }
        public int EditButtonPrefferedWidth
        {
            get
            {
                return _iEditButtonPrefferedWidth;
            }
        }
        public int CancelButtonPrefferedWidth
        {
            get
            {
                return _iCancelButtonPrefferedWidth;
            }
        }
        public int HelpButtonPrefferedWidth
        {
            get
            {
                return _iHelpButtonPrefferedWidth;
            }
        }
        #endregion

       
        /// <summary>
        /// Explicit accessors store subscribers in the private delegate, which OnLayoutChanged
        /// invokes.
        /// </summary>
        public event EventHandler LayoutChanged
        {
            add 
            {
                _evLayoutChanged += value;
            }
            remove 
            {
                _evLayoutChanged -= value;
            }
        }

        /// <summary>
        /// Called if the LayoutChanged event occur.
        /// </summary>
        private void OnLayoutChanged()
        {
            EventHandler pEventHandler;
            
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            pEventHandler = _evLayoutChanged;
            if (pEventHandler != null)
            {
                // The sender is this layout info, not the child control that changed.
                pEventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Any visibility change of an element or of the custom control raises LayoutChanged, even
        /// when no width changed.
        /// </summary>
        private void OnVisibleChanged(Object sender, EventArgs e)
        {
            OnLayoutChanged();
        }

        private void Label_TextChanged(Object sender, EventArgs e)
        {
            int iOldControlWidth = _iLabelMinWidth;
            _iLabelMinWidth = CDeviceParameterHelper.GetControlTextWidth((Control)sender);
            // Event is raised only if the text shrank, so the column may narrow, or if it grew
            // beyond the current column. Example with min 50 and preferred 80: growing to 70
            // raises nothing, growing to 90 raises, shrinking to 40 raises.
            if (_iLabelMinWidth < iOldControlWidth || _iLabelMinWidth > _iLabelPrefferedWidth)
            {
                // A hidden label still has its minimum width updated, but it triggers no layout
                // change.
                if (((Control)sender).Visible)
                {
                    OnLayoutChanged();
                }
            }
        }

        private void StatusIcon_SizeChanged(Object sender, EventArgs e)
        {
            // Icons raise LayoutChanged on every size change while visible, with no comparison
            // against the column width.
            _iStatusIconMinWidth = ((Control)sender).Width;
            if (((Control)sender).Visible)
            {
                OnLayoutChanged();
            }
        }

        private void SourceIcon_SizeChanged(Object sender, EventArgs e)
        {
            _iSourceIconMinWidth = ((Control)sender).Width;
            if (((Control)sender).Visible)
            {
                OnLayoutChanged();
            }
        }

        private void Editor_MinimumWidthChanged(Object sender, EventArgs e)
        {
            int iOldEditorWidth = _iEditorMinWidth;
            _iEditorMinWidth = ((IDeviceParameterValueEditor)sender).MinimumWidth;
            // Same shrink-or-exceed test as the label, but without a visibility check, so a hidden
            // editor still raises the event.
            if (_iEditorMinWidth < iOldEditorWidth || _iEditorMinWidth > _iEditorPrefferedWidth)
            {
                OnLayoutChanged();
            }
        }

        private void Unit_TextChanged(Object sender, EventArgs e)
        {
            int iOldControlWidth = _iUnitMinWidth;
            _iUnitMinWidth = CDeviceParameterHelper.GetControlTextWidth((Control)sender);
            // Same rule as the label: raise only if the text shrank or grew past the current
            // column, and only while the unit is visible.
            if (_iUnitMinWidth < iOldControlWidth || _iUnitMinWidth > _iUnitPrefferedWidth)
            {
                if (((Control)sender).Visible)
                {
                    OnLayoutChanged();
                }
            }
        }

        /// <summary>
        /// The buttons follow the icon rule: record the new Width and raise on any change while
        /// visible.
        /// </summary>
        private void EditButton_SizeChanged(Object sender, EventArgs e)
        {
            _iEditButtonMinWidth = ((Control)sender).Width;
            if (((Control)sender).Visible)
            {
                OnLayoutChanged();
            }
        }

        private void CancelButton_SizeChanged(Object sender, EventArgs e)
        {
            _iCancelButtonMinWidth = ((Control)sender).Width;
            if (((Control)sender).Visible)
            {
                OnLayoutChanged();
            }
        }

        private void HelpButton_SizeChanged(Object sender, EventArgs e)
        {
            _iHelpButtonMinWidth = ((Control)sender).Width;
            if (((Control)sender).Visible)
            {
                OnLayoutChanged();
            }
        }

        private void OnCustomControlSizeChanged(Object sender, EventArgs e)
        {
            // A resize of a hidden custom control does not raise LayoutChanged; becoming visible
            // is reported through OnVisibleChanged.
            if (((Control)sender).Visible)
            {
                OnLayoutChanged();
            }
        }
    }
}
