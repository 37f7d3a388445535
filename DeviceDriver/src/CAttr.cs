using System;
using System.Collections.Generic;

namespace DeviceDriver
{
	/// <summary>
	/// Base of every attribute of a TLO (value, label, validity, menu items...). An attribute sits
	/// in one slot of its TLO, lives in the offline or the online data set and notifies its
	/// observers when it changes.
	/// </summary>
	public abstract class CAttr : Types.IAttributeValueBase
	{
		protected Types.tAttributeFlags _enAttrFlags = Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
		protected Types.tParamFlags _enParamFlags = Types.tParamFlags.NONE;

		private readonly short _shAttrTypeId;
		private short _shTloId = 0;
		private Types.eOnOfflineIdx _enOnOffline = Types.eOnOfflineIdx.Offline;
		private bool _bSingleStorage = false;
		private bool _bConstant = false;
		private CDataBase _db = null;
		private CAttr _CopiedRef = null;
		private readonly List<Types.tObserverCallBack> _observers = new List<Types.tObserverCallBack>();

		protected CAttr(short shAttrTypeId)
		{
			_shAttrTypeId = shAttrTypeId;
		}

		/// <summary>Copies the attribute; the source remembers the copy so shared references can be re-pointed.</summary>
		protected CAttr(CAttr src)
		{
			_shAttrTypeId = src._shAttrTypeId;
			_shTloId = src._shTloId;
			_enOnOffline = src._enOnOffline;
			_bSingleStorage = src._bSingleStorage;
			_bConstant = src._bConstant;
			_db = src._db;
			_enAttrFlags = src._enAttrFlags;
			_enParamFlags = src._enParamFlags;
			src._CopiedRef = this;
		}

		public abstract CAttr Copy();

		#region properties
		public int AttrId
		{
			get { return CDataBase.TLOAttrTypeId2AttrId(_shTloId, _shAttrTypeId); }
		}

		public short AttributeTypeId
		{
			get { return _shAttrTypeId; }
		}

		public short TloId
		{
			get { return _shTloId; }
		}

		public Types.eOnOfflineIdx OnOffline
		{
			get { return _enOnOffline; }
			set { _enOnOffline = value; }
		}

		/// <summary>One storage for both data sets: the online copy is not switched to online.</summary>
		public bool SingleStorage
		{
			get { return _bSingleStorage; }
			set { _bSingleStorage = value; }
		}

		public CDataBase DataBase
		{
			get { return _db; }
			set { _db = value; }
		}

		/// <summary>A constant is never read from or written to the device.</summary>
		public bool Constant
		{
			get { return _bConstant; }
			set { _bConstant = value; }
		}

		public Types.tParamFlags ParamFlags
		{
			get { return _enParamFlags; }
		}

		protected bool HasObservers
		{
			get { lock (_observers) { return _observers.Count > 0; } }
		}
		#endregion

		public void GetFlags(out Types.tAttributeFlags enAttrFlags, out Types.tParamFlags enParamFlags)
		{
			enAttrFlags = _enAttrFlags;
			enParamFlags = _enParamFlags;
		}

		public CAttr GetCopiedRef()
		{
			return _CopiedRef;
		}

		public void ClearCopiedRef()
		{
			_CopiedRef = null;
		}

		public void SetTloId(short shTloId)
		{
			_shTloId = shTloId;
		}

		#region observation
		/// <summary>
		/// Adds an observer. The observer gets the current state at once (after a recalculation
		/// where one is due) and every later change.
		/// </summary>
		public virtual void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			if (observer != null)
			{
				AddObserverOnly(observer);
			}
			AttributeCalculation();
			if (observer != null)
			{
				Notify(observer, _enAttrFlags);
			}
		}

		/// <summary>Adds an observer that is told of later changes only.</summary>
		protected void AddObserverOnly(Types.tObserverCallBack observer)
		{
			lock (_observers)
			{
				_observers.Add(observer);
			}
		}

		public virtual void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			lock (_observers)
			{
				_observers.Remove(observer);
			}
		}

		/// <summary>Calls every observer with the current state.</summary>
		public void FireUpdate()
		{
			Types.tObserverCallBack[] observers;
			lock (_observers)
			{
				observers = _observers.ToArray();
			}
			foreach (Types.tObserverCallBack observer in observers)
			{
				Notify(observer, _enAttrFlags);
			}
		}

		private void Notify(Types.tObserverCallBack observer, Types.tAttributeFlags enAttrFlags)
		{
			observer(this, enAttrFlags, _enParamFlags, AttrId, _enOnOffline);
		}
		#endregion

		/// <summary>The value is out of date: calculated attributes recalculate, device values are read again.</summary>
		public virtual void MarkDirty()
		{
			_enAttrFlags |= Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
		}

		/// <summary>Calculates the attribute from what it depends on; plain attributes have nothing to calculate.</summary>
		public virtual void AttributeCalculation()
		{
		}

		/// <summary>Recalculates and tells the observers.</summary>
		public void Recalc()
		{
			AttributeCalculation();
			FireUpdate();
		}
	}
}
