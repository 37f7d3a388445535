/*
 * Loads a diagnostic display configuration from an XML file that is validated against an XSD
 * schema, and holds the result for callers to read through properties. Initialize builds both file
 * paths by plain concatenation onto sPath, validates and loads the document, and registers the
 * namespace prefixes declared on its root element. It then reads the control section (colors,
 * icons, texts), the category list and the message list in that order, stopping at the first
 * failure. Messages find their category through a table filled while the categories are read, so
 * categories must come first. On success the messages are sorted by descending priority and
 * numbered. The static attribute helpers are shared with the message class, and each returns false
 * when the attribute is missing or its value cannot be used.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;

namespace VALVABEX
{
	public class CDiagnosticData
	{
		// basic const
		public const string	_cstrConfigFileParameterID		= "Configuration";
		public const string	_cstrConfigFileSchemaParameterID= "ConfigurationSchema";
		
		public const string	_cstrConfigFileDefault			= "diagnostic.xml";
		public const string	_cstrConfigFileSchemaDefault	= "diagnostic_schema.xsd";

		/// <summary>
		/// OR-ed into every color read by GetAttrColor, so the top byte of each color is 0xFF
		/// whatever the XML gives.
		/// </summary>
		private const uint	_cuiAlphaOpaque					= 0xFF000000;
		private const int	_ciBaseHex						= 16;
		private const string _csBoolTrueNumber				= "1";
		private const string _csBoolTrueString				= "TRUE";
		private const string _csBoolFalseNumber				= "0";
		private const string _csBoolFalseString				= "FALSE";
		private const string _csHexHeader					= "0X";

		private const int	_ciCategoriesMinimum			= 2; // 'good' PLUS 1 'normal' category

		private string			_sLangId						= string.Empty;
		private bool			_bInitialized					= false;
		/// <summary>
		/// Maps the Id of each category that is not 'good' to its CCategoryData; filled by
		/// ReadCategories and used by ReadMessages to resolve each message's DEFAULTCATEGORY.
		/// </summary>
		private Hashtable		_htCategories					= null;

		private CCategoryData	_CCategoryGood					= null;
		/// <summary>
		/// Holds only the categories that are not 'good', in document order; the single good
		/// category is kept apart in _CCategoryGood.
		/// </summary>
		private CCategoryData[]	_CCategories					= null;
		private CMessageData[]	_CMessages						= null;

		private string			_sHeaderText					= null;
		private int				_iHeaderColorFG					= 0;
		private int				_iHeaderColorBG					= 0;

		private int				_iCategoryColorFG				= 0;
		private int				_iCategoryColorBG				= 0;
		private string			_sCategoryExpandIcon			= null;
		private string			_sCategoryCollapseIcon			= null;

		private	int				_iMessageColorFG				= 0;
		private int				_iMessageColorBG				= 0;
		private string			_sMessageExpandIcon				= null;
		private string			_sMessageCollapseIcon			= null;

		private int				_iContentColorFG				= 0;
		private int				_iContentColorBG				= 0;
		/// <summary>
		/// These defaults last only until ReadControl reaches the CONTENT element; from then on the
		/// out parameters overwrite them, with an empty string if the attribute is missing.
		/// </summary>
		private	string			_sContentCauseText				= "Cause: ";
		private	string			_sContentRemedyText				= "Remedy: ";

		public CDiagnosticData()
		{
		}

		/// <param name="sPath">path to configuration file</param>
		/// <param name="sXmlConfigFileName">xml configuration file name</param>
		/// <param name="sXmlConfigSchemaFileName">xml configuration schema file name</param>
		/// <param name="sLangId">current culture selected</param>
		public bool Initialize(string sPath, string sXmlConfigFileName, string sXmlConfigSchemaFileName, string sLangId)
		{
			// Reset first, so a failed re-initialization reports false rather than an earlier
			// success.
			_bInitialized = false;
			_sLangId = sLangId;

			// The paths are concatenated directly, so sPath must end with a directory separator or
			// be empty; e.g. "cfg/" + "diagnostic.xml" gives "cfg/diagnostic.xml".
			string sXmlFile		= sPath + sXmlConfigFileName;
			string sXmlSchemaFile	= sPath + sXmlConfigSchemaFileName;
			
			XmlDocument doc = null;
			if (ReadAndValidateXML(sXmlFile, sXmlSchemaFile, ref doc)) 
			{
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				// The XPath queries below use the prefix 'dn', which is registered only if the
				// root element itself declares xmlns:dn.
				this.InitializeXMLNSManager(ref nsm, (XmlNode) doc.DocumentElement);
				try 
				{
					// The short-circuit order matters, because ReadMessages needs the category
					// table built by ReadCategories. Any exception while reading, for example from
					// a query with an unregistered prefix, becomes a failed initialization.
					_bInitialized = ReadControl(doc, nsm, sPath)
						&& ReadCategories(doc, nsm, sPath)
						&& ReadMessages(doc, nsm);
				} 
				catch (Exception) 
				{
					_bInitialized = false;
				}
			}

			if (_bInitialized)
			{
				// Only done on success, since _CMessages may be null or partly filled after a
				// failure.
				SetPriorityOrder();
			}
			return _bInitialized;
		}

		public string HeaderText
		{
			get{return _sHeaderText;}
		}

		public int HeaderColorFG
		{
			get{return _iHeaderColorFG;}
		}

		public int HeaderColorBG
		{
			get{return _iHeaderColorBG;}
		}

		public int CategoryColorFG
		{
			get{return _iCategoryColorFG;}
		}

		public int CategoryColorBG
		{
			get{return _iCategoryColorBG;}
		}

		public string CategoryExpandIcon
		{
			get{return _sCategoryExpandIcon;}
		}

		public string CategoryCollapseIcon
		{
			get{return _sCategoryCollapseIcon;}
		}

		public int MessageColorFG
		{
			get{return _iMessageColorFG;}
		}

		public int MessageColorBG
		{
			get{return _iMessageColorBG;}
		}

		public string MessageExpandIcon
		{
			get{return _sMessageExpandIcon;}
		}

		public string MessageCollapseIcon
		{
			get{return _sMessageCollapseIcon;}
		}

		public int ContentColorFG
		{
			get{return _iContentColorFG;}
		}

		public int ContentColorBG
		{
			get{return _iContentColorBG;}
		}

		public string ContentCauseText
		{
			get{return _sContentCauseText;}
		}

		public string ContentRemedyText
		{
			get{return _sContentRemedyText;}
		}

		public CMessageData[] Messages
		{
			get{return _CMessages;}
		}

		public CCategoryData[] Categories
		{
			get{return _CCategories;}
		}

		public CCategoryData CategoryGood
		{
			get{return _CCategoryGood;}
		}

		private void SetPriorityOrder()
		{
			// Uses CompareTo, so the highest PRIORITY comes first; e.g. priorities 5, 9 and 1
			// become 9, 5, 1 with OrderIds 0, 1, 2. Array.Sort is not stable, so messages with
			// equal priority get no defined relative order.
			Array.Sort(_CMessages);
			for (uint i=0; i<_CMessages.Length; i++)
			{
				_CMessages[i].OrderId = i;
			}
		}

		private bool ReadControl(XmlDocument doc, XmlNamespaceManager nsm, string sPath)
		{
			bool			bRetVal	= false;
			XmlElement		elem	= null;

			// HEADER
			XmlNodeList	nodes = doc.SelectNodes("//dn:DIAGNOSTIC/CONTROL/HEADER", nsm);
			// Each CONTROL child must occur exactly once; a missing or repeated element fails the
			// whole read. Only DIAGNOSTIC carries a prefix, so the later steps match only elements
			// in no namespace.
			bRetVal = (nodes != null && nodes.Count == 1);
			if (bRetVal)
			{
				elem = nodes[0] as XmlElement;
				// Attributes are read in order and reading stops at the first missing or invalid
				// one; fields read before it keep their new values.
				bRetVal = (elem != null)
					&& GetAttrString(elem, "TEXT", out _sHeaderText)
					&& GetAttrColor(elem, "FGCOLOR", out _iHeaderColorFG)
					&& GetAttrColor(elem, "BGCOLOR", out _iHeaderColorBG);
			}
			// CATEGORY
			if (bRetVal)
			{
				nodes = doc.SelectNodes("//dn:DIAGNOSTIC/CONTROL/CATEGORY", nsm);
				bRetVal = (nodes != null && nodes.Count == 1);
			}
			if (bRetVal)
			{
				elem = nodes[0] as XmlElement;
				// The icon attributes are resolved against sPath and must name files that exist.
				bRetVal = (elem != null)
					&& GetAttrColor(elem, "FGCOLOR", out _iCategoryColorFG)
					&& GetAttrColor(elem, "BGCOLOR", out _iCategoryColorBG)
					&& GetAttrFile(elem, "EXPANDICON", sPath, out _sCategoryExpandIcon)
					&& GetAttrFile(elem, "COLLAPSEICON", sPath, out _sCategoryCollapseIcon);
			}
			// MESSAGE
			if (bRetVal)
			{
				nodes = doc.SelectNodes("//dn:DIAGNOSTIC/CONTROL/MESSAGE", nsm);
				bRetVal = (nodes != null && nodes.Count == 1);
			}
			if (bRetVal)
			{
				elem = nodes[0] as XmlElement;
				bRetVal = (elem != null)
					&& GetAttrColor(elem, "FGCOLOR", out _iMessageColorFG)
					&& GetAttrColor(elem, "BGCOLOR", out _iMessageColorBG)
					&& GetAttrFile(elem, "EXPANDICON", sPath, out _sMessageExpandIcon)
					&& GetAttrFile(elem, "COLLAPSEICON", sPath, out _sMessageCollapseIcon);
			}
			// CONTENT
			if (bRetVal)
			{
				nodes = doc.SelectNodes("//dn:DIAGNOSTIC/CONTROL/CONTENT", nsm);
				bRetVal = (nodes != null && nodes.Count == 1);
			}
			if (bRetVal)
			{
				elem = nodes[0] as XmlElement;
				bRetVal = (elem != null)
					&& GetAttrColor(elem, "FGCOLOR", out _iContentColorFG)
					&& GetAttrColor(elem, "BGCOLOR", out _iContentColorBG)
					&& GetAttrString(elem, "CAUSETEXT", out _sContentCauseText)
					&& GetAttrString(elem, "REMEDYTEXT", out _sContentRemedyText);
			}
			return bRetVal;
		}

		private bool ReadCategories(XmlDocument doc, XmlNamespaceManager nsm, string sPath)
		{
			bool        bRetVal	= false;
			XmlNodeList nodes	= doc.SelectNodes("//dn:DIAGNOSTIC/CATEGORIES/CATEGORY", nsm);

			// At least one good category and one other category are needed.
			bRetVal = (nodes != null && nodes.Count >= _ciCategoriesMinimum);
			if (bRetVal)
			{
				// Sized for all but one entry, so exactly one category must be 'good'. With none,
				// the last ordinary category overflows this array and Initialize catches the
				// exception and fails; with two, the loop stops at the second.
				_CCategories = new CCategoryData[nodes.Count-1];
				_htCategories = new Hashtable();
				_CCategoryGood = null;

				int i = 0;
				for (int siCategory = 0; bRetVal && siCategory < nodes.Count; siCategory++)
				{
					CCategoryData cat = new CCategoryData();
					// i is the index this category takes in _CCategories if it is ordinary; a good
					// category gets the index the next ordinary one will receive, because i is not
					// advanced for it.
					bRetVal = cat.Initialize(nodes[siCategory], nsm, sPath, this, i);
					if (bRetVal)
					{
						if (cat.IsGood)
						{
							if (_CCategoryGood == null)
							{
								_CCategoryGood = cat;
							}
							else
							{	// oops, we have more than one 'good' category
								bRetVal = false;
							}
						}
						else
						{
							_CCategories[i++] = cat;
							// Hashtable.Add throws on a duplicate Id, and Initialize turns that
							// into failure.
							_htCategories.Add(cat.Id, cat);
						}
					}
				}
			}

			return bRetVal;
		}

		private bool ReadMessages(XmlDocument doc, XmlNamespaceManager nsm)
		{
			bool        bRetVal	= false;
			XmlNodeList nodes	= doc.SelectNodes("//dn:DIAGNOSTIC/MESSAGES/MESSAGE", nsm);

			// At least one message is required, and the loop stops at the first message that fails
			// to initialize.
			bRetVal = (nodes != null && nodes.Count > 0);
			if (bRetVal)
			{
				_CMessages = new CMessageData[nodes.Count];

				int i = 0;
				for (int siMessage = 0; bRetVal && siMessage < nodes.Count; siMessage++)
				{
					CMessageData msg = new CMessageData();
					// Messages can refer only to ordinary categories, because the good category is
					// never added to _htCategories.
					bRetVal = msg.Initialize(nodes[siMessage], nsm, _htCategories, _sLangId);
					if (bRetVal)
					{
						_CMessages[i++] = msg;
					}
				}
			}
			return bRetVal;
		}

		// read xml attributes:
		internal static bool GetAttrString(XmlElement	elem,
										 string			sattr,
										 out	string	sValue)
		{
			bool	bRetVal = (elem != null && sattr!=null && sattr!=string.Empty);
			// An empty string, not null, comes back when the attribute is missing or the arguments
			// are invalid.
			sValue = string.Empty;

			if (bRetVal)
			{
				XmlNode node = elem.Attributes.GetNamedItem(sattr);
				if (node!=null)
				{
					sValue = node.InnerText;
				}
				else
				{
					bRetVal	= false;
				}
			}
			return bRetVal;
		}

		internal static bool GetAttrFile(XmlElement	elem,
										 string			sattr,
										 string			sPath,
										 out string	sFilePath)
		{
			bool	bRetVal = (elem != null && sattr!=null && sattr!=string.Empty);
			sFilePath = null;

			if (bRetVal)
			{
				XmlNode node = elem.Attributes.GetNamedItem(sattr);
				if (node!=null)
				{
					// The attribute value is appended to sPath as it is; the full path is still
					// returned when the file does not exist, together with a false result.
					sFilePath = sPath+node.InnerText;
					bRetVal = System.IO.File.Exists(sFilePath);
				}
				else
				{
					bRetVal	= false;
				}
			}
			return bRetVal;
		}

		internal static bool GetAttrBool(XmlElement	elem,
										 string		sattr,
										 out bool	sFlag)
		{
			sFlag = false;
			bool	bRetVal = (elem != null && sattr!=null && sattr!=string.Empty);

			if (bRetVal)
			{
				XmlNode node = elem.Attributes.GetNamedItem(sattr);
				if (node!=null)
				{
					// Case-insensitive: '1' or 'TRUE' gives true and '0' or 'FALSE' gives false;
					// any other text, such as 'yes', leaves the flag false and returns false.
					string sValue = node.InnerText.ToUpper();
					if (sValue == _csBoolFalseNumber || sValue == _csBoolFalseString)
					{
						sFlag = false;
					}
					else if (sValue == _csBoolTrueNumber || sValue == _csBoolTrueString)
					{
						sFlag = true;
					}
					else
					{
						bRetVal = false;
					}
				}
				else
				{
					bRetVal = false;
				}
			}
			return bRetVal;
		}

		internal static bool GetAttrUInt(XmlElement	elem,
										 string		sattr,
										 out uint	ui)
		{
			bool	bRetVal = (elem != null && sattr!=null && sattr!=string.Empty);
			ui = 0;

			if (bRetVal)
			{
				XmlNode node = elem.Attributes.GetNamedItem(sattr);
				if (node!=null)
				{
					// The value may be decimal or hex with a 0x prefix; see NbrString2uint.
					bRetVal &= NbrString2uint(node.InnerText, out ui);
				}
				else
				{
					bRetVal = false;
				}
			}
			return bRetVal;
		}

		internal static bool GetAttrColor(XmlElement elem, string sattr, out int color)
		{
			color = 0;
			uint uiColor = 0;
			bool bRetVal = GetAttrUInt(elem, sattr, out uiColor);
			if (bRetVal)
			{
				// Sets the top byte to 0xFF: e.g. '0x00FF00' reads as 0x0000FF00, becomes
				// 0xFF00FF00 and is returned as the int -16711936.
				uiColor |= _cuiAlphaOpaque;
				color	 = (int) uiColor;
			}

			return bRetVal;
		}

		private bool ReadAndValidateXML(string strFileName, string strSchemaName, ref XmlDocument docXml)
		{
			XmlSchema			schema;
			XmlValidatingReader	reader;

			bool bRetVal = true;
			System.IO.FileStream xmlDataFileStream = null;
			System.IO.FileStream xsdFileStream = null;

			try
			{
				// Both files are opened before anything is parsed; if either cannot be opened, the
				// method returns false.
				xsdFileStream = System.IO.File.OpenRead(strSchemaName);
				xmlDataFileStream  = System.IO.File.OpenRead(strFileName) ;
			}
			catch (Exception)
			{
				bRetVal = false;
			}

			if (bRetVal)
			{
				reader = new XmlValidatingReader(xmlDataFileStream, XmlNodeType.Element, null);
				// A null resolver keeps external references in the document from being fetched.
				reader.XmlResolver = null;

				try
				{
					schema = XmlSchema.Read(xsdFileStream, null);
					reader.Schemas.Add(schema);
					// With schema validation and no validation event handler, the first schema
					// violation throws while Load reads the document, and the catch turns that
					// into false.
					reader.ValidationType = ValidationType.Schema;
					docXml = new XmlDocument();
					docXml.Load(reader);
				}
				catch
				{
					bRetVal = false;
				}

				xmlDataFileStream.Close();
				xsdFileStream.Close();
			}
			return bRetVal;
		}

		
		public static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node, string DefaultAlias)
		{
			bool _bDefaultNSSet = false;

			if (DefaultAlias == string.Empty)
			{
				// An empty alias falls back to 'x'.
				DefaultAlias = "x";
			}

			// Build namespace manager
			foreach (XmlAttribute attr in node.Attributes)
			{
				if (attr.Prefix == "xmlns")
				{
					nsMgr.AddNamespace(attr.LocalName, attr.Value);
				}
				else if (attr.LocalName == "xmlns") // default namespace
				{
					_bDefaultNSSet = true;
					nsMgr.AddNamespace(DefaultAlias, attr.Value);
				}
			}

			// Without a default namespace declaration, the alias is bound to a fixed namespace URI
			// so that queries using it still resolve; the method returns true in every case.
			if (!_bDefaultNSSet)
			{
				nsMgr.AddNamespace(DefaultAlias, "http://www.diagnostics.example/2008/diagnostic");
			}

			return true;
		}

		public bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node)
		{
			return InitializeXMLNSManager(ref nsMgr, node, "x");
		}

		public static bool NbrString2uint(string sNbr, out uint uiValue)
		{
			bool bRetVal = false;
			uiValue = 0;
			if (sNbr != null)
			{
				// Trimmed and upper-cased, so ' 0x1a ' becomes '0X1A', and '1A' is parsed as hex
				// to 26; without the prefix, '42' is parsed as decimal 42.
				sNbr = sNbr.Trim().ToUpper();
				if (sNbr.StartsWith(_csHexHeader))
				{
					try
					{
						sNbr = sNbr.Substring(_csHexHeader.Length);
						uiValue = Convert.ToUInt32(sNbr, _ciBaseHex);
						bRetVal = true;
					}
					catch
					{
						// leave bRetVal false
					}
				}
				else
				{
					try
					{
						// Negative, non-numeric or too large values throw, which leaves the result
						// false and uiValue at 0.
						uiValue = Convert.ToUInt32(sNbr);
						bRetVal = true;
					}
					catch
					{
						// leave bRetVal false
					}
				}
			}
			return bRetVal;
		}
		
	}
}
