using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using DeviceDriverAccess;

namespace DeviceDriver
{
	/// <summary>
	/// The TLO table of a driver: variables, enum items, menus, methods and the HART commands
	/// that carry the variables. A driver's generated data set derives from it and builds itself
	/// in Handle_CreateDefaultOfflineDataSet; the texts come from the driver's label table.
	/// TLO ids start at 1 (0 is DDUIObjectIdx.INVALID).
	/// </summary>
	public abstract class CDataSetBase
	{
		private readonly List<CTLO> _tlos = new List<CTLO>();
		private readonly Dictionary<string, CTLO> _byName = new Dictionary<string, CTLO>();
		private readonly List<CCmd> _cmds = new List<CCmd>();
		private readonly ILabelTable _labels;

		protected CDataSetBase()
		{
			_labels = CDriverTypes.Create<ILabelTable>(GetType().Assembly);
		}

		/// <summary>Copies a data set (for the online one); TLOs that refer to each other refer to the copies.</summary>
		private CDataSetBase(CDataSetBase src, bool bOnline)
		{
			_labels = src._labels;
			foreach (CTLO tlo in src._tlos)
			{
				CTLO copy = tlo.Copy();
				if (bOnline)
				{
					copy.SetOnline();
				}
				_tlos.Add(copy);
				_byName[copy.Name] = copy;
			}
			foreach (CTLO tlo in src._tlos)
			{
				tlo.ClearCopiedRef();
			}
			_cmds = src._cmds;
		}

		/// <summary>Builds the data set: every TLO and command of the driver.</summary>
		protected virtual void Handle_CreateDefaultOfflineDataSet()
		{
		}

		internal void CreateDefaultOfflineDataSet()
		{
			Handle_CreateDefaultOfflineDataSet();
		}

		internal CDataSetBase CopyOnline()
		{
			return new OnlineDataSet(this);
		}

		private sealed class OnlineDataSet : CDataSetBase
		{
			public OnlineDataSet(CDataSetBase src) : base(src, true) { }
		}

		#region lookup
		/// <summary>Number of TLOs.</summary>
		public int Count
		{
			get { return _tlos.Count; }
		}

		/// <summary>The TLO name of an enum member: its Description where it has one, else its name.</summary>
		public static string TloName(Enum tlo)
		{
			FieldInfo field = tlo.GetType().GetField(tlo.ToString());
			if (field != null)
			{
				DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (attributes.Length > 0)
				{
					return attributes[0].Description;
				}
			}
			return tlo.ToString();
		}

		public CTLO GetTlo(short shTloId)
		{
			return (shTloId > 0 && shTloId <= _tlos.Count) ? _tlos[shTloId - 1] : null;
		}

		public CTLO GetTlo(string sName)
		{
			CTLO tlo;
			return (sName != null && _byName.TryGetValue(sName, out tlo)) ? tlo : null;
		}

		public CTLO GetTlo(Enum tlo)
		{
			return GetTlo(TloName(tlo));
		}

		public CTLOvariable GetVar(Enum tlo)
		{
			return GetTlo(tlo) as CTLOvariable;
		}

		/// <summary>The variables of the names, in order (null stays null).</summary>
		public CTLOvariable[] GetVarArr(Array tlos)
		{
			if (tlos == null)
			{
				return null;
			}
			CTLOvariable[] vars = new CTLOvariable[tlos.Length];
			for (int i = 0; i < vars.Length; i++)
			{
				vars[i] = GetVar((Enum)tlos.GetValue(i));
			}
			return vars;
		}

		/// <summary>Id of the TLO (0 if there is none).</summary>
		public short GetTLOId(string sName)
		{
			CTLO tlo = GetTlo(sName);
			return (tlo != null) ? tlo.TloId : (short)DDUIObjectIdx.INVALID;
		}

		/// <summary>The text of the label table entry, all languages.</summary>
		public string GetLabel(Enum tlo)
		{
			return _labels.GetLabel(tlo);
		}

		/// <summary>The value of the label table entry (an enum item's value).</summary>
		public int GetValue(Enum tlo)
		{
			return _labels.GetValue(tlo);
		}

		public CAttrVarValue GetAttrVarValue(Enum tlo, params int[] index)
		{
			CTLO found = GetTlo(CDataBase.IndexedName(TloName(tlo), index));
			return (found != null) ? found.GetAttr((short)Functions.eAttrVariable.Value) as CAttrVarValue : null;
		}

		/// <summary>The driver's label table.</summary>
		protected ILabelTable Labels
		{
			get { return _labels; }
		}

