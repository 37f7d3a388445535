using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DeviceDriver
{
	/// <summary>
	/// Storage switches of a variable value: where it lives and what up/download and persistence
	/// do with it. Base of every value attribute; a TLO variable converts to its value attribute.
	/// </summary>
	public abstract class CAttrVarValueMask : CAttr
	{
		private bool _bLocal = false;
		private bool _bDynamic = false;
		private bool _bNonPersistent = false;
		private bool _bUnsynchronized = false;
		private List<short> _refreshRelations = new List<short>();

		protected CAttrVarValueMask()
			: base((short)DeviceDriverAccess.Functions.eAttrVariable.Value)
		{
		}

		protected CAttrVarValueMask(CAttrVarValueMask src)
			: base(src)
		{
			_bLocal = src._bLocal;
			_bDynamic = src._bDynamic;
			_bNonPersistent = src._bNonPersistent;
			_bUnsynchronized = src._bUnsynchronized;
			_refreshRelations = new List<short>(src._refreshRelations);
		}

		/// <summary>The value slot of a TLO variable.</summary>
		public static explicit operator CAttrVarValueMask(CTLOvariable tlo)
		{
			return (CAttrVarValueMask)tlo.GetAttr((short)DeviceDriverAccess.Functions.eAttrVariable.Value);
		}

		/// <summary>Kept in the driver only: never read from or written to the device.</summary>
		public void SetLocal()
		{
			_bLocal = true;
		}

		/// <summary>Changed by the device itself: read again on every observation.</summary>
		public void SetDynamic()
		{
			_bDynamic = true;
		}

		/// <summary>A working value of the methods: not persisted, not up- or downloaded.</summary>
		public void SetTemporary()
		{
			_bNonPersistent = true;
			_enParamFlags |= Types.tParamFlags.eNoUpload | Types.tParamFlags.eNoDownload;
		}

		public void SetNonPersistent()
		{
			_bNonPersistent = true;
		}

		/// <summary>The TLO whose value is read again whenever this one has been written or read.</summary>
		public void AddRefreshRelation(short shTloId)
		{
			_refreshRelations.Add(shTloId);
		}

		/// <summary>Online and offline copies are kept apart (an upload does not copy this value offline).</summary>
		public bool UnsynchronizedStorages
		{
			get { return _bUnsynchronized; }
			set { _bUnsynchronized = value; }
		}

		public bool IsLocal
		{
			get { return _bLocal; }
		}

		public bool IsDynamic
		{
			get { return _bDynamic; }
		}

		public bool IsNonPersistent
		{
			get { return _bNonPersistent; }
		}

		/// <summary>Marks the related values dirty, so observed ones are read again.</summary>
		public void RunRefreshRelations()
		{
			if (DataBase == null)
			{
				return;
			}
			foreach (short shTloId in _refreshRelations)
			{
				CAttrVarValue related = DataBase.GetAttrVarValue(OnOffline, shTloId);
				if (related != null)
				{
					related.MarkDirty();
				}
			}
		}
	}

	/// <summary>
	/// The value of a variable, in one data set. Converts to and from its HART bytes (big-endian),
	/// checks type and range, carries the read and write command of the variable, and goes to the
	/// device through the command engine of the database when it is online.
	/// </summary>
	public abstract class CAttrVarValue : CAttrVarValueMask, Types.IAttrValueSingleValueBase
	{
		protected object _value = null;
		protected bool _bValueChanged = false;
		private CCmd _readCmd = null;
		private CCmd _writeCmd = null;
		private byte _byLastResponseCode = 0;
		private int _iWriteActive = 0;

		protected CAttrVarValue(object value)
		{
			_value = value;
		}

		protected CAttrVarValue(CAttrVarValue src)
			: base(src)
		{
			byte[] bytes = src._value as byte[];
			_value = (bytes != null) ? (object)bytes.Clone() : src._value;
			_bValueChanged = src._bValueChanged;
			_readCmd = src._readCmd;
			_writeCmd = src._writeCmd;
			_byLastResponseCode = src._byLastResponseCode;
		}

		#region HART bytes
		/// <summary>Number of bytes of the value in a command (0: the rest of the frame).</summary>
		public virtual int ByteSize
		{
			get { return GetValueBytes().Length; }
		}

		public abstract byte[] GetValueBytes();

		/// <summary>Takes the value from the bytes at iStartIndex and moves the index past them.</summary>
		public abstract bool SetValueBytes(byte[] bytes, ref int iStartIndex);

		/// <summary>Reads count big-endian bytes at the index as one unsigned number, or false when too few are left.</summary>
		protected static bool ReadNumber(byte[] bytes, ref int iStartIndex, int count, out ulong value)
		{
			value = 0;
			if (bytes == null || iStartIndex + count > bytes.Length)
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				value = (value << 8) | bytes[iStartIndex + i];
			}
			iStartIndex += count;
			return true;
		}
		#endregion

		#region value access
		public virtual object GetValueAnyType()
		{
			return _value;
		}

		public virtual string GetValueString()
		{
			return Convert.ToString(_value, CultureInfo.InvariantCulture);
		}

		/// <summary>Stores the value without any notification or device traffic.</summary>
		public virtual void ValueSetValue(object value)
		{
			_value = ConvertValue(value);
			_bValueChanged = true;
		}

		/// <summary>Converts a value to the CLR type this value class keeps.</summary>
		protected virtual object ConvertValue(object value)
		{
			if (_value == null || value == null || value.GetType() == _value.GetType())
			{
				return value;
			}
			return Convert.ChangeType(value, _value.GetType(), CultureInfo.InvariantCulture);
		}

		/// <summary>Stores the value as read or calculated: marked read and the observers told.</summary>
		public void SetValueAndFlags(object value)
		{
			ValueSetValue(value);
			_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
			FireUpdate();
		}

		/// <summary>
		/// Writes a value. Offline (or local) it is stored and the observers and the callback are
		/// told; online it is stored and its write command goes to the device, and the callback
		/// comes with the response. A value of the wrong type or out of range is refused.
		/// </summary>
		public virtual void SetValue(object value, Types.tSetValueCallBack callBack)
		{
			if (!CheckTypeAndRange(value))
			{
				_enParamFlags |= Types.tParamFlags.FLAG_DEV_SPEC_LIMIT_ERR;
				if (callBack != null)
				{
					callBack(this, _enParamFlags, AttrId, OnOffline);
				}
				return;
			}
			_enParamFlags &= ~Types.tParamFlags.FLAG_DEV_SPEC_LIMIT_ERR;
			ValueSetValue(value);
			if (OnOffline == Types.eOnOfflineIdx.online && _writeCmd != null && !IsLocal && !Constant && DataBase != null)
			{
				WriteActiveInc();
				DataBase.AddTransaction(new CCmdQueueItem(DataBase, _writeCmd, this, value, callBack));
				return;
			}
			_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
			_enParamFlags |= Types.tParamFlags.Modified;
			FireUpdate();
			if (callBack != null)
			{
				callBack(this, _enParamFlags, AttrId, OnOffline);
			}
		}

		public void SetValue(object value)
		{
			SetValue(value, null);
		}

		/// <summary>True if the value has a type this class takes and lies inside the range of the TLO.</summary>
		public bool CheckTypeAndRange(object value)
		{
			if (value == null || !CheckValueType(value))
			{
				return false;
			}
			return CheckValueRange(value, RangeBound(DeviceDriverAccess.Functions.eAttrVariable.Range_Min), RangeBound(DeviceDriverAccess.Functions.eAttrVariable.Range_Max));
		}

		/// <summary>Checks the stored value against type and range before a download.</summary>
		public bool VerifyValue()
		{
			return CheckTypeAndRange(_value);
		}

		private CAttrVarValue RangeBound(DeviceDriverAccess.Functions.eAttrVariable slot)
		{
			if (DataBase == null)
			{
				return null;
			}
			CAttrVarRange range = DataBase.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(TloId, (short)slot), OnOffline) as CAttrVarRange;
			return (range != null) ? range.GetBound() : null;
		}

		protected virtual bool CheckValueType(object value)
		{
			if (_value == null)
			{
				return true;
			}
			try
			{
				ConvertValue(value);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		protected virtual bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			if (value is string || value is byte[] || value is DateTime)
			{
				return true;
			}
			double dValue;
			try
			{
				dValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return false;
			}
			if (lowerRange != null && dValue < Convert.ToDouble(lowerRange.GetValueAnyType(), CultureInfo.InvariantCulture))
			{
				return false;
			}
			if (upperRange != null && dValue > Convert.ToDouble(upperRange.GetValueAnyType(), CultureInfo.InvariantCulture))
			{
				return false;
			}
			return true;
		}
		#endregion

		#region commands
		public CCmd GetReadCmd()
		{
			return _readCmd;
		}

		public CCmd GetWriteCmd()
		{
			return _writeCmd;
		}

		/// <summary>The first command registered for the variable stays its read command.</summary>
		public void AddReadCmd(CCmd cmd)
		{
			if (_readCmd == null)
			{
				_readCmd = cmd;
			}
		}

		public void AddWriteCmd(CCmd cmd)
		{
			if (_writeCmd == null)
			{
				_writeCmd = cmd;
			}
		}

		/// <summary>Given a value since it was made (read from the device, set by a method or the user).</summary>
		internal bool ValueGiven
		{
			get { return _bValueChanged; }
		}

		public byte LastResponseCode
		{
			get { return _byLastResponseCode; }
		}

		/// <summary>A read or write of the value has ended: flags set, related values refreshed, observers told.</summary>
		public void CommunicationDone(bool bSuccess, byte byResponseCode, bool bRead)
		{
			_byLastResponseCode = byResponseCode;
			if (_iWriteActive > 0 && !bRead)
			{
				_iWriteActive--;
			}
			if (bSuccess)
			{
				_enParamFlags &= ~Types.tParamFlags.ComError;
				_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
			}
			else
			{
				_enParamFlags |= Types.tParamFlags.ComError;
			}
			if (!bRead)
			{
				RunRefreshRelations();
			}
			FireUpdate();
		}

		/// <summary>The device refused the last command (a response code classed as error).</summary>
		internal void MarkActionError(bool bError)
		{
			if (bError)
			{
				_enParamFlags |= Types.tParamFlags.FLAG_ACTION_ERR;
			}
			else
			{
				_enParamFlags &= ~Types.tParamFlags.FLAG_ACTION_ERR;
			}
		}

		public bool CommunicationSucceeded()
		{
			return (_enParamFlags & Types.tParamFlags.ComError) == 0;
		}

		public bool ResponseCodeZero()
		{
			return _byLastResponseCode == 0;
		}

		public void WriteActiveInc()
		{
			_iWriteActive++;
		}

		/// <summary>
		/// Observing a device value reads it (unless a read is already pending or it has been
		/// read and is not dynamic); everything else is answered at once.
		/// </summary>
		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			if (NeedsRead())
			{
				AddObserverAndRead(observer);
				return;
			}
			base.StartObserve(iAttrId, observer);
		}

		private bool NeedsRead()
		{
			return OnOffline == Types.eOnOfflineIdx.online && _readCmd != null && !IsLocal && !Constant && DataBase != null &&
				(IsDynamic || (_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ) != 0);
		}

		private void AddObserverAndRead(Types.tObserverCallBack observer)
		{
			if (observer != null)
			{
				AddObserverOnly(observer);
			}
			DataBase.AddTransaction(new CCmdQueueItem(DataBase, _readCmd, this, null, null));
		}

		/// <summary>Reads the device value again when someone observes it.</summary>
		public override void MarkDirty()
		{
			base.MarkDirty();
			if (HasObservers && NeedsRead())
			{
				DataBase.AddTransaction(new CCmdQueueItem(DataBase, _readCmd, this, null, null));
			}
		}
		#endregion

		#region edit state
		public void EditActive()
		{
			_enParamFlags |= Types.tParamFlags.OnlineEdit;
		}

		public void EditDone()
		{
			_enParamFlags &= ~Types.tParamFlags.OnlineEdit;
		}

		public void SetEditFlag()
		{
			_enParamFlags |= Types.tParamFlags.Modified;
		}

		public void ResetEditFlags()
		{
			_enParamFlags &= ~(Types.tParamFlags.Modified | Types.tParamFlags.OnlineEdit);
		}

		/// <summary>The value has just come from the device: read and unmodified.</summary>
		public void SetUploadFlags()
		{
			_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
			_enParamFlags &= ~(Types.tParamFlags.Modified | Types.tParamFlags.ComError);
		}

		/// <summary>Set: the device value is out of date, the next observation reads it again.</summary>
		public bool DirtyOnline
		{
			get { return (_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ) != 0; }
			set
			{
				if (value)
				{
					_enAttrFlags |= Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
				}
			}
		}

		public void CallUpdate()
		{
			FireUpdate();
		}
		#endregion

		#region conversion helpers
		/// <summary>The string as bytes, padded with zeros or cut to iLength (0: as long as the string).</summary>
		public static byte[] ConvertAsciiStringToByteArray(string s, int iLength)
		{
			byte[] text = Encoding.GetEncoding("iso-8859-1").GetBytes(s ?? string.Empty);
			if (iLength <= 0)
			{
				return text;
			}
			byte[] result = new byte[iLength];
			Array.Copy(text, result, Math.Min(iLength, text.Length));
			return result;
		}

		/// <summary>The bytes as hex text ("0A1B2C").</summary>
		public static string ConvertByteArrayToString(byte[] bytes)
		{
			return (bytes == null) ? string.Empty : ConvertByteArrayToString(bytes, 0, bytes.Length);
		}

		/// <summary>iCount bytes from iStart as hex text.</summary>
		public static string ConvertByteArrayToString(byte[] bytes, int iStart, int iCount)
		{
			return BitConverter.ToString(bytes, iStart, iCount).Replace("-", string.Empty);
		}

		/// <summary>Hex text ("0A 1B" or "0A1B") to bytes.</summary>
		public static byte[] ConvertStringToByteArray(string s)
		{
			string hex = (s ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
			byte[] result = new byte[hex.Length / 2];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
			return result;
		}

		/// <summary>The low iLength bytes of the number, big-endian.</summary>
		public static byte[] ConvertIntToByteArray(ulong value, int iLength)
		{
			byte[] result = new byte[iLength];
			for (int i = iLength - 1; i >= 0; i--)
			{
				result[i] = (byte)(value & 0xFF);
				value >>= 8;
			}
			return result;
		}

		/// <summary>The bytes in reverse order (little- to big-endian and back), as a new array.</summary>
		public static byte[] RevertByteArray(byte[] bytes)
		{
			return RevertByteArray(bytes, 0, bytes.Length);
		}

		/// <summary>iCount bytes from iStart in reverse order, as a new array.</summary>
		public static byte[] RevertByteArray(byte[] bytes, int iStart, int iCount)
		{
			byte[] result = new byte[iCount];
			Array.Copy(bytes, iStart, result, 0, iCount);
			Array.Reverse(result);
			return result;
		}

		public static byte[] ConvertIntToByteArray(long value, int iLength)
		{
			return ConvertIntToByteArray(unchecked((ulong)value), iLength);
		}

		/// <summary>A byte as two hex digits.</summary>
		public static string ConvertByteToString(byte b)
		{
			return b.ToString("X2", CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
