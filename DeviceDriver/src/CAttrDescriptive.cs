using System;
using System.Collections.Generic;
using System.Globalization;
using DeviceDriverAccess;

namespace DeviceDriver
{
	/// <summary>
	/// A text attribute in several languages: "english|de|german|jp|japanese" (further
	/// "|xx|text" pairs allowed); the part of the current language is handed out.
	/// </summary>
	public abstract class CAttrText : CAttr, Types.IAttrValueStringId
	{
		private readonly string _sText;

		protected CAttrText(short shAttrTypeId, string sText)
			: base(shAttrTypeId)
		{
			_sText = sText ?? string.Empty;
		}

		protected CAttrText(CAttrText src)
			: base(src)
		{
			_sText = src._sText;
		}

		/// <summary>All languages as written.</summary>
		public string Text
		{
			get { return _sText; }
		}

		/// <summary>The part of the given language ("en", "de", "jp"...; "de-DE" counts as "de"); English where it is missing.</summary>
		public static string LangText(string sText, string sLangId)
		{
			if (sText == null)
			{
				return string.Empty;
			}
			string[] parts = sText.Split('|');
			string lang = (sLangId ?? "en").Split('-', '_')[0].ToLowerInvariant();
			if (lang == "ja")
			{
				lang = "jp";
			}
			for (int i = 1; i + 1 < parts.Length; i += 2)
			{
				if (parts[i].ToLowerInvariant() == lang)
				{
					return parts[i + 1];
				}
			}
			return parts[0];
		}

		public virtual string GetValue()
		{
			return LangText(_sText, (DataBase != null) ? DataBase.LanguageId : "en");
		}

		public string GetValueString()
		{
			return GetValue();
		}
	}

	public class CAttrVarLabel : CAttrText
	{
		public CAttrVarLabel(string sText) : base((short)Functions.eAttrVariable.Label, sText) { }
		public CAttrVarLabel(CAttrVarLabel src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarLabel(this); }
	}

	public class CAttrVarHelp : CAttrText
	{
		public CAttrVarHelp(string sText) : base((short)Functions.eAttrVariable.Help, sText) { }
		public CAttrVarHelp(CAttrVarHelp src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarHelp(this); }
	}

	public class CAttrVarDisplayFormat : CAttrText
	{
		public CAttrVarDisplayFormat(string sFormat) : base((short)Functions.eAttrVariable.enAttrId_DisplayFormat, sFormat) { }
		public CAttrVarDisplayFormat(CAttrVarDisplayFormat src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarDisplayFormat(this); }
	}

	public class CAttrVarEditFormat : CAttrText
	{
		public CAttrVarEditFormat(string sFormat) : base((short)Functions.eAttrVariable.enAttrId_EditFormat, sFormat) { }
		public CAttrVarEditFormat(CAttrVarEditFormat src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarEditFormat(this); }
	}

	/// <summary>The value class of a variable (its SDK type name).</summary>
	public class CAttrVarType : CAttrText
	{
		public CAttrVarType(string sType) : base((short)Functions.eAttrVariable.Represent_ValueClass, sType) { }
		public CAttrVarType(CAttrVarType src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarType(this); }
	}

	public class CAttrMenuLabel : CAttrText
	{
		public CAttrMenuLabel(string sText) : base((short)Functions.eAttrMenu.attrMenuLabel, sText) { }
		public CAttrMenuLabel(CAttrMenuLabel src) : base(src) { }
		public override CAttr Copy() { return new CAttrMenuLabel(this); }
	}

	public class CAttrMenuHelp : CAttrText
	{
		public CAttrMenuHelp(string sText) : base((short)Functions.eAttrMenu.attrMenuHelp, sText) { }
		public CAttrMenuHelp(CAttrMenuHelp src) : base(src) { }
		public override CAttr Copy() { return new CAttrMenuHelp(this); }
	}

	/// <summary>The style of a menu: the name of the control that shows it.</summary>
	public class CAttrMenuStyle : CAttrText
	{
		public CAttrMenuStyle(string sStyle) : base((short)Functions.eAttrMenu.attrtype_menu_style, sStyle) { }
		public CAttrMenuStyle(CAttrMenuStyle src) : base(src) { }
		public override CAttr Copy() { return new CAttrMenuStyle(this); }
	}

	public class CAttrMethodLabel : CAttrText
	{
		public CAttrMethodLabel(string sText) : base((short)Functions.eAttrMethod.attrMethodLabel, sText) { }
		public CAttrMethodLabel(CAttrMethodLabel src) : base(src) { }
		public override CAttr Copy() { return new CAttrMethodLabel(this); }
	}

	public class CAttrMethodHelp : CAttrText
	{
		public CAttrMethodHelp(string sText) : base((short)Functions.eAttrMethod.attrMethodHelp, sText) { }
		public CAttrMethodHelp(CAttrMethodHelp src) : base(src) { }
		public override CAttr Copy() { return new CAttrMethodHelp(this); }
	}

	/// <summary>The execution slot of a method: running it goes to the driver's method handler.</summary>
	public class CAttrMethodExec : CAttr
	{
		public CAttrMethodExec() : base((short)Functions.eAttrMethod.attrtype_method_execution) { }
		public CAttrMethodExec(CAttrMethodExec src) : base(src) { }
		public override CAttr Copy() { return new CAttrMethodExec(this); }
	}

	/// <summary>
	/// The unit of a variable: a fixed text, or the label of the enum item that the current
	/// value of a unit-code variable selects.
	/// </summary>
	public class CAttrVarUnit : CAttrText
	{
		private CTLOvariable _unitCode;

		public CAttrVarUnit(string sUnit) : base((short)Functions.eAttrVariable.Represent_Unit, sUnit) { }

		public CAttrVarUnit(CTLOvariable unitCode) : base((short)Functions.eAttrVariable.Represent_Unit, string.Empty)
		{
			_unitCode = unitCode;
		}

		public CAttrVarUnit(CAttrVarUnit src) : base(src)
		{
			if (src._unitCode != null)
			{
				_unitCode = (src._unitCode.GetCopiedRef() as CTLOvariable) ?? src._unitCode;
			}
		}

		public override CAttr Copy() { return new CAttrVarUnit(this); }

		/// <summary>The unit text in the current language.</summary>
		public override string GetValue()
		{
			if (_unitCode == null)
			{
				return base.GetValue();
			}
			CAttrVarEnums enums = _unitCode.GetAttr((short)Functions.eAttrVariable.Enums) as CAttrVarEnums;
			CAttrVarValue value = (CAttrVarValue)(CAttrVarValueMask)_unitCode;
			return (enums != null) ? enums.GetLabelOf(Convert.ToInt64(value.GetValueAnyType(), CultureInfo.InvariantCulture)) : value.GetValueString();
		}
	}

	/// <summary>A range bound of a variable: the value of a constant variable.</summary>
	public class CAttrVarRange : CAttr
	{
		private CTLOvariable _bound;

		public CAttrVarRange(CTLOvariable bound, Functions.eAttrVariable slot)
			: base((short)slot)
		{
			_bound = bound;
		}

		public CAttrVarRange(CAttrVarRange src)
			: base(src)
		{
			_bound = (src._bound.GetCopiedRef() as CTLOvariable) ?? src._bound;
		}

		public override CAttr Copy() { return new CAttrVarRange(this); }

		public CAttrVarValue GetBound()
		{
			return (CAttrVarValue)(CAttrVarValueMask)_bound;
		}
	}
}