		internal IEnumerable<CTLO> Tlos
		{
			get { return _tlos; }
		}
		#endregion

		#region building
		private void Register(CTLO tlo)
		{
			_tlos.Add(tlo);
			_byName[tlo.Name] = tlo;
			tlo.SetId((short)_tlos.Count);
		}

		private CAttrVarLabel Label(Enum tlo)
		{
			return new CAttrVarLabel(_labels.GetLabel(tlo));
		}

		private CAttrVarHelp Help(Enum tlo)
		{
			string help = _labels.GetHelpLabel(tlo);
			return (string.IsNullOrEmpty(help) || help == "#" + tlo + "#") ? null : new CAttrVarHelp(help);
		}

		/// <summary>
		/// Adds a variable. The parts may come in any order: a handling (or eHandling), validity,
		/// unit, value, enum list, and up to two constant TLOs for the range minimum and maximum.
		/// Label and help come from the label table. Numbers and flags of the generator carry no
		/// attribute and nulls stand for a missing part.
		/// </summary>
		public CTLOvariable AddVariable(Enum tlo, params object[] parts)
		{
			return AddVariable(null, tlo, parts);
		}

		public CTLOvariable AddVariable(CAttrVarHandling handling, Enum tlo, params object[] parts)
		{
			return AddVariable(handling, tlo, TloName(tlo), parts);
		}

		/// <summary>Adds the variable "name_i_j" of an indexed family; label and help are those of the name.</summary>
		public CTLOvariable AddIndexedVariable(Enum tlo, int[] index, params object[] parts)
		{
			return AddVariable(null, tlo, CDataBase.IndexedName(TloName(tlo), index), parts);
		}

		private CTLOvariable AddVariable(CAttrVarHandling handling, Enum tlo, string sName, object[] parts)
		{
			CAttrVarValidity validity = null;
			CAttrVarUnit unit = null;
			CAttrVarValue value = null;
			CAttrVarEnums enums = null;
			CAttrVarRange rangeMin = null;
			CAttrVarRange rangeMax = null;
			foreach (object part in parts ?? new object[0])
			{
				if (part is Types.eHandling)
				{
					handling = new CAttrVarHandling((Types.eHandling)part);
				}
				else if (part is CAttrVarHandling)
				{
					handling = (CAttrVarHandling)part;
				}
				else if (part is CAttrVarValidity)
				{
					validity = (CAttrVarValidity)part;
				}
				else if (part is CAttrVarUnit)
				{
					unit = (CAttrVarUnit)part;
				}
				else if (part is CAttrVarValue)
				{
					value = (CAttrVarValue)part;
				}
				else if (part is CAttrVarEnums)
				{
					enums = (CAttrVarEnums)part;
				}
				else if (part is Enum && rangeMin == null)
				{
					rangeMin = new CAttrVarRange(GetVar((Enum)part), Functions.eAttrVariable.Range_Min);
				}
				else if (part is Enum)
				{
					rangeMax = new CAttrVarRange(GetVar((Enum)part), Functions.eAttrVariable.Range_Max);
				}
			}
			CTLOvariable variable = new CTLOvariable(sName, Label(tlo), Help(tlo), handling, validity, rangeMin, unit, null, value, enums);
			variable.SetRangeMax(rangeMax);
			Register(variable);
			return variable;
		}

		/// <summary>Adds the enum items first..last (a consecutive range of TLOs), each valued from the label table.</summary>
		public CAttrVarEnums CreateEnumItems(Enum first, Enum last)
		{
			return new CAttrVarEnums(CreateItems(first, last, v => new CAttrVarValueEnum2(unchecked((ushort)v))));
		}

		public CAttrVarEnums CreateEnumItems4(Enum first, Enum last)
		{
			return new CAttrVarEnums(CreateItems(first, last, v => new CAttrVarValueEnum4(unchecked((uint)v))));
		}

		public CAttrVarEnums CreateBitEnum1Items(Enum first, Enum last)
		{
			return new CAttrVarEnums(CreateItems(first, last, v => new CAttrVarValueBitEnum1(unchecked((byte)v))));
		}

		/// <summary>The enum items first..last that are already there.</summary>
		public CTLO[] GetEnumItems(Enum first, Enum last)
		{
			return CreateItems(first, last, null);
		}

