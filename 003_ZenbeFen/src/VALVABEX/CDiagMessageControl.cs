/*
 * Shows one message row with an expand button and label, plus optional cause and remedy text boxes
 * that appear only while the row is expanded. Initialize must run first, because the other members
 * read the stored CMessageData. Clicking the button does not expand the row itself; it raises
 * OnMessageExpand with the toggled state. The row's state changes only in ExecuteExpand, which
 * restacks the boxes and reports whether anything changed.
 */
using System;

namespace VALVABEX {
	/// <summary>
	/// Displays a single diagnostic message with its cause and remedy.
	/// </summary>
	public class CDiagMessageControl : System.Windows.Forms.UserControl {
		private System.Windows.Forms.PictureBox button;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.TextBox textBoxCause;
		private System.Windows.Forms.TextBox textBoxRemedy;
		private System.ComponentModel.Container components = null;

		internal delegate void MessageExpand(CCategoryData cat, CMessageData msg, bool bExpand);
		internal event MessageExpand OnMessageExpand;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CDiagMessageControl() {
			InitializeComponent();
		}

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="msg">CMessageData</param>
		/// <param name="sLangId">Two char language identifier</param>
		public void Initialize(CMessageData msg, string sLangId) {
			_CMessageData = msg;
			_sLangId = sLangId;
			// Details exist when either the cause or the remedy is non-empty; otherwise the button
			// is hidden, so no click can request an expansion.
			_bDetails = (msg.Cause != null && msg.Cause != string.Empty) || 
				(msg.Remedy != null && msg.Remedy != string.Empty);
			CDiagnosticData dd = msg.Category.DiagnosticData;

			if (_bDetails) {
				// Image.FromFile throws if the configured icon path does not exist.
				button.Image = System.Drawing.Image.FromFile(dd.MessageExpandIcon);
			}
			else {
				button.Visible = false;
			}
			textBoxCause.Visible = false;
			textBoxRemedy.Visible = false;

			LangTextUpdate();
			label.ForeColor = System.Drawing.Color.FromArgb(dd.MessageColorFG);
			label.BackColor = System.Drawing.Color.FromArgb(dd.MessageColorBG);
			button.BackColor = System.Drawing.Color.FromArgb(dd.MessageColorBG);
			panel.BackColor = System.Drawing.Color.FromArgb(dd.MessageColorBG);
			textBoxCause.BackColor = System.Drawing.Color.FromArgb(dd.ContentColorBG);
			textBoxCause.ForeColor = System.Drawing.Color.FromArgb(dd.ContentColorFG);
			textBoxRemedy.BackColor = System.Drawing.Color.FromArgb(dd.ContentColorBG);
			textBoxRemedy.ForeColor = System.Drawing.Color.FromArgb(dd.ContentColorFG);
		}

		/// <summary>
		/// ExecuteExpand 
		/// </summary>
		/// <param name="bExpand"></param>
		/// <returns>true if the control should be recalculated</returns>
		internal bool ExecuteExpand(bool bExpand) {
			CDiagnosticData dd = _CMessageData.Category.DiagnosticData;
			// The icon is reloaded on every call, but true is returned only when the state
			// actually changes; expanding an already expanded row returns false and skips the
			// relayout.
			button.Image = System.Drawing.Image.FromFile(bExpand ? dd.MessageCollapseIcon : dd.MessageExpandIcon);
			bool bRet = false;
			if (bExpand != _bControlExpanded) {
				_bControlExpanded = bExpand;
				bRet = true;
			}
			if (bRet) {
				MoveSubControls();
			}
			return (bRet);
		}

