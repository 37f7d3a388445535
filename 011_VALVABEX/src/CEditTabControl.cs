/*
 * Hosts a TabControl of CEditTabPage pages that share the view container given to Initialize.
 * EditAction is passed to every page, and UpdateFlagReset also sets _iEditsToUpdate to the page
 * count. Each page's updated event counts it down, and OnParameterUpdated fires when it reaches
 * zero. Release walks the control's own children, its pages and its components, and releases each
 * IReleasable.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Interface;

namespace VALVABEX
{
	public class CEditTabControl : System.Windows.Forms.UserControl, ZenbeFen.GenericUI.Framework.Interface.IReleasable
	{
		internal delegate void delParameterUpdated();
		internal event delParameterUpdated OnParameterUpdated;
		private System.Windows.Forms.TabControl _tabControl;

		private ZenbeFen.GenericUI.Framework.Interface.IViewContainer _refViewContainer = null;
		/// <summary>
		/// The number of pages still to report after a reset: three pages give 3, and the event
		/// fires on the third report.
		/// </summary>
		public int _iEditsToUpdate = 0;

		private System.ComponentModel.Container components = null;

		public CEditTabControl()
		{
			InitializeComponent();
		}

		public void Initialize(IViewContainer pViewContainer)
		{
			_refViewContainer = pViewContainer;
		}

		/// <summary>
		/// Release the resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				// Release runs before the base disposal, while IsDisposed is still false, so the
				// children are still released.
				Release();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Releases used resources.
		/// </summary>
		public virtual void Release()
		{
			OnParameterUpdated = null;
			_refViewContainer = null;
			if (!IsDisposed)
			{
				// check also for "not referenced" children,
				// or we get a memory leak due to lost observer
				ArrayList al = new ArrayList(Controls);
				if(_tabControl != null)
				{
					al.AddRange(((System.Windows.Forms.Control)_tabControl).Controls);
				}
				if(components != null)
				{
					al.AddRange(components.Components);
				}
				foreach (object obj in al)
				{
					if (obj is IReleasable)
					{
						// An exception from one child is swallowed, so the remaining children are
						// still released.
						try
						{
							((IReleasable)obj).Release();
						}
						catch(Exception)
						{
						}
					}
				}
			}
			_refViewContainer = null;
		}

		public CEditTabPage AddTab(string sLabelId)
		{
			// Initialize must run first, because the page constructor uses the view container to
			// register its label observer.
			CEditTabPage page = new CEditTabPage(_refViewContainer, sLabelId);
			_tabControl.Controls.Add(page);
			page.Location = new System.Drawing.Point(4, 22);
			page.Name = sLabelId;
			page.Size = new System.Drawing.Size(640, 438);
			page.TabIndex = 0;
			page.Text = sLabelId;
			page.OnParameterUpdated += new CEditTabPage.delParameterUpdated(OnSubParameterUpdated);
			return page;
		}

		public void EditAction(CEditParameter.enumEditAction enEA)
		{
			// execute edit actions
			if(_tabControl != null && _tabControl.Controls != null)
			{
				// Every control in the tab control must be a CEditTabPage, or the foreach cast
				// throws.
				foreach(CEditTabPage cPage in _tabControl.Controls)
				{
					cPage.EditAction(enEA);
				}
				// update flags
				if(enEA == CEditParameter.enumEditAction.enEditActionUpdateFlagReset)
				{
					_iEditsToUpdate = _tabControl.Controls.Count;
				}
			}
		}

		private void OnSubParameterUpdated()
		{
			// wait for all subs to be updated
			if(--_iEditsToUpdate == 0)
			{
				if(OnParameterUpdated != null)
				{
					OnParameterUpdated();
				}
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this._tabControl = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// _tabControl
			// 
			this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabControl.Location = new System.Drawing.Point(0, 0);
			this._tabControl.Name = "_tabControl";
			this._tabControl.SelectedIndex = 0;
			this._tabControl.Size = new System.Drawing.Size(648, 464);
			this._tabControl.TabIndex = 0;
			// 
			// CEditTabControl
			// 
			this.Controls.Add(this._tabControl);
			this.Name = "CEditTabControl";
			this.Size = new System.Drawing.Size(648, 464);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
