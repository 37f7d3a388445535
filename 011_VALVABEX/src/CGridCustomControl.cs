using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.WinForms.Controls;
using SDKTYPELIBLib;

namespace VALVABEX
{
	/// <summary>
	/// Custom Grid Sheet that implements the following basic functions.
	///	* Initialize a 2-dimensional(Row-Column) data table storing object data.
	///	* Show the object data on a grid
	///	* Edit using a grid
	///	* Signal caching
	///	* Packet transmission 
	///	* Provide tool tips
	/// </summary>
	public class CGridCustomControl : CModuleControl, IMenuElement, IDeviceParameterLayout, ICustomControlLayout
	{
		#region DllImports

		/// <summary>
		/// SM_CYHSCROLL host parameter to get system metrics for getting system scrollbar width.
		/// </summary>
		private const int SM_CYHSCROLL = 3;

		#endregion

		#region Constants

		/// <summary>
		/// Constant to represent standard border size.
		/// </summary>
		private const int _ciBorder = 8;

		/// <summary>
		/// Constant to represent standard space between button controls.
		/// </summary>
		private const int _ciButtonSpace = 20;

		/// <summary>
		/// String for Cancel text.
		/// </summary>
		private const string _cstrCancelText = "Cancel";

		/// <summary>
		/// String for Apply text.
		/// </summary>
		private const string _cstrApplyText = "Apply";

		/// <summary>
		/// Float string format
		/// </summary>
		private const string _cstrFloatFormat = "0.0";

		/// <summary>
		/// Device Id of Long Tag service form END_DEVICE
		/// </summary>
		private const string _cstrLongTag = "var_long_tag";

		/// <summary>
		/// Device ID of Long Tag Connected service from GATEWAY
		/// </summary>
		private const string _cstrLongTagConnected = "long_tag_";

		/// <summary>
		/// Device Id of Database service for getting the number of devices detected
		/// </summary>
		private const string _cstrNumberOfDevicesDetected = "var_number_of_devices_detected";

		/// <summary>
		/// Max number of devices detected
		/// </summary>
		private const int _ciMaxNumDevicesDetected = 5;

		/// <summary>
		/// Tool tip auto pop delay
		/// </summary>
		private const int _ciToolTipAutoPopDelay = 5000;

		/// <summary>
		/// Tool tip max width
		/// </summary>
		private const int _ciToolTipMaxWidth = 400;

		/// <summary>
		/// Value for clear selection of combo
		/// </summary>
		private const int _ciInitialIndex = -1;

		/// <summary>
		/// String value for zero.
		/// </summary>
		private const string _cstrZero = "0";

		#endregion

		#region Variables

		#region Controls

		/// <summary>
		/// Grid Control
		/// </summary>
		protected CCustomGrid _customGrid;

		/// <summary>
		/// Cancel button(in case of routine edit)
		/// </summary>
		private Button _btnRead;

		/// <summary>
		/// Apply button(in case of routine edit)
		/// </summary>
		private Button _btnWrite;

		/// <summary>
		/// ToolTipManager for grid.
		/// </summary>
		private ToolTipManager _ttmToolTip;

		#endregion

		#region Value before editing a cell

		/// <summary>
		/// Value before editing a edit type cell.
		/// </summary>
		private string _strValueBeforeEdit;

		#endregion

		#region Grid items changed

		/// <summary>
		/// Values of changed items
		/// </summary>
		private object[,] _aoChangedVariables;

		#endregion

		#endregion

		#region Grid common methods

		/// <summary>
		/// Adds columns to grid.
		/// </summary>
		/// <param name="customGrid">Grid instance</param>
		protected virtual void AddColumns(CCustomGrid customGrid)
		{
		}

		/// <summary>
		/// Adds rows to grid.
		/// </summary>
		/// <param name="customGrid">Grid instance</param>
		protected virtual void AddRows(CCustomGrid customGrid)
		{
		}

		/// <summary>
		/// Attaches event handler to grid
		/// </summary>
		/// <param name="customGrid">Grid instance</param>
		protected virtual void AddEventHandlers(CCustomGrid customGrid)
		{
		}

		/// <summary>
		/// CellValueEntered is called when the necessary cell value is entered.
		/// </summary>
		/// <param name="cell">The control that you want to set the value.</param>
		protected virtual void CellValueEntered(Control cell)
		{
		}

		/// <summary>
		/// CellValueChanged is called when the necessary value has been changed.(Parameter only in Observer)
		/// </summary>
		/// <param name="iColumn">Column</param>
		/// <param name="iRow">Row</param>
		/// <param name="oNewValue">New value</param>
		protected virtual void CellValueChanged(int iColumn, int iRow, object oNewValue)
		{
		}

