/*
 * Exposes a localized status text built from three source byte variables: changed, failed and
 * total counts. While observed, and unless constant or persistent, it subscribes to attribute 7 of
 * each source. Each callback stores its byte and calls OnVarsUpdate, which does nothing until all
 * three sources have reported since the last start. Then four label texts in the current language
 * are interleaved with the three counts. The text is published the first time after a reset and
 * afterwards only when it differs.
 */
using System;
using System.Text;


namespace DeviceDriver
{
	public class CAttrVarValueJoinStatistic : CAttrVarValue, Types.IParamValueStringAscii
	{
		protected CTLOvariable _keyChangeProgressChanged;
		protected CTLOvariable _keyChangeProgressFailed;
		protected CTLOvariable _keyChangeProgressTotal;
		/// <summary>
		/// Makes the next complete text fire even if it equals the current value; MarkDirty and
		/// StartObserve set it.
		/// </summary>
		protected bool _bFirst = true;
		protected bool _keyChangeProgressChangedUpdated = false;
		protected bool _keyChangeProgressFailedUpdated = false;
		protected bool _keyChangeProgressTotalUpdated = false;

		#region constructor and copy
		/// <summary>
		/// Starts with an empty string, and nothing is published until all three sources have
		/// reported.
		/// </summary>
		public CAttrVarValueJoinStatistic(CTLOvariable keyChangeProgressChanged, CTLOvariable keyChangeProgressFailed, CTLOvariable keyChangeProgressTotal) : base("")
		{
			_keyChangeProgressChanged = keyChangeProgressChanged;
			_keyChangeProgressFailed = keyChangeProgressFailed;
			_keyChangeProgressTotal = keyChangeProgressTotal;
		}

		public CAttrVarValueJoinStatistic(CAttrVarValueJoinStatistic src) : base(src)
		{
			_keyChangeProgressChangedUpdated = src._keyChangeProgressChangedUpdated;
			_keyChangeProgressFailedUpdated = src._keyChangeProgressFailedUpdated;
			_keyChangeProgressTotalUpdated = src._keyChangeProgressTotalUpdated;
			_progressChanged = src._progressChanged;
			_progressFailed = src._progressFailed;
			_progressTotal = src._progressTotal;
			_bFirst = src._bFirst;
			
			if(src._keyChangeProgressChanged != null)
			{
				_keyChangeProgressChanged = (CTLOvariable)src._keyChangeProgressChanged.GetCopiedRef();
			}
			
			if(src._keyChangeProgressFailed != null)
			{
				_keyChangeProgressFailed = (CTLOvariable)src._keyChangeProgressFailed.GetCopiedRef();
			}
			
			if(src._keyChangeProgressTotal != null)
			{
				_keyChangeProgressTotal = (CTLOvariable)src._keyChangeProgressTotal.GetCopiedRef();
			}
		}


		public override CAttr Copy()
		{
			return new CAttrVarValueJoinStatistic(this);
		}
		#endregion

		#region int overrides

		public override int ByteSize
		{
			get { return 1; }
		}
		
		public override byte[] GetValueBytes()
		{		
			// Encodes the current text with the single-byte windows-1252 code page, so the byte
			// count equals the text length.
			return System.Text.Encoding.GetEncoding("windows-1252").GetBytes(_value.ToString());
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
			// Clearing all three flags means a new text needs a fresh value from every source.
			if(!Constant && (_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC)==0)
			{
				_keyChangeProgressChangedUpdated = false;
				_keyChangeProgressFailedUpdated = false;
				_keyChangeProgressTotalUpdated = false;
				_bFirst = true;
				
				MarkDirty();

				CAttr attr = _keyChangeProgressChanged.GetAttr(7);
				attr.StartObserve(AttrId, OnKeyChangeProgressChangedUpdate);

				attr = _keyChangeProgressFailed.GetAttr(7);
				attr.StartObserve(AttrId, OnKeyChangeProgressFailedUpdate);

				attr = _keyChangeProgressTotal.GetAttr(7);
				attr.StartObserve(AttrId, OnKeyChangeProgressTotalUpdate);
			}

			base.StartObserve(iAttrId, observer);
		}

		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			base.StopObserve(iAttrId, observer);

			if (!Constant && (_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC)==0)
			{
				// Unsubscribes the same three callbacks registered in StartObserve, in a different
				// order; each pairs with its registration on AttrId.
				CAttr attr = _keyChangeProgressTotal.GetAttr(7);
				attr.StopObserve(AttrId, OnKeyChangeProgressTotalUpdate);

				attr = _keyChangeProgressChanged.GetAttr(7);
				attr.StopObserve(AttrId, OnKeyChangeProgressChangedUpdate);

				attr = _keyChangeProgressFailed.GetAttr(7);
				attr.StopObserve(AttrId, OnKeyChangeProgressFailedUpdate);
			}
		}
		#endregion

