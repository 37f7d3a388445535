using System;

namespace DeviceDriver
{
	/// <summary>
	/// The class holds a "password value" of type UInt32 which is incremented each time the password is changed
	/// with SetValue.
	/// Several other attributes are connected to this object by the use of CAttributeRelations. 
	/// This object is used to disable the connected object (like the clear buttons) when the 
	/// physical device is offline.
	/// </summary>
	public class CAttrVarValueUInt4PasswordJoinKey : CAttrVarValueUInt4Password
	{

		#region c'tors and d'tors

		public CAttrVarValueUInt4PasswordJoinKey()
			: base(0)
		{
		}

		public CAttrVarValueUInt4PasswordJoinKey(uint Value)
			: base(Value)
		{
		}

		public CAttrVarValueUInt4PasswordJoinKey(CAttrVarValueUInt4PasswordJoinKey src)
			: base(src)
		{
		}

		#endregion

		#region CAttrBase
		public override CAttr Copy()
		{
			return new CAttrVarValueUInt4PasswordJoinKey(this);
		}

		/// <summary>						
		/// This sets the value of the password variable for the CAttrVarValueUInt4Password.		
		/// The value is written to the physical device if it fits OnlineParameter.online.		
		/// If the new value is not assignable to the variable the variable is not modified.		
		/// If LocalUpdateOnly is enabled and it is True this will be adjusted locally,		
		/// too.		
		/// </summary>		
		/// <param name="value">The new value</param>		
		public override void SetValue(object value, Types.tSetValueCallBack callBack)
		{
			// Only attributes flagged LocalUpdateOnly take the local path below; all others go
			// straight to the base implementation.
			if ( (_enParamFlags & Types.tParamFlags.LocalUpdateOnly) != 0 )
			{
				// is type correct?
				bool bTypeCorrect = CheckTypeAndRange(value);
				// A value that fails the type and range check, or an attribute with no
				// online/offline index, is handed to the base class unchanged.
				if  (bTypeCorrect == false || OnOffline == Types.eOnOfflineIdx.Null)
				{
					// No. We don't update the PDM.
					base.SetValue(value, callBack);
					return;
				}

				// This repeats the outer flag test, so it is always true here.
				if ( (_enParamFlags & Types.tParamFlags.LocalUpdateOnly) != 0 )
				{
					ValueSetValue(value);
					// Incrementing the counter is what marks the password as changed for the
					// linked controls.
					WriteActiveInc();	// password changed
					// Reports the write as completed without any device communication.
					CommunicationDone(true, 0, false);
					// if this attribute has a Relation object connected it gets refreshed now
					RunRefreshRelations();
					// invoke callback for screen only. It does not modify the PDM.
					if (callBack != null)
					{
						// Any exception thrown by the callback is swallowed, so a failing screen
						// update never undoes the local change.
						try
						{
							// The callback runs twice, once before and once after SetEditFlag,
							// matching the sequence of a normal device write.
							callBack(this, ParamFlags, AttrId, OnOffline);
							// Because the CDOP-Layer does not know that this attribute is
							// indeed a password, we simulate the "normal" communication
							// procedure
							SetEditFlag();
							callBack(this, ParamFlags, AttrId, OnOffline);
						}
						catch (Exception)
						{
						}
					}
				}
			}
			else
			{
				base.SetValue(value, callBack);
			}
		}
		#endregion

	}
}