		/// <summary>
		/// EnumItemsChanged is called when the enum or enumtextbox items have been changed.
		/// </summary>
		/// <param name="iColumn">Column</param>
		protected virtual void EnumItemsChanged(int iColumn)
		{
		}

		/// <summary>
		/// By overriding this method in the derived class, It is possible to create additional observers.
		/// </summary>
		protected virtual void CreateAdditionalObservers()
		{
		}

		#endregion

		#region Variables

		#region Grid item for a CGridCustomControl

		/// <summary>
		/// Hashtable to find a grid item quickly from observer DDIdentifier
		/// </summary>
		private Hashtable _htGridItem = null;

		#endregion

		#region Variables in MenuCommand structure.

		/// <summary>
		/// EditDisplay Name the term does not need. Input string value if needed.(reserved)
		/// </summary>
		private string _strEditDisplayName = string.Empty;

		/// <summary>
		/// Value indicates whether query is needed to APM or NAM.(from SdkLayer.SdkStructure class)
		/// </summary>
		private int _iHandlingByEditDisplay = 0;

		/// <summary>
		/// Parent menu name is required to call a method to update the status in updating the value with SdkClass provided
		/// </summary>
		private string _strParentMenuName = string.Empty;

		#endregion

		#region Observer(IObserver instance)

		/// <summary>
		/// Observer collections to use in this CustomControl 
		/// </summary>
		protected CObserverCollection _ObserversCache = null;

		#endregion

		#endregion