		#region callback event
		private void OnKeyChangeProgressChangedUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			// Updates flagged as a change just made are skipped. newValue must be a
			// CAttrVarValueUInt1 or the cast throws.
			if((byFlags & Types.tAttributeFlags.ATTRFLAG_CHANGE_JUST_MADE) == 0)
			{
				_progressChanged = ((CAttrVarValueUInt1)newValue).GetValue();
				_keyChangeProgressChangedUpdated = true;
				OnVarsUpdate();
			}
		}

		private void OnKeyChangeProgressFailedUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if((byFlags & Types.tAttributeFlags.ATTRFLAG_CHANGE_JUST_MADE) == 0)
			{
				_progressFailed = ((CAttrVarValueUInt1)newValue).GetValue();
				_keyChangeProgressFailedUpdated = true;
				OnVarsUpdate();
			}
		}

		private void OnKeyChangeProgressTotalUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if((byFlags & Types.tAttributeFlags.ATTRFLAG_CHANGE_JUST_MADE) == 0)
			{
				_progressTotal = ((CAttrVarValueUInt1)newValue).GetValue();
				_keyChangeProgressTotalUpdated = true;
				OnVarsUpdate();
			}
		}
		#endregion
		
		protected void OnVarsUpdate()
		{
			// Example: changed 5, failed 1, total 6 gives label1 + "5" + label2 + "1" + label3 +
			// "6" + label4, with each label in DataBase.LanguageId.
			if(_keyChangeProgressChangedUpdated && _keyChangeProgressFailedUpdated && _keyChangeProgressTotalUpdated)
			{
				StringBuilder sb = new StringBuilder();

				sb.Append(CAttrVarLabel.LangText(DataBase.GetLabel(enumTLO.label_join_key_change_result_1),DataBase.LanguageId));
				sb.Append(_progressChanged);
				sb.Append(CAttrVarLabel.LangText(DataBase.GetLabel(enumTLO.label_join_key_change_result_2),DataBase.LanguageId));
				sb.Append(_progressFailed);
				sb.Append(CAttrVarLabel.LangText(DataBase.GetLabel(enumTLO.label_join_key_change_result_3),DataBase.LanguageId));
				sb.Append(_progressTotal);
				sb.Append(CAttrVarLabel.LangText(DataBase.GetLabel(enumTLO.label_join_key_change_result_4),DataBase.LanguageId));

				// A language change alters the text, so it is published again on the next source
				// update even when the counts are the same.
				if(_bFirst || (_value.ToString() != sb.ToString()))
				{
					_value = sb.ToString();
					_bFirst = false;
					_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
					_enParamFlags &=  ~Types.tParamFlags.PARAMFLAG_SENSOR;
					_enParamFlags &=  ~Types.tParamFlags.PARAMFLAG_CALIBRATION;
					FireUpdate();
				}
			}
		}
		
		
		#region IParamValueStringAscii
		public Byte[] GetValue()
		{
			return null;
		}
		public int GetLength()
		{
			return 0;
		}
		#endregion

		#region CAttrVarValue overrides
		public override void ValueSetValue(Object value)
		{
			base.ValueSetValue(value);
		}
		protected override bool CheckValueType(Object value)
		{
			//must be STRING
			return value.GetType() == typeof(String); 
		}
		/// <summary>
		/// Checks the string length, not its content: with bounds 0 and 20, a 25-character text
		/// fails. The bounds are inclusive.
		/// </summary>
		protected override bool CheckValueRange(Object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			bool bOk = true;
			int tmpValue = 0;

			try
			{
				tmpValue = (value.ToString()).Length;
			}
			catch
			{
				bOk = false;
			}

			if(bOk && lowerRange!=null)
			{
				UInt32 iLowerValue = Convert.ToUInt32(lowerRange.GetValueAnyType());
				bOk = (iLowerValue<=tmpValue);
			}

			if(bOk && upperRange!=null)
			{
				UInt32 iUpperValue = Convert.ToUInt32(upperRange.GetValueAnyType());
				bOk = (iUpperValue>=tmpValue);
			}
			return bOk;
		}
		#endregion
		/// <summary>
		/// Last counts received from each source; the copy constructor copies them, and
		/// OnVarsUpdate reads them when building the text.
		/// </summary>
		private byte _progressTotal = 0;
		private byte _progressChanged = 0;
		private byte _progressFailed = 0;
	}
}
