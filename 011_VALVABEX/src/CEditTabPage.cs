/*
 * One tab page of edit panels. Its title follows the text attribute of the label parameter through
 * an observer. AddPanel adds CEditPanel children, and they are laid out left to right whenever one
 * of them changes size. Edit actions go to every panel, and after UpdateFlagReset the page counts
 * panel updates down, raising OnParameterUpdated when the last panel has reported. Release
 * disposes the label observer and releases every IReleasable child.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Controls;

namespace VALVABEX
{
	// parameter edit control
	public class CEditTabPage : System.Windows.Forms.TabPage, ZenbeFen.GenericUI.Framework.Interface.IReleasable
	{
		internal delegate void delParameterUpdated();
		internal event delParameterUpdated OnParameterUpdated;

		private ZenbeFen.GenericUI.Framework.Observation.CObserverCollection _ObserversCache = null;
		private ZenbeFen.GenericUI.Framework.Interface.IViewContainer _refViewContainer = null;
		public int _iEditsToUpdate = 0;

		public CEditTabPage(IViewContainer pViewContainer, string sLabelId)
		{
			_refViewContainer = pViewContainer;
			_ObserversCache = new CObserverCollection();
			// The observer is registered during construction, so pViewContainer must already be
			// set.
			_ObserversCache.Add(_refViewContainer.ObserverManager.GetObserver(_refViewContainer.SdkAccessType, sLabelId, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(ParamLabelChanged)));
		}

		/// <summary>
		/// Release the resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				Release();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Releases used resources.
		/// </summary>
		public virtual void Release()
		{
			OnParameterUpdated = null;
			if(_ObserversCache != null)
			{
				// torn down observer
				foreach (IObserver observer in _ObserversCache)
				{
					if (observer is IDisposable)
						((IDisposable)observer).Dispose();
				}
				_ObserversCache.Clear();
				_ObserversCache = null;
			}
			if (!IsDisposed)
			{
				// release children
				// use temp arraylist here to avoid "collection changed" error
				ArrayList temp = new ArrayList(Controls);
				foreach (object obj in temp)
				{
					if (obj is IReleasable)
					{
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

		public CEditPanel AddPanel()
		{
			CEditPanel categoryPanel = new CEditPanel(_refViewContainer);
			Controls.Add(categoryPanel);
			categoryPanel.SizeChanged += new EventHandler(LayoutControls);
			categoryPanel.OnParameterUpdated += new CEditPanel.delParameterUpdated(OnSubParameterUpdated);
			return categoryPanel;
		}

		public void EditAction(CEditParameter.enumEditAction enEA)
		{
			// execute edit actions
			if(Controls != null)
			{
				// Every child must be a CEditPanel, because the foreach casts each one.
				foreach(CEditPanel cPanel in Controls)
				{
					cPanel.EditAction(enEA);
				}
				// update flags
				if(enEA == CEditParameter.enumEditAction.enEditActionUpdateFlagReset)
				{
					// The count comes from the panels present at the reset: two panels give 2, and
					// the event fires once both have reported.
					_iEditsToUpdate = Controls.Count;
				}
			}
		}

		private void ParamLabelChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			this.Text = e.NewValue.ToString();
		}

		private void LayoutControls(object sender, EventArgs e)
		{
			if(Disposing || IsDisposed) return;
			int iItemLeft = 0;

			// Places each child right after the previous one: widths 200 and 300 give positions 0
			// and 200 and a page width of 500. Every child must be a CDeviceParametersLayoutPanel,
			// or the cast throws.
			foreach (Control c in Controls)
			{
				((CDeviceParametersLayoutPanel)c).Location = new System.Drawing.Point(iItemLeft, 0);
				iItemLeft += c.Width;
			}
			this.AutoScroll = true;
			this.Width = iItemLeft;

			// notify parent that sub control layout has been changed
			if(Parent != null && Parent.Parent != null && Parent.Parent.Parent != null && Parent.Parent.Parent is CCustomEventControl)
			{
				// When the control three parents up is a CCustomEventControl, it is asked to redo
				// its layout, so the new page width reaches it.
				CCustomEventControl parent = (CCustomEventControl)Parent.Parent.Parent;
				parent.LayoutControls(null, null);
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
	}
}