		#region Construction / Destruction / Initialization
		/// <summary>
		/// Default Consturctor
		/// </summary>
		public CGridCustomControl() : base()
		{
			// Create an instance of CCustomGrid.
			this._customGrid = new CCustomGrid();
			// The Cancel button is held in _btnRead and the Apply button in _btnWrite, so the
			// field names do not match the captions set further down.
			this._btnRead = new Button();
			this._btnWrite = new Button();

			// Create an instance of tool tip
			this._ttmToolTip = new ToolTipManager();

			// Layout stays suspended until every child is sized and added, so the grid, the
			// buttons and this control are positioned in a single pass.
			this.SuspendLayout();

			// Add columns
			this.AddColumns(this._customGrid);

			// Add rows
			this.AddRows(this._customGrid);

			// Initialize
			this._customGrid.Initialize();

			// Set control size.
			this._customGrid.Location = new Point(_ciBorder, _ciBorder);
			// In order to prevent the cut height if the scroll shows up because it exceeded the height, add the scrollbar height beforehand.
			this._customGrid.Height += SystemInformation.HorizontalScrollBarHeight;

			// Anchoring to both Left and Right stretches the grid with the control's width. Its
			// height is fixed here and does not follow the control.
			this._customGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._customGrid.AutoScroll = true;

			// Attach event handlers
			this.AddEventHandlers();
			// The parameterless overload hooks focus, key and combo events on every cell in the
			// grid. The virtual overload that follows lets a derived grid add its own handlers on
			// top of those.
			this.AddEventHandlers(this._customGrid);

			// [Apply] Button setting
			this._btnWrite.Text = _cstrApplyText;
			// The Apply button is placed from the grid's bounds, so this line has to run after the
			// grid's height has been increased. Otherwise the button would overlap the added
			// scrollbar strip.
			this._btnWrite.Location = new Point(this._customGrid.Right - this._btnWrite.Width - _ciButtonSpace, this._customGrid.Bottom + _ciButtonSpace);
			this._btnWrite.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			// [Cancel] Button setting
			this._btnRead.Text = _cstrCancelText;
			// The Cancel button is placed to the left of Apply on the same row, so Apply must be
			// positioned first.
			this._btnRead.Location = new Point(this._btnWrite.Left - this._btnRead.Width - _ciButtonSpace, this._btnWrite.Top);
			this._btnRead.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			// Event handler
			this._btnWrite.Click += new EventHandler(this.btnApply_Click);
			this._btnRead.Click += new EventHandler(this.btnCancel_Click);

			// Tool tip setting
			this._ttmToolTip.AutoPopDelay = _ciToolTipAutoPopDelay;
			// Zero delays make the "Press [Enter]" hint appear at once while the user types.
			this._ttmToolTip.InitialDelay = 0;
			this._ttmToolTip.IsBalloon = true;
			this._ttmToolTip.MaxWidth = _ciToolTipMaxWidth;
			this._ttmToolTip.ReshowDelay = 0;

			// Create an array of changed variables
			this._aoChangedVariables = new object[this._customGrid.Columns.Count, this._customGrid.Rows.Count];

			// Add every control to this class
			this.Size = new Size(this._customGrid.Right + _ciBorder, this._btnWrite.Bottom);
			this.Dock = DockStyle.Top;
			this.Paint += new PaintEventHandler(this.CGridCustomControl_Paint);
			this.Controls.Add(this._btnWrite);
			this.Controls.Add(this._btnRead);
			this.Controls.Add(this._customGrid);

			// Passing false skips an immediate layout pass, because every location above was
			// already set explicitly.
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// You have to dispose the tool tip manually.
			if (disposing && this._ttmToolTip != null)
			{
				// The tool tip manager is not in Controls, so it is not disposed with the child
				// controls. It has to be cleared and disposed here.
				this._ttmToolTip.RemoveAll();
				this._ttmToolTip.Dispose();
				this._ttmToolTip = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Call IReleasable.Release and destroy all observers.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Release(bool disposing)
		{
			// Observers are disposed before the cache and lookup references are dropped. A
			// callback that arrives after this point would find _htGridItem set to null.
			this.DestroyObservers();
			this._ObserversCache = null;

			this._htGridItem = null;

			base.Release(disposing);
		}

		#region IMenuElement implementation

		/// <summary>
		/// EditDisplay Name reservance property
		/// </summary>
		string IMenuElement.EditDisplayName
		{
			get { return this._strEditDisplayName; }
			set { this._strEditDisplayName = value; }
		}

		/// <summary>
		/// Property that sets whether to handle Edit Display request.(Handling by NAM or APM)
		/// </summary>
		int IMenuElement.HandlingByEditDisplay
		{
			get { return this._iHandlingByEditDisplay; }
			set { this._iHandlingByEditDisplay = value; }
		}

		/// <summary>
		/// This method sets View Controller
		/// </summary>
		/// <param name="pViewContainer">A instance of the current view container</param>
		/// <param name="strParameterName">Parameter name to be passed</param>
		/// <param name="strParentMenuName">Parent menu name</param>
		/// <param name="strInitString">Initialize data if necessary.</param>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
		{
			// Call IMenuElement.Initialize
			((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		/// <summary>
		/// This method sets View Controller
		/// </summary>
		/// <param name="pViewContainer">A instance of the current view container</param>
		/// <param name="strParameterName">Parameter name to be passed</param>
		/// <param name="strParentMenuName">Parent menu name</param>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
		{
			// Install parent menu name for updating the value that comes in from the SdkClass later.
			this._strParentMenuName = strParentMenuName;

			// Call IMenuElement.Initialize
			((IMenuElement)this).Initialize(pViewContainer, strParameterName);

			// Create observers as necessary.
			this.CreateObservers();
		}

		/// <summary>
		/// This method sets View Controller...IMenuElement Interface
		/// </summary>
		/// <param name="pViewContainer"></param>
		/// <param name="strParameterName">Parameter name to be passed</param>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			// Call the base Initialize method without a parent menu name and data needed for initialization
			base.Initialize(pViewContainer);
		}
		#endregion

		#region IDeviceParameterLayout Members

		/// <summary>
		/// Event that is fired on the lauout if the Parameter's size has changed.
		/// </summary>
		public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;

		/// <summary>
		/// In ICustomControlLayout, it sets the base size of the control.
		/// </summary>
		public Size ElementsPadding
		{
			// This property is fixed at zero and the setter ignores the value. The grid lays
			// itself out in the constructor.
			get { return new Size(0, 0); }
			set { }
		}

		/// <summary>
		/// This method is called by IMenuElement when the size has changed for some reason.
		/// </summary>
		private void OnDeviceParameterLayoutChanged()
		{
			this.OnDeviceParameterLayoutChanged(CDeviceParameterLayoutChangedEventArgs.Empty);
		}

		/// <summary>
		/// This method is called by IMenuElement when the size has changed for some reason.
		/// </summary>
		/// <param name="e">CDeviceParameterLayoutChangedEventArgs</param>
		private void OnDeviceParameterLayoutChanged(CDeviceParameterLayoutChangedEventArgs e)
		{
			// Copy the delegate, since it may change during the calling process.	
			DeviceParameterLayoutChangedEventHandler handler = this.DeviceParameterLayoutChanged;
			if (handler != null)
			{
				// Calls the event if it is not null.
				handler(this, e);
			}
		}

		/// <summary>
		/// Apply the border size of the control
		/// </summary>
		public int BorderSize
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// Property to return Maximum size of the owner configuration view
		/// </summary>
		public int MaximumWidth
		{
			get { return this.Right; }
			set { }
		}

		/// <summary>
		/// In ICustomControlLayout, the control adjusts the element layout to the calculated size to update it after calculating the size.
		/// </summary>
		public void PerformElementsLayout()
		{
		}

		/// <summary>
		/// In ICustomControlLayout, returns the basic layout of the control by calculating the size.
		/// </summary>
		public CDeviceParameterLayoutInfo LayoutInfo
		{
			get
			{
				// The preferred size is derived from the child controls, meaning the grid and the
				// two buttons.
				return CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo(this.Controls);
			}
		}

		/// <summary>
		/// In ICustomControlLayout, this decides the position of Status Icon to occur (Top or Left)
		/// </summary>
		public ZenbeFen.GenericUI.Framework.Controls.enumDeviceParameterStatusIconPosition StatusIconPosition
		{
			get { return ZenbeFen.GenericUI.Framework.Controls.enumDeviceParameterStatusIconPosition.AfterLabel; }
			set { }
		}

		#endregion

		#endregion

        #region Observer

        /// <summary>
        /// This method creates the observers as required.
        /// </summary>
        private void CreateObservers()
        {
            // Create an instance for add Grid item's
            this._htGridItem = new Hashtable();

            // Create an instance of Observer for add the observer
            this._ObserversCache = new CObserverCollection();

			// Create observers as necessary.
			int iColumn = -1;
			string strVariableName;
			// Variable names follow the pattern column name + row index, so row 0 doubles as the
			// key for the column header label.
			foreach (CCustomGrid.CColumn customGridColumn in this._customGrid.Columns)
			{
				// Increase iColumn
				iColumn++;

				// The header of a column is named "column name + 0".
				strVariableName = customGridColumn.Name + "0";

				// Add an observer for the text of the column header.
				this._ObserversCache.Add(this.ViewContainer.ObserverManager.GetObserver(this.ViewContainer.SdkAccessType,
					strVariableName, enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(this.ColumnHeaderTextObserver_ValueChanged)));

				// Column 0 is the device selector. It gets no per-row value observers, and its
				// combo items come from the detected-device count instead.
				if (iColumn == 0)
				{
					// Add GridItem.
					this._htGridItem.Add(strVariableName, new GridItem(0, 0));

					// Get number of devices detected using observer.
					this._ObserversCache.Add(this.ViewContainer.ObserverManager.GetObserver(this.ViewContainer.SdkAccessType, _cstrNumberOfDevicesDetected,
						enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(this.NumDevDetectedObserver_ValueChanged)));
				}
				else
				{
					// For the Enum, EnumTextBox or BitEnum type, add an observer to get the updated item values.
					if (customGridColumn.Type == CCustomGrid.ColumnType.Enum || customGridColumn.Type == CCustomGrid.ColumnType.EnumTextBox || customGridColumn.Type == CCustomGrid.ColumnType.BitEnum)
					{
						// Enum item observers are keyed by the row-0 name, but no GridItem is
						// stored for that name before the per-row loop runs. It becomes a key only
						// because the loop's first row (iRow 0) adds it, so
						// EnumItemsObserver_ValueChanged depends on at least one row existing.
						this._ObserversCache.Add(this.ViewContainer.ObserverManager.GetObserver(this.ViewContainer.SdkAccessType,
							strVariableName, enumSDKStdAttributeObserver.eSDK_ITEM_LIST, new ObserverValueChangedEventHandler(this.EnumItemsObserver_ValueChanged)));
					}

					// Add a grid item and an observer for each row.
					for (int iRow = 0; iRow < this._customGrid.Rows.Count; iRow++)
					{
						// strVariableName is "column name + row". Example: column1_item2
						strVariableName = customGridColumn.Name + iRow;

						// Add GridItem.
						this._htGridItem.Add(strVariableName, new GridItem(iColumn, iRow));

						// Add the collection of the registered observer.
						this._ObserversCache.Add(this.ViewContainer.ObserverManager.GetObserver(this.ViewContainer.SdkAccessType,
							strVariableName, enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(this.CellValueObserver_ValueChanged)));
					}
				}
			}

            // Allow CustomControl to add the observers that you need more!
            this.CreateAdditionalObservers();
        }

		/// <summary>
		/// This method destroys the previously created observers.
		/// </summary>
		private void DestroyObservers()
		{
			// Remove all grid items.
			if (this._htGridItem != null)
			{
				// Clearing the table first means any late observer callback looks up null instead
				// of a stale cell position.
				this._htGridItem.Clear();
			}

			// Destroy all observers.
			if (this._ObserversCache != null)
			{
				// Execute Dispose one by one if it is methodable.
				foreach (IObserver observer in this._ObserversCache)
				{
					// Only observers that implement IDisposable are disposed. Every observer,
					// disposable or not, is then removed from the cache by the Clear call below.
					if (observer is IDisposable)
					{
						((IDisposable)observer).Dispose();
					}
				}
				this._ObserversCache.Clear();
			}
		}

		/// <summary>
		/// Enables cell value observer.
		/// </summary>
		/// <param name="iColumn">Column</param>
		/// <param name="iRow">Row</param>
		/// <param name="bEnable">Enable or Disable</param>
		private void EnableCellValueObserver(int iColumn, int iRow, bool bEnable)
		{
			// Get the instance of IObserver first
			IObserver observer = this._ObserversCache[this._customGrid.Columns[iColumn].Name + iRow, enumSDKStdAttributeObserver.eSDK_VALUE];
			// The lookup can return null when a column has no Standard observer for that row, for
			// example column 0.
			if (observer != null)
			{
				// Enable or disable the observer 
				observer.Enabled = bEnable;
			}
		}

		/// <summary>
		/// Destroys previously created observer
		/// </summary>
		/// <param name="strID">SDKID to destroy</param>
		private void DestroyObserver(string strID)
		{
			// Get the instance of IObserver first
			IObserver observer = this._ObserversCache[strID, enumSDKStdAttributeObserver.eSDK_VALUE];

			// If possible, it is deleted one by one.
			if (observer is IDisposable)
			{
				((IDisposable)observer).Dispose();
			}
		}

        #region Observer event handler

		/// <summary>
		/// This method sets the text of the columns header cell to updated value
		/// </summary>
		/// <param name="sender">An instance of IObserver that raises this event.</param>
		/// <param name="e">An instance of the CObserverValueChangedEventArgs class.</param>
		private void ColumnHeaderTextObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// If old value is the same to new one, skip the process.
			if (CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				return;
			}

			// Set the text of the column header cell to the changed value.
			if (!(e.NewValue is string))
			{
				return;
			}
			// The column index comes from the GridItem keyed by the row-0 name, so a header update
			// maps to the column whose cells it labels.
			this._customGrid.SetColumnHeaderText(((GridItem)this._htGridItem[e.DDIdentifier]).Column, (string)e.NewValue);
		}

		/// <summary>
		/// This method sets the items of the Enum or EnumTextBoxColumn to updated value
		/// </summary>
		/// <param name="sender">An instance of IObserver that raises this event.</param>
		/// <param name="e">An instance of the CObserverValueChangedEventArgs class.</param>
		private void EnumItemsObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// If old value is the same to new one, skip the process.
			if (CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				return;
			}

			// Set the items of the Enum or EnumTextBoxColumn to the changed value.
			if (!(e.NewValue is Object[,]))
			{
				return;
			}
			int iColumn = ((GridItem)this._htGridItem[e.DDIdentifier]).Column;
			this.SetEnumBoxItems(iColumn, (Object[,])e.NewValue);
			this.EnumItemsChanged(iColumn);
		}

		/// <summary>
		/// This method sets the cell text of the columns to updated value
		/// </summary>
		/// <param name="sender">An instance of IObserver that raises this event.</param>
		/// <param name="e">An instance of the CObserverValueChangedEventArgs class.</param>
		private void CellValueObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			GridItem gridItem = (GridItem)this._htGridItem[e.DDIdentifier];
			// A pending edit for this cell forces a refresh even when the value is unchanged. The
			// device's echo then overwrites the edited text and clears the pending entry.
			bool bApplyRequested = (this._aoChangedVariables[gridItem.Column, gridItem.Row] != null);
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) || bApplyRequested)
			{
				// Delete the column and row index that requested to apply.
				this._aoChangedVariables[gridItem.Column, gridItem.Row] = null;

				// Set the value of the changed cell
				if (e.NewValue is string || e.NewValue is uint)
				{
					// String and uint values are shown as plain text. Types not handled here
					// (anything other than string, uint, float or byte) leave the cell unchanged
					// but still clear the pending edit.
					this._customGrid.SetText(gridItem.Column, gridItem.Row, e.NewValue.ToString());
					this.CellValueChanged(gridItem.Column, gridItem.Row, e.NewValue);
				}
				else if (e.NewValue is float)
				{
					// Floats are shown with one decimal place, so 3.14159 is displayed as "3.1".
					this._customGrid.SetText(gridItem.Column, gridItem.Row, ((float)e.NewValue).ToString(_cstrFloatFormat));
					this.CellValueChanged(gridItem.Column, gridItem.Row, e.NewValue);
				}
				else if (e.NewValue is byte)
				{
					// A byte value is treated as a combo key rather than as text, for example 2
					// selects the item whose key is 2.
					this._customGrid.SetSelectedKey(gridItem.Column, gridItem.Row, Convert.ToInt32(e.NewValue));
					this.CellValueChanged(gridItem.Column, gridItem.Row, e.NewValue);
				}
			}
        }