		private CTLO[] CreateItems(Enum first, Enum last, Func<int, CAttrVarValue> newValue)
		{
			int from = Convert.ToInt32(first);
			int to = Convert.ToInt32(last);
			List<CTLO> items = new List<CTLO>();
			for (int i = from; i <= to; i++)
			{
				Enum item = (Enum)Enum.ToObject(first.GetType(), i);
				CTLO tlo = GetTlo(item);
				if (tlo == null && newValue != null)
				{
					tlo = new CTLOvariable(TloName(item), Label(item), newValue(_labels.GetValue(item)));
					Register(tlo);
				}
				if (tlo != null)
				{
					items.Add(tlo);
				}
			}
			return items.ToArray();
		}

		public CTLOmenu AddMenu(Enum tlo, Array items)
		{
			return AddMenu(tlo, null, null, items, false);
		}

		/// <summary>A menu without items yet (the up/download menus a driver may fill).</summary>
		public CTLOmenu AddMenu(Enum tlo)
		{
			return AddMenu(tlo, null, null, new Enum[0], false);
		}

		/// <summary>A menu shown by a custom control (its style).</summary>
		public CTLOmenu AddMenu(Enum tlo, CAttrMenuStyle style)
		{
			return AddMenu(tlo, style, null, new Enum[0], false);
		}

		public CTLOmenu AddMenu(Enum tlo, CAttrMenuValidity validity, Array items)
		{
			return AddMenu(tlo, null, validity, items, false);
		}

		/// <summary>The menu "name_i" of an indexed family, shown by the custom control its style names.</summary>
		public CTLOmenu AddIndexedMenu(Enum tlo, int[] index, CAttrMenuStyle style)
		{
			return AddMenu(tlo, CDataBase.IndexedName(TloName(tlo), index), style, null, new string[0], false);
		}

		/// <summary>A menu whose items are shown but not edited.</summary>
		public CTLOmenu AddMenuRO(Enum tlo, Array items)
		{
			return AddMenu(tlo, null, null, items, true);
		}

		/// <summary>The menu "name_i_j" of an indexed family; its items are TLO names (the indexed ones spelled out).</summary>
		public CTLOmenu AddIndexedMenu(Enum tlo, int[] index, string[] items)
		{
			return AddMenu(tlo, CDataBase.IndexedName(TloName(tlo), index), null, null, items, false);
		}

		private CTLOmenu AddMenu(Enum tlo, CAttrMenuStyle style, CAttrMenuValidity validity, Array items, bool bReadOnly)
		{
			string[] names = new string[items.Length];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = TloName((Enum)items.GetValue(i));
			}
			return AddMenu(tlo, TloName(tlo), style, validity, names, bReadOnly);
		}

		private CTLOmenu AddMenu(Enum tlo, string sName, CAttrMenuStyle style, CAttrMenuValidity validity, string[] names, bool bReadOnly)
		{
			CTLOmenu menu = new CTLOmenu(sName, new CAttrMenuLabel(_labels.GetLabel(tlo)), null, new CAttrMenuItems(names, bReadOnly), validity, style);
			Register(menu);
			return menu;
		}

		public CTLOmethod AddMethod(Enum tlo)
		{
			return AddMethod(tlo, null);
		}

		public CTLOmethod AddMethod(Enum tlo, CAttrMethodValidity validity)
		{
			string help = _labels.GetHelpLabel(tlo);
			CTLOmethod method = new CTLOmethod(TloName(tlo), new CAttrMethodLabel(_labels.GetLabel(tlo)),
				string.IsNullOrEmpty(help) ? null : new CAttrMethodHelp(help), validity, new CAttrMethodExec());
			Register(method);
			return method;
		}

		/// <summary>
		/// Adds a HART command. Variables sent in the request are written by it; response
		/// variables that are not in the request are read by it.
		/// </summary>
		public CCmd AddCmd(ushort usCmdNo, CTLOvariable[] request, CTLOvariable[] response, params CResponseCode[] responseCodes)
		{
			return AddCmd(new CCmd(usCmdNo, request, response, responseCodes));
		}

		public CCmd AddCmd(CCmd cmd)
		{
			_cmds.Add(cmd);
			foreach (CTLOvariable var in cmd.Request)
			{
				CAttrVarValue value = (CAttrVarValue)(CAttrVarValueMask)var;
				if (!value.Constant)
				{
					value.AddWriteCmd(cmd);
				}
			}
			foreach (CTLOvariable var in cmd.Response)
			{
				if (Array.IndexOf(cmd.Request, var) < 0)
				{
					((CAttrVarValue)(CAttrVarValueMask)var).AddReadCmd(cmd);
				}
			}
			return cmd;
		}
		#endregion
	}
}
