using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls.Style;
using BrinoLin.Infrastructure.Logging;
using System.Diagnostics;
using CWBASEINTERFACESLib;

namespace ZenbeFen.GenericUI.Framework.Controls
{
	/// <summary>
	/// Represents a Device Parameter user control.
	/// </summary>
	public class CDeviceParameter : CModuleControl, IDeviceParameterLayout, ICustomControlLayout
	{
		#region Constructor & Destructor

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public CDeviceParameter()
			: base()
		{
			Log.Initialize();
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// The default configuration is applied before the focus, click and layout handlers are
			// wired, so the initial style and size setters run with no handlers attached yet. The
			// explicit layout passes at the end of the constructor then compute the real
			// positions.
			ApplyConfiguration(new CDeviceParameterConfiguration());
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.UserPaint, true);

			InitCustomFocusHandling();
			InitButtonClickEventHandler();
			InitLayoutHandling();
			PerformElementsVerticalLayout();
			PerformElementsHorizontalLayout();
		}

		/// <summary>
		/// Constructor based on an other <see cref="CDeviceParameter"/> instance.
		/// </summary>
		/// <param name="pSource">The sourece <see cref="CDeviceParameter"/> instance.</param>
		protected internal CDeviceParameter(CDeviceParameter pSource)
		{
			Log.Initialize();
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.UserPaint, true);

			InitCustomFocusHandling();
			InitButtonClickEventHandler();
			InitLayoutHandling();

			// The preferred layout and the internal size are copied before the mode and
			// configuration are applied, so the layout passes those steps trigger start from the
			// source's column widths instead of this instance's defaults.
			_pLayoutInfo.SetPrefferedLayout(pSource.LayoutInfo);
			_iInternalControlHeight = pSource._iInternalControlHeight;
			_iInternalControlWidth = pSource._iInternalControlWidth;

			// The mode is applied while this instance still has no configuration, so
			// ApplyModeStyle skips the styling and only the selectability, button visibility and
			// editor state change. The style for the mode follows when the source configuration is
			// applied below.
			_enMode = pSource._enMode;
			OnModeChanged(_enMode);
			if (pSource._pDevParmConfig != null)
			{
				ApplyConfiguration(pSource._pDevParmConfig);
			}
			// These are copied straight into the fields rather than through the properties, so
			// they run no validation and raise no layout pass until the explicit layout calls that
			// follow.
			_enStatusIconPosition = pSource._enStatusIconPosition;

			_iMaximumWidth = pSource._iMaximumWidth;
			_iEditorMaxWidth = pSource._iEditorMaxWidth;
			_iEditorMinWidth = pSource._iEditorMinWidth;

			_iBorderSize = pSource._iBorderSize;
			_sElementsPadding = pSource._sElementsPadding;

