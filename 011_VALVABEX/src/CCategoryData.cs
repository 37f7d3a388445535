/*
 * Holds one diagnostic category read from an XML element: its id, label, two icon file paths, a
 * good-category flag, its index and the owning CDiagnosticData. Initialize must run first, since
 * until then every string property returns null. MessageActivationChanged passes a message and its
 * new state on to OnCategoryMessageUpdate subscribers, with this category as the sender.
 */
using System;
using System.Xml;

using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;

namespace VALVABEX
{
	public class CCategoryData
	{
		internal delegate void CategoryMessageUpdate(CCategoryData cat, CMessageData msg, bool bActivated);
		/// <summary>
		/// Raised on each MessageActivationChanged call; nothing is raised when there are no
		/// subscribers.
		/// </summary>
		internal event CategoryMessageUpdate OnCategoryMessageUpdate;

		private CDiagnosticData _CDiagnosticData = null;
		private bool _bExpanded = false;
		private string _sId = null;
		private string _sLabel = null;
		private string _sDisplayIcon = null;
		private string _sHeaderIcon = null;
		private bool _bIsGoodCategory = false;
		private int _iIndex = 0;

		public CCategoryData()
		{
		}

		public bool Initialize(XmlNode node, XmlNamespaceManager nsm, string sPath, CDiagnosticData diag, int index)
		{
			// The index and owner are stored before any check, so they are kept even when
			// Initialize returns false.
			_iIndex = index;
			_CDiagnosticData = diag;
			bool Success = node is XmlElement && nsm != null;
			if(Success)
			{
				XmlElement eParam = node as XmlElement;
				// The && chain stops at the first attribute that can't be read, so the attributes
				// after it are not read and their fields keep their previous values; the two icon
				// attributes are resolved against sPath.
				Success = CDiagnosticData.GetAttrString(eParam, "ID"      , out _sId      ) &&
						  CDiagnosticData.GetAttrString(eParam, "LABEL"   , out _sLabel   ) &&
						  CDiagnosticData.GetAttrFile  (eParam, "DISPLAYICON" , sPath, out _sDisplayIcon ) &&
						  CDiagnosticData.GetAttrFile  (eParam, "HEADERICON" , sPath, out _sHeaderIcon ) &&
						  CDiagnosticData.GetAttrBool  (eParam, "ISGOOD"  , out _bIsGoodCategory );
			}
			return Success;
		}

		internal void MessageActivationChanged(CMessageData msg, bool bActivated)
		{
			RaiseUpdate(msg, bActivated);
		}

		public bool  Expanded { get { return _bExpanded;         } }
		public string Id      { get { return _sId;               } }
		public string Label   { get { return _sLabel;            } }
		public string HeaderIcon{ get { return _sHeaderIcon;     } }
		public string DisplayIcon{ get { return _sDisplayIcon;   } }
		public bool  IsGood   { get { return _bIsGoodCategory;   } }
		public int   Index    { get { return _iIndex;            } }
		public CDiagnosticData DiagnosticData { get { return _CDiagnosticData; } }

		private void RaiseUpdate(CMessageData msg, bool bActivated)
		{
			if (OnCategoryMessageUpdate != null)
			{
				OnCategoryMessageUpdate(this, msg, bActivated);
			}
		}
	}
}
