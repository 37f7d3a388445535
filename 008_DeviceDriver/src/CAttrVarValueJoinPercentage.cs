/*
 * Exposes a one-byte percentage computed as processed over total from two source variables. While
 * observed, and unless constant or persistent, it subscribes to attribute 7 of both sources. Each
 * callback stores its byte, and once both sources have reported since the last start, OnVarsUpdate
 * computes the value and fires an update. That update always fires the first time after a reset
 * and afterwards only on change. MarkDirty and StartObserve reset this, so the next complete pair
 * publishes again.
 */
using System;


namespace DeviceDriver
{
	public class CAttrVarValueJoinPercentage : CAttrVarValue, Types.IAttrValueUnsignedInteger1
	{
		protected CTLOvariable _keyChangeProgressTotal;
		protected CTLOvariable _keyChangeProgressProcessed;
		/// <summary>
		/// Forces the next computed value to be published even if it equals the current one.
		/// </summary>
		protected bool _bFirst = true;
		/// <summary>
		/// Together with the next flag, holds back the computation until both sources have reported
		/// since the last StartObserve.
		/// </summary>
		protected bool _keyChangeProgressTotalUpdated = false;
		protected bool _keyChangeProgressProcessedUpdated = false;
		private byte _progressTotal = 0;
		private byte _progressChanged = 0;

		#region constructor and copy
		public CAttrVarValueJoinPercentage(CTLOvariable keyChangeProgressTotal, CTLOvariable keyChangeProgressProcessed) : base((Byte)0)
		{
			_keyChangeProgressTotal = keyChangeProgressTotal;
			_keyChangeProgressProcessed = keyChangeProgressProcessed;
		}

		public CAttrVarValueJoinPercentage(CAttrVarValueJoinPercentage src) : base(src)
		{
			_keyChangeProgressTotalUpdated = src._keyChangeProgressTotalUpdated;
			_keyChangeProgressProcessedUpdated = src._keyChangeProgressProcessedUpdated;
			_progressTotal = src._progressTotal;
			_progressChanged = src._progressChanged;
			_bFirst = src._bFirst;
			
			if(src._keyChangeProgressTotal != null)
			{
				_keyChangeProgressTotal = (CTLOvariable)src._keyChangeProgressTotal.GetCopiedRef();
			}
			
			if(src._keyChangeProgressProcessed != null)
			{
				_keyChangeProgressProcessed = (CTLOvariable)src._keyChangeProgressProcessed.GetCopiedRef();
			}
		}


		public override CAttr Copy()
		{
			return new CAttrVarValueJoinPercentage(this);
		}
		#endregion
		
		#region int overrides
		public override int ByteSize
		{
			get { return 1; }
		}
		
		public override byte[] GetValueBytes()
		{
			byte[] retarray = new byte[1];
			retarray[0] = GetValue();
			return retarray;
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			//dummy setter to allow Tagstore:tlowriter to send available values
			_bValueChanged = true;
			return true;
		}
		#endregion

		#region event override
		public override void MarkDirty()
		{
			base.MarkDirty();
			_bFirst = true;
		}

		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			// Constant or persistent attributes do not subscribe to the sources. The flags are
			// cleared here so that values from an earlier observation are not combined with new
			// ones.
			if(!Constant && (_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC)==0)
			{
				_keyChangeProgressTotalUpdated = false;
				_keyChangeProgressProcessedUpdated = false;
				_bFirst = true;
				
				MarkDirty();

				// Subscriptions use this attribute's AttrId, not iAttrId, and must match the
				// StopObserve calls that pass the same callbacks.
				CAttr attr = _keyChangeProgressTotal.GetAttr(7);
				attr.StartObserve(AttrId, OnKeyChangeProgressTotalUpdate);

				attr = _keyChangeProgressProcessed.GetAttr(7);
				attr.StartObserve(AttrId, OnkeyChangeProgressProcessedUpdate);
			}

