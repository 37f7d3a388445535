/*
 * Stacks device-parameter controls vertically and keeps their widths consistent. OnControlAdded
 * accepts only ICustomControlLayout controls and hooks their layout-changed, visibility and size
 * events. Those events drive two passes: PerformDeviceParameterLayout shares one preferred layout
 * among the children and, in mode -1, sizes the panel; PerformDeviceParameterVerticalLayout
 * assigns Top values and records the total visible height. MaximumWidth chooses how SetBoundsCore
 * treats width: -1 derives the width from the children, -2 applies no cap, and a non-negative
 * value caps it, with the resulting width passed down to the children. A suspension counter
 * batches changes, and two AutoResetEvents keep each pass from re-entering itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework.Interface;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    public class CDeviceParametersLayoutPanel : Panel, IReleasable
    {
        #region Fields

        /// <summary>
        /// Holds the widest child width computed in mode -1; SetBoundsCore adds the border widths
        /// to it. The constructor seeds it with the initial Width.
        /// </summary>
        private int _iDevParamPrefferedWidth = 0;
        /// <summary>
        /// Holds the sum of visible child heights from the last vertical pass. It is compared with
        /// Height to decide whether the vertical scroll bar width must be allowed for.
        /// </summary>
        private int _iVisibleParametersHeight = 0;
        private EventHandler _pVisibleParametersHeightChanged;
        /// <summary>
        /// -2 is the default mode, meaning no width cap.
        /// </summary>
        private int _iMaximumWidth = -2;
        /// <summary>
        /// Both events start signaled, and each pass takes its event with a 1 ms wait. A nested
        /// call, for example one triggered from a child SizeChanged during the same pass, finds the
        /// event unsignaled and skips its work.
        /// </summary>
        private AutoResetEvent _pDeviceParameterVerticalLayoutAutoResetEvent = new AutoResetEvent(true);
        private AutoResetEvent _pDeviceParameterLayoutAutoResetEvent = new AutoResetEvent(true);
        /// <summary>
        /// This is a nesting counter, and any value above zero suspends both layout passes and
        /// SetChildControlsWidth.
        /// </summary>
        private int _iDeviceParametersLayoutSuspended = 0;

        #endregion

        #region Constructor

        public CDeviceParametersLayoutPanel()
        {
            _iDevParamPrefferedWidth = Width;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Child controls are released only on an explicit Dispose, before the base class disposes
        /// them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region IReleasable Members

        /// <summary>
        /// Enumerates a snapshot of Controls, so a child's Release may change the collection
        /// without breaking the loop. Each failure is logged so the remaining children are still
        /// released, and an already disposed panel is skipped.
        /// </summary>
        public virtual void Release()
        {
            BrinoLin.Infrastructure.Logging.Log.Debug(this, "+OnRelease");

            if (!IsDisposed)
            {
                ArrayList pDevParamCtrlList = null;

                if (this.Controls != null)
                {
                    // The ArrayList copy is the snapshot being enumerated.
                    pDevParamCtrlList = new ArrayList(this.Controls);
                    foreach(object pDevParamControl in pDevParamCtrlList)
                    {
                        if (pDevParamControl is IReleasable)
                        {
                            try
                            {
                                ((IReleasable)pDevParamControl).Release();
                            }
                            catch(Exception ex)
                            {
                                BrinoLin.Infrastructure.Logging.Log.Error(this, "Release", ex);
                            }
                        }
                    }
                }
            }

            BrinoLin.Infrastructure.Logging.Log.Debug(this, "-OnRelease");
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Empties the collection first and then releases and disposes each former child. The
        /// finally block resets scrolling, forces a layout, and sets the visible height to 0. When
        /// the height was non-zero, that raises VisibleParametersHeightChanged and, if the panel is
        /// undocked without AutoScroll, shrinks Height to 0.
        /// </summary>
        public void ClearControls()
        {
            SuspendLayout();
            try
            {
                if (Controls != null)
                {
                    // Create an array of Control objects.
                    Control[] pControls = new Control[Controls.Count];
                    // Copy the Controls collection to the control array.
                    Controls.CopyTo(pControls, 0);
                    // Clear the Controls collection.
                    Controls.Clear();
                    // Dispose the control array.
                    foreach (Control pControlToBeCleared in pControls)
                    {
                        if (pControlToBeCleared is IReleasable)
                        {
                            ((IReleasable)(object)pControlToBeCleared).Release();
                        }
                        if (pControlToBeCleared != null)
                            pControlToBeCleared.Dispose();
                    }
                    pControls = null;
                }
            }
            finally
            {
                ResumeLayout(false);
                AutoScrollPosition = new Point(0, 0);
                PerformLayout(this, "Bounds");
                // Setting the height after the layout pass leaves the panel reporting an empty
                // content height, even when clearing failed partway.
                SetVisibleParametersHeight(0);
            }
        }
        #endregion

        #region  Protected Methods
        
        // OVERRIDE THE SetBoundsCore METHOD 
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Reading MaximumWidth here makes every bounds change, including one triggered from
            // the MaximumWidth setter, use the current mode.
            int iMaxWidth = MaximumWidth;

            if (iMaxWidth == -1)
            {
                // In mode -1 with children present, the requested width is replaced. For example,
                // a preferred width of 200 with a FixedSingle border whose BorderSize.Width is 1
                // gives 202.
                if (Controls.Count > 0)
                {
                    width = _iDevParamPrefferedWidth + GetSystemBorderSize().Width * 2;
                    // With AutoScroll, the height is kept and the scroll bar width is added when
                    // content overflows. Without AutoScroll, an undocked panel instead replaces
                    // the requested height with the content height, so no scroll bar is needed.
                    if (AutoScroll)
                    {
                        if (_iVisibleParametersHeight > Height)
                        {
                            width += SystemInformation.VerticalScrollBarWidth;
                        }
                    }
                    else if (Dock == DockStyle.None)
                    {
                        // Adjust the height of CDeviceParameterLayoutPanel (Hide the vertical scrollbar if it exists)
                        height = _iVisibleParametersHeight;
                    }
                }
            }
            else
            {
                // A non-negative cap clips the request, so a cap of 300 turns a 400 request into
                // 300, while -2 never clips.
                if (iMaxWidth != -2 && width > iMaxWidth)
                {
                    width = iMaxWidth;
                }
                // Children are resized only when the panel width actually changes, which avoids
                // redundant child passes on position-only moves.
                if (width != Width)
                {
                    // To set child controls width (i.e. device parameters) to gain their width
                    // in order to fit the parent control's width.
                    AdjustChildControlsWidth(width);
                }
            }

            // Call the base method passing the new width, so it is already applied when layouting the control.
            base.SetBoundsCore(x, y, width, height, specified);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the width and height of one border edge for the current BorderStyle, and
        /// Size.Empty when there is no border. Callers double the width to cover both sides.
        /// </summary>
        private Size GetSystemBorderSize()
        {
            Size szBorder = Size.Empty;
            switch (BorderStyle)
            {
                case BorderStyle.Fixed3D:
                    szBorder = SystemInformation.Border3DSize;
                    break;
                case BorderStyle.FixedSingle:
                    szBorder = SystemInformation.BorderSize;
                    break;
                default:
                    szBorder = Size.Empty;
                    break;
            }
            return szBorder;
        }

        /// <summary>
        /// Treats the first IDeviceParameterLayout child as representative of all children. The
        /// target width is the parent width minus both borders, minus the scroll bar when content
        /// overflows. A child already at its maximum does not grow, and a child already at its
        /// preferred width does not shrink. For example, a parent of 320 with a 1-pixel border
        /// gives 318; a child at 250 whose maximum is 250 stays at 250 and nothing is set.
        /// </summary>
        private void AdjustChildControlsWidth(int iParentWidth)
        {
            // Check if there are any device parameters inside layout panel
            Control pCtrl = null;
            foreach (Control ctrl in Controls)
            {
                if (ctrl is IDeviceParameterLayout)
                {
                    pCtrl = ctrl;
                    break;
                }
            }
            if (pCtrl != null)
            {
                // Device parameter's current width
                int iDevParamWidth = pCtrl.Width;
                // Device parameter's maximum width
                int iDevParamMaxWidth = ((IDeviceParameterLayout)pCtrl).MaximumWidth;
                // Device parameter's preffered width
                int iDevParamPrefferedWidth = ((IDeviceParameterLayout)pCtrl).LayoutInfo.GetDeviceParameterPrefferedWidth();
                // New width is parent panel's width with border width subtracted
                int iNewWidth = iParentWidth - GetSystemBorderSize().Width * 2;
                if (_iVisibleParametersHeight > Height)
                {
                    // Visible parameters have been bigger than the parent height
                    // We need to count vertical scrollbar width into the new width calculation
                    iNewWidth -= SystemInformation.VerticalScrollBarWidth;
                }

                if (iNewWidth > iDevParamWidth)
                {
                    // Device parameter should grow
                    // Set the new with to the iDevParamMaxWidth in case of the maximum width is used 
                    if (iDevParamWidth == iDevParamMaxWidth)
                    {
                        iNewWidth = iDevParamWidth;
                    }
                }
                else
                {
                    // Device parameter should shrink
                    // Set the new with to the iDevParamPrefferedWidth in case of the preffered with is used 
                    if (iDevParamWidth == iDevParamPrefferedWidth)
                    {
                        iNewWidth = iDevParamWidth;
                    }
                }

                // When the target differs, every child is resized to it, not only
                // IDeviceParameterLayout ones.
                if (iNewWidth != iDevParamWidth)
                {
                    SetChildControlsWidth(iNewWidth);
                }
            }
        }

        /// <summary>
        /// Does nothing while layout is suspended. Raising the counter to 1 makes the
        /// SizeChanged-triggered vertical and layout passes return early during the loop, and
        /// writing 0 back restores the counter, since the method only runs at zero.
        /// </summary>
        private void SetChildControlsWidth(int iWidth)
        {
            if (IsDeviceParametersLayoutSuspended == false)
            {
                SuspendLayout();
                _iDeviceParametersLayoutSuspended = 1;
                try
                {
                    foreach (Control pCtrl in Controls)
                    {
                        pCtrl.Width = iWidth;
                    }
                }
                finally
                {
                    _iDeviceParametersLayoutSuspended = 0;
                    ResumeLayout(false);
                }
            }
        }

        private delegate void SetChildControlsWidthDelegate(int iWidth);

        /// <summary>
        /// Posts the resize to the control's UI thread when a handle exists; without a handle, it
        /// resizes synchronously.
        /// </summary>
        private void SetChildControlsWidthAsync(int iWidth)
        {
            if (IsHandleCreated == true)
            {
                SetChildControlsWidthDelegate del = new SetChildControlsWidthDelegate(this.SetChildControlsWidth);
                BeginInvoke(del, new object[] { iWidth });
            }
            else 
            {
                SetChildControlsWidth(iWidth);
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// This is the content height from the last vertical pass, or 0 after ClearControls.
        /// </summary>
        public int VisibleParametersHeight
        {
            get
            {
                return _iVisibleParametersHeight;
            }
        }
        #endregion

        #region Public events
        public event EventHandler VisibleParametersHeightChanged
        {
            // The Synchronized accessors lock on the instance, so concurrent subscribers do not
            // lose each other's additions to the delegate.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add { _pVisibleParametersHeightChanged += value; }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove { _pVisibleParametersHeightChanged -= value; }
        }
        private void OnVisibleParametersHeightChanged()
        {
            // Copying the delegate to a local first stops a concurrent unsubscribe from leaving a
            // null between the check and the call.
            EventHandler pHandler = _pVisibleParametersHeightChanged;
            if (pHandler != null)
            {
                pHandler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Private event handlers

        /// <summary>
        /// Only an actual change updates the field, adjusts Height for an undocked panel without
        /// AutoScroll, and raises the event.
        /// </summary>
        private void SetVisibleParametersHeight(int iVisibleParametersHeight)
        {
            if (_iVisibleParametersHeight != iVisibleParametersHeight)
            {
                _iVisibleParametersHeight = iVisibleParametersHeight;
                if (AutoScroll == false)
                {
                    if (Dock == DockStyle.None)
                    {
                        // Set height except when the control is docked - otherwise the layout mechanism is blocked.
                        Height = _iVisibleParametersHeight;
                    }
                }
                // Notify all interested objects about visible height has changed.
                OnVisibleParametersHeightChanged();
            }
        }

        #endregion

        #region IDeviceParameterLayoutPanel Members

        /// <summary>
        /// Accepts any value of 0 or more, -1, or -2; for example, -3 throws.
        /// </summary>
        [DefaultValue(-2)]
        public int MaximumWidth
        {
            get
            {
                return _iMaximumWidth;
            }
            set
            {
                if (value < 0 && 
                    value != -2 &&
                    value != -1)
                {
                    throw new ArgumentException("The MaximumWidth must be >= 0 or equal to CDeviceParameterHelper.InfiniteMaximumWidth or CDeviceParameterHelper.DeviceParameterAutoSizeMaximumWidth.", "value");
                }
                // A changed value replays the current bounds through SetBoundsCore, so the new
                // mode or cap applies to the panel and its children immediately.
                if (_iMaximumWidth != value)
                {
                    _iMaximumWidth = value;
                    // To adjust child controls width (i.e. device parameters) its width
                    // in order the parent control's width.
                    SetBoundsCore(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, BoundsSpecified.Width);
                }
            }
        }

        /// <summary>
        /// Validates the value against the same rules as MaximumWidth and then pushes it to every
        /// child. Each child reruns its element layout while the panel's own passes are suspended,
        /// so resuming produces one combined pass instead of one per child. The foreach cast
        /// requires every child to implement IDeviceParameterLayout, otherwise it throws
        /// InvalidCastException.
        /// </summary>
        public void SetDeviceParametersMaximumWidth(int iMaxWidth)
        {
            if (iMaxWidth < 0 &&
                iMaxWidth != -2 &&
                iMaxWidth != -1)
            {
                throw new ArgumentException("The DeviceParameterMaximumWidth must be >= 0 or equal to CDeviceParameterHelper.InfiniteMaximumWidth or CDeviceParameterHelper.DeviceParameterAutoSizeMaximumWidth.", "value");
            }

            // Suspend device parameter panel layout since this procedure changes all device parameter maximum width
            SuspendLayout();
            try
            {
                // Suspend device layout to avoid multiple changes of layout during the signle call of this procedure
                SuspendDeviceParametersLayout();

                // Try to change maximum width of all device parameters
                try
                {
                    foreach (IDeviceParameterLayout pDevParamLayout in Controls)
                    {
                        if (pDevParamLayout != null)
                        {
                            pDevParamLayout.MaximumWidth = iMaxWidth;
                            pDevParamLayout.PerformElementsLayout();
                        }
                    }
                }
                finally
                {
                    // There must be always performed resume of layout suspension
                    ResumeDeviceParametersLayout();
                }
            }
            finally
            {
                // There must be always performed resume of layout suspension
                ResumeLayout(false);
            }
        }
        #endregion
        #region Overriden Control members

        /// <summary>
        /// Wires the new child's layout, visibility and size events to the two passes. The child is
        /// placed directly under the previously last control: with that control at Top 40 and
        /// Height 20, the new child gets Top 60, and the first child gets 0. Its width is set to
        /// the client width, and a control without ICustomControlLayout throws before
        /// base.OnControlAdded runs.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            if (e.Control is ICustomControlLayout)
            {
                SuspendLayout();
                try
                {
                    ((ICustomControlLayout)(object)e.Control).DeviceParameterLayoutChanged += new DeviceParameterLayoutChangedEventHandler(OnDeviceParameterLayoutChanged);
                    // Add event handler for both visibility change and size change
                    // since layout depend on a place of particular items and their actual size.
                    e.Control.VisibleChanged += new EventHandler(OnDeviceParameterVerticalLayoutChanged);
                    e.Control.SizeChanged += new EventHandler(this.OnDeviceParameterVerticalLayoutChanged);
                    e.Control.Top = Controls.Count == 1 ? 0 : Controls[Controls.Count - 2].Top + Controls[Controls.Count - 2].Height;
                    e.Control.Width = ClientSize.Width;
                }
                finally
                {
                    ResumeLayout(false);
                }
            }
            else
            {
                throw new ArgumentException("The control added to CDeviceParametersLayoutPanel doesn't support ICustomControlLayout interface.");
            }
            base.OnControlAdded(e);
        }
        
        private void OnDeviceParameterVerticalLayoutChanged(object sender, EventArgs e)
        {
            PerformDeviceParameterVerticalLayout();
        }

        /// <summary>
        /// Stacks visible children in Controls order, and hidden children take no space. For
        /// example, heights 20, 30 (hidden) and 25 give Top values 0 and 20 and a visible height of
        /// 45. CDeviceParameter children first re-place their own elements, because their height
        /// may depend on them.
        /// </summary>
        private void PerformDeviceParameterVerticalLayout()
        {
            if (IsDeviceParametersLayoutSuspended == false)
            {
                if (_pDeviceParameterVerticalLayoutAutoResetEvent.WaitOne(1, false))
                {
                    try
                    {
                        SuspendLayout();
                        try
                        {
                            int iTop = 0;
                            foreach (Control ctrl in Controls)
                            {
                                if (ctrl.Visible == true)
                                {
                                    ctrl.SuspendLayout();
                                    try
                                    {
                                        // CDeviceParameter requires to explicitly ask to update its internal helper controls placement.
                                        if (ctrl is CDeviceParameter)
                                        {
                                            ((CDeviceParameter)(object)ctrl).PerformElementsVerticalLayout();
                                        }
                                        ctrl.Top = iTop;
                                        iTop += ctrl.Height;
                                    }
                                    finally
                                    {
                                        ctrl.ResumeLayout(false);
                                        ctrl.Invalidate();
                                    }

                                }
                            }
                            SetVisibleParametersHeight(iTop);
                        }
                        finally
                        {
                            // Passing true forces the panel to lay out again with the new
                            // positions.
                            ResumeLayout(true);
                        }
                    }
                    finally
                    {
                        // Re-signaling in finally lets the next pass run even when a step threw.
                        _pDeviceParameterVerticalLayoutAutoResetEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// When the panel is shown with a handle, the pass is queued with BeginInvoke so it runs
        /// after the current event handling finishes. Otherwise it runs at once.
        /// </summary>
        private void OnDeviceParameterLayoutChanged(object sender, CDeviceParameterLayoutChangedEventArgs e)
        {
            if (IsHandleCreated == true && Visible == true)
            {
                // Call PerformDeviceParameterLayout() procedure later via the Control.BeginInvoke().
                BeginInvoke(new MethodInvoker(PerformDeviceParameterLayout));
            }
            else
            {
                PerformDeviceParameterLayout();
            }
        }

        /// <summary>
        /// Computes one shared preferred layout from all children and applies it to each child that
        /// has LayoutInfo. In mode -1 it then sets the panel width. An empty panel collapses to 0
        /// by 0.
        /// </summary>
        private void PerformDeviceParameterLayout()
        {
            if (IsDeviceParametersLayoutSuspended == false)
            {
                if (_pDeviceParameterLayoutAutoResetEvent.WaitOne(1, false))
                {
                    try
                    {
                        SuspendLayout();
                        try
                        {
                            // When there are any parameters inside layout panel.
                            if (Controls.Count > 0)
                            {
                                // Get prefered layout from all contained device parameters
                                CDeviceParameterLayoutInfo pLayoutInfo = CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo(Controls);
                                // Set It to all device parameter layout helpers
                                foreach (Control pCtrl in Controls)
                                {
                                    if (pCtrl is IDeviceParameterLayout && ((IDeviceParameterLayout)pCtrl).LayoutInfo != null)
                                    {
                                        pCtrl.SuspendLayout();
                                        try
                                        {
                                            ((IDeviceParameterLayout)pCtrl).LayoutInfo.SetPrefferedLayout(pLayoutInfo);
                                        }
                                        finally
                                        {
                                            pCtrl.ResumeLayout(false);
                                        }
                                    }
                                }
                                if (MaximumWidth == -1)
                                {
                                    // Get preffered width for all device parameters; a row that is wider than
                                    // that (it never shrinks) counts with its width, so that the panel holds it.
                                    int iDevParamCtrlPrefferedWidth = 0;
                                    // Children never narrower than their width count with that
                                    // width. For example, preferred widths 180 and 200 with actual
                                    // widths 210 and 190 give 210. Setting Width then goes through
                                    // SetBoundsCore, which adds the borders.
                                    foreach (ICustomControlLayout pCustomCtrlLayout in Controls)
                                    {
                                        iDevParamCtrlPrefferedWidth = Math.Max(iDevParamCtrlPrefferedWidth, Math.Max(pCustomCtrlLayout.LayoutInfo.GetDeviceParameterPrefferedWidth(), ((Control)pCustomCtrlLayout).Width));
                                    }
                                    _iDevParamPrefferedWidth = iDevParamCtrlPrefferedWidth;
                                    Width = iDevParamCtrlPrefferedWidth;
                                }
                            }
                            else
                            {
                                Width = 0;
                                Height = 0;
                            }
                        }
                        finally
                        {
                            ResumeLayout(false);
                        }
                    }
                    finally
                    {
                        _pDeviceParameterLayoutAutoResetEvent.Set();
                    }
                }
            }
        }
        #endregion

        #region Device Parameters layout settings change
        private bool IsDeviceParametersLayoutSuspended
        {
            get
            {
                return _iDeviceParametersLayoutSuspended > 0;
            }
        }
        public void SuspendDeviceParametersLayout()
        {
            _iDeviceParametersLayoutSuspended++;
        }
        /// <summary>
        /// A resume with a zero counter does nothing. The call that brings the counter back to zero
        /// runs the horizontal layout first and then stacks the resulting heights vertically.
        /// </summary>
        public void ResumeDeviceParametersLayout()
        {
            if (_iDeviceParametersLayoutSuspended > 0)
            {
                _iDeviceParametersLayoutSuspended--;
                if (_iDeviceParametersLayoutSuspended == 0)
                {
                    SuspendLayout();
                    try
                    {
                        PerformDeviceParameterLayout();
                        PerformDeviceParameterVerticalLayout();
                    }
                    finally
                    {
                        ResumeLayout(false);
                    }
                }
            }
        }
        #endregion
    }
}