			PerformElementsVerticalLayout();
			PerformElementsHorizontalLayout();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Dropping these references cuts the links to the layout info and the
				// configuration once the control is disposed. CanHandleEvents then stops the focus
				// and invalidation handlers from doing further work.
				_pLayoutInfo = null;
				_pDevParmConfig = null;
			}
			base.Dispose(disposing);
		}

		#region CProxyBase implementation

		/// <summary>
		/// Overrides the base Release method, which is called by the component container during disposing proxy class instance.
		/// Any unmanaged component should be released here.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Release(bool disposing)
		{
			Log.Debug(this, "+OnRelease");
			// Components in the designer container are released here, and Dispose disposes them as
			// well.
			ReleaseComponents(this.components);
			Log.Debug(this, "-OnRelease");
			base.Release (disposing);
		}

		#endregion // CProxyBase implementation

		#endregion // Constructor & Destructor

		#region Code Initializer

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._lblLabel = new System.Windows.Forms.LinkLabel();
			this._pbStatus = new System.Windows.Forms.PictureBox();
			this._pbSource = new System.Windows.Forms.PictureBox();
			this._ctrlEditor = new ZenbeFen.GenericUI.Framework.Controls.CDeviceParameterValueEditorPlaceHolder();
			this._lblUnit = new System.Windows.Forms.Label();
			this._btnEdit = new ZenbeFen.GenericUI.Framework.Controls.CXPButton();
			this._btnCancel = new ZenbeFen.GenericUI.Framework.Controls.CXPButton();
			this._btnHelp = new ZenbeFen.GenericUI.Framework.Controls.CXPButton();
			this._ttTooltipManager = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// _lblLabel
			// 
			this._lblLabel.Location = new System.Drawing.Point(37, 16);
			this._lblLabel.Name = "_lblLabel";
			this._lblLabel.Size = new System.Drawing.Size(48, 32);
			this._lblLabel.TabIndex = 0;
			this._lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._lblLabel.UseMnemonic = false;
			// 
			// _pbStatus
			// 
			this._pbStatus.BackColor = System.Drawing.Color.Transparent;
			this._pbStatus.Location = new System.Drawing.Point(106, 16);
			this._pbStatus.Name = "_pbStatus";
			this._pbStatus.Size = new System.Drawing.Size(32, 32);
			this._pbStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._pbStatus.TabIndex = 1;
			this._pbStatus.TabStop = false;
			// 
			// _pbSource
			// 
			this._pbSource.BackColor = System.Drawing.Color.Transparent;
			this._pbSource.Location = new System.Drawing.Point(159, 16);
			this._pbSource.Name = "_pbSource";
			this._pbSource.Size = new System.Drawing.Size(32, 32);
			this._pbSource.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._pbSource.TabIndex = 2;
			this._pbSource.TabStop = false;
			this._pbSource.Visible = false;
			// 
			// _ctrlEditor
			// 
			this._ctrlEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._ctrlEditor.Location = new System.Drawing.Point(212, 22);
			this._ctrlEditor.Name = "_ctrlEditor";
			this._ctrlEditor.Size = new System.Drawing.Size(100, 20);
			this._ctrlEditor.TabIndex = 3;
			// 
			// _lblUnit
			// 
			this._lblUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._lblUnit.Location = new System.Drawing.Point(333, 16);
			this._lblUnit.Name = "_lblUnit";
			this._lblUnit.Size = new System.Drawing.Size(_ciDefaultInternalControlHeight, 32);
			this._lblUnit.TabIndex = 4;
			this._lblUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _btnEdit
			// 
			this._btnEdit.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this._btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnEdit.BtnShape = emunType.BtnShape.Rectangle;
			this._btnEdit.BtnStyle = emunType.XPStyle.Default;
			this._btnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnEdit.Location = new System.Drawing.Point(378, 16);
			this._btnEdit.Name = "_btnEdit";
			this._btnEdit.Size = new System.Drawing.Size(32, 32);
			this._btnEdit.TabIndex = 5;
			this._btnEdit.Visible = false;
			// 
			// _btnCancel
			// 
			this._btnCancel.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.BtnShape = emunType.BtnShape.Rectangle;
			this._btnCancel.BtnStyle = emunType.XPStyle.Default;
			this._btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnCancel.Location = new System.Drawing.Point(431, 16);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(32, 32);
			this._btnCancel.TabIndex = 6;
			this._btnCancel.Visible = false;
			// 
			// _btnHelp
			// 
			this._btnHelp.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this._btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btnHelp.BtnShape = emunType.BtnShape.Rectangle;
			this._btnHelp.BtnStyle = emunType.XPStyle.Default;
			this._btnHelp.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnHelp.Location = new System.Drawing.Point(484, 16);
			this._btnHelp.Name = "_btnHelp";
			this._btnHelp.Size = new System.Drawing.Size(32, 32);
			this._btnHelp.TabIndex = 7;
			// 
			// _ttTooltipManager
			// 
			this._ttTooltipManager.AutoPopDelay = 30000;
			this._ttTooltipManager.InitialDelay = 500;
			this._ttTooltipManager.ReshowDelay = 100;
			// 
			// CDeviceParameter
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._btnHelp);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnEdit);
			this.Controls.Add(this._lblUnit);
			this.Controls.Add(this._ctrlEditor);
			this.Controls.Add(this._pbSource);
			this.Controls.Add(this._pbStatus);
			this.Controls.Add(this._lblLabel);
			this.Name = "CDeviceParameter";
			this.Size = new System.Drawing.Size(552, 72);
			this.ResumeLayout(false);

		}

		#endregion // Code Initializer

		#region Style Handling

		/// <summary>
		/// Applies a specific configuration for the <see cref="CDeviceParameter"/>.
		/// </summary>
		/// <param name="pDevParmConfig"></param>
		public void ApplyConfiguration(CDeviceParameterConfiguration pDevParmConfig)
		{
			// The configuration is stored before any setter runs, because ApplyModeStyle and the
			// paint code read it back from the field. Any exception thrown by a setter is logged
			// and swallowed, which can leave the control only partly configured.
			_pDevParmConfig = pDevParmConfig;
			SuspendLayout();
			try
			{
				BorderSize = _pDevParmConfig.BorderSize;
				ElementsPadding = _pDevParmConfig.ElementsPadding;
				StatusIconPosition = _pDevParmConfig.StatusIconPosition;
				MaximumWidth = _pDevParmConfig.MaximumWidth;
				EditorMaxWidth = _pDevParmConfig.EditorMaxWidth;
				EditorMinWidth = _pDevParmConfig.EditorMinWidth;

				// The style for the current mode is applied last, so its layout pass sees the
				// border, padding and width limits set just above.
				ApplyModeStyle();
			}
			catch (Exception ex)
			{
				Log.Error(this, "Configuration applying to CDeviceParameter failed.", ex);
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		/// <summary>
		/// Applies the specific style to the DeviceParameter based on the current mode.
		/// </summary>
		protected void ApplyModeStyle()
		{
			ApplyModeStyle(_enMode);
		}

		/// <summary>
		/// Applies the specific style to the DeviceParameter based on the current mode.
		/// </summary>
		/// <param name="enMode">The mode which style to be applied.</param>
		protected void ApplyModeStyle(EnumDeviceParameterMode enMode)
		{
			if (_pDevParmConfig != null)
			{
				// Setting visual properties of the control.
				ApplyModeStyle(_pDevParmConfig.GetStyle(enMode));
			}
		}

		/// <summary>
		/// Applies the specific style to the DeviceParameter.
		/// </summary>
		/// <param name="pStyle">The style to be applied.</param>
		protected virtual void ApplyModeStyle(CDeviceParameterStyle pStyle)
		{
			SuspendLayout();
			try
			{
				// Setting control properties.
				BackColor = pStyle.BackColor;

				// Setting label visual properties.
				Label.BackColor = pStyle.Label.BackColor;
				Label.ForeColor = pStyle.Label.ForeColor;
				Label.Font = pStyle.Label.Font;
				Label.TextAlign = pStyle.Label.TextAlign;
				Label.ActiveLinkColor = pStyle.Label.ActiveLinkColor;
				Label.DisabledLinkColor = pStyle.Label.DisabledLinkColor;
				Label.VisitedLinkColor = pStyle.Label.VisitedLinkColor;
				Label.LinkColor = pStyle.Label.LinkColor;
				Label.Visible = pStyle.Label.Visible;

				// Setting status icon visual properties.
				StatusIcon.BackColor = pStyle.StatusIcon.BackColor;
				StatusIcon.ForeColor = pStyle.StatusIcon.ForeColor;
				StatusIcon.Visible = pStyle.StatusIcon.Visible;

				// Setting source icon visual properties.
				SourceIcon.BackColor = pStyle.SourceIcon.BackColor;
				SourceIcon.ForeColor = pStyle.SourceIcon.ForeColor;
				SourceIcon.Visible = pStyle.SourceIcon.Visible;

				// Setting editor control visual properties.
				pStyle.Editor.EditorMaxWidth = EditorMaxWidth;
				pStyle.Editor.EditorMinWidth = EditorMinWidth;
				Editor.ApplyStyle(pStyle.Editor);

				// Setting unit visual properties.
				Unit.BackColor = pStyle.Unit.BackColor;
				Unit.ForeColor = pStyle.Unit.ForeColor;
				Unit.Font = pStyle.Unit.Font;
				Unit.TextAlign = pStyle.Unit.TextAlign;
				Unit.Visible = pStyle.Unit.Visible;

				// Setting EditButton visual properties.
				EditButton.BackColor = pStyle.EditButton.BackColor;
				EditButton.ForeColor = pStyle.EditButton.ForeColor;
				EditButton.Font = pStyle.EditButton.Font;
				EditButton.TextAlign = pStyle.EditButton.TextAlign;
				EditButton.ImageAlign = pStyle.EditButton.ImageAlign;
				EditButton.BtnShape = pStyle.EditButton.ButtonShape;
				if (pStyle.EditButton.UseImage)
					EditButton.Image = pStyle.EditButton.Image;
				if (pStyle.EditButton.UseText)
					EditButton.Text = pStyle.EditButton.Text;
				// The edit and cancel buttons appear only when the style allows it and the edit
				// mode type is DirectModeA. This line reads _pDevParmConfig without a null check,
				// so it requires a configuration to be set.
				EditButton.Visible =
					(pStyle.EditButton.Visible
					&& _pDevParmConfig.EditModeType == enumDeviceParameterEditModeType.DirectModeA);

				// Setting CancelButton visual properties.
				CancelButton.BackColor = pStyle.CancelButton.BackColor;
				CancelButton.ForeColor = pStyle.CancelButton.ForeColor;
				CancelButton.Font = pStyle.CancelButton.Font;
				CancelButton.TextAlign = pStyle.CancelButton.TextAlign;
				CancelButton.ImageAlign = pStyle.CancelButton.ImageAlign;
				CancelButton.BtnShape = pStyle.CancelButton.ButtonShape;
				if (pStyle.CancelButton.UseImage)
					CancelButton.Image = pStyle.CancelButton.Image;
				if (pStyle.CancelButton.UseText)
					CancelButton.Text = pStyle.CancelButton.Text;
				CancelButton.Visible =
					(pStyle.CancelButton.Visible
					&& _pDevParmConfig.EditModeType == enumDeviceParameterEditModeType.DirectModeA);

				// Setting HelpButton visual properties.
				HelpButton.BackColor = pStyle.HelpButton.BackColor;
				HelpButton.ForeColor = pStyle.HelpButton.ForeColor;
				HelpButton.Font = pStyle.HelpButton.Font;
				HelpButton.TextAlign = pStyle.HelpButton.TextAlign;
				HelpButton.ImageAlign = pStyle.HelpButton.ImageAlign;
				HelpButton.BtnShape = pStyle.HelpButton.ButtonShape;
				if (pStyle.HelpButton.UseImage)
					HelpButton.Image = pStyle.HelpButton.Image;
				if (pStyle.HelpButton.UseText)
					HelpButton.Text = pStyle.HelpButton.Text;
				HelpButton.Visible = pStyle.HelpButton.Visible;

				// Element widths and visibility may have changed above, so the horizontal
				// positions are recomputed inside the same suspended layout.
				PerformElementsLayout();
			}
			catch (Exception ex)
			{
				Log.Error(this, "Mode style applying to CDeviceParameter failed.", ex);
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		private void InitButtonClickEventHandler()
		{
			// The edit button's tag toggles between starting and ending an edit. OnModeChanged
			// resets it on every mode change, and the click handler forwards it.
			EditButton.Tag = _enMode == EnumDeviceParameterMode.Edit
				? enumDeviceParameterButtonType.Confirm : enumDeviceParameterButtonType.Edit;
			EditButton.Click += new EventHandler(this.OnDeviceParameterButton_Click);

			CancelButton.Tag = enumDeviceParameterButtonType.Cancel;
			CancelButton.Click += new EventHandler(this.OnDeviceParameterButton_Click);

			HelpButton.Tag = enumDeviceParameterButtonType.Help;
			HelpButton.Click += new EventHandler(this.OnDeviceParameterButton_Click);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// The whole client area is cleared first because AllPaintingInWmPaint and UserPaint
			// are set, so no default background is drawn for this control.
			pevent.Graphics.Clear(BackColor);

			// The gradient and border are drawn only while this control or one of its children has
			// focus, which makes them act as a focus highlight. Every focus event calls Invalidate
			// so this painting is redone.
			if (Focused == true || ContainsFocus == true)
				if (_pDevParmConfig != null)
				{
					CDeviceParameterStyle vStyle = _pDevParmConfig.GetStyle(_enMode);
					if (vStyle != null)
					{
						if (!vStyle.GradienBackColor.IsEmpty)
						{
							Rectangle vRect = ClientRectangle;
							// The rectangle is shrunk by one pixel on each side so the gradient
							// stays inside the border line.
							vRect.Inflate(-1, -1);
							using (LinearGradientBrush vAreaBrush = new LinearGradientBrush(
										vRect, vStyle.GradienBackColor.Color1,
											   vStyle.GradienBackColor.Color2, LinearGradientMode.Vertical))
							{
								// With these blend points the gradient stays near the first color,
								// reaching 10% of the way to the second color at 32% of the
								// height, and only completes the blend at the bottom edge.
								float[] relativeIntensities = { 
															0.0f,
															0.1f, 
															1.0f};

								float[] relativePositions = { 
															0.0f, 
															0.32f, 
															1.0f};

								Blend blend = new Blend();
								blend.Factors = relativeIntensities;
								blend.Positions = relativePositions;
								vAreaBrush.Blend = blend;
								pevent.Graphics.FillRectangle(vAreaBrush, vRect);
							}
						}
						// No border is drawn when BorderSize is 0 or the style's border color is
						// empty or transparent.
						if (BorderSize > 0
							&& vStyle.BorderColor != Color.Empty
							&& vStyle.BorderColor != Color.Transparent)
						{
							Rectangle vRect = ClientRectangle;
							// The rectangle is inset by the pen width, so a border of 2 on a
							// 300×32 control draws inside a 296×28 rectangle with 2×2 corner
							// rounding.
							vRect.Inflate(-BorderSize, -BorderSize);
							using (Pen vPen = new Pen(vStyle.BorderColor, BorderSize))
							{
								CControlPaint.DrawRoundedRectangle(
									pevent.Graphics, vPen, vRect,
									new Size(BorderSize, BorderSize));
							}
						}
					}
				}
		}

		#endregion // Style Handling

		#region Custom Focus Handling

		private void InitCustomFocusHandling()
		{
			InitCustomFocusHandling(Label);
			InitCustomFocusHandling(StatusIcon);
			InitCustomFocusHandling(SourceIcon);
			InitCustomFocusHandling(Unit);
			InitCustomFocusHandling(EditButton);
			InitCustomFocusHandling(CancelButton);
			InitCustomFocusHandling(HelpButton);
		}

		/// <summary>
		/// Called when the control is entered.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			// Each focus transition repaints the control so the focus highlight in
			// OnPaintBackground follows it, and so OnInvalidated can check whether an edit must be
			// cancelled. Work is skipped while the control is disposing or disposed.
			if (CanHandleEvents)
				Invalidate();
			base.OnEnter(e);

		}

		/// <summary>
		/// Called when the control is left.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLeave(EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
			base.OnLeave(e);
		}

		/// <summary>
		/// Called when the control gets the focus.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Called when the control loses the focus.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
			base.OnLostFocus(e);
		}

		private void InitCustomFocusHandling(Control pControl)
		{
			pControl.Click += new EventHandler(this.OnInternalControl_Click);
			pControl.Enter += new EventHandler(this.OnInternalControl_Enter);
			pControl.Leave += new EventHandler(this.OnInternalControl_Leave);
			pControl.GotFocus += new EventHandler(this.OnInternalControl_GotFocus);
			pControl.LostFocus += new EventHandler(this.OnInternalControl_LostFocus);
		}

		private bool CanHandleEvents
		{
			get { return !(IsDisposed || Disposing); }
		}

		private void OnInternalControl_Click(object sender, EventArgs e)
		{
			if (CanHandleEvents)
			{
				// A click on a child that cannot be selected, such as the label or an icon, moves
				// focus to this control so the row becomes active. A selectable child takes focus
				// by itself, so only a repaint is needed.
				if ((sender as Control).CanSelect)
					Invalidate();
				else
					Focus();
			}
		}

		private void OnInternalControl_Enter(object sender, EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
		}

		private void OnInternalControl_Leave(object sender, EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
		}

		private void OnInternalControl_GotFocus(object sender, EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
		}

		private void OnInternalControl_LostFocus(object sender, EventArgs e)
		{
			if (CanHandleEvents)
				Invalidate();
		}

		/// <summary>
		/// Called when the control is invalidated.
		/// </summary>
		/// <param name="e">The <see cref="InvalidateEventArgs"/> that contains the event data.</param>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated (e);

			// Every invalidation in Edit mode checks for focus. Once neither this control nor any
			// child has focus, the pending edit is cancelled, so moving focus out of the row
			// discards unsaved changes.
			if (CanHandleEvents
				&& !Focused && !ContainsFocus
				&& Mode == EnumDeviceParameterMode.Edit)
				doCancel();
		}

		/// <summary>
		/// Processes a dialog (arrow) key.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values that represents the key to process.</param>
		/// <remarks>Catches keyboard navigation keys (arrows, enter/return, escape).</remarks>
		/// <returns>true if the key was processed by the control; otherwise, false.</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Up and Down always count as handled, even when no next control exists, so arrow keys
			// never reach the base dialog handling. Enter and Escape are consumed only in Edit
			// mode.
			bool vResult = false;

			switch (keyData)
			{
				case Keys.Up:
					Control vControlToFocus = doFindNextControl(false);
					if (vControlToFocus != null)
						vControlToFocus.Focus();
					vResult = true;
					break;
				case Keys.Down:
					vControlToFocus = doFindNextControl(true);
					if (vControlToFocus != null)
						vControlToFocus.Focus();
					vResult = true;
					break;
				// In Edit mode Enter saves and Escape cancels. In any other mode both keys fall
				// through to the base handling so the form's accept and cancel buttons still work.
				case Keys.Enter:	// Treate carriage return as save.
					if (Mode == EnumDeviceParameterMode.Edit)
					{
						doSave();
						vResult = true;
					}
					else
						vResult = base.ProcessDialogKey(keyData);
					break;
				case Keys.Escape:
					if (Mode == EnumDeviceParameterMode.Edit)
					{
						doCancel();
						vResult = true;
					}
					else
						vResult = base.ProcessDialogKey(keyData);
					break;
				default:
					vResult = base.ProcessDialogKey(keyData);
					break;
			}
			return vResult;
		}

		/// <summary>
		///	Handles key down event, if the ProcessDialogKey() cannot.<br></br>
		/// The method is overloaded from Control.<br></br>
		/// </summary>
		/// <param name="e">The KeyEventArgs which contains the ket pressed information.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Navigation keys that arrive as key-down events are routed through the same logic as
			// dialog keys, and the Handled flag is set from its result.
			switch (e.KeyCode)
			{
				case Keys.Up:
					e.Handled = ProcessDialogKey(Keys.Up);
					break;
				case Keys.Down:
					e.Handled = ProcessDialogKey(Keys.Down);
					break;
				case Keys.Enter:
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
			bool vResult = false;
			switch (m.Msg)
			{
				case 0x100: /*WM_KEYDOWN*/
				case 0x101: /*WM_KEYUP*/
				case 0x102: /*WM_CHAR*/
					// The Enter and Escape virtual-key codes match their character codes, so a
					// single test covers key down, key up and char messages. Only key down acts on
					// the key. All three are marked handled so the child editor never sees the
					// keystroke.
					if (((int)m.WParam) == ((char)Keys.Enter))
					{
						if (m.Msg == 0x100)
							ProcessDialogKey(Keys.Enter);
						vResult = true;
					}
					else if (((int)m.WParam) == ((char)Keys.Escape))
					{
						if (m.Msg == 0x100)
							ProcessDialogKey(Keys.Escape);
						vResult = true;
					}
					else
						vResult = base.ProcessKeyPreview(ref m);
					break;
				default:
					vResult = base.ProcessKeyPreview(ref m);
					break;
			}
			return vResult;
		}

		/// <summary>
		/// This walks the parent's tab order in the requested direction and skips invisible
		/// controls. It returns null when the end is reached. It requires Parent to be non-null.
		/// </summary>
		private Control doFindNextControl(bool bForward)
		{
			Control vControl = this;
			do
			{
				vControl = this.Parent.GetNextControl(vControl, bForward);
			} while (vControl != null && vControl.Visible == false);
			return vControl;
		}

		#region Special Focus Handling

		/// <summary>
		/// Selects the next control in the specified direction from the supplied control.<br></br>
		/// This function is different from "Control.SelectNextControl()" couse doesn't select controls in subtables.
		/// If function can't select next control then it goes back while top not reached and tries to proceed with current parent.
		/// </summary>
		private bool doSelectNextControl(Control pControl, bool bForward)
		{
			// Wrapping is allowed only when the control has no parent. Otherwise the search climbs
			// one parent at a time, with wrapping, until some ancestor selects a control or the
			// top is reached.
			bool vResult = pControl.SelectNextControl(pControl,
				bForward, true, true, pControl.Parent == null);
			// Go to top while there are exists controls that could be able to focus.
			while (!vResult
				&& pControl.Parent != null)
			{
				vResult = pControl.Parent.SelectNextControl(pControl,
					bForward, true, true, true);
				if (!vResult)
					pControl = pControl.Parent;
			}
			return vResult;
		}

		#endregion // Special Focus Handling

		#endregion // Custom Focus Handling

		#region Size Handling

		/// <see cref="CModuleControl.DefaultSize"/>.
		protected override Size DefaultSize
		{
			get
			{
				// The default size uses the 300×24 constants, and SetBoundsCore then overrides the
				// height with the computed internal height.
				return new Size(_ciDefaultInternalControlWidth, _ciDefaultInternalControlHeight);
			}
		}

		/// <see cref="CModuleControl.SetBoundsCore"/>.
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// See if our height is constrained.
			height = _iInternalControlHeight;

			// See if our width is constrained.
			if (width < _iInternalControlWidth)
				width = _iInternalControlWidth;

			// The maximum is applied after the minimum, so it wins. With an internal width of 300
			// and a MaximumWidth of 250, the control is 250 wide. The negative values -1 and -2
			// impose no cap here.
			if (MaximumWidth >= 0 && width > MaximumWidth)
				width = MaximumWidth;

			base.SetBoundsCore(x, y, width, height, specified);
		}

		#endregion // Size Handling

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating mode of the device parameter.
		/// </summary>
		[DefaultValue(EnumDeviceParameterMode.ReadOnly)]
		[Browsable(false)]
		public EnumDeviceParameterMode Mode
		{
			get { return _enMode; }
			set
			{
				if (_enMode != value)
				{
					// The field is set before OnModeChanged so code called from it that reads Mode
					// sees the new value. Setting the same mode again does nothing.
					_enMode = value;
					OnModeChanged(_enMode);
				}
			}
		}

		/// <summary>
		/// Gets or sets the text associated with the device parameter.
		/// </summary>
		public string LabelText
		{
			get { return Label.Text; }
			set { Label.Text = value; }
		}

		/// <summary>
		/// Gets or sets the unit text of the device parameter.
		/// </summary>
		public string UnitText
		{
			get { return Unit.Text; }
			set { Unit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the value displayed in device parameter.
		/// </summary>
		public object EditorValue
		{
			get { return Editor.Value; }
			set { Editor.Value = value; }
		}

		/// <summary>
		/// Gets or sets the value's type of the CDI's Device Manager's method.<br></br>
		/// CDeviceParameter toolbox user is able to change the value's variable type of the CDI's Device Manager's method.
		/// </summary>
		public enumSDKVariableType ValueSdkType
		{
			get { return Editor.ValueSdkType; }
			set { SetEditorValueSdkType(value); }
		}

		#endregion // Public Properties

		#region Public Events

		/// <summary>
		/// Raises when the mode of the control finished changing.
		/// </summary>
		/// <param name="enMode">The new mode.</param>
		protected virtual void OnModeChanged(EnumDeviceParameterMode enMode)
		{
			// Applying the style based on the new object mode.
			ApplyModeStyle(enMode);

			// BrowseOnly rows cannot be selected, so keyboard focus skips them. All other modes
			// can take focus.
			SetStyle(ControlStyles.Selectable, enMode != EnumDeviceParameterMode.BrowseOnly);
			Invalidate();
			// Update forces the repaint to happen now, before the buttons and editor change below.
			Update();

			// Setting controls based on the new device parameters mode.
			switch (enMode)
			{
				// This switch runs after ApplyModeStyle, so for these modes it overrides the
				// button visibility the style just set. Edit mode keeps the style's visibility.
				case EnumDeviceParameterMode.BrowseOnly:
					_btnEdit.Visible = false;
					_btnCancel.Visible = false;
					_btnHelp.Visible = false;
					break;
				case EnumDeviceParameterMode.ReadOnly:
					_btnEdit.Visible = false;
					_btnCancel.Visible = false;
					break;
				case EnumDeviceParameterMode.Editable:
					_btnEdit.Visible = false;
					_btnCancel.Visible = false;
					Editor.EditModeEnabled = false;
					break;
				case EnumDeviceParameterMode.Edit:
					Editor.EditModeEnabled = true;
					break;
			}

			EditButton.Tag = enMode == EnumDeviceParameterMode.Edit
				? enumDeviceParameterButtonType.Confirm : enumDeviceParameterButtonType.Edit;

			// Setting editor to the appropriate mode.
			SetEditorStateByControlMode(Editor, enMode);

			// Recalcilating layout.
			PerformElementsHorizontalLayout();
		}

		/// <summary>
		/// Adapts the provided editor to the value of <see cref="CDeviceParameter.Mode"/> property.<br></br>
		/// Developer can override the function to store the editor mode/state in internals and after that he/she can
		/// set mode to the editor during creating one.
		/// </summary>
		/// <param name="pEditor">The editor to be adapted.</param>
		/// <param name="enMode">The enumerator member which is represent device parameter mode.</param>
		protected virtual void SetEditorStateByControlMode(IDeviceParameterValueEditor pEditor, EnumDeviceParameterMode enMode)
		{
			if (pEditor != null)
			{
				switch (enMode)
				{
					case EnumDeviceParameterMode.BrowseOnly:
						// BrowseOnly gives a non-editable, read-only editor. ReadOnly keeps the
						// editor editable but read-only. Editable and Edit both allow changes.
						pEditor.Editable = false;
						pEditor.ReadOnly = true;
						break;
					case EnumDeviceParameterMode.ReadOnly:
						pEditor.Editable = true;
						pEditor.ReadOnly = true;
						break;
					case EnumDeviceParameterMode.Editable:
						pEditor.Editable = true;
						pEditor.ReadOnly = false;
						break;
					case EnumDeviceParameterMode.Edit:
						pEditor.Editable = true;
						pEditor.ReadOnly = false;
						break;
				}
			}
		}

		/// <summary>
		/// Sets the appropriate editor of the provided value type.<br></br>
		/// The function is used when a method is changing to another with different type also.
		/// </summary>
		/// <param name="enValueSdkType">The new value's SDK type.</param>
		protected virtual void SetEditorValueSdkType(enumSDKVariableType enValueSdkType)
		{
			// Fallback order: the current editor retyped if it supports the type, then the editor
			// from GetEditorByValueSdkType, then the current editor set to the empty type. As a
			// last resort the editor is replaced by a placeholder, and none of the old state is
			// kept.
			if (Editor.IsSupportedValueSdkType(enValueSdkType))
				Editor.ValueSdkType = enValueSdkType;
			else
			{
				IDeviceParameterValueEditor vEditor = GetEditorByValueSdkType(enValueSdkType);
				if (vEditor == null)
				{
					if (Editor.IsSupportedValueSdkType(enumSDKVariableType.enumSDKVariableType_UNDEFINED))
						Editor.ValueSdkType = enumSDKVariableType.enumSDKVariableType_UNDEFINED;
					else
						// If the editor doesn't support empty type then editor is replaced with the default editor
						// No more state is transfered from the origianl one.
						ReplaceEditorControl(new CDeviceParameterValueEditorPlaceHolder());
				}
				else
				{
					// Setting EditMode to the editor, if there is possible.
					SetEditorStateByControlMode(vEditor, Mode);

					// Setting value type.
					vEditor.ValueSdkType = enValueSdkType;

					// Setting new editor.
					ReplaceEditorControl(vEditor);
				}
			}

			// Editors can differ in line height and width, so both layout passes run after every
			// type change.
			PerformElementsVerticalLayout();
			PerformElementsHorizontalLayout();
		}

		/// <summary>
		/// Replaces the current editor control with the new one.
		/// </summary>
		/// <param name="pEditor">The new editor control.</param>
		protected virtual void ReplaceEditorControl(IDeviceParameterValueEditor pEditor)
		{
			// Only editors that derive from CModuleControl can be inserted. Any other editor is
			// ignored and the current one stays.
			if (pEditor is CModuleControl)
			{
				CModuleControl vNewEditor = (CModuleControl)pEditor;

				// Setting control to the current location and size
				vNewEditor.Anchor = this._ctrlEditor.Anchor;
				vNewEditor.Font = this._ctrlEditor.Font;
				vNewEditor.SetBounds(this._ctrlEditor.Left, this._ctrlEditor.Top, this._ctrlEditor.Width, this._ctrlEditor.Height);
				vNewEditor.TabIndex = this._ctrlEditor.TabIndex;

				// Performing the change.
				SuspendLayout();
				try
				{
					// The field is switched to the new editor before the old one is disposed, so
					// Editor never returns a disposed control. The old editor is removed from
					// Controls before disposal.
					CModuleControl vDisposingEditor = this._ctrlEditor;
					this._ctrlEditor = vNewEditor; vNewEditor = null;
					Controls.Remove(vDisposingEditor);
					vDisposingEditor.Dispose();  vDisposingEditor = null;
					Controls.Add(this._ctrlEditor);
					InitCustomFocusHandling(_ctrlEditor);
					// The layout info has to follow the new editor, or its preferred widths would
					// still be measured on the disposed control.
					_pLayoutInfo.ReattachEditor(Editor);
					if (_ctrlEditor is IDeviceParameterValueEditor)
					{
						// Placeholder editors are not watched for line height, size or visibility
						// changes, matching InitLayoutHandling.
						if (!(Editor is CDeviceParameterValueEditorPlaceHolder))
						{
							Editor.LineHeightChanged += new EventHandler(this.OnVerticalLayoutChanged);
							(Editor as Control).SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
							(Editor as Control).VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
						}
						// The editor style of the current mode is applied so the replacement looks
						// like the editor it replaced.
						if (_pDevParmConfig != null)
							(_ctrlEditor as IDeviceParameterValueEditor).ApplyStyle(_pDevParmConfig.GetStyle(_enMode).Editor);
					}
				}
				catch (Exception)
				{
					throw;
				}
				finally
				{
					ResumeLayout(false);
				}
			}
		}

		/// <summary>
		/// Returns editor control by value type.
		/// </summary>
		/// <param name="enValueSdkType">The value type of expected editor.</param>
		/// <returns>The editor control that supports the value type.</returns>
		protected virtual IDeviceParameterValueEditor GetEditorByValueSdkType(SDKTYPELIBLib.enumSDKVariableType enValueSdkType)
		{
			// By default no specialised editor exists, so SetEditorValueSdkType falls back to the
			// empty type or the placeholder. Derived controls override this to supply editors.
			return null;
		}

		/// <summary>
		/// Executed before an edit operation.<br></br>
		/// </summary>
		protected virtual void doPreEdit()
		{
		}

		/// <summary>
		/// Executed when edit data ate saved.<br></br>
		/// It is assumed, that this function takes data from the edit controls and
		/// calls the user defined save handler function.
		/// </summary>
		protected virtual void doSave()
		{
		}

		/// <summary>
		/// Executed when edit operation should be cancelled.<br></br>
		/// It is assumed, that you implement here restore of the previous values stored in edit controls.
		/// </summary>
		protected virtual void doCancel()
		{
		}

		/// <summary>
		/// Executed after an edit operation.<br></br>
		/// </summary>
		protected virtual void doPostEdit()
		{
		}

		#endregion // Public Events

		#region Private Properties

		/// <summary>
		/// Gets the Unit label control.
		/// </summary>
		protected internal Label Unit
		{
			get { return _lblUnit; }
		}

		/// <summary>
		/// Gets the status icon control.
		/// </summary>
		protected internal PictureBox StatusIcon
		{
			get { return _pbStatus; }
		}

		/// <summary>
		/// Gets the SourceIcon control.
		/// </summary>
		protected internal PictureBox SourceIcon
		{
			get { return _pbSource; }
		}

		/// <summary>
		/// Gets the EditButton control.
		/// </summary>
		protected internal CXPButton EditButton
		{
			get { return _btnEdit; }
		}

		/// <summary>
		/// Gets the CancelButton control.
		/// </summary>
		protected internal CXPButton CancelButton
		{
			get { return _btnCancel; }
		}

		/// <summary>
		/// Gets the HelpButton control.
		/// </summary>
		protected internal CXPButton HelpButton
		{
			get { return _btnHelp; }
		}

		/// <summary>
		/// Gets the Label control.
		/// </summary>
		protected internal LinkLabel Label
		{
			get { return _lblLabel; }
		}

		/// <summary>
		/// Gets the Tooltip control.
		/// </summary>
		protected internal ToolTip TooltipManager
		{
			get { return _ttTooltipManager; }
		}

		/// <summary>
		/// Gets the editor control.
		/// </summary>
		protected internal IDeviceParameterValueEditor Editor
		{
			get
			{
				if (_ctrlEditor == null)
					return null;
				// The cast throws if the editor control does not implement
				// IDeviceParameterValueEditor.
				return (IDeviceParameterValueEditor)_ctrlEditor;
			}
		}

		#endregion // Private Properties

		#region Button Handling

		/// <summary>
		/// Event which is rised when device parameter button is clicked.
		/// </summary>
		public event DeviceParameterButtonClickEventHandler ButtonClick;

		/// <summary>
		/// Raises when device parameter button is clicked.
		/// </summary>
		/// <param name="oSender">Sender of the event.</param>
		/// <param name="enButtonType">Type of the clicked device parameter button.</param>
		protected virtual void OnButtonClick(object oSender, enumDeviceParameterButtonType enButtonType)
		{
			if (ButtonClick != null)
				ButtonClick(oSender, new CDeviceParameterButtonClickEventArgs(enButtonType));
		}

		/// <summary>
		/// Called when device parameter button is clicked.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		private void OnDeviceParameterButton_Click(object sender, EventArgs e)
		{
			// Every button wired to this handler must be a Button whose Tag holds an
			// enumDeviceParameterButtonType. Otherwise this line throws.
			OnButtonClick(sender, ((sender as Button).Tag as enumDeviceParameterButtonType?).Value);
		}

		#endregion // Button Handling

		#region Layout Handling

		/// <summary>
		/// Gets or sets a value indicating the position of the extender control (the status icon).
		/// </summary>
		[DefaultValue(enumDeviceParameterStatusIconPosition.AfterLabel)]
		public enumDeviceParameterStatusIconPosition StatusIconPosition
		{
			get { return _enStatusIconPosition; }
			set
			{
				if (_enStatusIconPosition != value)
				{
					_enStatusIconPosition = value;
					PerformElementsHorizontalLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum width of the <see cref="CDeviceParameter"/> user control.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(-2)]
		public int MaximumWidth
		{
			get { return _iMaximumWidth; }
			set
			{
				// The only negative values allowed are -2 and -1, which the message names as the
				// infinite and auto-size settings. With -1, PerformElementsLayout resizes the
				// control to its preferred width on every pass.
				if (value < 0
					&& value != -2
					&& value != -1)
					throw new ArgumentException(string.Format("The MaximumWidth must be >= 0 or equal to {0} or {1}.", "CDeviceParameterHelper.InfiniteMaximumWidth", "CDeviceParameterHelper.AutoSizeMaximumWidth"), "value");
				if (_iMaximumWidth != value)
				{
					_iMaximumWidth = value;
					PerformElementsHorizontalLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum width of the device parameter editor control.
		/// </summary>
		public int EditorMaxWidth
		{
			get { return _iEditorMaxWidth; }
			set
			{
				// Zero is accepted for both editor width limits and is the default.
				if (value < 0)
					throw new ArgumentException("The EditorMaxWidth must be >= 0.", "value");
				if (_iEditorMaxWidth != value)
				{
					_iEditorMaxWidth = value;
					PerformElementsHorizontalLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum width of the device parameter editor control.
		/// </summary>
		public int EditorMinWidth
		{
			get { return _iEditorMinWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentException("The EditorMinWidth must be >= 0.", "value");
				if (_iEditorMinWidth != value)
				{
					_iEditorMinWidth = value;
					PerformElementsHorizontalLayout();
				}
			}
		}


		/// <summary>
		/// Raises when device parameter layout is changed.
		/// </summary>
		public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;
		/// <summary>
		/// Raises when device parameter layout is changed from it's children.
		/// </summary>
		private void OnDeviceParameterLayoutChanged()
		{
			OnDeviceParameterLayoutChanged(CDeviceParameterLayoutChangedEventArgs.Empty);
		}

		/// <summary>
		/// Raises when device parameter layout is changed.
		/// </summary>
		/// <param name="e">A <see cref="CDeviceParameterLayoutChangedEventArgs"/> that contains the event data.</param>
		private void OnDeviceParameterLayoutChanged(CDeviceParameterLayoutChangedEventArgs e)
		{
			if (DeviceParameterLayoutChanged != null)
				DeviceParameterLayoutChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the control's border size.
		/// </summary>
		[DefaultValue(0)]
		public int BorderSize
		{
			get { return _iBorderSize; }
			set
			{
				if (value < 0)
					throw new ArgumentException("The BorderSize must be >= 0.", "value");
				if (_iBorderSize != value)
				{
					_iBorderSize = value;
					PerformElementsVerticalLayout();
					PerformElementsHorizontalLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the elements padding.
		/// </summary>
		[DefaultValue(typeof(Size), "4;4")]
		public Size ElementsPadding
		{
			get { return _sElementsPadding; }
			set
			{
				if (_sElementsPadding != value)
				{
					_sElementsPadding = value;
					PerformElementsVerticalLayout();
					PerformElementsHorizontalLayout();
				}
			}
		}

		/// <summary>
		/// Gets layout CDeviceParameterLayoutInfo of the current object instance.
		/// </summary>
		public CDeviceParameterLayoutInfo LayoutInfo
		{
			get { return _pLayoutInfo; }
		}

		/// <summary>
		/// Recalculates the positions of the internal elements according to the new size.
		/// </summary>
		public void PerformElementsLayout()
		{
			if (LayoutInfo != null)
			{
				SuspendLayout();

				try
				{
					// The preferred width is the sum of the parts' preferred widths as computed by
					// the layout info. SetBoundsCore later uses it as the minimum width.
					_iInternalControlWidth = LayoutInfo.GetDeviceParameterPrefferedWidth();

					// The control grows to the preferred width when it is too narrow. In auto-size
					// mode (-1) it always takes exactly that width.
					if (Width < _iInternalControlWidth || (MaximumWidth == -1))
						SetBounds(Left, Top, _iInternalControlWidth, Height, BoundsSpecified.Width);

					// Parts are placed inward from both sides. The label, the status icon in
					// AfterLabel position and the source icon go left to right from iLeft. The
					// status icon in Last position, then the help, cancel and edit buttons and the
					// unit go right to left from iRight. The editor fills the gap between them.
					int iLeft = BorderSize;
					// The right side already reserves one padding step. With a width of 300, a
					// border of 0 and padding of 4, iRight starts at 296.
					int iRight = Width - BorderSize - ElementsPadding.Width;

					// A part with a preferred width of 0 takes no slot at all, including its
					// padding.
					if (LayoutInfo.LabelPrefferedWidth > 0)
					{
						Label.Width = LayoutInfo.LabelPrefferedWidth;
						Label.Left = iLeft + ElementsPadding.Width;
						iLeft += ElementsPadding.Width + LayoutInfo.LabelPrefferedWidth;
					}

					int iPadding;
					if (LayoutInfo.StatusIconPrefferedWidth > 0)
					{
						iPadding = 0;
						if (StatusIcon.Width < LayoutInfo.StatusIconPrefferedWidth)
						{
							// A part narrower than its column is centred in it. An icon 20 wide in
							// a 32-wide column gets an offset of (32-20)/2 = 6.
							iPadding = (LayoutInfo.StatusIconPrefferedWidth - StatusIcon.Width) / 2;
						}
						switch (StatusIconPosition)
						{
							case enumDeviceParameterStatusIconPosition.AfterLabel:
								StatusIcon.Anchor = AnchorStyles.Top | AnchorStyles.Left;
								StatusIcon.Left = iLeft + ElementsPadding.Width + iPadding;
								iLeft += ElementsPadding.Width + LayoutInfo.StatusIconPrefferedWidth;
								break;
							case enumDeviceParameterStatusIconPosition.Last:
								StatusIcon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
								iRight -= ElementsPadding.Width + LayoutInfo.StatusIconPrefferedWidth;
								StatusIcon.Left = iRight + ElementsPadding.Width + iPadding;
								break;
						}
					}

					if (LayoutInfo.SourceIconPrefferedWidth > 0)
					{
						iPadding = 0;
						if (SourceIcon.Width < LayoutInfo.SourceIconPrefferedWidth)
						{
							iPadding = (LayoutInfo.SourceIconPrefferedWidth - SourceIcon.Width) / 2;
						}
						SourceIcon.Left = iLeft + ElementsPadding.Width + iPadding;
						iLeft += ElementsPadding.Width + LayoutInfo.SourceIconPrefferedWidth;
					}
	
					if (LayoutInfo.HelpButtonPrefferedWidth > 0)
					{
						iPadding = 0;

						if (HelpButton.Width < LayoutInfo.HelpButtonPrefferedWidth)
						{
							iPadding = (LayoutInfo.HelpButtonPrefferedWidth - HelpButton.Width) / 2;
						}
						// Continuing the example, a 32-wide help column moves iRight from 296 to
						// 260, and the button is placed at 264 plus its centring offset.
						iRight -= ElementsPadding.Width + LayoutInfo.HelpButtonPrefferedWidth;
						HelpButton.Left = iRight + ElementsPadding.Width + iPadding;
					}
					if (LayoutInfo.CancelButtonPrefferedWidth > 0)
					{
						iPadding = 0;

						if (CancelButton.Width < LayoutInfo.CancelButtonPrefferedWidth)
						{
							iPadding = (LayoutInfo.CancelButtonPrefferedWidth - CancelButton.Width) / 2;
						}
						iRight -= ElementsPadding.Width + LayoutInfo.CancelButtonPrefferedWidth;
						CancelButton.Left = iRight + ElementsPadding.Width + iPadding;
					}
					if (LayoutInfo.EditButtonPrefferedWidth > 0)
					{
						iPadding = 0;

						if (EditButton.Width < LayoutInfo.EditButtonPrefferedWidth)
						{
							iPadding = (LayoutInfo.EditButtonPrefferedWidth - EditButton.Width) / 2;
						}
						iRight -= ElementsPadding.Width + LayoutInfo.EditButtonPrefferedWidth;
						EditButton.Left = iRight + ElementsPadding.Width + iPadding;
					}
					if (LayoutInfo.UnitPrefferedWidth > 0)
					{
						Unit.Width = LayoutInfo.UnitPrefferedWidth;
						iRight -= ElementsPadding.Width + LayoutInfo.UnitPrefferedWidth;
						Unit.Left = iRight + ElementsPadding.Width;
					}

					// The editor starts one padding step after the last left-side part and extends
					// to iRight, so it absorbs all remaining width.
					_ctrlEditor.Left = iLeft + ElementsPadding.Width;
					_ctrlEditor.Width = (iRight - _ctrlEditor.Left);
				}
				finally
				{
					ResumeLayout(false);
				}
			}
		}

		#region Code Initializer

		private void InitLayoutHandling()
		{
			// The layout info is created before the handlers are attached, because changes to it
			// trigger a horizontal layout pass through OnInternalLayoutChanged.
			_pLayoutInfo = new CDeviceParameterLayoutInfo(this);
			_pLayoutInfo.LayoutChanged += new EventHandler(this.OnInternalLayoutChanged);

			_lblLabel.FontChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_lblLabel.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_pbStatus.SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_pbStatus.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_pbSource.SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_pbSource.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			// Only a real editor is watched for line height, size and visibility changes.
			// ReplaceEditorControl repeats this for each new editor.
			if (!(Editor is CDeviceParameterValueEditorPlaceHolder))
			{
				Editor.LineHeightChanged += new EventHandler(this.OnVerticalLayoutChanged);
				(Editor as Control).SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
				(Editor as Control).VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			}
			_lblUnit.FontChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_lblUnit.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_btnEdit.SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_btnEdit.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_btnCancel.SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_btnCancel.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_btnHelp.SizeChanged += new EventHandler(this.OnVerticalLayoutChanged);
			_btnHelp.VisibleChanged += new EventHandler(this.OnVerticalLayoutChanged);
		}

		#endregion // Code Initializer

		/// <summary>
		/// Perform vertical layout of all elements of the control.
		/// </summary>
		protected internal void PerformElementsVerticalLayout()
		{
			SuspendLayout();
			try
			{
				// Label and unit heights are always derived from their text, so manual heights are
				// overwritten on every pass.
				_lblLabel.Height = CDeviceParameterHelper.GetControlTextHeight(_lblLabel);
				_lblUnit.Height = CDeviceParameterHelper.GetControlTextHeight(_lblUnit);

				// The row height is the tallest visible part. The editor's line height always
				// counts, even when the editor is hidden.
				int iHeight = (_lblLabel.Visible ? _lblLabel.Height : 0);
				iHeight = Math.Max(iHeight, (_pbStatus.Visible ? _pbStatus.Height : 0));
				iHeight = Math.Max(iHeight, (_pbSource.Visible ? _pbSource.Height : 0));
				iHeight = Math.Max(iHeight, Editor.LineHeight);
				iHeight = Math.Max(iHeight, (_lblUnit.Visible ? _lblUnit.Height : 0));
				iHeight = Math.Max(iHeight, (_btnEdit.Visible ? _btnEdit.Height : 0));
				iHeight = Math.Max(iHeight, (_btnCancel.Visible ? _btnCancel.Height : 0));
				iHeight = Math.Max(iHeight, (_btnHelp.Visible ? _btnHelp.Height : 0));

				int iTop = BorderSize + ElementsPadding.Height;

				// Each part is centred vertically in the row. The editor is centred by its line
				// height rather than its full height.
				_lblLabel.Top = iTop + ((iHeight - _lblLabel.Height) / 2);
				_pbStatus.Top = iTop + ((iHeight - _pbStatus.Height) / 2);
				_pbSource.Top = iTop + ((iHeight - _pbSource.Height) / 2);
				_ctrlEditor.Top = iTop + ((iHeight - Editor.LineHeight) / 2);
				_lblUnit.Top = iTop + ((iHeight - _lblUnit.Height) / 2);
				_btnEdit.Top = iTop + ((iHeight - _btnEdit.Height) / 2);
				_btnCancel.Top = iTop + ((iHeight - _btnCancel.Height) / 2);
				_btnHelp.Top = iTop + ((iHeight - _btnHelp.Height) / 2);

				// The height is the border and padding on both sides plus the larger of the row
				// height and the editor's full height. With a border of 1, padding of 4, a row
				// height of 20 and an editor height of 22, the control is 2+8+22 = 32 high.
				_iInternalControlHeight = BorderSize * 2 + ElementsPadding.Height * 2 + Math.Max(iHeight, _ctrlEditor.Height);
				Height = _iInternalControlHeight;
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		private void PerformElementsHorizontalLayout()
		{
			// Inside a CDeviceParametersLayoutPanel, the panel is notified instead, so it can
			// align the columns across all rows and set this row's preferred layout. A standalone
			// control computes its own preferred layout and lays out at once.
			if (Parent is CDeviceParametersLayoutPanel)
				OnDeviceParameterLayoutChanged();
			else
			{
				if (LayoutInfo != null)
					LayoutInfo.SetPrefferedLayout(CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo(this));
				PerformElementsLayout();
			}
		}

		private void OnInternalLayoutChanged(object sender, EventArgs e)
		{
			PerformElementsHorizontalLayout();
		}

		private void OnVerticalLayoutChanged(object sender, EventArgs e)
		{
			PerformElementsVerticalLayout();
		}

		#endregion // Layout Handling

		#region Members

		/// <remarks>Default height of the device parameter control measured in Pixels.</remarks>
		private const int _ciDefaultInternalControlHeight = 24;
		/// <remarks>Default width of the device parameter control measured in Pixels.</remarks>
		private const int _ciDefaultInternalControlWidth = 300;

		private CModuleControl _ctrlEditor;
		private Label _lblUnit;
		private PictureBox _pbStatus;
		private PictureBox _pbSource;
		private CXPButton _btnEdit;
		private CXPButton _btnCancel;
		private CXPButton _btnHelp;
		private LinkLabel _lblLabel;
		private ToolTip _ttTooltipManager;

		private int _iInternalControlHeight = _ciDefaultInternalControlHeight;
		private int _iInternalControlWidth = _ciDefaultInternalControlWidth;

		/// <summary>
		/// Style of the control.
		/// </summary>
		protected CDeviceParameterConfiguration _pDevParmConfig = null;

		/// <remarks>Mode of the device parameters control. Default is EnumDeviceParameterMode.ReadOnly.</remarks>
		private EnumDeviceParameterMode _enMode = EnumDeviceParameterMode.ReadOnly;
		private enumDeviceParameterStatusIconPosition _enStatusIconPosition = enumDeviceParameterStatusIconPosition.AfterLabel;

		/// <summary>
		/// -2 is the default MaximumWidth, and the editor width limits and border default to 0.
		/// </summary>
		private int _iMaximumWidth = -2;
		private int _iEditorMaxWidth = 0;
		private int _iEditorMinWidth = 0;

		private int _iBorderSize = 0;
		private Size _sElementsPadding = CDeviceParameterHelper.DefaultElementsPadding;

		private CDeviceParameterLayoutInfo _pLayoutInfo = null;

		private System.ComponentModel.IContainer components;

		#endregion // Members
	}
}
