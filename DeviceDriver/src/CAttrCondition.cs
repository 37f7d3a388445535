/*
 * Evaluates yes/no conditions over TLO variables and exposes them as validity and handling
 * attributes. A condition is fixed, compares the left operand's value with a right operand or a
 * list of longs, or combines the truth of two operands with a logic operator. AttributeCalculation
 * stores the result for IsTrue and clears the not-read flag. The first StartObserve subscribes to
 * the operands so that OnOperandUpdate recalculates and notifies only when the result flips, and
 * StopObserve drops those subscriptions once no observers remain. The subclasses only fix the
 * attribute slot, and each GetValue evaluates afresh.
 */
using System;
using System.Globalization;
using DeviceDriverAccess;

namespace DeviceDriver
{
	/// <summary>
	/// A condition over the values of the data set: a value compared with another value or a
	/// list, or the logic combination of two conditions (the operands are TLOs whose validity,
	/// handling or value gives their truth). Observers are told again when an operand changes
	/// the result.
	/// </summary>
	public abstract class CAttrCondition : CAttr
	{
		/// <summary>
		/// Set only by the bool constructor; Evaluate then returns _bFixedResult and StartObserve
		/// subscribes to no operand.
		/// </summary>
		private readonly bool _bFixed;
		private readonly bool _bFixedResult;
		private CTLOvariable _left;
		private CTLOvariable _right;
		/// <summary>
		/// Non-null only from the list constructor; Evaluate then compares against the list and
		/// never reads _right.
		/// </summary>
		private readonly long[] _list;
		private readonly enumValueComparison _valueOp;
		private readonly enumLogicComparison _logicOp;
		/// <summary>
		/// Chooses which of _logicOp and _valueOp applies; the other one keeps its default enum
		/// value.
		/// </summary>
		private readonly bool _bLogic;
		private bool _bResult;
		/// <summary>
		/// Keeps the operands from being subscribed again when a second observer starts.
		/// </summary>
		private bool _bSubscribed = false;

		protected CAttrCondition(short shAttrTypeId, bool bResult)
			: base(shAttrTypeId)
		{
			_bFixed = true;
			_bFixedResult = bResult;
			_bResult = bResult;
		}

		protected CAttrCondition(short shAttrTypeId, CTLOvariable left, enumValueComparison op, CTLOvariable right)
			: base(shAttrTypeId)
		{
			_left = left;
			_valueOp = op;
			_right = right;
		}

		protected CAttrCondition(short shAttrTypeId, CTLOvariable left, enumValueComparison op, long[] list)
			: base(shAttrTypeId)
		{
			_left = left;
			_valueOp = op;
			_list = list;
		}

		protected CAttrCondition(short shAttrTypeId, CTLOvariable left, enumLogicComparison op, CTLOvariable right)
			: base(shAttrTypeId)
		{
			_left = left;
			_logicOp = op;
			_right = right;
			_bLogic = true;
		}

		protected CAttrCondition(CAttrCondition src)
			: base(src)
		{
			_bFixed = src._bFixed;
			_bFixedResult = src._bFixedResult;
			// Operands are re-pointed to their copies when those TLOs were copied first; the list
			// array itself is shared between source and copy.
			_left = Copied(src._left);
			_right = Copied(src._right);
			_list = src._list;
			_valueOp = src._valueOp;
			_logicOp = src._logicOp;
			_bLogic = src._bLogic;
			_bResult = src._bResult;
		}

		private static CTLOvariable Copied(CTLOvariable tlo)
		{
			// Null stays null, and a TLO with no copy, or whose copy is not a CTLOvariable, is
			// kept as is.
			return (tlo == null) ? null : ((tlo.GetCopiedRef() as CTLOvariable) ?? tlo);
		}

		/// <summary>The condition evaluated now.</summary>
		protected bool Evaluate()
		{
			if (_bFixed)
			{
				return _bFixedResult;
			}
			if (_bLogic)
			{
				bool a = Truth(_left);
				// A missing right operand counts as false. For example, enXor with a true and b
				// false gives true.
				bool b = (_right != null) && Truth(_right);
				switch (_logicOp)
				{
					case enumLogicComparison.enAnd: return a && b;
					case enumLogicComparison.enNand: return !(a && b);
					case enumLogicComparison.enOr: return a || b;
					case enumLogicComparison.enNor: return !(a || b);
					case enumLogicComparison.enXor: return a ^ b;
					// Any other logic operator negates the left truth and ignores b.
					default: return !a;
				}
			}
			object left = ValueOf(_left).GetValueAnyType();
			if (_list != null)
			{
				return CompareWithList(left);
			}
			return Compare(left, ValueOf(_right).GetValueAnyType(), _valueOp);
		}

		private bool CompareWithList(object left)
		{
			bool bAny = false;
			foreach (long item in _list)
			{
				// For enUnequal and enIsUnlisted each item is tested for equality and the result
				// is negated, so the answer means "matches no item". For the other operators it
				// means "left op item holds for some item". Example: left 3 with list {1, 5} and
				// enLess gives 3<1 false, then 3<5 true, so true. With an empty list enIsUnlisted
				// gives true and the rest give false.
				if (Compare(left, item, (_valueOp == enumValueComparison.enUnequal || _valueOp == enumValueComparison.enIsUnlisted) ? enumValueComparison.enEqual : _valueOp))
				{
					bAny = true;
				}
			}
			return (_valueOp == enumValueComparison.enUnequal || _valueOp == enumValueComparison.enIsUnlisted) ? !bAny : bAny;
		}