		/// <summary>
		/// This method finds device that has connected to subscription server and shows them in grid
		/// </summary>
		/// <param name="sender">Observer</param>
		/// <param name="e">Observer args</param>
		private void NumDevDetectedObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// If old value is the same to new one, skip the process.
			if (CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				return;
			}

			// Only a ushort count is accepted. Any other type leaves the device list as it was.
			if (!(e.NewValue is ushort))
			{
				return;
			}

			// Destroy counted observers
			for (int iIndex = 0; iIndex < _ciMaxNumDevicesDetected; iIndex++)
			{
				// The observers for all five possible slots are disposed, whatever the previous
				// count was. They are not removed from the cache, however, so the cache keeps
				// growing across count changes.
				this.DestroyObserver(_cstrLongTagConnected + iIndex);
			}

			// Count the number of devices detected
			ushort unNumDevices = (ushort)e.NewValue;

			// Store detected device to temporary object array
			object[,] aasDetectedDeviceItems = new Object[unNumDevices, 2];

			// Set device name in long tag format and initialize values
			for (uint unDetectedDevice = 0; unDetectedDevice < unNumDevices; unDetectedDevice++)
			{
				// Each key is the slot index stored as a byte. The display text starts empty and
				// is filled in later by the matching long-tag observer.
				aasDetectedDeviceItems[unDetectedDevice, 0u] = ((byte)unDetectedDevice);
				aasDetectedDeviceItems[unDetectedDevice, 1u] = String.Empty;

				// Create an observer for each device found
				this._ObserversCache.Add(this.ViewContainer.ObserverManager.GetObserver(this.ViewContainer.SdkAccessType,
				_cstrLongTagConnected + unDetectedDevice, enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(this.LongTagObserver_ValueChanged)));
			}