			base.StartObserve(iAttrId, observer);
		}

		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			base.StopObserve(iAttrId, observer);

			if (!Constant && (_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC)==0)
			{
				CAttr attr = _keyChangeProgressTotal.GetAttr(7);
				attr.StopObserve(AttrId, OnKeyChangeProgressTotalUpdate);

				attr = _keyChangeProgressProcessed.GetAttr(7);
				attr.StopObserve(AttrId, OnkeyChangeProgressProcessedUpdate);
				
			}
		}
		#endregion

		#region callback event
		private void OnKeyChangeProgressTotalUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			// Updates flagged as a change just made are ignored. The cast throws if the source
			// value is not a CAttrVarValueUInt1.
			if((byFlags & Types.tAttributeFlags.ATTRFLAG_CHANGE_JUST_MADE) == 0)
			{
				_progressTotal = ((CAttrVarValueUInt1)newValue).GetValue();
				_keyChangeProgressTotalUpdated = true;
				if(_keyChangeProgressProcessedUpdated)
				{
					OnVarsUpdate();
				}
			}
		}

		private void OnkeyChangeProgressProcessedUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if((byFlags & Types.tAttributeFlags.ATTRFLAG_CHANGE_JUST_MADE) == 0)
			{
				_progressChanged = ((CAttrVarValueUInt1)newValue).GetValue();
				_keyChangeProgressProcessedUpdated = true;
				if(_keyChangeProgressTotalUpdated)
				{
					OnVarsUpdate();
				}
			}
		}
		#endregion

		protected void OnVarsUpdate()
		{
			// Integer percent: processed 3 of total 8 gives 300 / 8 = 37. A total of 0 gives 0
			// instead of dividing by zero. 100 * 255 fits in UInt32, and the mask keeps only the
			// low byte.
			UInt32 value = (UInt32)(100 * _progressChanged);
			if(_progressTotal == 0)
			{
				value = 0;
			}
			else
			{
				value /= _progressTotal;
			}
			byte setValue = (byte)(value & 0xFF);

			// On publish, the not-read flag and the sensor and calibration param flags are cleared
			// before observers are notified.
			if(_bFirst || Convert.ToByte(_value) != setValue)
			{
				_value = setValue;
				_bFirst = false;
				_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
				_enParamFlags &=  ~Types.tParamFlags.PARAMFLAG_SENSOR;
				_enParamFlags &=  ~Types.tParamFlags.PARAMFLAG_CALIBRATION;
				FireUpdate();
			}
		}

		#region IAttrValueUnsignedInteger1
		public virtual byte GetValue()
		{
			return Convert.ToByte(_value);
		}
		#endregion
		#region CAttrVarValue overrides

		/// <summary>
		/// Accepts only these six integer types; value must not be null.
		/// </summary>
		protected override bool CheckValueType(Object value)
		{
			Type typeValue = value.GetType();
			return 
				(typeValue == typeof(Byte)
				||typeValue == typeof(SByte)
				||typeValue == typeof(UInt16)
				||typeValue == typeof(Int16)
				||typeValue == typeof(Int32)
				||typeValue == typeof(UInt32));
		}
		/// <summary>
		/// Converts to byte, so any value outside 0 to 255 fails through the caught exception. The
		/// bounds are inclusive: 5 passes for 0..5 and fails for 6..10.
		/// </summary>
		protected override bool CheckValueRange(Object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			bool bOk = true;
			byte tmpValue = 0;
			try
			{
				tmpValue = Convert.ToByte(value);
			}
			catch
			{
				bOk = false;
			}

			if(bOk && lowerRange!=null)
			{
				byte iLowerValue = Convert.ToByte(lowerRange.GetValueAnyType());
				bOk = (iLowerValue<=tmpValue);
			}

			if(bOk && upperRange!=null)
			{
				byte iUpperValue = Convert.ToByte(upperRange.GetValueAnyType());
				bOk = (iUpperValue>=tmpValue);
			}
			return bOk;
		}
		#endregion
	}
}
