/*
 * Shows a dialog with two scrolling parameter panels: display items docked at the top above a
 * splitter, and edit items filling the space above a bottom Close button. Callers fill each panel
 * through AddDisplayItemsRange or AddEditItemsRange, which replace what the panel held and focus
 * the first item's editor. Enter and Escape are caught at three stages (key preview, dialog keys
 * and key down), and all three lead to ProcessDialogKey and then the Close handler. Resizing the
 * form or double-clicking the splitter sets the display group back to half of the free height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.GenericUI.Framework.Controls;

namespace ZenbeFen.GenericUI.MenuElementParameter
{
    public class CMenuElementEditDisplayForm : Form
    {
        private GroupBox _grpDisplayItems;
        private Splitter _splDisplayItems;
        private GroupBox _grpEditItems;
        private Panel _pnlButtons;
        private Button _btnClose;
        private CDeviceParametersLayoutPanel _pnlDisplayItems;
        private CDeviceParametersLayoutPanel _pnlEditItems;

        private System.ComponentModel.Container components = null;

        public CMenuElementEditDisplayForm()
        {
            InitializeComponent();

            // The designer code leaves AutoScroll off, so it is turned on here to let item lists
            // taller than their group box be scrolled.
            _pnlDisplayItems.AutoScroll = true;
            _pnlEditItems.AutoScroll = true;
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                // The null checks let Dispose run even when a panel was never created.
                if (_pnlDisplayItems != null)
                {
                    _pnlDisplayItems.ClearControls();
                }
                if (_pnlEditItems != null)
                {
                    _pnlEditItems.ClearControls();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this._grpDisplayItems = new System.Windows.Forms.GroupBox();
            this._pnlDisplayItems = new ZenbeFen.GenericUI.Framework.Controls.CDeviceParametersLayoutPanel();
            this._splDisplayItems = new System.Windows.Forms.Splitter();
            this._grpEditItems = new System.Windows.Forms.GroupBox();
            this._pnlEditItems = new ZenbeFen.GenericUI.Framework.Controls.CDeviceParametersLayoutPanel();
            this._pnlButtons = new System.Windows.Forms.Panel();
            this._btnClose = new System.Windows.Forms.Button();
            this._grpDisplayItems.SuspendLayout();
            this._grpEditItems.SuspendLayout();
            this._pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grpDisplayItems
            // 
            this._grpDisplayItems.Controls.Add(this._pnlDisplayItems);
            this._grpDisplayItems.Dock = System.Windows.Forms.DockStyle.Top;
            this._grpDisplayItems.Location = new System.Drawing.Point(6, 4);
            this._grpDisplayItems.Name = "_grpDisplayItems";
            this._grpDisplayItems.Size = new System.Drawing.Size(476, 172);
            this._grpDisplayItems.TabIndex = 0;
            this._grpDisplayItems.TabStop = false;
            this._grpDisplayItems.Text = "Display Items";
            // 
            // _pnlDisplayItems
            // 
            this._pnlDisplayItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlDisplayItems.Location = new System.Drawing.Point(3, 16);
            this._pnlDisplayItems.Name = "_pnlDisplayItems";
            this._pnlDisplayItems.Size = new System.Drawing.Size(470, 153);
            this._pnlDisplayItems.TabIndex = 0;
            // 
            // _splDisplayItems
            // 
            this._splDisplayItems.Dock = System.Windows.Forms.DockStyle.Top;
            this._splDisplayItems.Location = new System.Drawing.Point(6, 176);
            this._splDisplayItems.Name = "_splDisplayItems";
            this._splDisplayItems.Size = new System.Drawing.Size(476, 4);
            this._splDisplayItems.TabIndex = 1;
            this._splDisplayItems.TabStop = false;
            this._splDisplayItems.DoubleClick += new System.EventHandler(this._splDisplayItems_DoubleClick);
            // 
            // _grpEditItems
            // 
            this._grpEditItems.Controls.Add(this._pnlEditItems);
            this._grpEditItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpEditItems.Location = new System.Drawing.Point(6, 180);
            this._grpEditItems.Name = "_grpEditItems";
            this._grpEditItems.Size = new System.Drawing.Size(476, 210);
            this._grpEditItems.TabIndex = 2;
            this._grpEditItems.TabStop = false;
            this._grpEditItems.Text = "Edit Items";
            // 
            // _pnlEditItems
            // 
            this._pnlEditItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlEditItems.Location = new System.Drawing.Point(3, 16);
            this._pnlEditItems.Name = "_pnlEditItems";
            this._pnlEditItems.Size = new System.Drawing.Size(470, 191);
            this._pnlEditItems.TabIndex = 0;
            // 
            // _pnlButtons
            // 
            this._pnlButtons.Controls.Add(this._btnClose);
            this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnlButtons.Location = new System.Drawing.Point(6, 390);
            this._pnlButtons.Name = "_pnlButtons";
            this._pnlButtons.Size = new System.Drawing.Size(476, 32);
            this._pnlButtons.TabIndex = 3;
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(400, 5);
            this._btnClose.Name = "_btnClose";
            this._btnClose.TabIndex = 0;
            this._btnClose.Text = "Close";
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // CMenuElementEditDisplayForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(488, 422);
            this.ControlBox = false;
            this.Controls.Add(this._grpEditItems);
            this.Controls.Add(this._pnlButtons);
            this.Controls.Add(this._splDisplayItems);
            this.Controls.Add(this._grpDisplayItems);
            this.DockPadding.Left = 6;
            this.DockPadding.Right = 6;
            this.DockPadding.Top = 4;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CMenuElementEditDisplayForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Edit Display";
            this._grpDisplayItems.ResumeLayout(false);
            this._grpEditItems.ResumeLayout(false);
            this._pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Only a change to the form's own bounds resets the split, so layout passes raised by
            // child controls keep the height the user dragged to.
            if (levent.AffectedControl == this
                && levent.AffectedProperty == "Bounds")
            {
                AdjustPanelsSize(true);
            }

            base.OnLayout(levent);
        }

        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    // Enter closes only while the Close button has focus; elsewhere it goes to
                    // base handling, so the editors still receive it.
                    if (_btnClose.Focused)
                    {
                        _btnClose_Click(_btnClose, EventArgs.Empty);
                        return true;
                    }
                    else
                    {
                        return base.ProcessDialogKey(keyData);
                    }
                case Keys.Escape:
                    // Escape closes the form whatever control has focus.
                    _btnClose_Click(_btnClose, EventArgs.Empty);
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Handled takes ProcessDialogKey's result, so an Enter that base handling
                    // ignores still reaches base-less default processing unhandled.
                    e.Handled = ProcessDialogKey(Keys.Enter);
                    break;

                case Keys.Escape:
                    e.Handled = ProcessDialogKey(Keys.Escape);
                    break;

                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            Boolean bRet = false;

            switch (m.Msg)
            {
                case 0x100:		// WM_KEYDOWN
                case 0x101:		// WM_KEYUP
                case 0x102:		// WM_CHAR
                    // For Enter and Escape, only the key-down message calls ProcessDialogKey; the
                    // matching key-up and char messages return false without going through base
                    // preview.
                    if (m.WParam.ToInt32() == (Int32)Keys.Enter)
                    {
                        if (m.Msg == 0x100)		// WM_KEYDOWN
                        {
                            bRet = ProcessDialogKey(Keys.Enter);
                        }
                    }
                    else if (m.WParam.ToInt32() == (Int32)Keys.Escape)
                    {
                        if (m.Msg == 0x100)		// WM_KEYDOWN
                        {
                            bRet = ProcessDialogKey(Keys.Escape);
                        }
                    }
                    else
                    {
                        bRet = base.ProcessKeyPreview(ref m);
                    }
                    break;

                default:
                    bRet = base.ProcessKeyPreview(ref m);
                    break;
            }

            return (bRet);
        }

        public void AddDisplayItemsRange(Control[] arrItems)
        {
            // Both suspensions wrap the whole swap, so the panel lays out once after every item is
            // added, and the finally blocks resume them in reverse order even if AddRange throws.
            _pnlDisplayItems.SuspendLayout();
            try
            {
                _pnlDisplayItems.SuspendDeviceParametersLayout();
                try
                {
                    // Remove any controls already on the destination panel
                    _pnlDisplayItems.ClearControls();

                    // Add the range of items
                    _pnlDisplayItems.Controls.AddRange(arrItems);

                    // Give the focus to the first internal editor for faster 
                    // keyboard editing experience.
                    if (_pnlDisplayItems.Controls.Count > 0)
                    {
                        // Only the first item gets focus, and only when the array was not empty.
                        FocusInternalEditor(_pnlDisplayItems.Controls[0]);
                    }
                }
                finally
                {
                    _pnlDisplayItems.ResumeDeviceParametersLayout();
                }
            }
            finally
            {
                _pnlDisplayItems.ResumeLayout(false);
            }
        }

        public void AddEditItemsRange(Control[] arrItems)
        {
            // Same steps as AddDisplayItemsRange, applied to the edit panel.
            _pnlEditItems.SuspendLayout();
            try
            {
                _pnlEditItems.SuspendDeviceParametersLayout();
                try
                {
                    // Remove any controls already on the destination panel
                    _pnlEditItems.ClearControls();

                    // Add the range of items
                    _pnlEditItems.Controls.AddRange(arrItems);

                    // Give the focus to the first internal editor for faster 
                    // keyboard editing experience.
                    if (_pnlEditItems.Controls.Count > 0)
                    {
                        FocusInternalEditor(_pnlEditItems.Controls[0]);
                    }
                }
                finally
                {
                    _pnlEditItems.ResumeDeviceParametersLayout();
                }
            }
            finally
            {
                _pnlEditItems.ResumeLayout(false);
            }
        }

        private void _splDisplayItems_DoubleClick(Object sender, EventArgs e)
        {
            AdjustPanelsSize(true);
        }

        private void _btnClose_Click(Object sender, EventArgs e)
        {
            // Disabling the button first means it can't be clicked again while the form is
            // closing.
            this._btnClose.Enabled = false;
            Close();
        }

        private void AdjustPanelsSize(Boolean bMakeEquals)
        {
            // With the designer sizes this is 422 - 32 - 4 - 4 - 0 = 382, since no bottom padding
            // is set; half, 191, goes to the display group, and the Fill-docked edit group takes
            // whatever remains.
            Int32 iAvailableHeight = ClientSize.Height
                                     - this._pnlButtons.Height
                                     - _splDisplayItems.Height
                                     - DockPadding.Top
                                     - DockPadding.Bottom;

            Int32 iEquallyPanelSize = iAvailableHeight / 2;

            // When false, no height changes; both callers pass true.
            if ( bMakeEquals )
            {
                _grpDisplayItems.Height = iEquallyPanelSize;
            }
        }

        private void FocusInternalEditor(Control pControl)
        {
            // Only the item's direct children are searched; the first one that implements
            // IDeviceParameterValueEditor gets focus, and if none does the item itself is focused.
            foreach (Control oControl in pControl.Controls)
            {
                if (oControl is IDeviceParameterValueEditor)
                {
                    (oControl as IDeviceParameterValueEditor).Focus();
                    return;
                }
            }

            pControl.Focus();
        }
    }
}