			// Set the data to combobox
			this.SetEnumBoxItems(0, aasDetectedDeviceItems);
		}

		/// <summary>
		/// This method updates long tag combo
		/// </summary>
		/// <param name="sender">Observer</param>
		/// <param name="e">Observer args</param>
		private void LongTagObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// If old value is the same to new one, skip the process.
			if (CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				return;
			}

			if (!(e.NewValue is string))
			{
				return;
			}

			// Get the index of the enum box item
			string strIndex = e.DDIdentifier.Substring(e.DDIdentifier.Length - 1, 1);

			// Replace order to give a order starting with 1
			this.ReplaceEnumBoxItemValue(0, char.IsDigit(strIndex, 0) ? Convert.ToInt32(strIndex) + 1 : 0, (string)e.NewValue);
		}
		#endregion
		#endregion

		#region GridCell Event handler

		/// <summary>
		/// Attaches event handler to the cell on the grid.
		/// </summary>
		private void AddEventHandlers()
		{
			// Attach an event handler that was common to the cell on the grid.
			foreach (Control cell in this._customGrid.Cells)
			{
				// Every cell shares one _strValueBeforeEdit, so these handlers rely on only one
				// cell being edited at a time.
				cell.GotFocus += new EventHandler(this.Cell_GotFocus);
				cell.KeyUp += new KeyEventHandler(this.Cell_KeyUp);
				cell.LostFocus += new EventHandler(this.Cell_LostFocus);

				// If the cell is a ComboBox, it attaches an event handler to handle the tool tip.
				if (cell is ComboBox)
				{
					((ComboBox)cell).SelectionChangeCommitted += new EventHandler(this.ComboBox_SelectionChangeCommitted);
				}
			}
		}

		/// <summary>
		/// This method is called when the cell has got the focus and stores the current value.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">An instance of the EventArgs class</param>
		private void Cell_GotFocus(object sender, EventArgs e)
		{
			// The value of the cell is saved to compare whether modification has been made when input from the keyboard.
			this._strValueBeforeEdit = ((Control)sender).Text;
		}

		/// <summary>
		/// This method is called when the focus is lost and restores the cell text, disabling tool tip.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">An instance of the EventArgs class</param>
		private void Cell_LostFocus(object sender, EventArgs e)
		{
			// If you lose focus, you should restore the text in the TextBox.
			((Control)sender).Text = this._strValueBeforeEdit;

			// Delete the tool tip.
			this._ttmToolTip.SetStaticToolTip((Control)sender, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft);
		}

		/// <summary>
		/// This method sets the cell value and fires the event if a cell value has changed after the input by pressing the [Enter] key is completed.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">An instance of the EventArgs class</param>
		private void Cell_KeyUp(object sender, KeyEventArgs e)
		{
			// Cell.Tag has to hold a CCustomGrid.GridItem. Otherwise the cast in the Enter branch
			// throws InvalidCastException, which the FormatException handler does not catch.
			Control cell = (Control)sender;
			switch (e.KeyCode)
			{
				// An Enter press does not send anything to the device. It stores the value until
				// Apply, and mutes the cell's observer so that device updates do not overwrite the
				// pending edit.
				case Keys.Enter:

					// If the value has been changed, the value is stored and the display is updated.
					try
					{
						// Get the object information in the grid.
						CCustomGrid.GridItem gridItem = (CCustomGrid.GridItem)cell.Tag;

						object oNewValue = ConvertCellValue(cell, this._customGrid.Columns[gridItem.Column].Type);

						// Disable the observer
						if (oNewValue != null)
						{
							this.EnableCellValueObserver(gridItem.Column, gridItem.Row, false);
						}

						// It stores the change value.
						this._aoChangedVariables[gridItem.Column, gridItem.Row] = oNewValue;

						// Raise the event "CellValueEntered"
						this.CellValueEntered(cell);

						// Update the cell temporarily.
						this._strValueBeforeEdit = cell.Text;
					}
					catch (FormatException)
					{
						// Restore the value automatically if value from the user is incorredt.
						cell.Text = _strValueBeforeEdit;
					}
					catch (OverflowException)
					{
						// Restore the value automatically if value from the user is out of range.
						cell.Text = _strValueBeforeEdit;
					}

					// Remove the tool tip.
					this._ttmToolTip.SetStaticToolTip(cell, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft);
					break;

				// Escape restores the text the cell had when it gained focus, or the text after
				// the last successful Enter.
				case Keys.Escape:

					// Restore the text in the TextBox and remove the tool tip.
					cell.Text = this._strValueBeforeEdit;
					this._ttmToolTip.SetStaticToolTip(cell, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft);
					break;

				default:

					// Display the tool tip in the cell if it gets the input value.
					this.ShowPressEnterToolTip(cell);
					break;
			}
		}

		/// <summary>
		/// Press the Enter key after the general CKeyValueComboBox selection message is displayed as a tool tip.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">An instance of the EventArgs class</param>
		private void ComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			this.ShowPressEnterToolTip((Control)sender);
		}

		/// <summary>
		/// Press the Enter key after the tool tip with the message is displayed.
		/// </summary>
		/// <param name="control">The instance of the cell</param>
		private void ShowPressEnterToolTip(Control control)
		{
			// The hint is set only once per cell. Setting it again on every keystroke would make
			// the balloon flicker.
			if (this._ttmToolTip.GetStaticToolTip(control) == ToolTipInfo.Empty)
			{
				// It is displayed only when the tool tip is not attached.
				this._ttmToolTip.SetStaticToolTip(control, new ToolTipInfo("Press [Enter] to accept the new value."), ToolTipStaticPosition.BottomLeft);
			}
		}
		#endregion

		#region Common control Event handler

		/// <summary>
		/// A tool tip is displayed again in the event handler in the Paint event if it exists.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">A instance of the PaintEventArgs.cs class with the event occured</param>
		private void CGridCustomControl_Paint(object sender, PaintEventArgs e)
		{
			// While on a specific screen, the tool tip of the cell disappears when the Deleto transmission occurred or the screen is changed.
			// In order to solve this problem, the tool tip to be redisplayed in the event handler processing the paint.
			ToolTipInfo ttiToolTip;
			// Static tool tips are re-applied on every paint so that a hint that has been hidden
			// comes back on redraw.
			foreach (Control cell in this._customGrid.Cells)
			{
				ttiToolTip = this._ttmToolTip.GetStaticToolTip(cell);
				if (ttiToolTip != ToolTipInfo.Empty)
				{
					this._ttmToolTip.SetStaticToolTip(cell, ttiToolTip, ToolTipStaticPosition.BottomLeft);
				}
			}
		}

		/// <summary>
		/// Apply button event handler.
		/// This method performs function to apply changed device parameter through Sdk.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">An instance of the EventArgs class</param>
		private void btnApply_Click(object sender, EventArgs e)
		{
			// Loop column
			for (int iColumn = 0; iColumn < this._customGrid.Columns.Count; iColumn++)
			{
				// Loop row
				for (int iRow = 0; iRow < this._customGrid.Rows.Count; iRow++)
				{
					// Get the value to apply in column, row order
					Object oValueToApply = _aoChangedVariables[iColumn, iRow];
					// A null entry means there is no pending edit. ConvertCellValue returns null
					// for other column types, including BitEnum, so those are never applied.
					if (oValueToApply != null)
					{
						// Update parameter only if it has been changed
						CSdkAsyncStatusHelper.ExecuteMenuObject(this.ViewContainer.SDKManager, this.SdkAccessType,
							this._customGrid.Columns[iColumn].Name + iRow, this._strParentMenuName, oValueToApply, null, this);

						// Reset the changed value
						this._aoChangedVariables[iColumn, iRow] = null;

						// Enable cell value observer
						EnableCellValueObserver(iColumn, iRow, true);
					}
				}
			}
		}

		/// <summary>
		/// Cancel button event handler.
		/// Updates latest value before canceling.
		/// </summary>
		/// <param name="sender">A instance of the class in which the event occurred</param>
		/// <param name="e">An instance of the EventArgs class</param>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Loop column
			for (int iColumn = 0; iColumn < this._customGrid.Columns.Count; iColumn++)
			{
				// Loop row
				for (int iRow = 0; iRow < this._customGrid.Rows.Count; iRow++)
				{
					// Cancel only turns the observers back on. Pending values and cell text stay
					// as they are until the next device update clears them through
					// CellValueObserver_ValueChanged.
					if (this._aoChangedVariables[iColumn, iRow] != null)
					{
						// Enable observer
						EnableCellValueObserver(iColumn, iRow, true);
					}
				}
			}
		}
		#endregion
		#region Function

		/// <summary>
		/// This method sets the items to ComboBox.
		/// </summary>
		/// <param name="iColumn">Column to assign</param>
		/// <param name="items">Items</param>
		private void SetEnumBoxItems(int iColumn, Object[,] items)
		{
			// Clear Items
			for (int iRow = 0; iRow < this._customGrid.Rows.Count; iRow++)
			{
				IKeyValueBox keyValueBox = this._customGrid.GetKeyValueBox(iColumn, iRow);

				// Every row in the column receives the same item list. The array is read as rows
				// of [key, text].
				int max = items.GetLength(0);
				Hashtable hashTable = new Hashtable();

				// Register the items in enum.
				keyValueBox.ClearItems();

				// In the given row, add items in order, except the duplicated Keys and Values
				for (int item = 0; item < max; item++)
				{
					// A duplicate key keeps its first text and is skipped, because
					// CKeyValueComboBox.AddItem would throw on a repeated key.
					if (!hashTable.Contains(Convert.ToInt32(items[item, 0])))
					{
						keyValueBox.AddItem(Convert.ToInt32(items[item, 0]), (String)items[item, 1]);
						hashTable.Add(Convert.ToInt32(items[item, 0]), 0);
					}
				}
			}
		}

		/// <summary>
		/// This method replaces enum box item to specific key/value pair
		/// </summary>
		/// <param name="iColumn">Column to replace</param>
		/// <param name="iItemIndex">Index to replace</param>
		/// <param name="strNewValue">New value</param>
		private void ReplaceEnumBoxItemValue(int iColumn, int iItemIndex, string strNewValue)
		{
			for (int iRow = 0; iRow < this._customGrid.Rows.Count; iRow++)
			{
				((CKeyValueComboBox)this._customGrid.GetKeyValueBox(iColumn, iRow)).ReplaceItemValue(iItemIndex, strNewValue);
			}
		}

		/// <summary>
		/// This method converts value in the grid cell.
		/// </summary>
		/// <param name="control">A control that contains the value.</param>
		/// <param name="type">Column Type</param>
		/// <returns>object</returns>
		private object ConvertCellValue(Control control, CCustomGrid.ColumnType type)
		{
			object oValue = null;
			switch (type)
			{
				case CCustomGrid.ColumnType.String:
					oValue = control.Text;
					break;

				case CCustomGrid.ColumnType.UInt32:
					oValue = Convert.ToUInt32(control.Text);
					break;

				case CCustomGrid.ColumnType.Float32:
					oValue = Convert.ToSingle(control.Text);
					break;

				case CCustomGrid.ColumnType.Enum:
				case CCustomGrid.ColumnType.EnumTextBox:
					// Enum keys are cast to byte. A key of -1 (no selection) is rejected as
					// invalid input.
					if (((IKeyValueBox)control).SelectedKey < 0)
					{
						throw new FormatException();
					}
					oValue = (byte)((IKeyValueBox)control).SelectedKey;
					break;
			}

			return oValue;
		}
		#endregion

		#region Private class

		/// <summary>
		/// GridItem structure
		/// </summary>
		private struct GridItem
		{
			#region Variables
			/// <summary>
			/// Column number
			/// </summary>
			private int _iColumn;


			/// <summary>
			/// Row number
			/// </summary>
			private int _iRow;
			#endregion

			#region Properties

			/// <summary>
			/// Gets column number being stored in this grid item.
			/// </summary>
			public int Column
			{
				get
				{
					return this._iColumn;
				}
			}

			/// <summary>
			/// Gets row number being stored in this grid item.
			/// </summary>
			public int Row
			{
				get
				{
					return this._iRow;
				}
			}
			#endregion

			#region Constructors

			/// <summary>
			/// Default consturctor.
			/// Set the column and row.
			/// </summary>
			/// <param name="iColumn">A number of column number.</param>
			/// <param name="iRow">A number of row number.</param>
			public GridItem(int iColumn, int iRow)
			{
				this._iColumn = iColumn;
				this._iRow = iRow;
			}
			#endregion
		}
		#endregion
	}
}
