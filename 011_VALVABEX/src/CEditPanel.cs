using System.Collections;
using System.Drawing;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;

namespace VALVABEX
{
	/// <summary>
	/// this derived class is specific for this dmx module because we need the dynamic sub parameter handling 
	/// for this module an dropdown items. most of the functionality is inside the parent class, but 
	/// the project needs this class to compile
	/// </summary>
	// ===========================================================================
	public class CEditPanel : ZenbeFen.GenericUI.Framework.Controls.CDeviceParametersLayoutPanel
	{
		#region Constructors
		public CEditPanel(IViewContainer viewContainer)
		{
			_refViewContainer = viewContainer;

			this.AutoScroll = true;
			this.Dock = System.Windows.Forms.DockStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			// Width 1 with MaximumWidth -1 leaves the panel's width to the base layout class.
			this.Size = new System.Drawing.Size(1, 508);			
			this.MaximumWidth = -1;			
		}
		#endregion

		#region Implementation
		public void AddParameter(string sMenuId, string sParamId, string sIdx)
		{
			// Each parameter reports completion through OnSubParameterUpdated, which counts down
			// _iEditsToUpdate.
			CEditParameter EditParameter = new CEditParameter(_refViewContainer, this, sMenuId, sParamId, sIdx);
			_alParameters.Add(EditParameter);
			EditParameter.OnParameterUpdated+=new CEditParameter.delParameterUpdated(OnSubParameterUpdated);
			
		}

		public override void Release()
		{
			// Subscribers are dropped first, so no parent is notified while parameters are being
			// released.
			if (OnParameterUpdated != null)
			{
				OnParameterUpdated = null;
			}
			
			if (_alParameters != null)
			{
				foreach (CEditParameter pPara in _alParameters)
				{
					pPara.Release();
				}
				_alParameters.Clear();
				// After Release, _alParameters is null, and EditAction would fail on the foreach
				// if called.
				_alParameters = null;
			}

			_refViewContainer = null;
			base.Release();
			
		}

		public void EditAction(CEditParameter.enumEditAction enEA)
		{

			if (base.Controls != null)
			{
				foreach (CEditParameter pPara in _alParameters)
				{
					pPara.EditAction(enEA);
				}
				if (enEA == CEditParameter.enumEditAction.enEditActionUpdateFlagReset)
				{
					// The countdown is armed with one slot per parameter that was initialized (the
					// others never report). For example, with 3 such parameters the third
					// OnSubParameterUpdated notifies the parent.
					_iEditsToUpdate = 0;
					foreach (CEditParameter pPara in _alParameters)
					{
						if (pPara.IsInitialized) _iEditsToUpdate++;
					}
				}

			}

		}
		#endregion
		#region Fields
		private IViewContainer _refViewContainer = null;
		private ArrayList _alParameters = new ArrayList();
		public int _iEditsToUpdate = 0;
		#endregion

		// delegate for event to property parent
		internal delegate void delParameterUpdated();
		internal event delParameterUpdated OnParameterUpdated;
		private void OnSubParameterUpdated()
		{
			// The parent is notified only when the count reaches exactly 0. Later updates drive it
			// negative and notify nothing until EditAction resets it.
			if( --_iEditsToUpdate == 0)
			{
				// delegate to parent
				if (OnParameterUpdated != null)
				{
					OnParameterUpdated();
				}
			}
		}

	}
}
