/*
 * Shows one grid row per device found in an XML string from an observer, lets the user edit each
 * device's tag, address, UDP address and UDP port, and writes the edits back as XML.
 * InitializeControl must run first: it registers the observers, whose callbacks are moved onto the
 * UI thread and either rebuild the rows or set the column captions. Each row keeps its
 * CDeviceDescription as the baseline. Editing a cell bolds it and sets the changed flag, and
 * Escape compares cells with the baseline and can clear that flag. WriteValue builds two documents
 * and, when the first write succeeds, sends the second and resets the styles.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ZenbeFen.HARTIPCommDTM.GUI.Classes;
using CWGenericSDKModule;
using CWGuiControls;
using CWGuiControls.GenericControl;
using SDKTYPELIBLib;

namespace ZenbeFen.HARTIPCommDTM.GUI.Display
{
	/// <summary>
	/// Grid control for editing the addresses of the connected devices.
	/// </summary>
	public class ctrlAddressGridControl : BaseControl, IXPObserverCallback, IBaseVariable, IBaseVariableManager
	{
		/// <summary>
		/// Ids passed to each CWSingleObserver and handed back as iVariable in OnUpdate, so
		/// DoOnUpdate can tell which variable changed.
		/// </summary>
		private enum OBSERVER
		{
			COL_DEVICENAME = 0,
			COL_TAG = 1,
			COL_ADDRESS = 2,
			COL_UDP_ADDRESS = 3,
			COL_UDP_PORT = 4,
			ADDRESS_DATA = 6,
			_MAX_ = 7
		}

		#region local constants

		/// <summary>
		/// These names must match the Name entries in the grid's ColumnInfo string, because cells
		/// are read and written by column name.
		/// </summary>
		private const string CCOL_DTMNAME = "DTMNAME";
		private const string CCOL_TAG = "TAG";
		private const string CCOL_ADDRESS = "ADDRESS";
		private const string CCOL_UDPADDRESS = "UDPADDRESS";
		private const string CCOL_UDPPORT = "UDPPORT";

		private const string CELEMENT_DEVICES = "Devices";
		/// <summary>
		/// Used in the XPath "//Device", so Device elements are found at any depth of the received
		/// XML.
		/// </summary>
		private const string CELEMENT_DEVICE = "Device";

		/// <summary>
		/// Attributes added to each device element of the first document WriteValue builds,
		/// carrying the values edited in the grid.
		/// </summary>
		private const string CATTR_NEWADDRESS = "newaddress";
		private const string CATTR_NEWTAG = "newtag";
		private const string CATTR_NEWUDP_ADDRESS = "newudp_address";
		private const string CATTR_NEWUDP_PORT = "newudp_port";
		private const string CATTR_ID = "id";
		/// <summary>
		/// Attributes of the second document, which holds the current values of every device.
		/// </summary>
		private const string CATTR_SYSTEMTAG = "systemtag";
		private const string CATTR_NAME = "name";
		private const string CATTR_ADDRESS = "address";
		private const string CATTR_TAG = "tag";
		private const string CATTR_UDP_ADDRESS = "udp_address";
		private const string CATTR_UDP_PORT = "udp_port";

		#endregion



		// list for storing the communication partners
		private ArrayList m_InstrumentList = null;

		/// <summary>
		/// Last address XML that was loaded; an update carrying the same string is ignored, so the
		/// grid and its edits are not rebuilt.
		/// </summary>
		private string m_XmlData = "";
		/// <summary>
		/// True while RefreshList rebuilds the rows, so that the click, enter-cell and change-edit
		/// handlers neither start editing nor mark the control as changed.
		/// </summary>
		private bool m_BlockUpdates = false;

		/// <summary>
		/// Last changed state reported; SetChanged notifies only when this flips.
		/// </summary>
		private bool m_Changed = false;

		/// <summary>
		/// Hidden text box used as the editor of every device row; its height also sets the row
		/// heights.
		/// </summary>
		private TextBox txtEditor;

		// components used within callbackes
		private IXPComponentManager m_ComponentManager = null;
		private IBaseDisplayManager m_DisplayManager = null;
		private IBaseVariableWriter m_VariableWriter = null;
		private C1.Win.C1FlexGrid.C1FlexGrid gridData;
		private System.Windows.Forms.ImageList imgLstState;
		private System.ComponentModel.IContainer components;

		#region construction and destruction

		/// <summary>
		/// Standard constructor
		/// </summary>
		public ctrlAddressGridControl()
		{
			// The header row and column 0 are styled after InitializeComponent, because the grid
			// and its named styles exist only from then on.
			InitializeComponent();

			gridData.Cols[0].Style		= gridData.Styles["Locked"];
			gridData.Rows[0].Style		= gridData.Styles["Headline"];
			// The header row takes the editor's height so it lines up with the device rows, which
			// get the same height in AddTreeEntry.
			gridData.Rows[0].Height		= txtEditor.Height;
			gridData.SetCellStyle(0, 0, "Headline");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// clear references
			m_VariableWriter		= null;
			m_ComponentManager		= null;
			m_DisplayManager		= null;
			
			// call base method
			base.Dispose(disposing);
		}

		#endregion

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctrlAddressGridControl));
			this.txtEditor = new System.Windows.Forms.TextBox();
			this.gridData = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.imgLstState = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
			this.SuspendLayout();
			// 
			// txtEditor
			// 
			this.txtEditor.Location = new System.Drawing.Point(0, 0);
			this.txtEditor.Name = "txtEditor";
			this.txtEditor.TabIndex = 0;
			this.txtEditor.Text = "";
			this.txtEditor.Visible = false;
			this.txtEditor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEditor_KeyPress);
			// 
			// gridData
			// 
			this.gridData.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.gridData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gridData.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.gridData.ColumnInfo = "5,1,0,0,0,85,Columns:0{Width:164;AllowSorting:False;Name:\"DTMNAME\";Caption:\"Dev" +
				"ice Name\";AllowDragging:False;AllowEditing:False;DataType:System.String;TextAli" +
				"gn:LeftCenter;}\t1{Width:103;AllowSorting:False;Name:\"TAG\";Caption:\"Tag\";AllowDr" +
				"agging:False;DataType:System.String;TextAlign:LeftCenter;}\t2{Name:\"ADDRESS\";Cap" +
				"tion:\"Address\";DataType:System.Byte;TextAlign:LeftCenter;TextAlignFixed:LeftCen" +
				"ter;}\t3{Name:\"UDPADDRESS\";Caption:\"UDP Address\";TextAlign:LeftCenter;TextAlignFix" +
				"ed:LeftCenter;}\t4{Name:\"UDPPORT\";Caption:\"UDP Port\";DataType:System.Int32;TextAl" +
				"ign:LeftCenter;TextAlignFixed:LeftCenter;}\t";
			this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridData.EditOptions = C1.Win.C1FlexGrid.EditFlags.None;
			this.gridData.ExtendLastCol = true;
			this.gridData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.gridData.Location = new System.Drawing.Point(0, 0);
			this.gridData.Name = "gridData";
			this.gridData.Rows.Count = 1;
			this.gridData.Rows.DefaultSize = 17;
			this.gridData.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			this.gridData.ShowSort = false;
			this.gridData.Size = new System.Drawing.Size(448, 88);
			this.gridData.StyleInfo = "Normal{Display:Stack;Font:Microsoft Sans Serif, 8.25pt;BackColor:Window;Border:Fl"+
				"at,1,ControlDark,Both;}\tAlternate{}\tFixed{BackColor:Control;ForeColor:WindowText;" +
				"}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tFocus{}\tEditor{}\tSear" +
				"ch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tNewRow{" +
				"}\tEmptyArea{BackColor:Transparent;}\tGrandTotal{BackColor:Black;ForeColor:White;}" +
				"\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:Contro" +
				"lDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}" +
				"\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:Control" +
				"DarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}" +
				"\tHeadline{TextAlign:LeftBottom;WordWrap:True;}\tLocked{BackColor:Control;}\tBold{Fon" +
				"t:Microsoft Sans Serif, 8.25pt, style=Bold;TextAlign:LeftCenter;}\t";
			this.gridData.TabIndex = 2;
			this.gridData.TabStop = false;
			this.gridData.Tree.Column = 1;
			this.gridData.Tree.Indent = 16;
			this.gridData.Click += new System.EventHandler(this.gridData_Click);
			this.gridData.ChangeEdit += new System.EventHandler(this.gridData_ChangeEdit);
			this.gridData.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridData_BeforeEdit);
			this.gridData.EnterCell += new System.EventHandler(this.gridData_EnterCell);
			// 
			// imgLstState
			// 
			this.imgLstState.ImageSize = new System.Drawing.Size(16, 16);
			this.imgLstState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstState.ImageStream")));
			this.imgLstState.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctrlAddressGridControl
			// 
			this.Controls.Add(this.txtEditor);
			this.Controls.Add(this.gridData);
			this.Name = "ctrlAddressGridControl";
			this.Size = new System.Drawing.Size(448, 88);
			((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
			this.ResumeLayout(false);

		}
		#region Methodes: Base overrides



		/// <summary>
		/// Once loaded, opens the editor on the tag cell of the first device row if any row exists;
		/// any error from starting the edit is swallowed.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			// call basis
			base.OnLoad (e);

			try
			{
				if(gridData.Rows.Count > 1)
				{
					gridData.StartEditing(1, 1);
				}
			}
			catch( Exception )
			{
			}
		}


		#endregion


		#region IBaseVariableManager interface implementation

		/// <summary>
		/// Stores the managers used later by SetChanged and WriteValue, then registers six read
		/// observers. The address XML is watched with enumSDK_UPDATEVIRT and the five column
		/// captions with eSDK_VALUE; DoOnUpdate checks both this kind and the OBSERVER id.
		/// </summary>
		void IBaseVariableManager.InitializeControl(IXPComponentManager componentmanager, IBaseDisplayManager displaymanager, IBaseVariableWriter variablewriter)
		{
			m_ComponentManager = componentmanager;
			m_DisplayManager = displaymanager;
			m_VariableWriter = variablewriter;

			// add observers for the addresses
			m_ComponentManager.AddComponent(VAR.AddressData.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead, VAR.AddressData.ToString(), this, (int)OBSERVER.ADDRESS_DATA, enumSDKStdAttributeObserver.enumSDK_UPDATEVIRT));

			// add observers for the instrument names
			m_ComponentManager.AddComponent(VAR.ColDeviceName.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead, VAR.ColDeviceName.ToString(), this, (int)OBSERVER.COL_DEVICENAME, enumSDKStdAttributeObserver.eSDK_VALUE));

			// add observers for the tags
			m_ComponentManager.AddComponent(VAR.ColTag.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead, VAR.ColTag.ToString(), this, (int)OBSERVER.COL_TAG, enumSDKStdAttributeObserver.eSDK_VALUE));

			// add observers for the addresses
			m_ComponentManager.AddComponent(VAR.ColAddress.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead, VAR.ColAddress.ToString(), this, (int)OBSERVER.COL_ADDRESS, enumSDKStdAttributeObserver.eSDK_VALUE));

			// add observers for the UDP-Addresses
			m_ComponentManager.AddComponent(VAR.ColUdpAddress.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead, VAR.ColUdpAddress.ToString(), this, (int)OBSERVER.COL_UDP_ADDRESS, enumSDKStdAttributeObserver.eSDK_VALUE));

			// add observers for the UDP-Ports
			m_ComponentManager.AddComponent(VAR.ColUdpPort.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead, VAR.ColUdpPort.ToString(), this, (int)OBSERVER.COL_UDP_PORT, enumSDKStdAttributeObserver.eSDK_VALUE));

		}

		void IBaseVariableManager.Lock()
		{
		}

		void IBaseVariableManager.Unlock()
		{
		}

		#endregion


		#region Changes to the Control

		public event DelegateOnChanged OnChanged;

		/// <summary>
		/// Notifies listeners only when the state changes. For example, ChangeEdit calls
		/// SetChanged(true) on every keystroke, but only the first call raises OnChanged and
		/// informs the variable writer.
		/// </summary>
		private void SetChanged(bool changed)
		{
			if (m_Changed!=changed)
			{
				m_Changed = changed;

				// raise the chnage event
				if (OnChanged!=null)
				{
					// The public event is raised first, then the variable writer is told; either
					// is skipped when absent.
					OnChanged(this, m_Changed);
				}

				// and signal the change event to the display manager
				if (m_VariableWriter!=null)
				{
					m_VariableWriter.OnChanged(this, m_Changed);
				}
			}
		}

		#endregion

		/// <summary>
		/// Replaces the cached device list with one CDeviceDescription per Device element, then
		/// redraws the grid. Malformed XML makes LoadXml throw before the old list is touched in
		/// the grid.
		/// </summary>
		private void FillDTMAddressList(string xmldata)
		{
			XmlDataDocument			doc					= null;

			// A new list is built, so descriptions from an earlier load are not kept.
			m_InstrumentList = new ArrayList();

			doc = new XmlDataDocument();
			// With no resolver, external references such as a DTD are not fetched while loading.
			doc.XmlResolver = null;
			doc.LoadXml (xmldata);

			// retrieve a node list of the existing communications partners ...
			XmlNodeList nodes = doc.SelectNodes("//" + CELEMENT_DEVICE);
			foreach( XmlElement elem in nodes )
			{
				m_InstrumentList.Add (new CDeviceDescription (elem));
			}

			// and refresh the list
			RefreshList();
		}
		


		/// <summary>
		/// Rebuilds every device row from m_InstrumentList while m_BlockUpdates is set, so filling
		/// the cells and starting the editor do not count as user edits.
		/// </summary>
		private void RefreshList()
		{
			int						iAct = 0;
			CDeviceDescription		dvdesc = null;

			m_BlockUpdates = true;

			gridData.SuspendLayout();

			// Row 0 is the header row holding the captions, so only rows from 1 upward are
			// removed.
			while ( gridData.Rows.Count > 1 )
			{
				gridData.Rows.Remove(1);
			}

			for (iAct=0; iAct<m_InstrumentList.Count; iAct++)
			{
				dvdesc = (CDeviceDescription)m_InstrumentList[iAct];
				AddTreeEntry(dvdesc);
			}

			gridData.ResumeLayout();

			// Puts the cursor into the tag cell of the first device, matching OnLoad.
			if(gridData.Rows.Count > 1)
			{
				gridData.StartEditing(1, 1);
			}

			m_BlockUpdates = false;
		}

		

		/// <summary>
		/// Appends one row for a device and fills its five cells. The description goes into the
		/// row's UserData, where WriteValue and the Escape handling read it back as the unedited
		/// baseline.
		/// </summary>
		private void AddTreeEntry(CDeviceDescription cdesc)
		{

			int						iRow			= 0;


			gridData.Rows.Add();
			// The new row is always the last one, so its index is Count - 1; with only the header
			// present this gives 1.
			iRow = gridData.Rows.Count - 1;

			gridData[iRow, CCOL_DTMNAME] = cdesc.DeviceName;
			gridData[iRow, CCOL_TAG] = cdesc.Tag;
			gridData[iRow, CCOL_ADDRESS] = cdesc.Address;
			gridData[iRow, CCOL_UDPADDRESS] = cdesc.UdpAddress;
			gridData[iRow, CCOL_UDPPORT] = cdesc.UdpPort;
			gridData.Rows[iRow].UserData = cdesc;
			gridData.Rows[iRow].Height = txtEditor.Height;
			// Every device row shares the one txtEditor, so its font set in BeforeEdit and
			// ChangeEdit shows the bold state of the cell being edited.
			gridData.Rows[iRow].Editor = txtEditor;
		}


		#region Events of gridData
		/// <summary>
		/// Starts editing on a click into any cell except the header row and the read-only device
		/// name column; errors are swallowed.
		/// </summary>
		private void gridData_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (gridData.Row>0 && gridData.Col>0 && m_BlockUpdates==false)
				{
					gridData.StartEditing();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same rule as the click handler, so keyboard moves, including those made by the Enter key
		/// in txtEditor_KeyPress, open the editor too.
		/// </summary>
		private void gridData_EnterCell(object sender, System.EventArgs e)
		{
			try
			{
				if (gridData.Row>0 && gridData.Col>0 && m_BlockUpdates==false)
				{
					gridData.StartEditing();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Marks the control as changed and bolds the edited cell; the bold Bold style is the
		/// marker that WriteValue and the Escape handling later remove again.
		/// </summary>
		private void gridData_ChangeEdit(object sender, System.EventArgs e)
		{
			if (m_BlockUpdates==false)
			{
				C1.Win.C1FlexGrid.CellStyle cs = null;
				bool bDoSetStyle = true;

				SetChanged(true);

				// modify the selected style
				cs = gridData.GetCellStyle(gridData.Row, gridData.Col);

				// A cell already bold is left alone, so the style and editor font are not set
				// again on every keystroke.
				if (cs!=null && cs.Font.Bold==true)
				{
					bDoSetStyle = false;
				}

				if (bDoSetStyle==true)
				{
					gridData.SetCellStyle(gridData.Row, gridData.Col, gridData.Styles["Bold"]);
					txtEditor.Font = new Font(txtEditor.Font, FontStyle.Bold);
				}
			}
		}

		/// <summary>
		/// Sets the editor font to match the cell about to be edited: bold for cells already
		/// changed, regular otherwise, because one editor serves all cells.
		/// </summary>
		private void gridData_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (txtEditor!=null)
			{
				C1.Win.C1FlexGrid.CellStyle cs = gridData.GetCellStyle(e.Row, e.Col);
				bool bIsBold = false;
				
				if (cs!=null)
				{
					bIsBold = cs.Font.Bold;
				}

				if (bIsBold == true)
				{
					txtEditor.Font = new Font(txtEditor.Font, FontStyle.Bold);
				}
				else
				{
					txtEditor.Font = new Font(txtEditor.Font, FontStyle.Regular);
				}
			} // if
		} // gridData_BeforeEdit
		#endregion


		#region IXPObserverCallback Members

		/// <summary>
		/// Signature used to marshal observer callbacks onto the UI thread through BeginInvoke.
		/// </summary>
		delegate void DoOnUpdateDelegate(int iVariable, enumSDKStdAttributeObserver enObserver, object newValue);

		/// <summary>
		/// Handles an observer update on the UI thread. Address XML goes to FillDTMAddressList, and
		/// value updates set the captions in header row 0.
		/// </summary>
		private void DoOnUpdate(int iVariable, enumSDKStdAttributeObserver enObserver, object newValue)
		{
			// get the sender
			if (enObserver == enumSDKStdAttributeObserver.enumSDK_UPDATEVIRT)
			{
				string xmldata;

				switch((OBSERVER)iVariable)
				{
					case OBSERVER.ADDRESS_DATA:
						// handling for the list of instrument names with there addresses ...
						xmldata = newValue as string;
						// Ignores values that are not strings, empty strings and XML identical to
						// the last load; any other string rebuilds all rows and drops unsaved
						// edits.
						if (xmldata != null && xmldata != "" && m_XmlData != xmldata)
						{
							m_XmlData = xmldata;
							FillDTMAddressList(xmldata);
						}

						break;

				}
			}
			else if (enObserver == enumSDKStdAttributeObserver.eSDK_VALUE)
			{
				switch((OBSERVER)iVariable)
				{
					case OBSERVER.COL_DEVICENAME:
						// Caption updates write only header row 0 and never touch device rows.
						gridData[0, CCOL_DTMNAME] = newValue.ToString();
						break;
					case OBSERVER.COL_TAG:
						gridData[0, CCOL_TAG] = newValue.ToString();
						break;
					case OBSERVER.COL_ADDRESS:
						gridData[0, CCOL_ADDRESS] = newValue.ToString();
						break;
					case OBSERVER.COL_UDP_ADDRESS:
						gridData[0, CCOL_UDPADDRESS] = newValue.ToString();
						break;
					case OBSERVER.COL_UDP_PORT:
						gridData[0, CCOL_UDPPORT] = newValue.ToString();
						break;
				} 
			}
		}


		/// <summary>
		/// Entry point for the observer framework. A disposed control ignores updates, and calls
		/// from another thread are queued to the UI thread with BeginInvoke, which does not wait
		/// for DoOnUpdate to finish.
		/// </summary>
		void IXPObserverCallback.OnUpdate(int iVariable, enumSDKStdAttributeObserver enObserver, object newValue)
		{
			if (this.IsDisposed)
				return;

			if (this.InvokeRequired)
			{
				BeginInvoke(new DoOnUpdateDelegate(DoOnUpdate), new object[] {iVariable, enObserver, newValue});
			}
			else
			{
				DoOnUpdate(iVariable, enObserver, newValue);
			}
		}


		#endregion


		#region Write values

		/// <summary>
		/// Builds two documents from the grid rows. The first holds each device element made by
		/// AddToXmlDoc plus the new values and is written to AddressDataUpdate. Only if that write
		/// returns true is the second, with the current values, written to AddressData, after which
		/// all cell styles are reset and the changed flag is cleared. Returns true only in that
		/// case.
		/// </summary>
		public bool WriteValue()
		{
			bool ok = false;

			CDeviceDescription dd = null;


			// create CXML-Document to save device descriptions AND write them to the device later ...
			XmlDocument				m_XmlDoc			= null;
			XmlElement				eDevices			= null;
			XmlElement				eDevice				= null;

			// create document an add declaration and root
			m_XmlDoc = new XmlDocument();
			m_XmlDoc.AppendChild ( m_XmlDoc.CreateXmlDeclaration("1.0", "", "") );
			eDevices = m_XmlDoc.CreateElement(CELEMENT_DEVICES);
			m_XmlDoc.AppendChild (eDevices);

			// create a second CXML-Document for saving addresses in the vendors document definition
			XmlDocument				m_XmlDoc2			= null;
			XmlElement				eDevices2			= null;
			XmlElement				eDevice2			= null;

			// create document an add declaration and root
			m_XmlDoc2 = new XmlDocument();
			m_XmlDoc2.AppendChild ( m_XmlDoc2.CreateXmlDeclaration("1.0", "", "") );
			eDevices2 = m_XmlDoc2.CreateElement(CELEMENT_DEVICES);
			m_XmlDoc2.AppendChild (eDevices2);


			// now add the items to the dom
			for(int i = 1; i < gridData.Rows.Count; i++)
			{
				// Rows without a CDeviceDescription in UserData are skipped and appear in neither
				// document.
				dd = gridData.Rows[i].UserData as CDeviceDescription;
				if (dd != null)
				{
					eDevice = dd.AddToXmlDoc(m_XmlDoc, eDevices);

					eDevice2 = m_XmlDoc2.CreateElement(CELEMENT_DEVICE);
					eDevices2.AppendChild(eDevice2);

					string tag = gridData[i, CCOL_TAG].ToString();
					// Tags longer than 32 characters are cut to their first 32, and the cut tag is
					// also put back into the grid so the display matches what is written; a
					// 40-character tag keeps characters 0 to 31.
					if (tag.Length > 32)
					{
						tag = tag.Substring(0, 32);
						gridData[i, CCOL_TAG] = tag;
					}

					eDevice.SetAttribute(CATTR_NEWTAG, tag);
					eDevice.SetAttribute(CATTR_NEWADDRESS, gridData[i, CCOL_ADDRESS].ToString());
					eDevice.SetAttribute(CATTR_NEWUDP_ADDRESS, gridData[i, CCOL_UDPADDRESS].ToString());
					eDevice.SetAttribute(CATTR_NEWUDP_PORT, gridData[i, CCOL_UDPPORT].ToString());

					eDevice2.SetAttribute(CATTR_SYSTEMTAG, dd.SystemTag);
					eDevice2.SetAttribute(CATTR_NAME, dd.DeviceName);
					eDevice2.SetAttribute(CATTR_ADDRESS, gridData[i, CCOL_ADDRESS].ToString());
					eDevice2.SetAttribute(CATTR_TAG, tag);
					eDevice2.SetAttribute(CATTR_UDP_ADDRESS, gridData[i, CCOL_UDPADDRESS].ToString());
					eDevice2.SetAttribute(CATTR_UDP_PORT, gridData[i, CCOL_UDPPORT].ToString());

					// update the cached-grid list - imperative, when no new settings are present, when resume action is pressed instead of apply !
					dd.Tag = tag;
					try
					{
						// An address that does not parse as a byte (0 to 255) leaves the cached
						// address unchanged; the same holds for a port that does not parse as an
						// Int32.
						dd.Address = Convert.ToByte(gridData[i, CCOL_ADDRESS].ToString());
					}
					catch
					{
					}
					dd.UdpAddress = gridData[i, CCOL_UDPADDRESS].ToString();
					try
					{
						dd.UdpPort = Convert.ToInt32(gridData[i, CCOL_UDPPORT].ToString());
					}
					catch
					{
					}

				}
			}

			// now apply new settings and write the xml definition !
			if (WriteVariable(enumSDKAccessType.enumSDKAccessRead, VAR.MenuConfiguration.ToString(), VAR.AddressDataUpdate.ToString(), m_XmlDoc.InnerXml) == true)
			{
				// This second write's result is not checked; the return value depends only on the
				// first write.
				m_VariableWriter.WriteVariable(enumSDKAccessType.enumSDKAccessRead, VAR.MenuConfiguration.ToString(), VAR.AddressData.ToString(), m_XmlDoc2.InnerXml);

				// the value was written data holder is free for update !
				for (int i=1; i<gridData.Cols.Count; i++)
				{
					C1.Win.C1FlexGrid.CellStyle cs = gridData.Cols[i].Style;
					
					for (int k=1; k<gridData.Rows.Count; k++)
					{
						gridData.SetCellStyle(k, i, cs);
					}
				}

				SetChanged(false);

				ok = true;
			}


			return ok;
		}

		#endregion


		#region IBaseVariable Implementierung
		
		/// <summary>
		/// Definiert ob der editierte Wert in dunkelrot dargestellt werden soll
		/// </summary>
		[ System.ComponentModel.DefaultValue(false)]
		bool IBaseVariable.ShowToBeWrittenState
		{
			// Like every setter of this interface, this one drops the assigned value; the getters
			// return fixed values.
			get
			{
				return false;
			}
			set
			{
			}
		}
	
		/// <summary>
		/// Name der Variable, ueber die das Control an das CW-Environment angebunden wird
		/// </summary>
		string IBaseVariable.VariableName
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Handling, wird z.Z. an GenericTemplateCommand genutzt
		/// </summary>
		enumHandling IBaseVariable.Handling
		{
			get
			{
				return enumHandling.ENABLED;
			}
			set
			{
			}
		}

		/// <summary>
		/// Bestimmt die Wertschreiben-Methode
		/// </summary>
		enumWriteValueMode IBaseVariable.WriteValueMode
		{
			get
			{
				return enumWriteValueMode.WriteValue;
			}
			set
			{
			}
		}

		/// <summary> 
		/// Wert zurueckgeben. Evtl. gepufferte Werte sollen verwendet werden. 
		/// </summary> 
		/// <param name="value">Gepufferter Wert</param>
		/// <returns>true, falls korrekt</returns>
		bool IBaseVariable.GetValue(ref object value)
		{
			// Values reach this control through the observers and leave it through WriteValue, not
			// through GetValue or SetValue.
			return false;
		}

		/// <summary> 
		/// Wert setzen.
		/// </summary> 
		/// <param name="value">Puffer</param>
		/// <returns>true, falls erfolgreich</returns>
		bool IBaseVariable.SetValue(object value)
		{
			return false;
		}

		/// <summary>
		/// Bestimmt, welche Art von Label benutzt werden soll
		/// </summary>
		enumSDKLabelUsage IBaseVariable.LabelUsage
		{
			get
			{
				return enumSDKLabelUsage.UNKNOWN;
			}
			set
			{
			}
		}

		/// <returns>true, falls korrekt sonst false</returns>
		bool IBaseVariable.ValidateVariable()
		{
			return false;
		}

		bool IBaseVariable.UseValidity
		{
			get
			{
				return false; 
			}
			set
			{
			}
		}

		/// <summary> 
		/// Verwerfen nicht uebernommenes veraenderter Variablenwert 
		/// (teilw. nicht implementiert)
		/// </summary> 
		/// <returns>true, falls der veraenderte Wert gepuffert worden ist</returns>
		bool IBaseVariable.DiscardUnsavedChanges()
		{
			return false;
		}

		/// <summary> 
		/// Lesender oder schreibender Name fuer die Variable (RDEXT/WREXT).
		/// </summary> 
		/// <returns>AccessType</returns>
		enumSDKAccessType IBaseVariable.AccessType
		{
			get
			{
				return enumSDKAccessType.enumSDKAccessRead;
			}
			set
			{
			}
		}

		/// <summary>
		/// Handling ((Set Fixed) Value, (Set Max) Range) verwenden
		/// </summary>
		bool IBaseVariable.UseHandling
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		#endregion

		/// <summary>
		/// Enter moves to the next cell and Escape checks whether the control is still changed.
		/// </summary>
		private void txtEditor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch(e.KeyChar)
			{
				// Enter moves one column to the right; in the last column it moves down one row
				// and stays in that column. In the last cell of the last row it does nothing.
				// Handled stops the text box from processing the key itself.
				case '\r':
					if(gridData.Col < (gridData.Cols.Count - 1))
					{
						gridData.Col++;
					}
					else if(gridData.Row < (gridData.Rows.Count - 1))
					{
						gridData.Row++;
					}
					e.Handled = true;
					break;

				// Escape compares the current cell with the baseline in the row's description. If
				// they match, the cell loses its bold marker and all device cells are scanned; the
				// changed flag is cleared only when no cell differs from its baseline.
				case (char)27:
					CDeviceDescription dd = null;
					int iRow = gridData.Row;
					int iColumn = gridData.Col;
					dd = gridData.Rows[iRow].UserData as CDeviceDescription;
					if (dd != null)
					{
						bool isEdited = false;
						byte btp;
						int itp;

						switch (gridData.Cols[iColumn].Name)
						{
							case CCOL_TAG:
								isEdited = dd.Tag != gridData[iRow, CCOL_TAG].ToString();
								break;

							// A value that is not a valid byte counts as 0, so text such as "abc"
							// is treated as unchanged when the cached address is 0; ports are
							// handled the same way as Int32 values.
							case CCOL_ADDRESS:
								try
								{
									btp = Convert.ToByte(gridData[iRow, CCOL_ADDRESS].ToString());
								}
								catch
								{
									btp = 0;
								}
								isEdited = dd.Address != btp;
								break;

							case CCOL_UDPADDRESS:
								isEdited = dd.UdpAddress != gridData[iRow, CCOL_UDPADDRESS].ToString();
								break;

							case CCOL_UDPPORT:
								try
								{
									itp = Convert.ToInt32(gridData[iRow, CCOL_UDPPORT].ToString());
								}
								catch
								{
									itp = 0;
								}
								isEdited = dd.UdpPort != itp;
								break;
						}

						if (isEdited == false)
						{
							// Resetting to the column style removes the bold Bold marker that
							// ChangeEdit set.
							gridData.SetCellStyle(iRow, iColumn, gridData.Cols[iColumn].Style);

							// Scans from row 1 and column 1, stopping at the first cell that
							// differs from its description; columns whose names match no case keep
							// the previous result.
							for(int iRowRun = 1; iRowRun < gridData.Rows.Count; iRowRun++)
							{
								dd = gridData.Rows[iRowRun].UserData as CDeviceDescription;

								for(int iColRun = 1; iColRun < gridData.Cols.Count; iColRun++)
								{
									switch (gridData.Cols[iColRun].Name)
									{
										case CCOL_TAG:
											isEdited = dd.Tag != gridData[iRowRun, CCOL_TAG].ToString();
											break;

										case CCOL_ADDRESS:
											try
											{
												btp = Convert.ToByte(gridData[iRowRun, CCOL_ADDRESS].ToString());
											}
											catch
											{
												btp = 0;
											}
											isEdited = dd.Address != btp;
											break;

										case CCOL_UDPADDRESS:
											isEdited = dd.UdpAddress != gridData[iRowRun, CCOL_UDPADDRESS].ToString();
											break;

										case CCOL_UDPPORT:
											try
											{
												itp = Convert.ToInt32(gridData[iRowRun, CCOL_UDPPORT].ToString());
											}
											catch
											{
												itp = 0;
											}
											isEdited = dd.UdpPort != itp;
											break;
									}

									if (isEdited == true)
									{
										break;
									}
								}

								if (isEdited == true)
								{
									break;
								}
							}
							// Clearing goes through SetChanged, so listeners are told only if the
							// control had been marked as changed.
							if (isEdited == false)
							{
								SetChanged(false);
							}
						}
					}
					// Thats it !
					break;

			}
		}

	}
}
