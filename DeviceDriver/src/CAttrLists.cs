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

		public CAttrVarEnums(CAttrVarEnums src)
			: base(src)
		{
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
