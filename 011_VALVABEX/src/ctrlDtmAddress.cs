/*
 * Shows a table of devices with their name, tag and bus address, lets the user edit tag and
 * address, and sends the edited list back as XML. OnInitialized registers observers: four set the
 * button text and column captions, and one delivers the device list as XML. FillDTMAddressList
 * parses that XML into CDeviceDescription objects, and RefreshList turns them into grid rows below
 * the header row, each row carrying its object in UserData. Editing a cell makes it bold and sets
 * m_Changed, which together with m_Locked decides whether the download button is enabled. The
 * download handler rebuilds a Devices document with the new tag and address per row, writes it
 * back, copies the values into the descriptions and clears the bold marks; Escape can clear the
 * changed state when no row differs any more.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Controls;
using System.Xml;

namespace VALVABEX
{
	/// <summary>
	/// Summary description for ctrlDtmAddress.
	/// </summary>
	[	  
	ToolboxItem(false)
	]
	public class ctrlDtmAddress : ctrlCustomBase
	{
		#region Member-Variables

		/// <summary>
		/// Column names as given in the grid's ColumnInfo; cells are indexed by these names, so the
		/// two must match.
		/// </summary>
		private const string CCOL_DTMNAME = "DTMNAME";
		private const string CCOL_TAG = "TAG";
		private const string CCOL_ADDRESS = "ADDRESS";

		private const string _cstrELEMENT_DEVICES = "Devices";
		private const string _cstrELEMENT_DEVICE = "Device";
		private const string _cstrATTR_NEWTAG = "newTag";
		private const string _cstrATTR_NEWADDRESS = "newAddress";
		#region DTM Control Names

		/// <summary>
		/// Identifiers of the values observed through AddObserver or written through WriteValue.
		/// </summary>
		private const string CVAR_DTM_READ_DATA				= "AddressData";
		private const string CVAR_DTM_WRITE_DATA			= "AddressDataUpdate";
		private const string CVAR_DTM_BUTTON_DOWNLOAD		= "button_dtmaddress_download";
		private const string CVAR_DTM_COL_DEVICE			= "var_device_name";
		private const string CVAR_DTM_COL_TAG				= "__DDC__TAG";
		private const string CVAR_DTM_COL_SHORTADDRESS		= "__DDC__BUS_ADDRESS";
		#endregion

		private System.Windows.Forms.TextBox txtEditor;
		private System.Windows.Forms.Panel panelLeftSep;
		private System.Windows.Forms.ImageList imgLstState;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btDownload;
		private C1.Win.C1FlexGrid.C1FlexGrid gridData;
		private System.Windows.Forms.Panel panelRightSep;
		
		/// <summary>
		/// Parsed descriptions in grid order: element i is shown in row i+1.
		/// </summary>
		private ArrayList m_InstrumentList = null;
		/// <summary>
		/// Last XML text received, used to skip repeated notifications of the same list.
		/// </summary>
		private string m_XmlData = "";
		/// <summary>
		/// Set while RefreshList rebuilds the rows, so the grid handlers neither start editing nor
		/// flag changes.
		/// </summary>
		private bool m_BlockUpdates = false;
		/// <summary>
		/// True once a cell was edited and not yet downloaded; together with m_Locked it sets
		/// btDownload.Enabled.
		/// </summary>
		private bool m_Changed = false;
		private bool m_Locked = false;

		#endregion

		#region Construction
		public ctrlDtmAddress() : base()
		{
			// This call is required by the Windows Forms Designer.
			InitializeComponent();

			// The designer size becomes the minimum size.
			this.SetMinSize(this.Width, this.Height);

			// Column 0 holds the read-only device name and gets the Locked style; row 0 is the
			// caption row.
			this.gridData.Cols[0].Style = this.gridData.Styles["Locked"];
			this.gridData.Rows[0].Style = this.gridData.Styles["Headline"];

			//start height of textbox
			this.gridData.Rows[0].Height = this.txtEditor.Height;

			//Headline for editbox
			this.gridData.SetCellStyle(0, 0, "Headline"); 
		}

		#endregion

		#region Overrides
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		} //Dispose

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctrlDtmAddress));
			this.gridData = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btDownload = new System.Windows.Forms.Button();
			this.panelLeftSep = new System.Windows.Forms.Panel();
			this.panelRightSep = new System.Windows.Forms.Panel();
			this.imgLstState = new System.Windows.Forms.ImageList(this.components);
			this.txtEditor = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridData
			// 
			this.gridData.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.gridData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gridData.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.gridData.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:273;AllowSorting:False;Name:\"DTMNAME\";Caption:\"Device Name\";AllowDragging:False;AllowEditing:False;DataType:System.String;TextAlign:LeftCenter;}\t1{Width:123;AllowSorting:False;Name:\"TAG\";Caption:\"Tag\";AllowDragging:False;DataType:System.String;TextAlign:LeftCenter;}\t2{AllowSorting:False;Name:\"ADDRESS\";Caption:\"Address\";AllowDragging:False;DataType:System.Byte;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t";
			this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridData.EditOptions = C1.Win.C1FlexGrid.EditFlags.None;
			this.gridData.ExtendLastCol = true;
			this.gridData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.gridData.Location = new System.Drawing.Point(8, 32);
			this.gridData.Name = "gridData";
			this.gridData.Rows.Count = 1;
			this.gridData.Rows.DefaultSize = 17;
			this.gridData.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			this.gridData.ShowSort = false;
			this.gridData.Size = new System.Drawing.Size(432, 56);
			this.gridData.StyleInfo = "Normal{Display:Stack;Font:Microsoft Sans Serif, 8.25pt;BackColor:Window;Border:Flat,1,ControlDark,Both;}\tAlternate{}\tFixed{BackColor:Control;ForeColor:WindowText;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tFocus{}\tEditor{}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tNewRow{}\tEmptyArea{BackColor:Transparent;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\tHeadline{TextAlign:LeftBottom;WordWrap:True;}\tLocked{BackColor:Control;}\tBold{Font:Microsoft Sans Serif, 8.25pt, style=Bold;TextAlign:LeftCenter;}\t";
			this.gridData.TabIndex = 2;
			this.gridData.TabStop = false;
			this.gridData.Tree.Column = 1;
			this.gridData.Tree.Indent = 16;
			this.gridData.Click += new System.EventHandler(this.gridData_Click);
			this.gridData.ChangeEdit += new System.EventHandler(this.gridData_ChangeEdit);
			this.gridData.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridData_BeforeEdit);
			this.gridData.EnterCell += new System.EventHandler(this.gridData_EnterCell);
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btDownload);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelButtons.Location = new System.Drawing.Point(8, 0);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(432, 32);
			this.panelButtons.TabIndex = 4;
			// 
			// btDownload
			// 
			this.btDownload.Enabled = false;
			this.btDownload.Location = new System.Drawing.Point(228, 4);
			this.btDownload.Name = "btDownload";
			this.btDownload.Size = new System.Drawing.Size(196, 24);
			this.btDownload.TabIndex = 2;
			this.btDownload.Text = "#Update DTMs#";
			this.btDownload.Click += new System.EventHandler(this.btDownload_Click);
			// 
			// panelLeftSep
			// 
			this.panelLeftSep.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeftSep.Location = new System.Drawing.Point(0, 0);
			this.panelLeftSep.Name = "panelLeftSep";
			this.panelLeftSep.Size = new System.Drawing.Size(8, 88);
			this.panelLeftSep.TabIndex = 3;
			// 
			// panelRightSep
			// 
			this.panelRightSep.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRightSep.Location = new System.Drawing.Point(440, 0);
			this.panelRightSep.Name = "panelRightSep";
			this.panelRightSep.Size = new System.Drawing.Size(8, 88);
			this.panelRightSep.TabIndex = 5;
			// 
			// imgLstState
			// 
			this.imgLstState.ImageSize = new System.Drawing.Size(16, 16);
			this.imgLstState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstState.ImageStream")));
			this.imgLstState.TransparentColor = System.Drawing.Color.Transparent;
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
			// ctrlDtmAddress
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.txtEditor);
			this.Controls.Add(this.gridData);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.panelLeftSep);
			this.Controls.Add(this.panelRightSep);
			this.Name = "ctrlDtmAddress";
			this.Size = new System.Drawing.Size(448, 88);
			((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			if (this.panelButtons != null)
			{
				try
				{
					// Keeps the button at the right edge of its panel; for example, a panel width
					// of 432 and a button width of 196 give Left 236.
					this.btDownload.Left = this.panelButtons.Width - this.btDownload.Width;
				}
				catch
				{
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			try
			{
				// Row 0 is the header, so more than one row means at least one device; editing
				// starts on its Tag cell.
				if (this.gridData.Rows.Count > 1)
				{
					this.gridData.StartEditing(1, 1);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// The first four observers carry localized text for the button and captions; the fifth
		/// reads the XML device list.
		/// </summary>
		protected override void OnInitialized()
		{
			// button for updating the DTMs
			AddObserver(CVAR_DTM_BUTTON_DOWNLOAD,
				enumSDKStdAttributeObserver.eSDK_VALUE |
				enumSDKStdAttributeObserver.enumObserverLocalizedValue |
				enumSDKStdAttributeObserver.enumObserverIndex,
				new ObserverValueChangedEventHandler(OnLabelChanged));

			// headers for the list (DTM Description, Device Tag, Device Address)
			AddObserver(CVAR_DTM_COL_DEVICE, 
				enumSDKStdAttributeObserver.eSDK_VALUE |
				enumSDKStdAttributeObserver.enumObserverLocalizedValue |
				enumSDKStdAttributeObserver.enumObserverIndex,
				new ObserverValueChangedEventHandler(OnLabelChanged));

			AddObserver(CVAR_DTM_COL_TAG, 
				enumSDKStdAttributeObserver.eSDK_VALUE |
				enumSDKStdAttributeObserver.enumObserverLocalizedValue |
				enumSDKStdAttributeObserver.enumObserverIndex,
				new ObserverValueChangedEventHandler(OnLabelChanged));

			AddObserver(CVAR_DTM_COL_SHORTADDRESS, 
				enumSDKStdAttributeObserver.eSDK_VALUE |
				enumSDKStdAttributeObserver.enumObserverLocalizedValue |
				enumSDKStdAttributeObserver.enumObserverIndex,
				new ObserverValueChangedEventHandler(OnLabelChanged));

			// Read XML-formatted information from device configuration file
			AddObserver(CVAR_DTM_READ_DATA, 
				enumSDKAccessType.enumSDKAccessRead, 
				enumSDKStdAttributeObserver.eSDK_VALUE,
				new ObserverValueChangedEventHandler(OnDTMAddressListChanged));

			// We do NOT need an observation of the widget itself, since this just processes the responses of the manager and does not warrant an update itself

		} //OnInitialized

		/// <summary>
		/// While locked, the button stays disabled even if changes are pending.
		/// </summary>
		protected override void OnLockGuiChanged(bool locked)
		{
			m_Locked = locked;

			this.gridData.Enabled = !locked;

			this.btDownload.Enabled = (!locked && m_Changed);
		}
		#endregion

		#region Overridable event handler
		private void OnDTMAddressListChanged(
			IObserver sender, CObserverValueChangedEventArgs e)
		{
			string xmldata = e.NewValue as string;

			// Null, empty and unchanged XML are ignored, so the same list arriving again does not
			// rebuild the grid and discard edits.
			if (xmldata != null && xmldata != "" && m_XmlData != xmldata)
			{
				m_XmlData = xmldata;
				this.FillDTMAddressList(xmldata);
			}
		}
		private void OnLabelChanged(
			IObserver sender, CObserverValueChangedEventArgs e)
		{
			// Only string values that differ from the old value are applied; the identifier
			// decides whether the button text or one of the three captions in row 0 is set.
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				string strNew = e.NewValue as string;

				if (strNew != null)
				{

					if (e.DDIdentifier == CVAR_DTM_BUTTON_DOWNLOAD)
					{
						this.btDownload.Text = (string)e.NewValue;
					}
					else if (e.DDIdentifier == CVAR_DTM_COL_DEVICE)
					{
						this.gridData[0, CCOL_DTMNAME] = (string)e.NewValue;
					}	
					else if (e.DDIdentifier == CVAR_DTM_COL_TAG)
					{
						this.gridData[0, CCOL_TAG] = (string)e.NewValue;
					}	
					else if (e.DDIdentifier == CVAR_DTM_COL_SHORTADDRESS)
					{
						this.gridData[0, CCOL_ADDRESS] = (string)e.NewValue;
					}	
				}
			}
		}
		#endregion

		#region Implementation
		private void SetChanged(bool changed)
		{
			// Acts only on a transition; the button ends up enabled only when changed is true and
			// the GUI is not locked.
			if (m_Changed != changed)
			{
				m_Changed = changed;
				this.btDownload.Enabled = (m_Locked) ? false : (changed);
			}
		}
		private void FillDTMAddressList(string xmldata)
		{
			XmlDataDocument doc = null;

			this.m_InstrumentList = new ArrayList();
			doc		= new XmlDataDocument();
			// With no resolver, external resources named in the XML are not loaded. LoadXml throws
			// on malformed text, and nothing here catches it.
			doc.XmlResolver = null;

			doc.LoadXml(xmldata);

			// "//Device" selects Device elements at any depth in document order, and each one
			// becomes a description.
			XmlNodeList xnl = doc.SelectNodes("//" + _cstrELEMENT_DEVICE);

			foreach(XmlElement xe in xnl)
			{
				m_InstrumentList.Add(
					new CDeviceDescription(
					xe));
			}

			this.RefreshList();
		}
		private void RefreshList()
		{
			int i = 0;
			CDeviceDescription cdesc = null;

			m_BlockUpdates = true;
			this.gridData.SuspendLayout();

			// Removes every data row, keeping only header row 0.
			while (this.gridData.Rows.Count > 1)
				this.gridData.Rows.Remove(1);
			
			{
				for (i = 0; i < m_InstrumentList.Count; i++)
				{
					cdesc = (CDeviceDescription)this.m_InstrumentList[i];

					AddTreeEntry(cdesc);
				}
			}
			this.gridData.ResumeLayout();
			m_BlockUpdates = false;
		}
		private void AddTreeEntry(CDeviceDescription cdesc)
		{
			int idx = 0;
			this.gridData.Rows.Add();

			idx = this.gridData.Rows.Count - 1;

			this.gridData[idx, CCOL_DTMNAME] = cdesc.DTMName;
			this.gridData[idx, CCOL_TAG] = cdesc.Tag;
			this.gridData[idx, CCOL_ADDRESS] = cdesc.Address;

			// The description stays with its row so later handlers can compare edited cells
			// against it.
			this.gridData.Rows[idx].UserData = cdesc;

			// Rows are as tall as the text box so the shared editor fits.
			this.gridData.Rows[idx].Height = this.txtEditor.Height;
			this.gridData.Rows[idx].Editor = this.txtEditor;
		}
		#endregion

		#region Event Handlers
		private void btDownload_Click(object sender, System.EventArgs e)
		{
			//recreate the XML file
			XmlDocument doc = null;
			XmlElement xRoot = null;
			XmlElement xElem = null;
			CDeviceDescription cdesc = null;

			doc = new XmlDocument();

			//create header
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));

			//create root node
			xRoot = doc.CreateElement(_cstrELEMENT_DEVICES);
			// Root Devices element; each description adds its own element under it.
			doc.AppendChild(xRoot);

			// Starts at 1 to skip the header row.
			for(int i = 1; i < this.gridData.Rows.Count; i++)
			{
				cdesc = gridData.Rows[i].UserData as CDeviceDescription;

				if (cdesc != null)
				{
					xElem = cdesc.AddToXmlDoc(doc, xRoot);
					// newTag and newAddress hold the grid values as text, next to the data that
					// AddToXmlDoc writes.
					xElem.SetAttribute(_cstrATTR_NEWTAG, this.gridData[i, CCOL_TAG].ToString());
					xElem.SetAttribute(_cstrATTR_NEWADDRESS, this.gridData[i, CCOL_ADDRESS].ToString());

					cdesc.SetTag(this.gridData[i, CCOL_TAG].ToString());
					try
					{
						// Text that is not a number from 0 to 255, such as "300" or "ab", throws;
						// the catch keeps the old Address while the XML still carries the text.
						cdesc.Address = Convert.ToByte(this.gridData[i, CCOL_ADDRESS].ToString());
					}
					catch
					{
					}
				}
			}
						
			this.WriteValue(CVAR_DTM_WRITE_DATA, doc.InnerXml);

			// From column 1 on, every data cell gets its column style back, which removes the bold
			// marks set in gridData_ChangeEdit.
			for (int j = 1; j < this.gridData.Cols.Count; j++)
			{
				C1.Win.C1FlexGrid.CellStyle s = this.gridData.Cols[j].Style;

				for (int i = 1; i < this.gridData.Rows.Count; i++)
				{
					this.gridData.SetCellStyle(i, j, s);
				}
			}


			this.SetChanged(false);
		}

		//open the editbox to edit the text 
		private void gridData_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Editing starts only in data cells outside the name column, and never while rows
				// are being rebuilt.
				if (this.gridData.Row > 0 && this.gridData.Col > 0
					&& !m_BlockUpdates)
				{
					this.gridData.StartEditing();
				}
			}
			catch(Exception)
			{
			}
		}

		private void gridData_EnterCell(object sender, System.EventArgs e)
		{
			//open the editbox to edit the text 
			try
			{
				if (this.gridData.Row > 0 && this.gridData.Col > 0
					&& !m_BlockUpdates)
				{
					this.gridData.StartEditing();
				}
			}
			catch(Exception)
			{
			}
		}

		private void gridData_ChangeEdit(object sender, System.EventArgs e)
		{
			if (!m_BlockUpdates)
			{
				C1.Win.C1FlexGrid.CellStyle s = this.gridData.GetCellStyle(this.gridData.Row, this.gridData.Col);
				bool bNormalStyle = true;

				this.SetChanged(true);
				if (s != null)
				{
					// A bold font marks a cell as already modified, so the style and editor font
					// are set only on the first change.
					if (s.Font.Bold)
						bNormalStyle = false;
				}

				if (bNormalStyle)
				{
					this.gridData.SetCellStyle(this.gridData.Row, this.gridData.Col, this.gridData.Styles["Bold"]); //flag this cell as modified
					this.txtEditor.Font = new System.Drawing.Font(this.txtEditor.Font, System.Drawing.FontStyle.Bold);
				}
			}
		}

		private void gridData_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (this.txtEditor != null)
			{
				// The editor takes the cell's weight, so a modified cell is edited in bold and an
				// untouched one in regular.
				C1.Win.C1FlexGrid.CellStyle styleCell = this.gridData.GetCellStyle(e.Row, e.Col);
				bool bBold = false;

				if (styleCell != null)
				{
					bBold = styleCell.Font.Bold;
				}

				if (bBold)
				{
					this.txtEditor.Font = new System.Drawing.Font(this.txtEditor.Font, System.Drawing.FontStyle.Bold);
				}
				else
				{
					this.txtEditor.Font = new System.Drawing.Font(this.txtEditor.Font, System.Drawing.FontStyle.Regular);
				}
			}
		}

		private void txtEditor_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				// Enter moves one column right; at the last column it moves down one row and keeps
				// the column, for example from row 1 column 2 to row 2 column 2.
				case '\r':
					if (this.gridData.Col < this.gridData.Cols.Count - 1)
						this.gridData.Col++;
					else if (this.gridData.Row < this.gridData.Rows.Count - 1)
						this.gridData.Row++;
					e.Handled = true; break;
				// Escape: if the current cell matches its description again, its style is reset
				// and all rows are checked.
				case (char)27:
					//reset the style of the cell
					CDeviceDescription cdesc = null;
					int iRow = this.gridData.Row;
					int iCol = this.gridData.Col;

					cdesc = this.gridData.Rows[iRow].UserData as CDeviceDescription;

					if (cdesc != null)
					{
						bool bMod = false;
						byte bShortAddress = 0;

						// Only Tag and Address are compared; text that fails Convert.ToByte counts
						// as address 0, so "abc" equals a stored address of 0.
						switch (this.gridData.Cols[iCol].Name)
						{
							case CCOL_TAG:
								bMod = cdesc.Tag != this.gridData[iRow, CCOL_TAG].ToString();
								break;
							case CCOL_ADDRESS:
								try
								{
									bShortAddress = Convert.ToByte( this.gridData[iRow, CCOL_ADDRESS].ToString());
								}
								catch
								{
									bShortAddress = 0;
								}
								bMod = (cdesc.Address != bShortAddress);
								break;
						}

						if (!bMod)
						{
							this.gridData.SetCellStyle(iRow, iCol, this.gridData.Cols[iCol].Style);
					
							// The scan stops at the first Tag or Address that differs from its
							// description; only when none differs is the changed state cleared and
							// the button disabled.
							for (int i = 1; i < this.gridData.Rows.Count; i++)
							{
								cdesc = this.gridData.Rows[i].UserData as CDeviceDescription;

								for (int j = 1; j < this.gridData.Cols.Count; j++)
								{
									switch (this.gridData.Cols[j].Name)
									{
										case CCOL_TAG:
											bMod = cdesc.Tag != this.gridData[i, CCOL_TAG].ToString();
											break;
										case CCOL_ADDRESS:
											try
											{
												bShortAddress = Convert.ToByte( this.gridData[i, CCOL_ADDRESS].ToString());
											}
											catch
											{
												bShortAddress = 0;
											}
											bMod = (cdesc.Address != bShortAddress);
											break;
									}
									if (bMod)
										break;
								}
								if (bMod)
									break;
							}
							
							if (!bMod)
								this.SetChanged(false);
						}
					}
					break;
			}
		}
		#endregion

	}
}

// ===========================================================================
// End of ctrlDtmAddress.cs
// ===========================================================================
