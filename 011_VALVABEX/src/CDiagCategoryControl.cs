/*
 * Shows one diagnostic category as a header row (expand button, icon and label) with a stack of
 * message controls beneath it. CategoryMessageUpdate adds or removes one CDiagMessageControl per
 * active message, keeping the controls ordered by OrderId. A click does not change the state
 * directly: it raises OnCategoryMessageExpand, and the expansion changes only when ExecuteExpand
 * is called. Every change ends in MoveSubControls, which stacks the message controls, sets the
 * height and updates the button and icon.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Controls;

namespace VALVABEX
{

	public class CDiagCategoryControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.PictureBox button;

		private string _sLangId = string.Empty;
		private CCategoryData _CCategory = null;

		private bool _bControlActive = false;
		private bool _bControlExpanded = false;  // is control expanded?

		internal delegate void CategoryMessageExpand(CCategoryData cat, CMessageData msg, bool bExpand);
		internal event CategoryMessageExpand OnCategoryMessageExpand;

		/// <summary>
		/// Both collections hold the same message controls: the list in ascending OrderId order for
		/// layout, and the table keyed by OrderId for lookup. CategoryMessageUpdate keeps them in
		/// step.
		/// </summary>
		private ArrayList _alActiveMessages = new ArrayList();
		private Hashtable _htActiveMessages = new Hashtable();

		/// <summary>
		/// Set through Runs. The category icon is drawn enabled only while this is true and the
		/// category is active or good.
		/// </summary>
		private bool _bRuns = false;
 
		private System.ComponentModel.Container components = null;
 
		public CDiagCategoryControl()
		{
			InitializeComponent();
		}

		public void Initialize(CCategoryData cat, string sLangId)
		{
			_CCategory = cat;
			_sLangId = sLangId;
			
			CDiagnosticData diag = cat.DiagnosticData;
			LangTextUpdate();
			// Good categories never show an expand button. For the others the button starts with
			// the expand icon, because _bControlExpanded starts out false.
			if (cat.IsGood)
			{
				button.Visible = false;
			}
			else
			{
				button.Image = Image.FromFile(diag.CategoryExpandIcon);
			}
			pictureBox.Image     = Image.FromFile(cat.DisplayIcon);
			label.ForeColor      = Color.FromArgb(diag.CategoryColorFG);
			label.BackColor      = Color.FromArgb(diag.CategoryColorBG);
			pictureBox.BackColor = Color.FromArgb(diag.CategoryColorBG);
			button.BackColor     = Color.FromArgb(diag.CategoryColorBG);
			panel.BackColor      = Color.FromArgb(diag.CategoryColorBG);
		}

		/// <summary>
		/// Release the resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal bool CategoryMessageUpdate(CMessageData msg, bool bActivated)
		{
			bool bChanged = false;

			if(bActivated)
			{
				// Activating a message that is already shown does nothing and returns false.
				if(!_htActiveMessages.Contains(msg.OrderId))
				{
					// add a new message control
					bChanged = true;
					CDiagMessageControl ctrl = new CDiagMessageControl();
					ctrl.Initialize(msg, _sLangId);
					// New controls start hidden; MoveSubControls sets their visibility from the
					// expansion state.
					ctrl.Visible = false;
					ctrl.OnMessageExpand += new CDiagMessageControl.MessageExpand(OnCategoryMessageExpand);
					Controls.Add(ctrl);

					// find index to sort order
					int iIdx = 0;
					// Finds the first control with a larger OrderId and inserts the new one before
					// it, so the list stays ascending; with OrderIds 3, 7, 9 a new 5 gets index 1,
					// giving 3, 5, 7, 9.
					foreach(CDiagMessageControl cTemp in _alActiveMessages)
					{
						if(cTemp.OrderId > msg.OrderId)
						{
							break;
						}
						iIdx++;
					}
					_htActiveMessages.Add(msg.OrderId, ctrl);
					_alActiveMessages.Insert(iIdx, ctrl);
				}
			}
			else
			{
				// remove message control
				if(_htActiveMessages.Contains(msg.OrderId))
				{
					bChanged = true;
					// Reached only for a message that is shown; it is dropped from both
					// collections and from Controls. Deactivating a message that is not shown
					// returns false.
					CDiagMessageControl ctrl = (CDiagMessageControl)_htActiveMessages[msg.OrderId];
					_htActiveMessages.Remove(msg.OrderId);
					foreach(CDiagMessageControl cTemp in _alActiveMessages)
					{
						if(cTemp.OrderId == msg.OrderId)
						{
							_alActiveMessages.Remove(cTemp);
							break;
						}
					}
					ctrl.Visible = false;
					ctrl.OnMessageExpand -= new CDiagMessageControl.MessageExpand(OnCategoryMessageExpand);
					Controls.Remove(ctrl);
				}
			}
			if(bChanged)
			{
				MoveSubControls();
			}
			return bChanged;
		}

		internal bool ExecuteExpand(CMessageData msg, bool bExpand)
		{
			// A null message means the category itself. Its button icon is swapped even when the
			// expansion state does not change.
			if(msg == null)
			{
				// category icon
				CDiagnosticData diag = _CCategory.DiagnosticData;
				button.Image = Image.FromFile(bExpand ? diag.CategoryCollapseIcon : diag.CategoryExpandIcon);
			}
			bool bChanged = false;
			if(msg != null)
			{
				if(_htActiveMessages.Contains(msg.OrderId))
				{
					CDiagMessageControl ctrl = (CDiagMessageControl)_htActiveMessages[msg.OrderId];
					if(ctrl != null)
					{
						// The result is whatever the message control reports, so the layout is
						// redone only if that control's own state changed.
						bChanged = ctrl.ExecuteExpand(bExpand);
					}
				}
			}
			else
			{
				if(bExpand != _bControlExpanded)
				{
					_bControlExpanded = bExpand;
					bChanged = true;
				}
			}

			if(bChanged)
			{
				MoveSubControls();
			}
			return bChanged;
		}

		/// <summary>
		/// Stacks the message controls under the header panel at full width. When collapsed, they
		/// all sit hidden at panel.Height and add no height. Example: a 40 header with messages 30
		/// and 50 tall, expanded, places them at 40 and 70 and sets Height to 120; collapsed,
		/// Height is 40.
		/// </summary>
		private void MoveSubControls()
		{
			SuspendLayout();
			int iTotalWidth  = Width;
			int iTotalHeight = panel.Height;
			foreach(CDiagMessageControl cMsg in _alActiveMessages)
			{
				cMsg.Size = new System.Drawing.Size(iTotalWidth, cMsg.Height);
				cMsg.Location = new System.Drawing.Point(0, iTotalHeight);
				if(_bControlExpanded)
				{
					iTotalHeight +=  cMsg.Height;
				}
				cMsg.Visible = _bControlExpanded;
			}

			// expand button is shown only if messages are active
			button.Enabled = Active;
			button.Visible = Active;
			pictureBox_Enable((Active || IsGood) && _bRuns);
			Height = iTotalHeight;
			ResumeLayout();
		}

		internal void OnLanguageIdChanged(string sLangId)
		{
			_sLangId = sLangId;
			LangTextUpdate();
			if(_alActiveMessages != null)
			{
				foreach(CDiagMessageControl msg in _alActiveMessages)
				{
					if(msg != null)
					{
						msg.OnLanguageIdChanged(sLangId);
					}
				}
			}
			MoveSubControls();
		}

		public bool IsGood
		{
			get { return _CCategory.IsGood; }
		}
		
		public bool Runs
		{
			get
			{
				return _bRuns;
			}
			set
			{
				_bRuns = value;
				// Refreshes the icon at once, because changing Runs on its own does not run
				// MoveSubControls.
				pictureBox_Enable((Active || IsGood) && _bRuns);
			}
		}

		public CCategoryData CategoryData
		{
			get { return _CCategory; }
		}

		public string Id
		{ 
			get { return _CCategory.Id; }
		}

		public bool ControlActive
		{ 
			get { return _bControlActive; }
			set { _bControlActive = value; }
		}

		// error is active ?
		public bool Active
		{
			get { return _alActiveMessages.Count > 0; }
		}

		public int Index
		{ 
			get { return _CCategory.Index; }
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDiagCategoryControl));
			this.panel = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.label = new System.Windows.Forms.Label();
			this.button = new System.Windows.Forms.PictureBox();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel.Controls.Add(this.pictureBox);
			this.panel.Controls.Add(this.label);
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(640, 40);
			this.panel.TabIndex = 0;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
			this.pictureBox.Location = new System.Drawing.Point(40, 4);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(32, 32);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// label
			// 
			this.label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label.Location = new System.Drawing.Point(76, 0);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(564, 40);
			this.label.TabIndex = 0;
			this.label.Text = "remove text";
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button
			// 
			this.button.BackColor = System.Drawing.Color.Transparent;
			this.button.Image = ((System.Drawing.Image)(resources.GetObject("button.Image")));
			this.button.Location = new System.Drawing.Point(4, 4);
			this.button.Name = "button";
			this.button.Size = new System.Drawing.Size(32, 32);
			this.button.TabIndex = 0;
			this.button.TabStop = false;
			this.button.Click += new System.EventHandler(this.button_Click);
			// 
			// CDiagCategoryControl
			// 
			this.Controls.Add(this.button);
			this.Controls.Add(this.panel);
			this.Name = "CDiagCategoryControl";
			this.Size = new System.Drawing.Size(640, 40);
			this.SizeChanged += new System.EventHandler(this.CDiagCategoryControl_SizeChanged);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The click only requests the opposite of the current state through
		/// OnCategoryMessageExpand; nothing changes until ExecuteExpand is called.
		/// </summary>
		private void button_Click(object sender, System.EventArgs e)
		{
			// click: execute expand
			StartExpand(null, !_bControlExpanded);
		}

		private void pictureBox_Enable(bool bEnable)
		{
			// Acts only on a real change: enabling reloads the icon from DisplayIcon, and
			// disabling draws a greyed copy of the current image. Without this check, a second
			// disable would grey an image that is already greyed.
			if(pictureBox.Enabled != bEnable)
			{
				pictureBox.Enabled = bEnable;
				if(pictureBox.Enabled)
				{
					pictureBox.Image = Image.FromFile(_CCategory.DisplayIcon);
				}
				else
				{
					Bitmap bitmap = new Bitmap(pictureBox.Image.Width, pictureBox.Image.Height);
					using(Graphics g = Graphics.FromImage(bitmap))
					{
						ControlPaint.DrawImageDisabled(g, pictureBox.Image, 0, 0, Color.Transparent);
					}
					pictureBox.Image = bitmap;
				}
			}
		}

		private void LangTextUpdate()
		{
			if(label != null && _CCategory != null)
			{
				label.Text = CDiagDisplayControl.LangText(_CCategory.Label, _sLangId);
			}
		}

		internal void StartExpand(CMessageData msg, bool bExpand)
		{
			RaiseExpand(_CCategory, msg, bExpand);
		}

		internal void RaiseExpand(CCategoryData cat, CMessageData msg, bool bExpand)
		{
			if(OnCategoryMessageExpand != null)
			{
				OnCategoryMessageExpand(cat, msg, bExpand);
			}
		}

		private void CDiagCategoryControl_SizeChanged(object sender, System.EventArgs e)
		{
			MoveSubControls();
		}
	}
}