		private void MoveSubControls() {
			this.SuspendLayout();
			int iWidth = Width;
			// Each box is as wide as the space from its Left edge to the control's width, and as
			// tall as PreferredHeight times its line count. Example: label 32, a 3-line cause at
			// PreferredHeight 20 and a 1-line remedy give 32 + 60 + 20 = 112. A box with no
			// positive width stays hidden.
			int iTop = label.Height;

			if (_bControlExpanded) {
				bool bHadCauseExpand = _CMessageData.Cause != null && _CMessageData.Cause != string.Empty;
				bool bHadRemedyExpand = _CMessageData.Remedy != null && _CMessageData.Remedy != string.Empty;
				if (bHadCauseExpand) {
					int iBoxWidth = iWidth - textBoxCause.Left;
					if (iBoxWidth <= 0) {
						bHadCauseExpand = false;
					}
					else {
						textBoxCause.Size = new System.Drawing.Size(iBoxWidth, textBoxCause.PreferredHeight * textBoxCause.Lines.Length);
						textBoxCause.Location = new System.Drawing.Point(textBoxCause.Left, iTop);
						iTop += textBoxCause.Height;
					}
				}
				if (bHadRemedyExpand) {
					int iBoxWidth = iWidth - textBoxRemedy.Left;
					if (iBoxWidth <= 0) {
						bHadRemedyExpand = false;
					}
					else {
						textBoxRemedy.Size = new System.Drawing.Size(iBoxWidth, textBoxRemedy.PreferredHeight * textBoxRemedy.Lines.Length);
						textBoxRemedy.Location = new System.Drawing.Point(textBoxRemedy.Left, iTop);
						iTop += textBoxRemedy.Height;
					}
				}
				textBoxCause.Visible = bHadCauseExpand;
				textBoxRemedy.Visible = bHadRemedyExpand;
			}
			else {
				textBoxCause.Visible = false;
				textBoxRemedy.Visible = false;
			}

			// The panel is resized with the control so its background covers the expanded text
			// area.
			panel.Height = iTop;
			Height = iTop;
			this.ResumeLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OnLanguageIdChanged
		/// </summary>
		/// <param name="sLangId">Two char language identifier</param>
		internal void OnLanguageIdChanged(string sLangId) {
			_sLangId = sLangId;
			LangTextUpdate();
			// A new language can change the line counts, so the box heights are recalculated.
			MoveSubControls();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDiagMessageControl));
			this.button = new System.Windows.Forms.PictureBox();
			this.label = new System.Windows.Forms.Label();
			this.panel = new System.Windows.Forms.Panel();
			this.textBoxRemedy = new System.Windows.Forms.TextBox();
			this.textBoxCause = new System.Windows.Forms.TextBox();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// button
			// 
			this.button.Image = ((System.Drawing.Image)(resources.GetObject("button.Image")));
			this.button.Location = new System.Drawing.Point(40, 0);
			this.button.Name = "button";
			this.button.Size = new System.Drawing.Size(32, 32);
			this.button.TabIndex = 0;
			this.button.Click += new System.EventHandler(this.button_Click);
			// 
			// label
			// 
			this.label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label.Location = new System.Drawing.Point(80, 0);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(296, 32);
			this.label.TabIndex = 1;
			this.label.Text = "todo remove text";
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.textBoxRemedy,
																				this.textBoxCause});
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(376, 32);
			this.panel.TabIndex = 2;
			// 
			// textBoxRemedy
			// 
			this.textBoxRemedy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxRemedy.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxRemedy.Location = new System.Drawing.Point(96, 0);
			this.textBoxRemedy.Multiline = true;
			this.textBoxRemedy.Name = "textBoxRemedy";
			this.textBoxRemedy.Size = new System.Drawing.Size(280, 20);
			this.textBoxRemedy.TabIndex = 1;
			this.textBoxRemedy.Text = "todo remove remedy text";
			this.textBoxRemedy.Visible = false;
			// 
			// textBoxCause
			// 
			this.textBoxCause.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxCause.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxCause.Location = new System.Drawing.Point(96, 0);
			this.textBoxCause.Multiline = true;
			this.textBoxCause.Name = "textBoxCause";
			this.textBoxCause.Size = new System.Drawing.Size(280, 20);
			this.textBoxCause.TabIndex = 0;
			this.textBoxCause.Text = "todo remove cause text";
			this.textBoxCause.Visible = false;
			// 
			// CDiagMessageControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label,
																		  this.button,
																		  this.panel});
			this.Name = "CDiagMessageControl";
			this.Size = new System.Drawing.Size(376, 32);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Get the order id
		/// </summary>
		public uint OrderId {
			get {
				// Throws before Initialize, because _CMessageData is still null then.
				return _CMessageData.OrderId;
			}
		}

		private void button_Click(object sender, System.EventArgs e) {
			// Only requests the opposite of the current state; _bControlExpanded changes later, in
			// ExecuteExpand.
			RaiseExpand(_CMessageData, !_bControlExpanded);
		}

		private string _sLangId = string.Empty;

		private bool _bControlExpanded = false;
		private CMessageData _CMessageData = null;
		private bool _bDetails = false;

		/// <summary>
		/// LangTextUpdate
		/// </summary>
		private void LangTextUpdate() {
			// The box text is the localized prefix from CDiagnosticData followed by the localized
			// cause or remedy. An empty cause or remedy leaves its box text unchanged, and
			// MoveSubControls keeps that box hidden.
			CMessageData md = _CMessageData;
			if (md != null) {
				if (label != null) {
					label.Text = CDiagDisplayControl.LangText(md.Label, _sLangId);
				}
				CDiagnosticData dd = md.Category.DiagnosticData;
				if (md.Cause != null && md.Cause != string.Empty) {
					if (dd != null && textBoxCause != null) {
						textBoxCause.Text = CDiagDisplayControl.LangText(dd.ContentCauseText, _sLangId) + CDiagDisplayControl.LangText(md.Cause, _sLangId);
					}
				}
				if (md.Remedy != null && md.Remedy != string.Empty) {
					if (dd != null && textBoxRemedy != null) {
						textBoxRemedy.Text = CDiagDisplayControl.LangText(dd.ContentRemedyText, _sLangId) + CDiagDisplayControl.LangText(md.Remedy, _sLangId);
					}
				}
			}
		}

		internal void RaiseExpand(CMessageData msg, bool bExpand) {
			// The msg argument is passed through unchanged, but the category always comes from
			// this control's own message.
			MessageExpand me = OnMessageExpand;
			if (me != null) {
				me(_CMessageData.Category, msg, bExpand);
			}
		}
	}
}
