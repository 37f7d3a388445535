using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using C1.Win.C1FlexGrid;
using ZenbeFen.WinForms.Controls;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.Framework.Observation;
using SDKTYPELIBLib;


namespace VALVABEX
{
    /// <summary>
    /// Custom Control to set and modify poling Addresses of Devices
    /// </summary>
    /// 
    public class ctrlDeviceAddress : ctrlCustomBase
    {
        #region Attributes
        // Attribute names for the Filter XML info
        private const string CCOL_DTMNAME = "DTMNAME";
        private const string CCOL_TAG = "TAG";
        private const string CCOL_ADDRESS = "ADDRESS";
        private const string CCOL_MANUFACTURER = "MANUFACTURER";

        // Xml Element names
        private const string _cstrELEMENT_DEVICES = "Devices";
        private const string _cstrELEMENT_DEVICE = "Device";

        private const string _cstrATTR_NEWTAG = "newTag";
        private const string _cstrATTR_NEWADDRESS = "newAddress";

        /// <summary>
        /// Index of the EditState column, which is also the last read-only column and holds the
        /// status icon.
        /// </summary>
        private const int _LastReadOnlyColumnIndex = 3;
        private const int _MaxOfAddressForHart6AndAbove = 63;
        private const int _MaxOfAddressForHart5andBelow = 15;

        // editable address column index
        private const int _AddressColumIndex = 4;

        // Control variables
        private const string CVAR_DTM_BUTTON_DOWNLOAD = "button_deviceaddress_download";
        private const string CMETHOD_READLIVELIST = "method_refresh_live_list";
        private const string CVAR_DEVICE_WRITE_DATA = "DeviceAddressDataUpdate";
        public const string CVAR_DEVICE_READ_DATA = "DeviceAddressData";

        // Maximum number of characters for the address cell
        private const int _MaxAddressCharacter = 2;        
        
        // Possible status of the address cell
        private enum enumState : int
        {
            Idle = 0,
            ToBeWritten = 1,
            Edit = 2,
            Error = 3
        }

        // Status of the address cell while the user is editing an address
        private const int _EditStatusEdit = 0;
        private const int _EditStatusError = 1;
        private const int _EditStatusToBeWritten = 2;

        // Command revision level of HART 6 for Polling address upto or above 6
        private const int _Hart6CommandRevisionlevel = 6;

        // controlVariables to be observed pickd up from GUI_MANIFEST
        private const string CVAR_DTM_COL_DEVICE = "var_device_name";
        private const string CVAR_DTM_COL_TAG = "__DDC__TAG";
        private const string CVAR_DTM_COL_SHORTADDRESS = "__DDC__BUS_ADDRESS";
        private const string CVAR_DTM_COL_MANUFACTURER = "var_manufacturer";
        private const string CVAR_DTM_PRESS_ENTER_TO_ACCEPT = "label_press_enter_to_accept";
        private const string CVAR_DTM_PRESS_ESCAPE_TO_CANCEL = "label_press_escape_to_cancel";

        private TextBox txtEditor;
        private Panel panelLeftSep;
        private Panel panelButtons;
        private Button btDownload;
        private C1FlexGrid gridData;
        private Panel panelRightSep;
        private ImageList _editStatusIcons;

        // current adddress edit status of the cell
        private enumState lastEditStatus;

        // address edit status of the cell when pressed escape key
        private enumState undoEditStatus;    

        // download button enable status when pressed escape key        
        private bool undoButtonStatus;

        #endregion

        private ZenbeFen.WinForms.Controls.ToolTipManager _editStatusToolTip;

        // flag to indicate the address entered is editable or not
        private bool _EditPolingAddress = true;

        ArrayList m_InstrumentList = null;	        // list of transmitters
        bool m_DeviceListObserverAdded = false;
        string m_XmlData = "";

        bool m_BlockUpdates = false;
        bool m_Changed = false;

        bool m_Locked = false;

        String _pressEnterToAcccept = "";
        String _pressEscapeToCancel = "";

