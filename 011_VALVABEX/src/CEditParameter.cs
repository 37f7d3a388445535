/*
 * Binds one device parameter to an edit field. The constructor creates a parameter menu element
 * for the edit parameter and observes the value parameter. Each value change is copied into the
 * edit parameter, and the first value callback also starts observing the edit parameter. Edit
 * changes are cached and reported once through OnParameterUpdated until the flag is reset.
 * EditAction lets the owner undo edits, buffer the current edit and write that buffer to the value
 * parameter.
 */
using System;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;

namespace VALVABEX
{
	// parameter edit control
	public class CEditParameter : ZenbeFen.GenericUI.Framework.Interface.IReleasable
	{
		internal delegate void delParameterUpdated();

		const string _csEditParamExt = "_edit";

		private ZenbeFen.GenericUI.Framework.Observation.CObserverCollection _ObserversCache = null;
		private ZenbeFen.GenericUI.Framework.Interface.IViewContainer _refViewContainer = null;
		private System.Windows.Forms.Control _parentControl = null;
		private string _sMenuId = null;
		private string _sParIdEdit = null;
		private string _sParIdValue = null;
		internal event delParameterUpdated OnParameterUpdated;
        public bool _bEditUpdated = false;
		private bool _bEditStarted = false;
		public object _oParamValueCur = null;
		public object _oParamEditCur = null;
		public object _oParamBufferCur = null;

		public CEditParameter(IViewContainer viewContainer, CDeviceParametersLayoutPanel panel, string sMenuId, string sParamId, string sIdx)
		{
			_refViewContainer = viewContainer;
			_parentControl = panel;
			_sMenuId = sMenuId;
			// construct the ids
			_sParIdValue  = sParamId + sIdx;
			// Both ids end with the same index suffix: sParamId "P" and sIdx "3" give the value id
			// "P3" and the edit id "P_edit3".
			_sParIdEdit   = sParamId + _csEditParamExt + sIdx;

			// creat edit control
			IMenuElement cEdit = CControlFactory.CreateMenuElementParameter() as IMenuElement;
			if (cEdit != null)
			{
				// Initialize may fail if parameter can't be found
				// in this case, the control is not added
				bool bInit = true;
				try
				{
					cEdit.Initialize(_refViewContainer, _sParIdEdit, sMenuId);
					((Control)cEdit).Name = _sParIdEdit;
					panel.Controls.Add(cEdit as Control);
				}
				catch (Exception)
				{
					bInit = false;
				}

				if(bInit)
				{
					_ObserversCache = new CObserverCollection();
					// Only the value parameter is observed here; ParamValueChanged adds the edit
					// observer on its first callback.
					_ObserversCache.Add(_refViewContainer.ObserverManager.GetObserver(_refViewContainer.SdkAccessType, _sParIdValue, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(ParamValueChanged)));
				}
			}
		}

		// false when Initialize failed: the parameter then has no observers and never reports an update
		internal bool IsInitialized
		{
			get { return _ObserversCache != null; }
		}

		// edit parameter actions
		public enum enumEditAction
		{
			enEditActionUndo,
			enEditActionSaveToBuffer,
			enEditActionWriteBuffer,
			enEditActionStopObserver,
			enEditActionStartObserver,
			enEditActionUpdateFlagReset
		}

		// actions on edit parameters
		public void EditAction(enumEditAction enEA)
		{
			switch (enEA)
			{
				case enumEditAction.enEditActionUndo:
					// Undo puts the last value seen from the value parameter back into both the
					// cache and the edit parameter.
					_oParamEditCur = _oParamValueCur;
					WriteValue(_sParIdEdit, _oParamEditCur);
					break;

				case enumEditAction.enEditActionSaveToBuffer:
					// SaveToBuffer must run before WriteBuffer, because WriteBuffer writes
					// whatever the buffer holds, which is null until something has been saved.
					_oParamBufferCur = _oParamEditCur;
					break;

				case enumEditAction.enEditActionWriteBuffer:
					WriteValue(_sParIdValue, _oParamBufferCur);
					break;

				case enumEditAction.enEditActionStopObserver:
					if(_ObserversCache != null) _ObserversCache.StopAllObservers();
					break;

				case enumEditAction.enEditActionStartObserver:
					if(_ObserversCache != null) _ObserversCache.StartAllObservers();
					break;

				case enumEditAction.enEditActionUpdateFlagReset:
					_bEditUpdated = false;
					break;
			}
		}

		private void ParamValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// update changed value internally and update edit parameter
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				// When the old and new values are equal, the write is skipped, so a repeated
				// notification does not rewrite the edit parameter.
				_oParamValueCur = e.NewValue;
				WriteValue(_sParIdEdit, e.NewValue);
			}
			// register edit observer if not done so already
			if(!_bEditStarted)
			{
				// This runs on the first callback even when the value did not change, and the flag
				// ensures the edit observer is added at most once.
				_bEditStarted = true;
				if(_ObserversCache != null)
					_ObserversCache.Add(_refViewContainer.ObserverManager.GetObserver(_refViewContainer.SdkAccessType, _sParIdEdit, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(ParamEditChanged)));
			}
		}

		private void ParamEditChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// update new value internally
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				_oParamEditCur = e.NewValue;
			}
			// set updated flag
			if(!_bEditUpdated)
			{
				// The event fires only on the first edit change after an UpdateFlagReset; later
				// changes just update _oParamEditCur.
				_bEditUpdated = true;
				if(OnParameterUpdated != null)
				{
					OnParameterUpdated();
				}
			}
		}

		private void WriteValue(string sParamId, object oValue)
		{
			// Every write uses the menu id given to the constructor and passes the panel as the
			// parent control.
			CSdkAsyncStatusHelper.ExecuteMenuObject(_refViewContainer.SDKManager, _refViewContainer.SdkAccessType, sParamId, _sMenuId, oValue, null, _parentControl);
		}

		/// <summary>
		/// Releases used resources.
		/// </summary>
		public virtual void Release()
		{
			// After this, the stop and start observer actions do nothing, since the cache is null.
			OnParameterUpdated = null;
			if(_ObserversCache != null)
			{
				// dispose observer
				foreach (IObserver observer in _ObserversCache)
				{
					if (observer is IDisposable)
						((IDisposable)observer).Dispose();
				}
				_ObserversCache.Clear();
				_ObserversCache = null;
			}
			_refViewContainer = null;
			_parentControl = null;
		}
	}
}
