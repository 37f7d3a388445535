using System;
using System.Collections.Generic;
using System.Globalization;
using DeviceDriverAccess;

namespace DeviceDriver
{
	/// <summary>The enum items of a variable: TLOs each holding a label and a value.</summary>
	public class CAttrVarEnums : CAttr, Types.IAttrValueEnumList
	{
		private readonly CTLO[] _items;
		protected Types.tListItemFlags[] _aItemFlags;
		private CTLOvariable _dynamic;
		private CTLOvariable _dynamic2;
		private bool _bFirst;
		private bool _bFirst2;

		public CAttrVarEnums(CTLO[] items)
			: base((short)Functions.eAttrVariable.Enums)
		{
			_items = items;
			_aItemFlags = new Types.tListItemFlags[items.Length];
			for (int i = 0; i < _aItemFlags.Length; i++)
			{
				_aItemFlags[i] = Types.tListItemFlags.it_flags_Enabled;
			}
		}

		/// <summary>An enum list whose items depend on the value of another variable (see ValueChange).</summary>
		public CAttrVarEnums(CTLOvariable varDynamic, CTLO[] items)
			: this(items)
		{
			_dynamic = varDynamic;
		}

		/// <summary>An enum list whose items depend on the values of two variables (see ValueChange, ValueChange2).</summary>
		public CAttrVarEnums(CTLOvariable varDynamic, CTLOvariable varDynamic2, CTLO[] items)
			: this(items)
		{
			_dynamic = varDynamic;
			_dynamic2 = varDynamic2;
		}

		public CAttrVarEnums(CAttrVarEnums src)
			: base(src)
		{
			_dynamic = (src._dynamic == null) ? null : ((src._dynamic.GetCopiedRef() as CTLOvariable) ?? src._dynamic);
			_dynamic2 = (src._dynamic2 == null) ? null : ((src._dynamic2.GetCopiedRef() as CTLOvariable) ?? src._dynamic2);
			_items = new CTLO[src._items.Length];
			for (int i = 0; i < _items.Length; i++)
			{
				_items[i] = src._items[i].GetCopiedRef() ?? src._items[i];
			}
			_aItemFlags = (Types.tListItemFlags[])src._aItemFlags.Clone();
		}

		public override CAttr Copy() { return new CAttrVarEnums(this); }

		public ushort GetItemCount()
		{
			return (ushort)_items.Length;
		}

		public uint GetItem_Value(ushort index)
		{
			CAttrVarValue value = _items[index].GetAttr((short)Functions.eAttrVariable.Value) as CAttrVarValue;
			return (value != null) ? unchecked((uint)Convert.ToInt64(value.GetValueAnyType(), CultureInfo.InvariantCulture)) : 0u;
		}

		/// <summary>Attribute id of the label of the item.</summary>
		public int GetItem_Label(ushort index)
		{
			return CDataBase.TLOAttrTypeId2AttrId(_items[index].TloId, (short)Functions.eAttrVariable.Label);
		}

		public Types.tListItemFlags GetItem_Flags(ushort index)
		{
			return _aItemFlags[index];
		}

		public Types.tListItemFlags GetItem_Flags(ushort index, IDeviceDriver driver, Types.eOnOfflineIdx onOffline)
		{
			return _aItemFlags[index];
		}

		#region items following other variables
		/// <summary>
		/// The first dynamic variable has a new value (bFirst: the first one since observation
		/// began); the list sets its item flags from it and answers whether its observers are to
		/// be told. A plain dynamic list passes every change on.
		/// </summary>
		protected virtual bool ValueChange(Types.IAttributeValueBase newValue, bool bFirst)
		{
			return true;
		}

