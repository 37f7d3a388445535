/*
 * Holds one diagnostic message read from a MESSAGE element and decides, from the value of its
 * parameter, whether the message is active. Initialize parses the attributes and looks up the
 * message's category in a table keyed by category Id. Update is then called with each new
 * parameter value and availability, and it notifies the category whenever the result changes.
 * CompareTo orders messages by descending priority for sorting.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;

namespace VALVABEX
{
	public class CMessageData : IComparable
	{
		public enum enumParamDataType	{ENUM, BIT};

        string _sLangId = string.Empty;

		uint		_uiOrderId			= 0;
		/// <summary>
		/// Makes the first Update notify the category even when the message stays inactive.
		/// </summary>
		bool		_bFirstUpdate		= true;
		bool		_bActive			= false;
        bool        _bLastAvailable     = false;
		bool		_bExpanded			= false;
		string		_sVarId				= null;
		enumParamDataType _enDataType	= enumParamDataType.ENUM;
		uint		_uiSubId			= 0;
		uint		_uiBitIndex			= 0;
		bool		_bInvertBit			= false;
		CCategoryData _pDefaultCategory = null;
		uint		_uiPriority			= 0;

		string		_sLabel				= null;
		string		_sCause				= null;
		string		_sRemedy			= null;

		public CMessageData()
		{
		}

		internal bool Initialize(XmlNode node, XmlNamespaceManager nsm, Hashtable htCategories, string sLangId)
		{
			_sLangId = sLangId;

			bool bResult = (node is XmlElement && nsm!=null);
			if (bResult)
			{
				XmlElement elem = node as XmlElement;

				// Required attributes, read in order until the first one fails; DEFAULTCATEGORY
				// must name a category in htCategories.
				bResult =
					CDiagnosticData.GetAttrString(	elem,	"VARID",				out	_sVarId)			&&
					GetAttrType(				elem,	"TYPE",					out	_enDataType)		&&
					CDiagnosticData.GetAttrUInt(	elem,	"SUBID",				out	_uiSubId)			&&
					CDiagnosticData.GetAttrUInt(	elem,	"PRIORITY",				out	_uiPriority)		&&
					CDiagnosticData.GetAttrString(	elem,	"LABEL",				out	_sLabel)			&&
					GetAttrCategoryId(			elem,	"DEFAULTCATEGORY",	htCategories,	out	_pDefaultCategory);
				if (bResult)
				{
					// Optional attributes: a missing INVERT leaves false, a missing CAUSE or
					// REMEDY leaves an empty string, and their results are ignored.
					CDiagnosticData.GetAttrBool(	elem,	"INVERT",				out _bInvertBit);
					CDiagnosticData.GetAttrString(	elem,	"CAUSE",				out	_sCause);
					CDiagnosticData.GetAttrString(	elem,	"REMEDY",				out	_sRemedy);

					// For BIT messages SUBID is a bit index from 0 to 31 that is turned into a
					// mask, e.g. 5 becomes 32, while BitIndex keeps 5; larger indexes fail.
					_uiBitIndex = _uiSubId;
					if (_enDataType == enumParamDataType.BIT)
					{
						if (_uiSubId <= 31)
						{
							_uiSubId = (uint) (1 << (int)_uiSubId);
							bResult = (_uiSubId != 0);
						}
						else
						{
							bResult = false;
						}
					}
				}
			}
			return bResult;
		}

		internal void Update(uint varValue, bool available)
		{
			bool bFlag = false;
			bool bLastAvailable = _bLastAvailable;
			_bLastAvailable = available;

			// ENUM: active when the value equals SUBID. BIT: active when the masked bit is set,
			// flipped by INVERT; e.g. mask 8 and value 12 give active, or inactive when inverted.
			if (_enDataType == enumParamDataType.ENUM)
			{
				bFlag = (varValue == _uiSubId);
			}
			else
			{
				bFlag = (varValue & _uiSubId) != 0;	// each message has exactly one bit set, so this works
				if (_bInvertBit)
					bFlag = !bFlag;
			}
			// The category is told of the current state when it changes, when availability changes
			// even if the state stays the same, and on the first call.
			if (bFlag != _bActive || bLastAvailable != _bLastAvailable || _bFirstUpdate)
			{
				_bFirstUpdate = false;
				_bActive = bFlag;
				_pDefaultCategory.MessageActivationChanged(this, bFlag);
			}
		}
	
		public uint OrderId
		{
			get{return	_uiOrderId;}
			set{_uiOrderId = value;}
		}
		public bool Active
		{
			get{return	_bActive;}
		}
		public bool Expanded
		{
			get{return _bExpanded;}
		}
		public string Label
		{
			get{return	_sLabel;}
		}
		public uint BitIndex
		{
			get{return	_uiBitIndex;}
		}
		public string VarId
		{
			get{return	_sVarId;}
		}
		public enumParamDataType DataType
		{
			get{return	_enDataType;}
		}
		public string Cause
		{
			get{return	_sCause;}
		}
		public string Remedy
		{
			get{return	_sRemedy;}
		}
		public bool Invert
		{
			get{return _bInvertBit;}
		}
		public CCategoryData Category
		{
			get{return _pDefaultCategory;}
		}
		internal static bool GetAttrType(	XmlElement _Elem,
											string _AttrName,
											out enumParamDataType	_enType)
		{
			string sData = null;
			_enType = enumParamDataType.ENUM;
			bool bRetVal = CDiagnosticData.GetAttrString(_Elem, _AttrName, out sData);
			if (bRetVal)
			{
				// The match is case-sensitive against the enum names 'ENUM' and 'BIT'.
				if (sData == enumParamDataType.ENUM.ToString())
				{
					_enType = enumParamDataType.ENUM;
				}
				else if (sData == enumParamDataType.BIT.ToString())
				{
					_enType = enumParamDataType.BIT;
				}
				else
				{
					bRetVal = false;
				}
			}
			return bRetVal;
		}

		internal static bool GetAttrCategoryId(	XmlElement	   _Elem,
												string		   _AttrName,
												Hashtable	   _htCategories,
												out CCategoryData _cat)
		{
			string sData = null;
			_cat = null;
			bool bRetVal = CDiagnosticData.GetAttrString(_Elem, _AttrName, out sData);
			if (bRetVal)
			{
				// The attribute text is looked up as a key of the table, and an unknown Id fails.
				bRetVal = ((sData != null) && _htCategories.Contains(sData));
				if (bRetVal)
				{
					_cat = (CCategoryData) _htCategories[sData];
				}
			}
			return bRetVal;
		}

		public int CompareTo(object obj)
		{
			int iRetVal = 0;
			if (obj is CMessageData)
			{
				// The comparison is reversed so that higher priority sorts first; anything that is
				// not a CMessageData compares as equal.
				if (this._uiPriority > ((CMessageData)obj)._uiPriority)
				{
					iRetVal = -1;
				}
				else if (this._uiPriority < ((CMessageData)obj)._uiPriority)
				{
					iRetVal = 1;
				}		
			}
			return iRetVal;
		}
	}
}