		private static bool Compare(object a, object b, enumValueComparison op)
		{
			// Both sides are turned to invariant text and trimmed, and case is ignored.
			if (op == enumValueComparison.enEqualIgnoreCaseTrim || op == enumValueComparison.enUnequalIgnoreCaseTrim)
			{
				bool equal = string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture).Trim(), Convert.ToString(b, CultureInfo.InvariantCulture).Trim(), StringComparison.OrdinalIgnoreCase);
				return (op == enumValueComparison.enEqualIgnoreCaseTrim) == equal;
			}
			// A string on either side makes the comparison ordinal and text-based, so "10" is less
			// than "9" because '1' sorts before '9'.
			if (a is string || b is string)
			{
				int c = string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
				return CompareResult(c, op);
			}
			// Bit test: both sides are converted to Int64 and ANDed. For example, 6 & 1 = 0, so
			// enAndIsNull is true and enAndIsNotNull is false.
			if (op == enumValueComparison.enAndIsNull || op == enumValueComparison.enAndIsNotNull)
			{
				long masked = Convert.ToInt64(a, CultureInfo.InvariantCulture) & Convert.ToInt64(b, CultureInfo.InvariantCulture);
				return (op == enumValueComparison.enAndIsNull) == (masked == 0);
			}
			// All remaining operators compare both sides as doubles, so an int 2 and a double 2.0
			// are equal.
			return CompareResult(Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture)), op);
		}

		private static bool CompareResult(int c, enumValueComparison op)
		{
			switch (op)
			{
				case enumValueComparison.enLess: return c < 0;
				case enumValueComparison.enLessOrEqual: return c <= 0;
				case enumValueComparison.enGreaterOrEqual: return c >= 0;
				case enumValueComparison.enGreater: return c > 0;
				case enumValueComparison.enUnequal:
				case enumValueComparison.enIsUnlisted: return c != 0;
				// enEqual and any operator not listed above test for equality.
				default: return c == 0;
			}
		}

		private static CAttrVarValue ValueOf(CTLOvariable tlo)
		{
			return (CAttrVarValue)(CAttrVarValueMask)tlo;
		}

		/// <summary>The truth of an operand TLO: its validity, else its handling (writable), else its value not 0.</summary>
		private static bool Truth(CTLOvariable tlo)
		{
			CAttrVarValidity validity = tlo.GetAttr((short)Functions.eAttrVariable.Validity) as CAttrVarValidity;
			if (validity != null)
			{
				return validity.GetValue();
			}
			CAttrVarHandling handling = tlo.GetAttr((short)Functions.eAttrVariable.Handling) as CAttrVarHandling;
			if (handling != null)
			{
				// A handling counts as true when it includes Write, so a read-only handling is
				// false.
				return (handling.GetValue() & Types.eHandling.Write) != 0;
			}
			object value = ValueOf(tlo).GetValueAnyType();
			// Text is true when it is non-empty. Any other value is converted to Int64 first,
			// which rounds, so 0.4 gives 0 (false) and 0.6 gives 1 (true).
			return (value is string) ? ((string)value).Length > 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
		}

		/// <summary>The result of the last calculation.</summary>
		public bool IsTrue
		{
			get { return _bResult; }
		}

		public override void AttributeCalculation()
		{
			_bResult = Evaluate();
			// Clearing the flag marks the stored result as current after a MarkDirty.
			_enAttrFlags &= ~Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
		}

		/// <summary>While observed, the operands are observed too, so a change of the result is passed on.</summary>
		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			// The operands are subscribed before base.StartObserve. Each subscription calls
			// OnOperandUpdate at once, but the new observer is only added afterwards, so it is not
			// notified twice.
			if (!_bSubscribed && !_bFixed)
			{
				_bSubscribed = true;
				Operand(_left).StartObserve(AttrId, OnOperandUpdate);
				if (_right != null)
				{
					Operand(_right).StartObserve(AttrId, OnOperandUpdate);
				}
			}
			base.StartObserve(iAttrId, observer);
		}

		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			base.StopObserve(iAttrId, observer);
			// The observer is removed first, so HasObservers counts only the ones left; the
			// operands are released after the last observer leaves.
			if (_bSubscribed && !HasObservers)
			{
				_bSubscribed = false;
				Operand(_left).StopObserve(AttrId, OnOperandUpdate);
				if (_right != null)
				{
					Operand(_right).StopObserve(AttrId, OnOperandUpdate);
				}
			}
		}

		private CAttr Operand(CTLOvariable tlo)
		{
			if (_bLogic)
			{
				// A logic operand is watched through its validity, else its handling, the same
				// order Truth reads them in. It falls back to its value attribute when it has
				// neither, and value comparisons always watch the value.
				CAttr condition = tlo.GetAttr((short)Functions.eAttrVariable.Validity) ?? tlo.GetAttr((short)Functions.eAttrVariable.Handling);
				if (condition != null)
				{
					return condition;
				}
			}
			return ValueOf(tlo);
		}

		private void OnOperandUpdate(Types.IAttributeValueBase value, Types.tAttributeFlags attrFlags, Types.tParamFlags paramFlags, int iAttrId, Types.eOnOfflineIdx onOffline)
		{
			// The result before recalculation is kept so that an operand change which leaves the
			// result unchanged tells no observer.
			bool bOld = _bResult;
			AttributeCalculation();
			if (bOld != _bResult)
			{
				FireUpdate();
			}
		}
	}

	/// <summary>Whether a variable is valid (shown).</summary>
	public class CAttrVarValidity : CAttrCondition
	{
		public CAttrVarValidity(bool bValid) : base((short)Functions.eAttrVariable.Validity, bValid) { }
		public CAttrVarValidity(CTLOvariable left, enumValueComparison op, CTLOvariable right) : base((short)Functions.eAttrVariable.Validity, left, op, right) { }
		public CAttrVarValidity(CTLOvariable left, enumValueComparison op, long[] list) : base((short)Functions.eAttrVariable.Validity, left, op, list) { }
		public CAttrVarValidity(CTLOvariable left, enumLogicComparison op, CTLOvariable right) : base((short)Functions.eAttrVariable.Validity, left, op, right) { }
		public CAttrVarValidity(CAttrVarValidity src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValidity(this); }

		public bool GetValue()
		{
			// Evaluates on every call instead of returning IsTrue, and leaves the stored result
			// untouched.
			return Evaluate();
		}
	}

	/// <summary>Whether a menu is valid (shown).</summary>
	public class CAttrMenuValidity : CAttrCondition
	{
		public CAttrMenuValidity(CTLOvariable left, enumValueComparison op, CTLOvariable right) : base((short)Functions.eAttrMenu.attrtype_menu_validity, left, op, right) { }
		public CAttrMenuValidity(CTLOvariable left, enumValueComparison op, long[] list) : base((short)Functions.eAttrMenu.attrtype_menu_validity, left, op, list) { }
		public CAttrMenuValidity(CTLOvariable left, enumLogicComparison op, CTLOvariable right) : base((short)Functions.eAttrMenu.attrtype_menu_validity, left, op, right) { }
		public CAttrMenuValidity(CAttrMenuValidity src) : base(src) { }
		public override CAttr Copy() { return new CAttrMenuValidity(this); }

		public bool GetValue()
		{
			return Evaluate();
		}
	}

	/// <summary>Whether a method may run.</summary>
	public class CAttrMethodValidity : CAttrCondition
	{
		public CAttrMethodValidity(CTLOvariable left, enumValueComparison op, CTLOvariable right) : base((short)Functions.eAttrMethod.attrtype_method_validity, left, op, right) { }
		public CAttrMethodValidity(CTLOvariable left, enumValueComparison op, long[] list) : base((short)Functions.eAttrMethod.attrtype_method_validity, left, op, list) { }
		public CAttrMethodValidity(CTLOvariable left, enumLogicComparison op, CTLOvariable right) : base((short)Functions.eAttrMethod.attrtype_method_validity, left, op, right) { }
		public CAttrMethodValidity(CAttrMethodValidity src) : base(src) { }
		public override CAttr Copy() { return new CAttrMethodValidity(this); }

		public bool GetValue()
		{
			return Evaluate();
		}
	}

	/// <summary>
	/// How a variable may be accessed: a fixed handling, or read/write while a condition holds
	/// and read only otherwise.
	/// </summary>
	public class CAttrVarHandling : CAttrCondition
	{
		private readonly Types.eHandling _enFixed;
		/// <summary>
		/// True only from the condition constructors. The fixed constructor passes a true result to
		/// the base and keeps its handling in _enFixed.
		/// </summary>
		private readonly bool _bConditional;

		public CAttrVarHandling(Types.eHandling enHandling) : base((short)Functions.eAttrVariable.Handling, true)
		{
			_enFixed = enHandling;
		}

		public CAttrVarHandling(CTLOvariable left, enumValueComparison op, CTLOvariable right) : base((short)Functions.eAttrVariable.Handling, left, op, right)
		{
			_bConditional = true;
		}

		public CAttrVarHandling(CTLOvariable left, enumLogicComparison op, CTLOvariable right) : base((short)Functions.eAttrVariable.Handling, left, op, right)
		{
			_bConditional = true;
		}

		public CAttrVarHandling(CAttrVarHandling src) : base(src)
		{
			_enFixed = src._enFixed;
			_bConditional = src._bConditional;
		}

		public override CAttr Copy() { return new CAttrVarHandling(this); }

		public Types.eHandling GetValue()
		{
			if (!_bConditional)
			{
				return _enFixed;
			}
			// A true condition gives Read | Write and a false one gives Read only.
			return Evaluate() ? (Types.eHandling.Read | Types.eHandling.Write) : Types.eHandling.Read;
		}
	}
}