		/// <summary>The same for the second dynamic variable.</summary>
		protected virtual bool ValueChange2(Types.IAttributeValueBase newValue, bool bFirst)
		{
			return true;
		}

		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			if (!HasObservers)
			{
				_bFirst = true;
				_bFirst2 = true;
				if (_dynamic != null)
				{
					((CAttr)(CAttrVarValueMask)_dynamic).StartObserve(AttrId, OnDynamicUpdate);
				}
				if (_dynamic2 != null)
				{
					((CAttr)(CAttrVarValueMask)_dynamic2).StartObserve(AttrId, OnDynamic2Update);
				}
			}
			base.StartObserve(iAttrId, observer);
		}

		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			base.StopObserve(iAttrId, observer);
			if (!HasObservers)
			{
				if (_dynamic != null)
				{
					((CAttr)(CAttrVarValueMask)_dynamic).StopObserve(AttrId, OnDynamicUpdate);
				}
				if (_dynamic2 != null)
				{
					((CAttr)(CAttrVarValueMask)_dynamic2).StopObserve(AttrId, OnDynamic2Update);
				}
			}
		}

		private void OnDynamicUpdate(Types.IAttributeValueBase value, Types.tAttributeFlags attrFlags, Types.tParamFlags paramFlags, int iAttrId, Types.eOnOfflineIdx onOffline)
		{
			bool bFirst = _bFirst;
			_bFirst = false;
			if (ValueChange(value, bFirst))
			{
				FireUpdate();
			}
		}

		private void OnDynamic2Update(Types.IAttributeValueBase value, Types.tAttributeFlags attrFlags, Types.tParamFlags paramFlags, int iAttrId, Types.eOnOfflineIdx onOffline)
		{
			bool bFirst = _bFirst2;
			_bFirst2 = false;
			if (ValueChange2(value, bFirst))
			{
				FireUpdate();
			}
		}

		/// <summary>Shows the items with these values.</summary>
		protected void Activate(params int[] values)
		{
			SetFlagsOf(values, Types.tListItemFlags.it_flags_Enabled);
		}

		/// <summary>Hides the items with these values.</summary>
		protected void Deactivate(params int[] values)
		{
			SetFlagsOf(values, Types.tListItemFlags.it_flags_Hidden);
		}

		/// <summary>Shows (bActive) or hides the item with the value.</summary>
		protected void SetFlags(bool bActive, int value)
		{
			SetFlagsOf(new int[] { value }, bActive ? Types.tListItemFlags.it_flags_Enabled : Types.tListItemFlags.it_flags_Hidden);
		}

		private void SetFlagsOf(int[] values, Types.tListItemFlags flags)
		{
			for (ushort i = 0; i < _items.Length; i++)
			{
				if (Array.IndexOf(values, unchecked((int)GetItem_Value(i))) >= 0)
				{
					_aItemFlags[i] = flags;
				}
			}
		}
		#endregion

		/// <summary>The label (current language) of the item with the value, or the value as text.</summary>
		public string GetLabelOf(long value)
		{
			for (ushort i = 0; i < _items.Length; i++)
			{
				if (GetItem_Value(i) == unchecked((uint)value))
				{
					CAttrVarLabel label = _items[i].GetAttr((short)Functions.eAttrVariable.Label) as CAttrVarLabel;
					if (label != null)
					{
						return label.GetValue();
					}
				}
			}
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// The items of a menu, by TLO name (so a menu may name TLOs defined after it), each with
	/// its handling qualifier.
	/// </summary>
	public class CAttrMenuItems : CAttr, Types.IAttrValueMenuItems
	{
		private readonly string[] _names;
		private readonly Dictionary<short, Types.eMenuItemQualifier> _qualifiers = new Dictionary<short, Types.eMenuItemQualifier>();

		private readonly bool _bReadOnly;

		public CAttrMenuItems(string[] names, bool bReadOnly)
			: base((short)Functions.eAttrMenu.attrMenuItems)
		{
			_names = names;
			_bReadOnly = bReadOnly;
		}

		public CAttrMenuItems(CAttrMenuItems src)
			: base(src)
		{
			_names = src._names;
			_bReadOnly = src._bReadOnly;
			_qualifiers = new Dictionary<short, Types.eMenuItemQualifier>(src._qualifiers);
		}

		public override CAttr Copy() { return new CAttrMenuItems(this); }

		public ushort GetItemCount()
		{
			return (ushort)_names.Length;
		}

		public short GetItemAttribute_TLOId(ushort index)
		{
			return DataBase.GetTLOId(_names[index]);
		}

		public string GetItemAttribute_Name(ushort index)
		{
			return _names[index];
		}

		public Types.eTLOKind GetItemAttribute_Kind(ushort index)
		{
			return DataBase.GetTLOKind(GetItemAttribute_TLOId(index));
		}

		/// <summary>An item is enabled unless its validity says otherwise or its menu is read only; a skipped branch is hidden.</summary>
		public Types.tListItemFlags GetItem_Flags(ushort index, IDeviceDriver driver, Types.eOnOfflineIdx onOffline)
		{
			short tloId = GetItemAttribute_TLOId(index);
			Types.eMenuItemQualifier qualifier;
			if (_qualifiers.TryGetValue(tloId, out qualifier) && qualifier == Types.eMenuItemQualifier.SkipBranch)
			{
				return Types.tListItemFlags.it_flags_Hidden;
			}
			CAttrCondition validity = DataBase.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(tloId, (short)Functions.eAttrVariable.Validity), onOffline) as CAttrCondition;
			if (validity != null)
			{
				validity.AttributeCalculation();
				if (!validity.IsTrue)
				{
					return Types.tListItemFlags.it_flags_Disabled;
				}
			}
			return _bReadOnly ? Types.tListItemFlags.it_flags_Disabled : Types.tListItemFlags.it_flags_Enabled;
		}

		public void SetMenuItemHandling(short shTloId, Types.eMenuItemQualifier qualifier)
		{
			_qualifiers[shTloId] = qualifier;
		}
	}
}