        // The current contents of the text editor
        String _currentTextEditorValue = null;

        // The last contents of the text editor
        String _lastTextEditorValue = null;

        // the last row index
        int _lastSelectedColumn = 0;

        private System.ComponentModel.IContainer components = null;

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ctrlDeviceAddress()
        {
            // Initialize Visual Studio Helper variables
            InitializeComponent();

            // sets the minimum widht and height of the Custom controll
            SetMinSize(Width, Height);            

            // Set the style of the colums to "non editable" (the rest of the columns is editable by default
            for (int col = 0; col <= _LastReadOnlyColumnIndex; col++)
            {
                // Columns 0 to 3 are read-only; column 4 holds the editable address.
                gridData.Cols[col].Style = gridData.Styles["Locked"];
            }

            // Set the headline style            
            gridData.Rows[0].Style = gridData.Styles["Headline"];

            // set the height of the headline the same as the height of the editors
            gridData.Rows[0].Height = txtEditor.Height;

            // set the Tag column caption in bold
            gridData.SetCellStyle(0, 0, "Headline");
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion Dispose

        #region InitializeComponent
        /// <summary>
        /// Helper method for Visual Studios Custom Control
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctrlDeviceAddress));
            this.gridData = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btDownload = new System.Windows.Forms.Button();
            this.panelLeftSep = new System.Windows.Forms.Panel();
            this.panelRightSep = new System.Windows.Forms.Panel();
            this.txtEditor = new System.Windows.Forms.TextBox();
            this._editStatusToolTip = new ZenbeFen.WinForms.Controls.ToolTipManager(this.components);
            this._editStatusIcons = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridData
            // 
            this.gridData.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridData.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.gridData.ColumnInfo = "5,3,0,0,0,85,Columns:0{Width:201;AllowSorting:False;Name:\"DTMNAME\";Caption:\"Devi" +
                "ce Name\";AllowDragging:False;AllowEditing:False;DataType:System.String;TextAlig" +
                "n:LeftCenter;}\t1{Width:123;AllowSorting:False;Name:\"MANUFACTURER\";Caption:\"Manu" +
                "factuer\";AllowDragging:False;AllowEditing:False;DataType:System.String;TextAlig" +
                "n:LeftCenter;}\t2{Width:103;AllowSorting:False;Name:\"TAG\";Caption:\"Tag\";AllowDra" +
                "gging:False;AllowEditing:False;DataType:System.String;TextAlign:LeftCenter;}\t3{" +
                "Width:20;AllowSorting:False;Name:\"EditState\";AllowDragging:False;AllowEditing:F" +
                "alse;TextAlign:CenterCenter;TextAlignFixed:CenterCenter;ImageAlign:CenterCenter;" +
                "ImageAlignFixed:CenterCenter;}\t4{Width:67;AllowSorting:False;Name:\"ADDRESS\";Capt" +
                "ion:\"Address\";AllowDragging:False;DataType:System.String;TextAlign:LeftCenter;T" +
                "extAlignFixed:LeftCenter;}\t";
            this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridData.EditOptions = C1.Win.C1FlexGrid.EditFlags.None;
            this.gridData.ExtendLastCol = true;
            this.gridData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.gridData.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.gridData.Location = new System.Drawing.Point(8, 32);
            this.gridData.Name = "gridData";
            this.gridData.Rows.Count = 1;
            this.gridData.Rows.DefaultSize = 17;
            this.gridData.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.gridData.ShowSort = false;
            this.gridData.Size = new System.Drawing.Size(464, 56);
            this.gridData.StyleInfo = "Normal{Display:Stack;Font:Microsoft Sans Serif, 8.25pt;BackColor:Window;Border:Fl" +
                "at,1,ControlDark,Both;}\tAlternate{}\tFixed{BackColor:Control;ForeColor:WindowText" +
                ";}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tFocus{}\tEditor{}\tSea" +
                "rch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tNewRo" +
                "w{}\tEmptyArea{BackColor:Transparent;}\tGrandTotal{BackColor:Black;ForeColor:Whit" +
                "e;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:C" +
                "ontrolDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:W" +
                "hite;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColo" +
                "r:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColo" +
                "r:White;}\tHeadline{TextAlign:LeftBottom;WordWrap:True;}\tLocked{BackColor:Control;" +
                "}\tBold{Font:Microsoft Sans Serif, 8.25pt, style=Bold;TextAlign:LeftCenter;}\t";
            this.gridData.TabIndex = 2;
            this.gridData.TabStop = false;
            this.gridData.Tree.Column = 1;
            this.gridData.Tree.Indent = 16;
            this.gridData.Click += new System.EventHandler(this.gridData_Click);
            this.gridData.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridData_AfterEdit);
            this.gridData.ChangeEdit += new System.EventHandler(this.gridData_ChangeEdit);
            this.gridData.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridData_BeforeEdit);
            this.gridData.LostFocus += new System.EventHandler(this.gridData_LostFocus);
            this.gridData.EnterCell += new System.EventHandler(this.gridData_EnterCell);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btDownload);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(8, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(464, 32);
            this.panelButtons.TabIndex = 4;
            // 
            // btDownload
            // 
            this.btDownload.Location = new System.Drawing.Point(260, 4);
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
            this.panelRightSep.Location = new System.Drawing.Point(472, 0);
            this.panelRightSep.Name = "panelRightSep";
            this.panelRightSep.Size = new System.Drawing.Size(8, 88);
            this.panelRightSep.TabIndex = 5;
            // 
            // txtEditor
            // 
            this.txtEditor.Location = new System.Drawing.Point(0, 0);
            this.txtEditor.Name = "txtEditor";            
            this.txtEditor.TabIndex = 0;
            this.txtEditor.Text = "";                                    
            this.txtEditor.Visible = false;
            this.txtEditor.LostFocus += new System.EventHandler(this.txtEditor_LostFocus);
            this.txtEditor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEditor_KeyPress);                        
            // 
            // _editStatusToolTip
            // 
            this._editStatusToolTip.AutoPopDelay = 5000;
            this._editStatusToolTip.InitialDelay = 0;
            this._editStatusToolTip.IsBalloon = true;
            this._editStatusToolTip.MaxWidth = 400;
            this._editStatusToolTip.ReshowDelay = 0;
            // 
            // _editStatusIcons
            // 
            this._editStatusIcons.ImageSize = new System.Drawing.Size(16, 16);
            this._editStatusIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_editStatusIcons.ImageStream")));
            this._editStatusIcons.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // ctrlDeviceAddress            
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.txtEditor);
            this.Controls.Add(this.gridData);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelLeftSep);
            this.Controls.Add(this.panelRightSep);
            this.Name = "ctrlDeviceAddress";
            this.Size = new System.Drawing.Size(480, 88);
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent

        #region Protected methodes
        /// <summary>
        /// Called if the window is resized.       
        /// </summary>
        /// <param name="e">Event Parameters</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);

            if (panelButtons != null)
            {
                try
                {
                    // The download button is kept right-aligned in the button panel.
                    btDownload.Left = panelButtons.Width - btDownload.Width;
                }
                catch
                {
                }
            }
            
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);

            // select first cell with editable address
            try
            {
                if (gridData.Rows.Count > 1)
                {
                    // Row 1 is the first data row; editing starts only when at least one device is
                    // listed.
                    gridData.StartEditing(1, _AddressColumIndex);
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void OnInitialized()
        {
            // Label changed event to be observed
            AddObserver(CVAR_DTM_BUTTON_DOWNLOAD, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));
            AddObserver(CVAR_DTM_COL_DEVICE, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));
            AddObserver(CVAR_DTM_COL_TAG, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));
            AddObserver(CVAR_DTM_COL_SHORTADDRESS, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));            
            AddObserver(CVAR_DTM_COL_MANUFACTURER, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));            
            AddObserver(CVAR_DTM_PRESS_ENTER_TO_ACCEPT, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));
            AddObserver(CVAR_DTM_PRESS_ESCAPE_TO_CANCEL, enumSDKStdAttributeObserver.eSDK_VALUE | enumSDKStdAttributeObserver.enumObserverLocalizedValue | enumSDKStdAttributeObserver.enumObserverIndex, new ObserverValueChangedEventHandler(OnLabelChanged));
            
            // call once to set initial data
            ExecuteObject(CMETHOD_READLIVELIST, null, new EventHandler(OnRefreshLivelist) );
        }

        protected override void OnLockGuiChanged(bool locked)
        {
            m_Locked = locked;
            gridData.Enabled = !locked;
            // When unlocked, the button is enabled again only if there are unsent changes.
            btDownload.Enabled = !locked && m_Changed;
        }
        #endregion Protected methodes

        #region Private methodes
        
        /// <summary>
        /// If the Device list has been updatet the new data is written to the Controll
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRefreshLivelist(object sender, EventArgs e)
        {
            CSdkAsyncStatus status = sender as CSdkAsyncStatus;
            
            if (status != null)
            {
                // The observer on the device list is added only once, and only after the refresh
                // request is no longer in the sent or sending state, so the list is not read
                // before data arrives.
                if ((status.Status != enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING) &&
                    (status.Status != enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED) &&
                    (m_DeviceListObserverAdded == false))	// wait with populating device list until reception of data
                {
                    m_DeviceListObserverAdded = true;
                    AddObserver(CVAR_DEVICE_READ_DATA, enumSDKAccessType.enumSDKAccessRead, enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(OnDeviceAddressListChanged));
                }
            }
        }

        /// <summary>
        /// Observer refresh event for address list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeviceAddressListChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            string xmldata = e.NewValue as string;

            // Only update if the contents of the xml file changes
            if (xmldata != null)
            {
                // Empty strings and a repeat of the last XML are ignored, so the grid and any
                // edits in progress are only rebuilt when the list really changes.
                if ((xmldata != "") && (m_XmlData != xmldata))
                {
                    m_XmlData = xmldata;
                    FillDeviceAddressList(xmldata);
                }
            }
        }

        private void OnLabelChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            Object oldVar = e.OldValue;
            Object newVar = e.NewValue;

            // Labels are updated only when the mapped value actually changes and is a string.
            if (!CCommonUsed.VarEquals(oldVar, newVar))
            {
                if (newVar is string)
                {
                    if (e.DDIdentifier == CVAR_DTM_BUTTON_DOWNLOAD)
                    {
                        btDownload.Text = newVar as string;
                    }
                    else if (e.DDIdentifier == CVAR_DTM_COL_DEVICE)
                    {
                        this.gridData[0, CCOL_DTMNAME] = newVar as string;
                    }
                    else if (e.DDIdentifier == CVAR_DTM_COL_TAG)
                    {
                        this.gridData[0, CCOL_TAG] = (string)newVar;
                    }
                    else if (e.DDIdentifier == CVAR_DTM_COL_MANUFACTURER)
                    {
                        this.gridData[0, CCOL_MANUFACTURER] = (string)newVar;
                    }
                    else if (e.DDIdentifier == CVAR_DTM_COL_SHORTADDRESS)
                    {
                        gridData[0, CCOL_ADDRESS] = (string)newVar;
                    }
                    else if (e.DDIdentifier == CVAR_DTM_PRESS_ENTER_TO_ACCEPT)
                    {
                        _pressEnterToAcccept = (string)newVar;
                    }
                    else if (e.DDIdentifier == CVAR_DTM_PRESS_ESCAPE_TO_CANCEL)
                    {
                        _pressEscapeToCancel = (string)newVar;
                    }
                }
            }
        }

        /// <summary>
        /// Change button statustext after changes
        /// </summary>
        /// <param name="changed"></param>
        private void SetChanged(bool changed)
        {
            if (m_Changed != changed)
            {
                m_Changed = changed;
                // The button stays disabled while the GUI is locked, whatever the change flag
                // says.
                btDownload.Enabled = m_Locked ? false : changed;
            }
        }

        /// <summary>
        /// Makes the display of elements in the caontroll
        /// </summary>
        /// <param name="xmldata"></param>
        private void FillDeviceAddressList(string xmldata)
        {
            XmlDataDocument xmldoc = null;
                        
            // The list is replaced before parsing, so if LoadXml throws the old grid rows no
            // longer match m_InstrumentList.
            m_InstrumentList = new ArrayList();
		
            xmldoc = new XmlDataDocument();
            // A null resolver keeps LoadXml from resolving external resources referenced by the
            // incoming XML.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xmldata);            
            // Device elements are picked up at any depth in the document, in document order, which
            // fixes the grid row order.
            System.Xml.XmlNodeList nodeList = xmldoc.SelectNodes("//" + _cstrELEMENT_DEVICE);            
            foreach (XmlElement xmlDevice in nodeList)
            {                
                m_InstrumentList.Add(new CDeviceDescription(xmlDevice));
            }
            // update device visible
            RefreshList();
        }

        /// <summary>
        /// Display list of elements in the custom controll
        /// </summary>
        private void RefreshList()
        {          
            // suspend updates of observerd data
            m_BlockUpdates = true;

            gridData.SuspendLayout();
            // Row 0 is the header, whose captions come from the label observers, so it is kept.
            while (gridData.Rows.Count > 1)
            {
                gridData.Rows.Remove(1);    // Remove All rows except first (header)
            }

            for (int i = 0; i < m_InstrumentList.Count; i++)
            {
                CDeviceDescription cdesc = (CDeviceDescription) m_InstrumentList[i];
                AddTreeEntry(cdesc);
            }

            gridData.ResumeLayout();

            // Reanable updates of observerd data
            m_BlockUpdates = false;
        }

        /// <summary>
        /// Set table entry with Device Description
        /// </summary>
        /// <param name="cdesc"></param>
        private void AddTreeEntry(CDeviceDescription cdesc)
        {        
            gridData.Rows.Add();

            int index = gridData.Rows.Count - 1;
            gridData[index, CCOL_DTMNAME] = cdesc.DeviceName;
            gridData[index, CCOL_MANUFACTURER] = cdesc.ManufacturerName;
            gridData[index, CCOL_TAG] = cdesc.Tag;
            gridData[index, CCOL_ADDRESS] = cdesc.Address;
            gridData.Rows[index].UserData = cdesc;

            // adjust heights to prevent the need to scroll
            gridData.Rows[index].Height = txtEditor.Height;

            // add custom editor to this row
            gridData.Rows[index].Editor = txtEditor;
        }

        /// <summary>
        /// Write values to Control variables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDownload_Click(object sender, System.EventArgs e)
        {            
            XmlDocument xmldoc = null;

            XmlElement xmlDevices = null;
            XmlElement xmlDevice = null;

            CDeviceDescription cdesc = null;

            // erase whole content
            xmldoc = new XmlDocument();

            xmldoc.AppendChild(xmldoc.CreateXmlDeclaration("1.0", "", ""));
            xmlDevices = xmldoc.CreateElement(_cstrELEMENT_DEVICES);
            xmldoc.AppendChild(xmlDevices);

            lastEditStatus = enumState.Idle;

            for (int i = 1; i < this.gridData.Rows.Count; i++)
            {
                cdesc = this.gridData.Rows[i].UserData as CDeviceDescription;

                if (cdesc != null)
                {
                    // Clearing the EditState cell removes the to-be-written icon from every row
                    // once the addresses are sent.
                    gridData.Clear(ClearFlags.Content, i, _LastReadOnlyColumnIndex);

                    xmlDevice = cdesc.AddToXmlDoc(xmldoc, xmlDevices);
                    // newAddress carries the text in the address cell as it stands, even if it was
                    // never validated.
                    xmlDevice.SetAttribute(_cstrATTR_NEWADDRESS, gridData[i, CCOL_ADDRESS].ToString());

                    try
                    {
                        // The stored address is only updated when the cell text converts to a
                        // byte; otherwise it keeps its old value without any error.
                        cdesc.Address = Convert.ToByte(gridData[i, CCOL_ADDRESS].ToString());
                    }
                    catch
                    {
                    }
                }
            }
            
            // The whole list is written in one XML document under a Devices root, one element per
            // row that has a CDeviceDescription.
            WriteValue(CVAR_DEVICE_WRITE_DATA, xmldoc.InnerXml);

            SetChanged(false);
        }

        /// <summary>
        /// Make the cell editable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridData_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Row 0 is the header and columns 0 to 3 are read-only, so only the address column
                // starts editing on click.
                if ((gridData.Row > 0) && (gridData.Col > _LastReadOnlyColumnIndex) && (!m_BlockUpdates))
                {
                    gridData.StartEditing();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Make the cell editable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridData_EnterCell(object sender, System.EventArgs e)
        {
            try
            {
                // Only start editing in the editable columns after a row has been selected before
                if ((_lastSelectedColumn > 0) && (gridData.Col > _LastReadOnlyColumnIndex) &&
                    (!m_BlockUpdates))
                {
                    gridData.StartEditing();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Validate the input data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridData_ChangeEdit(Object sender, System.EventArgs e)
        {            
            Control text = (Control)sender;

            if (!m_BlockUpdates)
            {
                // Any keystroke in the editor counts as a change, even one later undone with
                // Escape.
                SetChanged(true);
                VerifyAddressRange(txtEditor.Text);
            }
        }
        
        private void gridData_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (txtEditor != null)
            {
                // Check, if the current item is not locked
                C1.Win.C1FlexGrid.CellStyle itemStyle = gridData.GetCellStyle(e.Row, e.Col);
                Boolean bBold = false;

                if (itemStyle != null)
                {
                    bBold = itemStyle.Font.Bold;
                }

                // The editor copies the bold style of the cell so the text looks the same while
                // editing.
                if (bBold)
                {
                    txtEditor.Font = new Font (txtEditor.Font, FontStyle.Bold);
                }
                else
                {
                    txtEditor.Font = new Font(txtEditor.Font, FontStyle.Regular);
                }
            }
        }

        private void txtEditor_KeyPress(object sender, KeyPressEventArgs e)
        {            
            switch (e.KeyChar)
            {
                // Return sets the Polling Address
                case (char)13:
                {                    
                    // The editor text is taken from the value cached when the editor lost focus,
                    // because closing the editor restores the cell and editor to the pre-edit
                    // value.
                    txtEditor.Text = _currentTextEditorValue;

                    if (_EditPolingAddress)
                    {                        
                        // set the current edit status of the address cell
                        SetPollingAddressStatus(enumState.Idle);

                        // update the new value of the polling address
                        this.gridData[_lastSelectedColumn, CCOL_ADDRESS] = (string)txtEditor.Text;
                        
                        // set the current edit status of the address cell
                        SetPollingAddressStatus(enumState.ToBeWritten);                        

                        // undoEditStatus is also set so a later Escape or focus loss keeps this
                        // row marked as to be written.
                        lastEditStatus = enumState.ToBeWritten; 
                        undoEditStatus = enumState.ToBeWritten;
                        
                        // set the flag if there is any cell value changed
                        SetChanged(true);
                        
                        // clear cached value
                        _lastTextEditorValue = null;
                    }
                    else
                    {
                        // Editing of polling address value is not allowed if the address string is not in range

                        // manually select the last item with an address value
                        gridData.Select(gridData.RowSel, gridData.ColSel);

                        // update the address value of the cell
                        gridData[_lastSelectedColumn, CCOL_ADDRESS] = (string)txtEditor.Text;

                        // start editing again
                        gridData.StartEditing();
                        
                        // set the current edit status of the address cell
                        SetPollingAddressStatus(enumState.Error);                        
                    }
                    // Marking the key handled stops the grid from processing Enter or Escape
                    // itself.
                    e.Handled = true;
                    break;
                }
                // Escape cancels the edit
                case (char)27:
                {
                    // set the current edit status of the address cell
                    SetPollingAddressStatus(enumState.Idle);

                    // update the cached polling adddress value
                    if (_lastTextEditorValue != null)
                        gridData[_lastSelectedColumn, CCOL_ADDRESS] = (string)_lastTextEditorValue;
                    
                    // clear the change flag of the button
                    SetChanged(false);

                    // clear cached value
                    _lastTextEditorValue = null;
                    
                    // Escape returns the status and button state to what they were before typing,
                    // after SetChanged(false) cleared the button.
                    lastEditStatus = undoEditStatus;
                    btDownload.Enabled = undoButtonStatus;
                    e.Handled = true;
                    break;
                }
                default:

                    // Cache the current value (but only if it has not already been done)
                    if (_lastTextEditorValue == null)
                    {
                        // Only the first keystroke of an edit caches the old text and the status
                        // and button state, so Escape restores the values from before the whole
                        // edit, not from the last key.
                        _lastTextEditorValue = txtEditor.Text.ToString();

                        undoEditStatus = lastEditStatus;                        
                        undoButtonStatus = btDownload.Enabled;
                    }
                    break;
            }
        }

        // Write the editor value back to the address cell
        private void gridData_AfterEdit(object sender, RowColEventArgs e)
        {
            gridData [_lastSelectedColumn, CCOL_ADDRESS] = txtEditor.Text.ToString ();
        }

        #region Methods to verify the status of the address cell

        /// <summary>
        /// Verify is the address is in range
        /// </summary>
        /// <param name="addressText">address string</param>
        private void VerifyAddressRange(string addressText)
        {   byte address = 0;
            bool verified = true;
            int iCmdRevision = 6;

            // get selected device command revision level
            try
            {
                // The command revision defaults to 6, so a row whose revision is missing or not an
                // integer is checked against the wider limit. RowSel - 1 maps the grid row to the
                // list index because grid row 0 is the header and rows are added in list order.
                iCmdRevision = int.Parse( ((CDeviceDescription)m_InstrumentList[this.gridData.RowSel - 1]).CmdRevision );                 
            }
            catch
            {
            }
            
            try
            {
                // Convert.ToByte throws on empty, non-numeric, negative or above-255 text, so all
                // of those are marked as errors here.
                address = Convert.ToByte(addressText);
            }
            catch
            {
                verified = false;
            }

            if (verified == true)
            {
                // Address must be in the range determined by command revision level
                int iMax = _MaxOfAddressForHart5andBelow;
                
                // Revision 6 and above selects the 63 limit; anything lower, including 0 or
                // negative values that parse, selects 15.
                if (iCmdRevision >= _Hart6CommandRevisionlevel)
                    iMax = _MaxOfAddressForHart6AndAbove;

                // The length check rejects inputs such as "007" that convert to a valid byte but
                // exceed two characters. Example: revision 5 allows 0 to 15, so "16" fails;
                // revision 6 allows 0 to 63, so "63" passes and "64" fails.
                verified = ((address <= iMax) && (addressText.Length <= _MaxAddressCharacter));
            }

            if (verified == true)
            {
                SetPollingAddressStatus(enumState.Edit);
            }
            else
            {
                SetPollingAddressStatus(enumState.Error);                
            }

            // The download button follows the validity of the text being typed and ignores
            // m_Locked and m_Changed, unlike SetChanged.
            btDownload.Enabled = verified;
        }
        
        /// <summary>
        /// Set Polling Address Edit Status
        /// </summary>
        /// <param name="editStatus">address edit status</param>
        private void SetPollingAddressStatus(enumState editStatus)
        {
            switch (editStatus)
            {
                case enumState.Idle:
                    // Clear status in address column
                    gridData.Clear(ClearFlags.Content, _lastSelectedColumn, _LastReadOnlyColumnIndex);

                    // Remove tooltip - Empty string would lead to a warning              
                    _editStatusToolTip.SetStaticToolTip(txtEditor, ZenbeFen.WinForms.Controls.ToolTipInfo.Empty, ToolTipStaticPosition.RightBelow);                    

                    // Set toBeWriten flag only, if editing address has been completed
                    if (lastEditStatus == enumState.ToBeWritten)
                    {
                        // The to-be-written icon is kept when clearing the status, so a confirmed
                        // row still shows it after the editor closes.
                        gridData.SetCellImage(_lastSelectedColumn, _LastReadOnlyColumnIndex, _editStatusIcons.Images[_EditStatusToBeWritten]);                                                
                    }
                    break;

                case enumState.Edit:
                    // Show Edit Flag
                    gridData.SetCellImage(gridData.Row, _LastReadOnlyColumnIndex, _editStatusIcons.Images[_EditStatusEdit]);                    

                    // Set status tooltip tip to be displayed
                    _editStatusToolTip.SetStaticToolTip(txtEditor, new ToolTipInfo(_pressEnterToAcccept), ToolTipStaticPosition.RightBelow);

                    // Allow address value to be editable
                    _EditPolingAddress = true;

                    // Update last address status to normal edit
                    lastEditStatus = editStatus;
                    break;

                case enumState.Error:
                    // Show error Flag
                    gridData.SetCellImage(gridData.Row, _LastReadOnlyColumnIndex, _editStatusIcons.Images[_EditStatusError]);

                    // Set status tooltip tip to be displayed
                    _editStatusToolTip.SetStaticToolTip(txtEditor, new ToolTipInfo(_pressEscapeToCancel), ToolTipStaticPosition.RightBelow);

                    // editing of address not allowed anymore
                    _EditPolingAddress = false;

                    // Update last address status to error
                    lastEditStatus = editStatus;
                    break;

                case enumState.ToBeWritten:
                    // Show toBeWriten flag           
                    gridData.SetCellImage(_lastSelectedColumn, _LastReadOnlyColumnIndex, _editStatusIcons.Images[_EditStatusToBeWritten]);

                    // Update last address status to to be written
                    lastEditStatus = editStatus;
                    break;
            }
        }

        /// <summary>
        /// Called when the editor looses the focus, update the cached values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEditor_LostFocus(Object sender, System.EventArgs e)
        {            
            // cache the last value            
            _currentTextEditorValue = txtEditor.Text;
            // _lastSelectedColumn holds a row index despite its name; every later write to the
            // address cell uses it as the row.
            _lastSelectedColumn = gridData.Row;

            // clear the current address status
            SetPollingAddressStatus(enumState.Idle);

            // Restore watermark value again
            if (_lastTextEditorValue != null)
            {
                txtEditor.Text = _lastTextEditorValue;
                // The cell is put back to the value cached before typing began, so an edit that is
                // not confirmed with Enter leaves the old address shown; Enter then rewrites it
                // from _currentTextEditorValue.
                gridData[_lastSelectedColumn, CCOL_ADDRESS] = (string)_lastTextEditorValue;

                // The icon is restored to the status saved when typing started, so a row already
                // marked to be written keeps that mark.
                SetPollingAddressStatus(undoEditStatus);                
            }
        }

        private void gridData_LostFocus(Object sender, System.EventArgs e)
        {            
            // cache the last value            
            _currentTextEditorValue = txtEditor.Text;
            _lastSelectedColumn = gridData.Row;

            // clear the current address status
            SetPollingAddressStatus(enumState.Idle);

            // Restore watermark value again
            if (_lastTextEditorValue != null)
            {
                txtEditor.Text = _lastTextEditorValue;
                gridData[_lastSelectedColumn, CCOL_ADDRESS] = (string)_lastTextEditorValue;

                SetPollingAddressStatus(undoEditStatus);                
            }
        }
        #endregion Methods to verify
        #endregion Private methodes
    }
}
