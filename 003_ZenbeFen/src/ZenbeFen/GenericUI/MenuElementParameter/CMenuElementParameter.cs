/*
 * Hosts one device menu parameter as a WinForms control with a label, a unit, a status icon and a
 * value editor chosen by the parameter's SDK type, and runs the edit cycle against the SDK.
 * Initialize binds the view container, checks whether help exists, hooks language, GUI-lock and
 * connection events, evaluates mode and visibility, then starts attribute observers whose
 * callbacks keep label, help, unit, editor type, validity, handling, status, dataset lock and user
 * role up to date. Editing is asynchronous: doPreEdit enters the menu object or edit display
 * object, doSave executes the value, doPostEdit exits, and each step's status callback moves the
 * sequence on or unwinds it. The flags _bEditSequenceRunning and _bSaveSequenceRunning and the
 * counter _iMenuObjectEntered are shared by all these paths and decide which step may run next.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Configuration;

using SDKTYPELIBLib;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Interface;

using MenuParameterValueSdkType = SDKTYPELIBLib.enumSDKVariableType;
using ZenbeFen.WinForms.Controls;
using ZenbeFen.GenericUI.MenuElementParameter.Editors;

namespace ZenbeFen.GenericUI.MenuElementParameter
{
	/// <summary>
	/// Represents User Control for Menu Element Parameter.
	/// </summary>
	public class CMenuElementParameter : CDeviceParameter, IMenuElement
	{		
		#region Constants
		/// <summary>
		/// Line width in characters passed to CCommonUsed.WrapWords, both for the label tooltip and
		/// for string observer values in the diagnostics text built by GetObserversInfo.
		/// </summary>
		private const int _ciLabelTooltipMaxWidthInChars = 100;
        /// <summary>
        /// Key passed to ViewContainer.GetInitParameter by doCallHelp to read the configured help
        /// program; when the key gives null, _cstrDefaultHelpApplication is used instead.
        /// </summary>
        private const string _cstrInitStringKeyHelpApplication = "HelpApplication";
        private const string _cstrInitStringKeyHelpParameter = "HelpParameter";

		/// <summary>
		/// Placeholder inside the configured help program string; doCallHelp replaces every
		/// occurrence with _cstrDefaultHelpApplication, so a configured value of
		/// "[HELPAPPLICATION]" becomes "IExplore.exe".
		/// </summary>
		private const string _cstrInitStringPatternHelpApplication = "[HELPAPPLICATION]";
        private const string _cstrInitStringPatternHelpFilePathName = "[HELPFILEPATHNAME]";
        private const string _cstrInitStringPatternHelpMenuId = "[HELPMENUID]";
        private const string _cstrInitStringPatternHelpTopic = "[HELPTOPIC]";

        private const string _strDefaultHelpMenuId = "/Dummy";
        /// <summary>
        /// Program started by doCallHelp when no help program is configured, and the text that
        /// replaces the [HELPAPPLICATION] placeholder.
        /// </summary>
        private const string _cstrDefaultHelpApplication		= "IExplore.exe";

		/// <summary>
		/// Joins the device description data path and the help file name, so a data path "dd" and a
		/// help file "x.htm" give "dd\x.htm".
		/// </summary>
		private const string _cstrHelpParameterSeparator = "\\";

		private const string _cstrDefaultHelpTopicSeparator = "#";

		private const string _cstrRegExpression1 = @"^(.*)_\d+\s*$";
		private const string _cstrRegExpression2 = "$1";

		#endregion Constants
		

		#region UI controls
		/// <summary>
		/// Status icons indexed by the integer value of enumDeviceParameterStatusIconType;
		/// SetStatus checks the index against Images.Count and falls back to image 0 when it is out
		/// of range.
		/// </summary>
		private ImageList	_imglStatusIcon;
		
		private IContainer components = null;

		/// <summary>
		/// Owns the static tooltips anchored below the editor (the Enter and Escape hints) and the
		/// status icon tooltip; cleared with RemoveAll in Dispose.
		/// </summary>
		private ToolTipManager _ttmToolTip;
		#endregion UI controls


		#region Members
		/// <summary>
		/// Language id that selects _sDEToolTipInfo as the edit hint in OnEditor_ValueChanged;
		/// every other value of _strLanguageId selects _sENToolTipInfo.
		/// </summary>
		private string						_sDefaultLanguageID = "de";
		private string						_sDEToolTipInfo = "Zum Übernehmen des neuen Wertes [Enter] drücken.";
		private string						_sENToolTipInfo = "Press [Enter] to accept the new value.";
// Rev.1.1.0.1 {
		private enumSDKConnectionState		_enCurrentConnectionState = enumSDKConnectionState.enumSDKConnectionState_ONLINE;
// Rev.1.1.0.1 }
		private string						_strLanguageId = "en";
		/// <summary>
		/// Last lock state reported by OnLockGuiChanged; written only for parameters that do not
		/// belong to an edit display.
		/// </summary>
		private bool						_bGuiLocked = false;

		
		/// <summary>
		/// Menu that contains this parameter; used for StartMenu, EnterMenuObject,
		/// ExecuteMenuObject, ExitMenuObject and ExitMenu on the menu path, and as the key of the
		/// MENU_ITEMS_EXT observer.
		/// </summary>
		private string					_strParentMenuName = string.Empty;
		private string					_strParameterName = string.Empty;

        /// <summary>
        /// A non-empty value makes BelongsToEditDisplay true, which routes enter, execute and exit
        /// through the edit display calls, skips the private menu session and makes
        /// OnLockGuiChanged do nothing.
        /// </summary>
        private string			        _strEditDisplayName = string.Empty;
		/// <summary>
		/// Bit flags read only for edit display parameters: with bit 2 clear the control is forced
		/// ReadOnly, with bit 2 set visibility is taken from the handling attribute and validity.
		/// </summary>
		private int						_iHandlingByEditDisplay = 0;

		/// <summary>
		/// Lock taken by doCallHelp so that two help requests do not build and start the help
		/// process at the same time.
		/// </summary>
		private object					_oHelpSyncAccessObject = new object();
		
		/// <summary>
		/// Value the editor held when editing began; doCancel writes it back, and
		/// OnEditor_ValueChanged compares against it to decide between NotChanged and a changed
		/// status.
		/// </summary>
		private object					_oValueBeforeEdit = null;

		/// <summary>
		/// Chooses how a failed write is reported: true shows an SDK error box and ends the edit,
		/// false keeps a focused editor open in the Invalid state or cancels an unfocused one.
		/// </summary>
		private bool					_bShowWriteErrorInFdtDialog = false;
		/// <summary>
		/// Editor static tooltip stashed when the connection state moves away from DISCONNECTED
		/// during an edit, so OnConnectionStatusChanged can put it back later.
		/// </summary>
		private ToolTipInfo				_ttiHiddenEditorStaticTooltip = ToolTipInfo.Empty;
		#endregion Members


		#region LABEL CHANGES
		/// <summary>
		/// Help text last taken from the HELP observer and shown as the label tooltip through
		/// SetTooltipToLabel.
		/// </summary>
		private string					_strHelp = string.Empty;

		/// <summary>
		/// Observers started by StartInternalObservers, looked up by name and attribute kind;
		/// ReleaseInternalObservers sets it to null, which is why SetStatus and the exit callback
		/// check for null before reading it.
		/// </summary>
		private CObserverCollection		_pObserversCache = new CObserverCollection();

		/// <summary>
		/// Current icon kind; also the value ParseObservedStatus returns when an SDK status cannot
		/// be parsed or has no mapping.
		/// </summary>
		private enumDeviceParameterStatusIconType	
										_enStatus = enumDeviceParameterStatusIconType.Insecure;

		/// <summary>
		/// Validity attribute of the parameter; starts true so the control is visible until the
		/// VALIDITY observer reports otherwise.
		/// </summary>
		private bool					_bValidity = true;
		/// <summary>
		/// Derived from the HANDLING bit mask in OnHandlingObserver_ValueCnanged;
		/// EvaluateControlMode forces ReadOnly when its integer value is 0.
		/// </summary>
		private enumMenuElementParameterValueHandling 
										_enHandling = enumMenuElementParameterValueHandling.ReadWrite;

		/// <summary>
		/// SDK variable type last reported by the TYPE observer; a change is handed to
		/// SetEditorValueSdkType, which leads to GetEditorByValueSdkType choosing a new editor.
		/// </summary>
		private MenuParameterValueSdkType _enType = MenuParameterValueSdkType.enumSDKVariableType_UNDEFINED;

		/// <summary>
		/// Flags of this parameter's row in the parent menu's MENU_ITEMS_EXT list: bit 1 makes a
		/// menu-path parameter read-only and bit 4 hides it, so a value of 5 does both.
		/// </summary>
		private int						_iMenuItemsExtFlags = 0;

		/// <summary>
		/// Starts true, so EvaluateControlMode keeps the control ReadOnly until the dataset lock
		/// observer reports an unlocked dataset.
		/// </summary>
		private bool					_bIsDatasetLocked = true;
		/// <summary>
		/// User role from the user level observer; the Observer role forces ReadOnly in
		/// EvaluateControlMode.
		/// </summary>
		private enumUserRoleKind		_enUserRole = enumUserRoleKind.Undefined;

		#endregion LABEL CHANGES

		#region LABEL CHANGES
		/// <summary>
		/// Trimmed label text without the colon added for display; used to name the variable in the
		/// detailed STATUS_EXT error text.
		/// </summary>
		private string					_strLabel = string.Empty;

		/// <summary>
		/// True from doPreEdit until the enter fails or the exit callback restores state; it blocks
		/// a second doPreEdit and is required by doSave and doCancel.
		/// </summary>
		private bool					_bEditSequenceRunning = false;
		/// <summary>
		/// True while an execute request is outstanding; doCancel does nothing meanwhile, and it is
		/// cleared by the non-dialog write failure path or by the exit callback.
		/// </summary>
		private bool                    _bSaveSequenceRunning = false;

		/// <summary>
		/// Number of successful enters not yet matched by an exit; doPostEdit and
		/// doCancelFromRelease send an exit only while it is above 0 and decrement it first, so one
		/// enter leads to at most one exit.
		/// </summary>
		private int						_iMenuObjectEntered = 0;

		/// <summary>
		/// Whether an edit was running when the GUI got locked, so that unlocking can put focus
		/// back into the editor.
		/// </summary>
		private bool					_bWasFocusedBeforeLockGUI = false;
		#endregion LABEL CHANGES

		#region LABEL CHANGES
		#region OBSERVER HANDLING
		/// <summary>
		/// Stays false until the editor reports that its value observer fired;
		/// OnStatusObserver_ValueCnanged ignores status changes before that.
		/// </summary>
		private bool					_bValueObserverTriggered = false;

		/// <summary>
		/// Attribute kinds that StartInternalObservers asked for, recorded whether or not an
		/// observer was obtained, so GetObserversInfo can list missing ones with a minus sign.
		/// </summary>
		private ArrayList				_alRequiredInternalObservers = new ArrayList();
		#endregion OBSERVER HANDLING
		#endregion LABEL CHANGES


		#region Constructors and Destructors
		/// <summary>
		/// Create an instance of this <see cref="CMenuElementParameter"/> class.
		/// </summary>
		public CMenuElementParameter()
		{
			// Logging is set up before anything else, and the designer components must exist
			// before InitDefaultVisualStyle applies images and configuration to the buttons.
			BrinoLin.Infrastructure.Logging.Log.Initialize();
			InitializeComponent();
			InitDefaultVisualStyle();
		}
		/// <summary>
		/// Constructs an instance copying the content from the specified <see cref="CMenuElementParameter"/>.
		/// </summary>
		/// <param name="pSource">The reference to the original instance. Should not be empty or invalid.</param>
		[Obsolete]
		private CMenuElementParameter( CMenuElementParameter pSource ) : base( pSource )
		{
			// Same start as the public constructor; the fields below are copied before
			// base.Initialize because the following steps read them.
			BrinoLin.Infrastructure.Logging.Log.Initialize();
			InitializeComponent();
			InitDefaultVisualStyle();

			// must be as follows as they will be be used in Initialize();
			this._enCurrentConnectionState			= pSource._enCurrentConnectionState;
			this._strLanguageId						= pSource._strLanguageId;
			this._bIsDatasetLocked					= pSource._bIsDatasetLocked;
			this._strHelp							= pSource._strHelp;
			// Puts the copied help text on the label at once, wrapped at
			// _ciLabelTooltipMaxWidthInChars characters.
			SetTooltipToLabel( _strHelp );
			this._enStatus							= pSource._enStatus;
			// The status enum value doubles as the image index, so the icon matches the copied
			// status.
			this.StatusIcon.Image					= this._imglStatusIcon.Images[ (int)this._enStatus ];
			this._bValidity							= pSource._bValidity;
			this._enHandling						= pSource._enHandling;
			this._iMenuItemsExtFlags				= pSource._iMenuItemsExtFlags;

			#region *** IViewContainer Management

            // Binds the source's view container before InitHelpOnLabel, which reads
            // ViewContainer.HelpFile to decide whether the label keeps its link.
            base.Initialize( pSource.ViewContainer );

			#endregion *** IViewContainer Management

			#region *** Object KIND-specific Parameters Initialization

			InitHelpOnLabel();

			this._strParameterName					= pSource._strParameterName;
			this._enType							= pSource._enType;

            // The editor for the copied type must exist before the source value is copied into
            // Editor.Value below.
            SetEditorValueSdkType( this._enType );
			// Lets pending window messages run before the texts and value are copied into the new
			// editor.
			System.Windows.Forms.Application.DoEvents();
			this.Label.Text = pSource.Label.Text;
			this.Editor.Value = pSource.Editor.Value;
			this.Unit.Text = pSource.Unit.Text;

			this.StatusIcon.Image = this._imglStatusIcon.Images[ (int)this._enStatus ];

// Rev.1.1.0.1 {
			this.Mode = EnumDeviceParameterMode.Edit;
// Rev.1.1.0.1 }
			this.LayoutInfo.SetPrefferedLayout( CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo( this, pSource.LayoutInfo ) );
			this.Visible = true;

			#endregion *** Object KIND-specific Parameters Initialization
		}
		#endregion Constructors and Destructors

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Unhooks this control from the view container's connection, language and lock
				// events, so the container stops calling into a disposed control.
				Detach_Language_LockGUI_ConnectionState_EventHandlers();

				if (_ttmToolTip != null)
				{
					// Drops every tooltip registered with the manager before the component
					// container is disposed.
					_ttmToolTip.RemoveAll();
				}

				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class runs its own cleanup whether or not managed resources were released
			// here.
			base.Dispose( disposing );
		}
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMenuElementParameter));
			this._imglStatusIcon = new System.Windows.Forms.ImageList(this.components);
			this._ttmToolTip = new ZenbeFen.WinForms.Controls.ToolTipManager(this.components);
			// 
			// _imglStatusIcon
			// 
			this._imglStatusIcon.ImageSize = new System.Drawing.Size(16, 16);
			this._imglStatusIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imglStatusIcon.ImageStream")));
			this._imglStatusIcon.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// _ttmToolTip
			// 
			this._ttmToolTip.AutoPopDelay = 5000;
			this._ttmToolTip.InitialDelay = 0;
			this._ttmToolTip.IsBalloon = true;
			this._ttmToolTip.MaxWidth = 400;
			this._ttmToolTip.ReshowDelay = 0;
			// 
			// CMenuElementParameter
			// 
			this.Name = "CMenuElementParameter";
			this.Size = new System.Drawing.Size(348, 40);

		}
		#endregion Component Designer generated code

		#region Internal Management

		#region HelpButton_Click Support

		/// <summary>
		/// Opens help for the parameter in an external process: the program comes from the
		/// HelpApplication init parameter (placeholder replaced) or the default, and the file is
		/// the DD data path plus "\" plus the container's help file, or the help file alone when
		/// there is no data path. Nothing happens without a view container or with an empty file
		/// path. A start failure is logged and, if the SDK manager supports ISDKUserInteraction,
		/// shown as an error message.
		/// </summary>
		private void doCallHelp( )
		{
			if( ViewContainer != null )
			{
				lock ( _oHelpSyncAccessObject )
				{
					string strHelpApplication = null;
					
					#region *** Get help application & help file name

					// A configured value of "[HELPAPPLICATION]" becomes "IExplore.exe"; any other
					// configured text is used as it stands apart from that replacement.
					strHelpApplication = ViewContainer.GetInitParameter( _cstrInitStringKeyHelpApplication );
	                if ( strHelpApplication != null )
	                    strHelpApplication = strHelpApplication.Replace( _cstrInitStringPatternHelpApplication, _cstrDefaultHelpApplication );
	                else
					    strHelpApplication = _cstrDefaultHelpApplication;
					
					string strHelpFilePathName = string.Empty;
					string strOtherFilePathName = string.Empty;

					if( ViewContainer.SDKManager != null )
					{
						ISDKDDInformation pDDInformation = ViewContainer.SDKManager.DDInformation;

						if  ( pDDInformation != null )
						{
							strOtherFilePathName = pDDInformation.DataPath;
						}
					}

	                string strTargetHelpFile = string.Empty;
	                // With DataPath "dd" and HelpFile "x.htm" the target is "dd\x.htm"; without a
	                // data path only "x.htm" is used.
	                if ( strOtherFilePathName != string.Empty )
	                {
	                    strTargetHelpFile = strOtherFilePathName + _cstrHelpParameterSeparator + this.ViewContainer.HelpFile;
	                }
	                else
	                {
	                    strTargetHelpFile = this.ViewContainer.HelpFile;
	                }
					strHelpFilePathName = strTargetHelpFile;

					#endregion *** Get help application & help file name

					#region *** Call View Container's help.
					if ( strHelpFilePathName != string.Empty )
					{
						try
						{
							// An empty program name starts the help file by itself, letting the
							// system choose the program that opens it.
							if ( strHelpApplication != string.Empty )
							{
								System.Diagnostics.Process.Start( strHelpApplication, strHelpFilePathName );
							}
							else
							{
								System.Diagnostics.Process.Start( strHelpFilePathName );
							}
	                        // Marks the label link as visited only after the process started
	                        // without an exception.
	                        this.Label.LinkVisited = true;
						}
						catch( Exception exc )
						{
							BrinoLin.Infrastructure.Logging.Log.Error( this, "Unable call help.", exc );
							ISDKUserInteraction m_SDKUserInteraction = ViewContainer.SDKManager as ISDKUserInteraction;
							if ( m_SDKUserInteraction != null )
							{
								m_SDKUserInteraction.ErrorMessage( "CMenuElementParameter", exc.ToString() );
							}
						}
					}
					#endregion *** Call View Container's help.
				}
			}
		}
		#endregion HelpButton_Click Support
		#endregion Internal Management

		#region Event Handlers
		#region Editor support

		/// <summary>
		/// Raised by the editor when it starts an edit by itself; the pre-change value comes from
		/// the event arguments because Editor.Value may already hold the new input.
		/// </summary>
		private void OnEditor_BeginEdit( object sender, CDeviceParameterBeginEditEventArgs e )
		{
			this._oValueBeforeEdit = e.ValueBeforeChange;
			this.doPreEdit();
		}

		/// <summary>
		/// Provides entering to menu element object and possibility to change the object's value.
		/// </summary>
		protected override void doPreEdit()
		{
			// No edit is started after release, for a placeholder editor that holds no real value,
			// without a view container, or while a sequence is already running.
			if ( !Released && !( this.Editor is CDeviceParameterValueEditorPlaceHolder ) && ViewContainer != null &&
				_bEditSequenceRunning == false )
			{
				// Set before the asynchronous calls so that another BeginEdit arriving while the
				// enter is pending does not start a second sequence.
				_bEditSequenceRunning = true;
				
				// An edit display parameter is entered with one call; a menu parameter first opens
				// a private session on its parent menu and then enters the object. Both report to
				// OnEnterMenuObject_AsyncStatusChanged, which counts the enter and switches to
				// Edit mode on success.
				if ( this.BelongsToEditDisplay )
				{
					CSdkAsyncStatusHelper.EnterEditDisplayObject(
						this.ViewContainer.SDKManager, this.SdkAccessType, 
						_strParameterName, _strEditDisplayName,
						new EventHandler( OnEnterMenuObject_AsyncStatusChanged ), this );				
				}
				else
				{
					// Open a private menu session with this menu
					// We only need to to this for our attached menu
					CSdkAsyncStatusHelper.StartMenu(
						this.ViewContainer.SDKManager, this.SdkAccessType, 
						_strParentMenuName, null, null, this );

					CSdkAsyncStatusHelper.EnterMenuObject(
						this.ViewContainer.SDKManager, this.SdkAccessType, 
						_strParameterName, _strParentMenuName, 
						new EventHandler( OnEnterMenuObject_AsyncStatusChanged ), this );
				}
			}
		}

		/// <summary>
		/// Provides saving of object's value and exit from menu element object.
		/// </summary>
		/// <remarks>
		/// Should throw exception if no editor specified or specified editor is not implemented IDeviceParameterValueEditor interface.
		/// </remarks>
		protected override void doSave()
		{
			// Saving requires a running edit sequence, a real editor and a view container;
			// otherwise the call does nothing.
			if ( !Released && this._bEditSequenceRunning && 
				!( this.Editor is CDeviceParameterValueEditorPlaceHolder ) && ViewContainer != null )
			{
				if ( _ttmToolTip != null )
				{
					// Removes the Enter or Escape hint while the write is in progress.
					_ttmToolTip.SetStaticToolTip( Editor as Control, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft );					
				}

				// Set before the execute request so that doCancel is ignored until
				// OnExecuteMenuObject_AsyncStatusChanged decides how the write ended.
				_bSaveSequenceRunning = true;
				// The editor's current value is sent with the execute request; the callback then
				// exits the object or keeps the edit open on failure.
				if ( this.BelongsToEditDisplay )
				{
					CSdkAsyncStatusHelper.ExecuteEditDisplayObject(
						this.ViewContainer.SDKManager, this.SdkAccessType, 
						_strParameterName, _strEditDisplayName, this.Editor.Value,
						new EventHandler( this.OnExecuteMenuObject_AsyncStatusChanged ), this );
				}
				else
				{
					CSdkAsyncStatusHelper.ExecuteMenuObject(
						this.ViewContainer.SDKManager, this.SdkAccessType, 
						_strParameterName, _strParentMenuName, this.Editor.Value,
						new EventHandler( OnExecuteMenuObject_AsyncStatusChanged ), this );
				}
			}
		}

		/// <summary>
		/// Aborts editing, sets previous value of parameter and exit from menu element object.
		/// </summary>
		/// <remarks>
		/// Should throw exception if no editor specified or specified editor is not implemented IDeviceParameterValueEditor interface.
		/// </remarks>
		protected override void doCancel()
		{
			// Cancel is refused while a write is outstanding, because the execute callback still
			// has to settle the sequence.
			if ( !Released && this._bEditSequenceRunning && 
				!this._bSaveSequenceRunning &&
				!( this.Editor is CDeviceParameterValueEditorPlaceHolder ) )
			{
				// Restores the value captured when editing began, then leaves the object;
				// doPostEdit sends the exit only if an enter has succeeded.
				this.Editor.Value = this._oValueBeforeEdit;
				doPostEdit();
			}
		}

		/// <summary>
		/// Used by Release when the control goes away during an edit: it skips the Released check,
		/// passes no callbacks, and on the menu path also closes the private menu directly, since
		/// OnExitMenuObject_AsyncStatusChanged would not run to do it.
		/// </summary>
		protected virtual void doCancelFromRelease()
		{
			if ( !( this.Editor is CDeviceParameterValueEditorPlaceHolder ) && ViewContainer != null &&
                this._iMenuObjectEntered > 0 )
			{
                // Decremented before the exit calls so that the count never asks for a second exit
                // of the same enter.
                Interlocked.Decrement( ref this._iMenuObjectEntered );
				if ( this.BelongsToEditDisplay )
				{
					CSdkAsyncStatusHelper.ExitEditDisplayObject(
						this.ViewContainer.SDKManager, this.SdkAccessType,
						_strParameterName, _strEditDisplayName,
						null, this );
				}
				else
				{
					CSdkAsyncStatusHelper.ExitMenuObject(
						this.ViewContainer.SDKManager, this.SdkAccessType,
						_strParameterName, _strParentMenuName,
						null, this );

					CSdkAsyncStatusHelper.ExitMenu(
						this.ViewContainer.SDKManager, this.SdkAccessType, 
						_strParentMenuName, null, null, this );
				}
            }
		}

		/// <summary>
		/// Provides exit from menu element object.
		/// </summary>
		protected override void doPostEdit()
		{
			// The exit is sent only when an enter succeeded and has not been exited yet; the exit
			// callback then restores mode, closes the menu session and clears the sequence flags.
			if ( !Released && !( this.Editor is CDeviceParameterValueEditorPlaceHolder ) && ViewContainer != null &&
                this._iMenuObjectEntered > 0 )
			{
                // Decrementing first means a repeated doPostEdit while the exit is still pending
                // finds the count at 0 and sends nothing.
                Interlocked.Decrement( ref this._iMenuObjectEntered );
				if ( this.BelongsToEditDisplay )
				{
					CSdkAsyncStatusHelper.ExitEditDisplayObject(
						this.ViewContainer.SDKManager, this.SdkAccessType,
						_strParameterName, _strEditDisplayName,
						new EventHandler( OnExitMenuObject_AsyncStatusChanged ), this );
				}
				else
				{
					CSdkAsyncStatusHelper.ExitMenuObject(
						this.ViewContainer.SDKManager, this.SdkAccessType,
						_strParameterName, _strParentMenuName,
						new EventHandler( OnExitMenuObject_AsyncStatusChanged ), this );
				}
			}
		}

		private void OnEnterMenuObject_AsyncStatusChanged( object sender, EventArgs e )
		{
			// The sender is the CSdkAsyncStatus of the enter request; only a final status changes
			// state, while PENDING and IGNORED wait for a later notification.
			CSdkAsyncStatus pAsyncStatus = sender as CSdkAsyncStatus;
			switch ( pAsyncStatus.Status )
			{
				case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:			// Operation failed
				{
                    BrinoLin.Infrastructure.Logging.Log.Error( null,
                        string.Format( "Failed to enter object {0}.{1}.", _strParentMenuName, _strParameterName ),
                        new Exception( pAsyncStatus.ErrorInformation ) );
					// The private menu session opened by doPreEdit is closed again because the
					// object was never entered; edit display parameters have no such session.
					if ( ViewContainer != null && !BelongsToEditDisplay )
						CSdkAsyncStatusHelper.ExitMenu( this.ViewContainer.SDKManager, this.SdkAccessType, 
							this._strParentMenuName, null, null, this );
					// Clearing the flag lets a later doPreEdit start a new sequence.
					this._bEditSequenceRunning = false;
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:			// Operation waiting for completion
				{
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:			// Operation waiting for another operation completion
				{
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:			// Operation aborted by user
				case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:		// Operation canceled by SDK
				{
                    BrinoLin.Infrastructure.Logging.Log.Error( null,
                        string.Format( "Entering to object {0}.{1} is cancelled.",
                            _strParentMenuName, _strParameterName ) );
					if ( ViewContainer != null && !BelongsToEditDisplay )
						CSdkAsyncStatusHelper.ExitMenu( this.ViewContainer.SDKManager, this.SdkAccessType, 
							this._strParentMenuName, null, null, this );
					this._bEditSequenceRunning = false;
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:			// Operation successfuly completed
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:	// Communication operation successfuly completed
				{
					Trace.WriteLine( string.Format( "Entered to object {0}.{1}.",
                            _strParentMenuName, _strParameterName ) );

                    // The enter count allows exactly one later exit; switching to Edit mode makes
                    // OnModeChanged subscribe to the editor's ValueChanged event.
                    Interlocked.Increment( ref this._iMenuObjectEntered );
// Rev.1.1.0.1 {
					this.Mode = EnumDeviceParameterMode.Edit;
// Rev.1.1.0.1 }
					break;
				}
				default:
				{
					BrinoLin.Infrastructure.Logging.Log.Error( null, 
                        string.Format( "The '{0}' status value is not supported.", pAsyncStatus.Status ) );
					// An unknown status ends the sequence like a failure but leaves any menu
					// session open.
					this._bEditSequenceRunning = false;
					break;
				}
			}
		}

		private void OnExecuteMenuObject_AsyncStatusChanged( object sender, EventArgs e )
		{
            // Late notifications are ignored once the control is disposing, disposed or released,
            // or when the edit sequence has already ended.
            if ( !Disposing && !IsDisposed && !this.Released && this._bEditSequenceRunning )
			{
				CSdkAsyncStatus pAsyncStatus = sender as CSdkAsyncStatus;
				bool bForceToCallDoPostEdit = false;
				string strToolTip;

				switch ( pAsyncStatus.Status )
				{
					case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:			// Operation failed
					{
                        BrinoLin.Infrastructure.Logging.Log.Error( null,
                            string.Format( "Failed to execute object {0}.{1} value: {2}.",
                            _strParentMenuName, _strParameterName, pAsyncStatus.OwnerData ),
                            new Exception( pAsyncStatus.ErrorInformation ) );
						// With the dialog option the error text, or "User action failed." when it
						// is empty, is shown in an SDK error box and the object is exited.
						if ( _bShowWriteErrorInFdtDialog == true )
						{
							strToolTip = pAsyncStatus.ErrorInformation;
							if ( strToolTip == null || strToolTip == string.Empty )
								strToolTip = "User action failed.";
							
							CCommonUsed.ShowSdkErrorMessageBox( ViewContainer.SDKManager, ViewContainer.SdkModuleID, strToolTip );
							bForceToCallDoPostEdit = true;
						}
						else
						{
							// Clearing the save flag allows doCancel again; a focused editor stays
							// in edit with the Invalid icon and an Escape hint, while an unfocused
							// one is reverted and exited at once.
							_bSaveSequenceRunning = false;
							if ( this.Focused || ContainsFocus )
							{
								SetStatus( enumDeviceParameterStatusIconType.Invalid );
                                _ttmToolTip.SetStaticToolTip( Editor as Control, 
                                    new ToolTipInfo("Press [Escape] to cancel changes."), ToolTipStaticPosition.BottomLeft );
							}
							else
							{
								doCancel();
							}
						}
						break;
					}
					case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:			// Operation waiting for completion
					{
						break;
					}
					case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:			// Operation waiting for another operation completion
					{
						break;
					}
					case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:			// Operation aborted by user
					case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:		// Operation canceled by SDK
					{
                        BrinoLin.Infrastructure.Logging.Log.Error( null,
                            string.Format( "Executing of object {0}.{1} is cancelled.",
                                _strParentMenuName, _strParameterName ) );
						// Abort, cancel, success and unknown statuses all leave the object; only
						// FAILED can keep the edit open.
						bForceToCallDoPostEdit = true;
						break;
					}
					case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:			// Operation successfuly completed
					case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:	// Communication operation successfuly completed
					{
						Trace.WriteLine( string.Format( "Executed object {0}.{1} value: {2}.",
                            _strParentMenuName, _strParameterName,
							pAsyncStatus.OwnerData ) );
						bForceToCallDoPostEdit = true;
						break;
					}
					default:
					{
                        BrinoLin.Infrastructure.Logging.Log.Error( null,
                            string.Format( "The '{0}' status value is not supported.", pAsyncStatus.Status ) );
                        bForceToCallDoPostEdit = true;
                        break;
					}
				}

				// doPostEdit is called once, after the switch, for every case that set the flag.
				if ( bForceToCallDoPostEdit == true )
				{
					doPostEdit();
				}
			}
		}

		private void OnExitMenuObject_AsyncStatusChanged( object sender, EventArgs e )
		{
			// Every final status, including failure, restores the control, because the object must
			// not stay marked as entered; PENDING and IGNORED only wait.
			CSdkAsyncStatus pAsyncStatus = sender as CSdkAsyncStatus;
			bool bForceToRestoreStateVariables = false;

			switch ( pAsyncStatus.Status )
			{
				case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:			// Operation failed
				{
                    BrinoLin.Infrastructure.Logging.Log.Error( null,
                        string.Format( "Failed to exit from object {0}.{1}.",
                        _strParentMenuName, _strParameterName ),
                        new Exception( pAsyncStatus.ErrorInformation ) );
					bForceToRestoreStateVariables = true;
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:			// Operation waiting for completion
				{
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:			// Operation waiting for another operation completion
				{
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:			// Operation aborted by user
				case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:		// Operation canceled by SDK
				{
                    BrinoLin.Infrastructure.Logging.Log.Error( null,
                        string.Format( "Exiting from object {0}.{1} is cancelled.",
                            _strParentMenuName, _strParameterName ) );
					bForceToRestoreStateVariables = true;
					break;
				}
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:			// Operation successfuly completed
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:	// Communication operation successfuly completed
				{
					Trace.WriteLine(
                        string.Format( "Exited from object {0}.{1}.",
                            _strParentMenuName, _strParameterName ) );
					bForceToRestoreStateVariables = true;
					break;
				}
				default:
				{
					BrinoLin.Infrastructure.Logging.Log.Error( null, 
						string.Format( "The '{0}' status value is not supported.",
						pAsyncStatus.Status ) );
                    bForceToRestoreStateVariables = true;
					break;
				}
			}

			if ( bForceToRestoreStateVariables == true )
			{
				if ( !Released )
				{
// Rev.1.1.0.1 {
					if ( this.Mode == EnumDeviceParameterMode.Edit )
						this.Mode = EnumDeviceParameterMode.Editable;
// Rev.1.1.0.1 }

					_ttmToolTip.SetStaticToolTip( Editor as Control, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft );

					if ( ViewContainer != null )
					{
						if ( !this.BelongsToEditDisplay )
						{
							// Closes the private menu session opened by doPreEdit; edit display
							// parameters did not open one.
							CSdkAsyncStatusHelper.ExitMenu( this.ViewContainer.SDKManager, this.SdkAccessType, 
								this._strParentMenuName, null, null, this );
						}

						// Asks the editor to show the current value again after the sequence
						// ended, whether the write went through or was cancelled.
						this.Editor.RefreshValue();

						if ( this._pObserversCache != null )
						{
							// Only the plain STATUS observer is looked up here; when STATUS_EXT
							// was chosen instead, the lookup gives null and nothing is reset.
							IObserver enumObserver = this._pObserversCache[ this._strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS ];
							if ( enumObserver != null )
							{
								enumObserver.Reset();
							}
						}
					}
				}
				else
				{
					// A released control still closes its menu session but does not touch its
					// mode, tooltip or editor.
					if ( ViewContainer != null && !BelongsToEditDisplay )
					{
						CSdkAsyncStatusHelper.ExitMenu( this.ViewContainer.SDKManager, this.SdkAccessType, 
							this._strParentMenuName, null, null, this );
					}
				}

                // Both flags are cleared last so a new edit can begin only after the restore steps
                // above have run.
                this._bSaveSequenceRunning = false;
				this._bEditSequenceRunning = false;
			}
		}

		private void OnEditor_ValueChanged( object sender, EventArgs e )
		{
			// The Enter hint is taken in the current language; "de" selects _sDEToolTipInfo and
			// every other id _sENToolTipInfo.
			ToolTipInfo tti = ToolTipInfo.Empty;
			if ( this._strLanguageId == this._sDefaultLanguageID )
			{
				tti = new ToolTipInfo(_sDEToolTipInfo);
			}
			else
			{
				tti = new ToolTipInfo(_sENToolTipInfo);
			}

			enumDeviceParameterStatusIconType enStatus;

			// Returning to the original value shows NotChanged with no hint, invalid input shows
			// Invalid with the Escape hint, and any other change shows ChangedByUser with the
			// Enter hint.
			if(CCommonUsed.VarEquals(this._oValueBeforeEdit, this.Editor.Value))
			{
				tti = ToolTipInfo.Empty;
				enStatus = enumDeviceParameterStatusIconType.NotChanged;
			}
			else if(!this.Editor.IsValidValueEntered)
			{
                tti = new ToolTipInfo("Press [Escape] to cancel changes.");
				enStatus = enumDeviceParameterStatusIconType.Invalid;
			}
			else
			{
				enStatus = enumDeviceParameterStatusIconType.ChangedByUser;
			}

			// The icon is updated only when the kind changes, so typing more characters into an
			// already changed value does not reset the icon on each keystroke.
			if(enStatus != _enStatus)
				SetStatus(enStatus);

			// The hint is always reapplied below the editor, including the empty hint that removes
			// it.
			_ttmToolTip.SetStaticToolTip( Editor as Control, tti, ToolTipStaticPosition.BottomLeft );
		}
		#endregion Editor support

		protected override void WndProc( ref Message m )
		{
			// On mouse moves over the control the editor's current static tooltip is set again so
			// it keeps showing; an empty tooltip is left alone.
			if ( Editor is Control )
			{
				switch ( m.Msg )
				{
					case WinMessages.WM_MOUSEMOVE :
					case WinMessages.WM_NCMOUSEMOVE:
					{
						ToolTipInfo ttiCurrent = _ttmToolTip.GetStaticToolTip( Editor as Control );
						if ( ttiCurrent != ToolTipInfo.Empty )
						{
							_ttmToolTip.SetStaticToolTip( Editor as Control, ttiCurrent, ToolTipStaticPosition.BottomLeft );
						}
						break;
					}
				}
			}
			// Every message, mouse move or not, still reaches the base window procedure.
			base.WndProc( ref m );
		}
		
		#region IMenuElement Members

		/// <summary>
		/// Initializing without a parameter name leads StartInternalObservers to start nothing, so
		/// no attribute updates arrive.
		/// </summary>
		public override void Initialize( IViewContainer pViewContainer )
		{
			Initialize( pViewContainer, string.Empty );
		}

		/// <summary>
		/// The init string is not used; the call is passed on without it.
		/// </summary>
		void IMenuElement.Initialize( IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString )
		{
			( (IMenuElement)this ).Initialize( pViewContainer, strParameterName, strParentMenuName );
		}

		public void Initialize( IViewContainer pViewContainer, string strParameterName, string strParentMenuName )
		{
			// Stored before the two-argument overload because EvaluateControlMode and
			// StartInternalObservers read the parent menu name.
			_strParentMenuName = strParentMenuName;
			Initialize( pViewContainer, strParameterName );
		}

		/// <summary>
		/// Order matters here: the base binds the view container that help, event hooks and the
		/// editor need, EvaluateControlMode runs with the defaults (dataset locked, so ReadOnly),
		/// and observers start last so their callbacks can change that state.
		/// </summary>
		public void Initialize( IViewContainer pViewContainer, string strParameterName )
		{
			base.Initialize( pViewContainer );
			_strParameterName = strParameterName;
			InitHelpOnLabel();
			// Hooks the diagnostics tooltip onto the status icon when the configuration asks for
			// it.
			ShowObserversInfoOn( this.StatusIcon );
			Attach_Language_LockGUI_ConnectionState_EventHandlers();
			EvaluateControlMode();
			this.Editor.Initialize( pViewContainer, strParameterName );
			StartInternalObservers( this.ObserverManager, _strParameterName, _strParentMenuName );
		}

		#endregion

		#endregion Event Handlers

		#region Overridden Methods

		/// <summary>
		/// Observers are released first so no attribute callback runs while the control is being
		/// torn down; a running edit is then exited without callbacks before components and base
		/// are released.
		/// </summary>
		protected override void Release( bool disposing )
		{
			BrinoLin.Infrastructure.Logging.Log.Debug( this, "+OnRelease" );
			ReleaseInternalObservers( disposing );
			if ( _bEditSequenceRunning )
			{
				doCancelFromRelease();
			}
			ReleaseComponents( components );
			BrinoLin.Infrastructure.Logging.Log.Debug( this, "-OnRelease" );
			base.Release( disposing );
		}

		/// <summary>
		/// Text box for numeric, string, date and time types, combo box for enumerated and index
		/// types, and for bit enumerations a check list box or a checked combo box depending on the
		/// FlatBitEnums configuration; any other type, such as UNDEFINED, gives null.
		/// </summary>
		protected override IDeviceParameterValueEditor GetEditorByValueSdkType( MenuParameterValueSdkType enValueSdkType )
		{
			IDeviceParameterValueEditor pEditor = null;

			switch ( enValueSdkType )
			{
				case MenuParameterValueSdkType.enumSDKVariableType_INTEGER:
				case MenuParameterValueSdkType.enumSDKVariableType_UNSIGNED:
				case MenuParameterValueSdkType.enumSDKVariableType_FLOAT:
				case MenuParameterValueSdkType.enumSDKVariableType_DOUBLE:
				case MenuParameterValueSdkType.enumSDKVariableType_INTEGER8:
				case MenuParameterValueSdkType.enumSDKVariableType_INTEGER16:
				case MenuParameterValueSdkType.enumSDKVariableType_INTEGER32:
				case MenuParameterValueSdkType.enumSDKVariableType_INTEGER64:
				case MenuParameterValueSdkType.enumSDKVariableType_UNSIGNED8:
				case MenuParameterValueSdkType.enumSDKVariableType_UNSIGNED16:
				case MenuParameterValueSdkType.enumSDKVariableType_UNSIGNED32:
				case MenuParameterValueSdkType.enumSDKVariableType_UNSIGNED64:
				case MenuParameterValueSdkType.enumSDKVariableType_ASCII:
				case MenuParameterValueSdkType.enumSDKVariableType_PACKED_ASCII:
				case MenuParameterValueSdkType.enumSDKVariableType_PASSWORD:
				case MenuParameterValueSdkType.enumSDKVariableType_BITSTRING:
				case MenuParameterValueSdkType.enumSDKVariableType_OCTETSTRING:
				case MenuParameterValueSdkType.enumSDKVariableType_VISIBLESTRING:
				case MenuParameterValueSdkType.enumSDKVariableType_EUC:
				case MenuParameterValueSdkType.enumSDKVariableType_DATE:
				case MenuParameterValueSdkType.enumSDKVariableType_TIME:
				case MenuParameterValueSdkType.enumSDKVariableType_DATE_AND_TIME:
				case MenuParameterValueSdkType.enumSDKVariableType_DURATION:
				case MenuParameterValueSdkType.enumSDKVariableType_TIME_VALUE:
				case MenuParameterValueSdkType.enumSDKVariableType_STRING:
				case MenuParameterValueSdkType.enumSDKVariableType_BYTE_ARRAY:
				case MenuParameterValueSdkType.enumSDKVariableType_TIMESTAMP:
					pEditor = new CParamTextBox();
					break;
				case MenuParameterValueSdkType.enumSDKVariableType_ENUMERATED:
				case MenuParameterValueSdkType.enumSDKVariableType_ENUMERATED8:
				case MenuParameterValueSdkType.enumSDKVariableType_ENUMERATED16:
				case MenuParameterValueSdkType.enumSDKVariableType_ENUMERATED32:
				case MenuParameterValueSdkType.enumSDKVariableType_INDEX:
					pEditor = new CParamComboBox();
					break;
				case MenuParameterValueSdkType.enumSDKVariableType_BIT_ENUMERATED:
				case MenuParameterValueSdkType.enumSDKVariableType_BIT_ENUMERATED8:
				case MenuParameterValueSdkType.enumSDKVariableType_BIT_ENUMERATED16:
				case MenuParameterValueSdkType.enumSDKVariableType_BIT_ENUMERATED32:
				{
					bool bFlatBitEnums = false;
					// Without a configuration bit enumerations use the checked combo box.
					if ( _pDevParmConfig != null )
					{
						bFlatBitEnums = _pDevParmConfig.FlatBitEnums;
					}
					if ( bFlatBitEnums )
					{
						pEditor = new CParamCheckListBox();
					}
					else
					{
						pEditor = new CParamCheckedComboBox();
					}
					break;
				}
			}
			return pEditor;
		}

		protected override void ReplaceEditorControl( IDeviceParameterValueEditor pEditor )
		{
			// After the base swaps the control in, the new editor is bound to this parameter's
			// name in the same view container.
			base.ReplaceEditorControl( pEditor );
			pEditor.Initialize( this.ViewContainer, _strParameterName );
			// Only real editors get the BeginEdit and value-observer hooks; ValueChanged is hooked
			// in OnModeChanged and only while in Edit mode.
			if ( !( pEditor is CDeviceParameterValueEditorPlaceHolder ) )
			{
				pEditor.BeginEdit += new DeviceParameterBeginEditEventHandler( OnEditor_BeginEdit );
				pEditor.ValueObserverTriggered += new EventHandler( OnValueObserverTriggeredNotify );
			}
		}

		protected override void OnModeChanged( EnumDeviceParameterMode enMode )
		{
			// ValueChanged is watched only during Edit mode; removing with a new delegate works
			// because delegates of the same method and target compare equal.
			if ( !( this.Editor is CDeviceParameterValueEditorPlaceHolder ) )
			{
				switch ( enMode )
				{
					case EnumDeviceParameterMode.Editable:
						this.Editor.ValueChanged -= new EventHandler( OnEditor_ValueChanged );
						// Leaving edit reloads the icon from the STATUS observer instead of
						// keeping the user-change icon.
						SetStatus();
						break;
					case EnumDeviceParameterMode.Edit:
						this.Editor.ValueChanged += new EventHandler( OnEditor_ValueChanged );
						break;
				}
			}

			base.OnModeChanged( enMode );

			// Image 2 marks the edit button during editing and image 0 otherwise, matching
			// InitDefaultVisualStyle.
			this.EditButton.Image = ( enMode == EnumDeviceParameterMode.Edit ) ?
				CButtonImageResources.ButtonImages.Images[ 2 ] : CButtonImageResources.ButtonImages.Images[ 0 ];

			// When the control ends editing while it or a child holds focus, focus is moved into
			// the editor.
			if ( enMode == EnumDeviceParameterMode.Editable )
			{
				if ( this.Focused || ContainsFocus )
				{
					if ( !( this.Editor is CDeviceParameterValueEditorPlaceHolder ) )
					{
						this.Editor.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Routes the control's buttons to the edit cycle and to help, then lets the base handle
		/// the click as well.
		/// </summary>
		protected override void OnButtonClick( object oSender, enumDeviceParameterButtonType enButtonType )
		{
			switch ( enButtonType )
			{
				case enumDeviceParameterButtonType.Edit:
					// The Edit button has no BeginEdit event arguments, so the value before edit
					// is read from the editor here.
					this._oValueBeforeEdit = this.Editor.Value;
					doPreEdit();
					break;
				case enumDeviceParameterButtonType.Confirm:
					doSave();
					break;
				case enumDeviceParameterButtonType.Cancel:
					doCancel();
					break;
				case enumDeviceParameterButtonType.Help:
					doCallHelp();
					break;
			}
			base.OnButtonClick( oSender, enButtonType );
		}

		/// <summary>
		/// Builds a multi-line diagnostics text: parameter and menu names, dataset lock, user role,
		/// then one line per required attribute kind with "+" or "-" for whether an observer
		/// exists, its callback count and its value, and finally the editor's own info when it is a
		/// CModuleControl.
		/// </summary>
		public override string GetObserversInfo()
		{
			StringBuilder sbInfo = new StringBuilder();
			sbInfo.Append( "---MenuElementParameter---\n" );
			sbInfo.AppendFormat( "Parameter Name: {0}\n", _strParameterName );
			sbInfo.AppendFormat( "Paren Menu Name: {0}\n", _strParentMenuName );
			sbInfo.AppendFormat( "Dataset Lock: {0}\n", _bIsDatasetLocked ? "Yes" : "No" );
			sbInfo.AppendFormat( "User Role: {0}\n", _enUserRole );
			sbInfo.Append( "Observers:\n" );

			foreach ( enumSDKStdAttributeObserver enObserver in _alRequiredInternalObservers )
			{
				// MENU_ITEMS_EXT is registered under the parent menu name, every other kind under
				// the parameter name.
				IObserver pObserver = _pObserversCache[ 
					enObserver == enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT ? _strParentMenuName : _strParameterName, 
					enObserver ];

				object oValue;
				if ( pObserver == null || pObserver.Value == null )
				{
					oValue = "";
				}
				else if ( pObserver.Value.GetType() == typeof( string ) )
				{
					// String values are wrapped at _ciLabelTooltipMaxWidthInChars characters so
					// long help text stays readable in the tooltip.
					oValue = CCommonUsed.WrapWords( (string)pObserver.Value, _ciLabelTooltipMaxWidthInChars );
				}
				else
				{
					oValue = pObserver.Value;
				}

				// A present HELP observer with three callbacks gives a line like a tab, then "+[3]
				// enumSDKStdAttributeObserver_HELP observer: " and the wrapped text.
				sbInfo.AppendFormat( "\t{0}[{1}] {2} observer: {3}\n",
					pObserver != null ? "+" : "-",
					pObserver != null ? pObserver.CallbackCont : 0,
					enObserver,
					oValue );
			}

			if ( this.Editor is CModuleControl )
			{
				sbInfo.Append( ( this.Editor as CModuleControl ).GetObserversInfo() );
			}

			return sbInfo.ToString();
		}

		#endregion Overridden Methods

		#region Properties

		public string EditDisplayName
		{
			get
			{
				return _strEditDisplayName;
			}
			set
			{
				_strEditDisplayName = value;
			}
		}

		/// <summary>
		/// Bit flags for edit display parameters; bit 2 is read by EvaluateControlMode for both
		/// editability and visibility.
		/// </summary>
		public int HandlingByEditDisplay
		{
			get
			{
				return _iHandlingByEditDisplay;
			}
			set
			{
				_iHandlingByEditDisplay = value;
			}
		}

		/// <summary>
		/// Reads bit 1 of the parent menu flags, the same bit EvaluateControlMode uses for
		/// read-only; flags 5 gives true, flags 4 gives false.
		/// </summary>
		internal bool IsSetMenuItemsExtReadonlyFlag
		{
			get
			{
				return ( _iMenuItemsExtFlags & 1 ) > 0;
			}
		}

		/// <summary>
		/// True for any non-null, non-empty edit display name.
		/// </summary>
		private bool BelongsToEditDisplay
		{
			get
			{
				return _strEditDisplayName != null && _strEditDisplayName != string.Empty;
			}
		}

		#endregion Properties

		#region Control State Management

		private void InitDefaultVisualStyle()
		{
			// Applies the shared menu element parameter configuration before the button images are
			// set.
			ApplyConfiguration( CDeviceParameterConfiguration.GetMenuElementParameterConfiguration() );

			this.EditButton.Image = ( this.Mode == EnumDeviceParameterMode.Edit ) ?
				CButtonImageResources.ButtonImages.Images[ 2 ] : CButtonImageResources.ButtonImages.Images[ 0 ];
			this.EditButton.BtnShape = emunType.BtnShape.Ellipse;
			this.EditButton.BtnStyle = emunType.XPStyle.Silver;

			this.CancelButton.Image = CButtonImageResources.ButtonImages.Images[ 3 ];
			this.CancelButton.BtnShape = emunType.BtnShape.Ellipse;
			this.CancelButton.BtnStyle = emunType.XPStyle.Silver;

			this.HelpButton.Image = CButtonImageResources.ButtonImages.Images[ 1 ];
			this.HelpButton.BtnShape = emunType.BtnShape.Ellipse;
			this.HelpButton.BtnStyle = emunType.XPStyle.Silver;
		}

		/// <summary>
		/// Without a help file the link is removed from the label, so the label no longer offers
		/// help; with no view container nothing changes.
		/// </summary>
		private void InitHelpOnLabel()
		{
			if ( ViewContainer != null )
			{
				if ( ViewContainer.HelpFile == null || ViewContainer.HelpFile == string.Empty )
				{
					CCommonUsed.RemoveLinkLabelLinks( this.Label );
				}
			}
		}

		/// <summary>
		/// Hooks are attached only when a view container exists; the matching detach happens in
		/// Dispose.
		/// </summary>
		private void Attach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if ( ViewContainer != null )
			{
				ViewContainer.AddConnectionStatusChangedEventHandler( new SdkModuleConnectionStatusChangedEventHandler( OnConnectionStatusChanged ) );
				ViewContainer.AddLanguageChangedEventHandler( new SdkModuleLanguageChangedEventHandler( OnLanguageChanged ) );
				ViewContainer.AddLockGuiChangedEventHandler( new SdkModuleLockGuiChangedEventHandler( OnLockGuiChanged ) );
			}
		}

		private void Detach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if ( ViewContainer != null )
			{
				// New delegates built from the same method and target compare equal to the
				// attached ones, so removal finds them.
				ViewContainer.RemoveConnectionStatusChangedEventHandler( new SdkModuleConnectionStatusChangedEventHandler( OnConnectionStatusChanged ) );
				ViewContainer.RemoveLanguageChangedEventHandler( new SdkModuleLanguageChangedEventHandler( OnLanguageChanged ) );
				ViewContainer.RemoveLockGuiChangedEventHandler( new SdkModuleLockGuiChangedEventHandler( OnLockGuiChanged ) );
			}
		}

		private void EvaluateControlMode()
		{
			EvaluateControlMode( true );
		}

		/// <summary>
		/// Works out editability and, when asked, visibility from the stored attributes. BrowseOnly
		/// mode is never changed. Any of dataset lock, Observer role, zero handling, an edit
		/// display without bit 2, or a menu parameter with items flag 1 makes the control ReadOnly,
		/// cancelling a running edit first; otherwise a control not in Edit becomes Editable.
		/// </summary>
		private void EvaluateControlMode( bool bEvaluateVisibility )
		{
			if ( this.Mode != EnumDeviceParameterMode.BrowseOnly )
			{
				if ( _bIsDatasetLocked || 
					_enUserRole == enumUserRoleKind.Observer || 
					(int)_enHandling == 0 ||
					( BelongsToEditDisplay && ( HandlingByEditDisplay & 2 ) == 0 ) ||
					( _strParentMenuName != null && _strParentMenuName != string.Empty && !BelongsToEditDisplay && ( _iMenuItemsExtFlags & 1 ) > 0 ) )
				{
					if ( this.Mode == EnumDeviceParameterMode.Edit )
					{
						doCancel();
					}
					this.Mode = EnumDeviceParameterMode.ReadOnly;
				}
				else if ( this.Mode != EnumDeviceParameterMode.Edit )
				{
					this.Mode = EnumDeviceParameterMode.Editable;
				}
			}

			if ( bEvaluateVisibility )
			{
				bool bVisible = true;
				// With a VALIDITY observer present, visibility needs validity and items flag 4
				// clear, so flags 4 hide the control even when valid.
				if ( ( this.Mode != EnumDeviceParameterMode.BrowseOnly || _strParameterName != null ) &&
					_strParameterName != string.Empty &&
					_pObserversCache[ _strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY ] != null )
				{
					bVisible = _bValidity && ( _iMenuItemsExtFlags & 4 ) == 0;
				}

				// For edit display parameters with bit 2 set, this result replaces the one above:
				// the integer handling value must have bit 2 and, when a VALIDITY observer exists,
				// the value must be valid.
				if ( BelongsToEditDisplay && ( HandlingByEditDisplay & 2 ) > 0 )
				{
					bVisible = ( (int)_enHandling & 2 ) > 0 &&
						( _pObserversCache[ _strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY ] == null || _bValidity );
				}

				// Hiding a control in the middle of an edit cancels the edit first, restoring the
				// original value.
				if ( !bVisible && this.Mode == EnumDeviceParameterMode.Edit )
				{
					doCancel();
				}
				this.Visible = bVisible;
			}
		}

		/// <summary>
		/// During an edit, any connection state other than DISCONNECTED hides the editor's static
		/// tooltip and stashes it; DISCONNECTED puts the stashed one back if the editor has none
		/// now.
		/// </summary>
		private void OnConnectionStatusChanged( object oSender, CSdkModuleConnectionStatusChangedEventArgs eventArgs )
		{
			_enCurrentConnectionState = eventArgs.NewConnectionStatus;

			if ( !Released && _bEditSequenceRunning && !( this.Editor is CDeviceParameterValueEditorPlaceHolder ) )
			{
				if ( _enCurrentConnectionState != enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED )
				{
					_ttiHiddenEditorStaticTooltip = _ttmToolTip.GetStaticToolTip( Editor as Control );
					_ttmToolTip.SetStaticToolTip( Editor as Control, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft );
				}
				else if ( _ttiHiddenEditorStaticTooltip != ToolTipInfo.Empty )
				{
					ToolTipInfo ttiCurrent = _ttmToolTip.GetStaticToolTip( Editor as Control );
					if ( ttiCurrent == ToolTipInfo.Empty )
					{
						_ttmToolTip.SetStaticToolTip( Editor as Control, _ttiHiddenEditorStaticTooltip, ToolTipStaticPosition.BottomLeft );
					}
				}
			}

			// The stash is emptied on DISCONNECTED, after any restore above, so an old hint is
			// never shown for a later edit.
			if ( _enCurrentConnectionState == enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED )
			{
				_ttiHiddenEditorStaticTooltip = ToolTipInfo.Empty;
			}
		}

		private void OnLanguageChanged( object oSender, CSdkModuleLanguageChangedEventArgs eventArgs )
		{
			// Only affects which language the next edit hint uses; hints already shown stay as
			// they are.
			_strLanguageId = eventArgs.LanguageID;
		}

		private void OnLockGuiChanged( object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs )
		{
			// Edit display parameters ignore GUI locks; for others a lock disables the control and
			// records whether an edit was running, and unlocking enables it and refocuses the
			// editor once in that case.
			if ( !BelongsToEditDisplay )
			{
				_bGuiLocked = eventArgs.GuiLocked;
				if ( _bGuiLocked )
				{
					_bWasFocusedBeforeLockGUI = _bEditSequenceRunning;
					this.Enabled = false;
				}
				else
				{
					this.Enabled = true;
					if ( _bWasFocusedBeforeLockGUI )
					{
						_bWasFocusedBeforeLockGUI = false;
						if ( this.Editor != null )
						{
							this.Editor.Focus();
						}
					}
				}
			}
		}

		/// <summary>
		/// Once the editor's value observer has fired, status changes are accepted and the icon is
		/// reloaded from the STATUS observer.
		/// </summary>
		private void OnValueObserverTriggeredNotify( object sender, EventArgs e )
		{
			_bValueObserverTriggered = true;
			SetStatus();
		}

		#endregion Control State Management

		#region Internal Observers

		/// <summary>
		/// Requests one observer per attribute of the parameter, hooks its handler and caches it,
		/// and records each requested kind for diagnostics even when no observer was returned. An
		/// empty or null parameter name starts nothing.
		/// </summary>
		private void StartInternalObservers( IObserverManager pObserverManager, string strParameterName, string strParentMenuName )
		{
			if ( strParameterName != null && strParameterName != string.Empty )
			{
				IObserver pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.eSDK_TEXT );
				if ( pObserver != null )
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnLabelObserver_ValueCnanged );
					_pObserversCache.Add( pObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.eSDK_TEXT );

				pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP );
				if ( pObserver != null )
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnHelpObserver_ValueCnanged );
					_pObserversCache.Add( pObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP );

				pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_TYPE );
				if ( pObserver != null )
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnTypeObserver_ValueCnanged );
					_pObserversCache.Add( pObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_TYPE );

				pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_UNIT );
				if ( pObserver != null )
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnUnitObserver_ValueCnanged );
					_pObserversCache.Add( pObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_UNIT );

				pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY );
				if ( pObserver != null )
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnValidityObserver_ValueCnanged );
					_pObserversCache.Add( pObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY );

				pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.eSDK_HANDLING );
				if ( pObserver != null )
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnHandlingObserver_ValueCnanged );
					_pObserversCache.Add( pObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.eSDK_HANDLING );

				// STATUS_EXT is preferred and gets its handler through GetObserver; only when it
				// is unavailable is the plain STATUS observer requested instead, and SetStatus
				// loads the first icon in either case.
				pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS_EXT,
					new ObserverValueChangedEventHandler( OnStatusObserverExt_ValueChanged ) );
				if ( pObserver != null )
				{
					_pObserversCache.Add( pObserver );
					SetStatus();
					_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS_EXT );
				}
				else
				{
					pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS,
						new ObserverValueChangedEventHandler( OnStatusObserver_ValueCnanged ) );
					if ( pObserver != null )
					{
						_pObserversCache.Add( pObserver );
						SetStatus();
					}
					_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS );
				}

				// The parent menu flags observer exists only for menu parameters with a parent
				// menu name; edit display parameters never read those flags.
				if ( !BelongsToEditDisplay && strParentMenuName != null && strParentMenuName != string.Empty )
				{
					pObserver = pObserverManager.GetObserver( this.SdkAccessType, strParentMenuName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT );
					if ( pObserver != null )
					{
						pObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnParentMenuObserver_ValueCnanged );
						_pObserversCache.Add( pObserver );
					}
					_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT );
				}

				// Dataset lock and user level are read through offline access under fixed names;
				// they are cached but not added to the required list, so diagnostics do not show
				// them.
				IObserver pDdcObserver = pObserverManager.GetObserver( enumSDKAccessType.enumSdkAccessOffline, "__DDC__DATASETLOCKSTATE", enumSDKStdAttributeObserver.eSDK_VALUE );
				if ( pDdcObserver != null )
				{
					pDdcObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnDatasetLockObserver_ValueCnanged );
					_pObserversCache.Add( pDdcObserver );
				}

				pDdcObserver = pObserverManager.GetObserver( enumSDKAccessType.enumSdkAccessOffline, "__DDC__FDTUserLevel", enumSDKStdAttributeObserver.eSDK_VALUE );
				if ( pDdcObserver != null )
				{
					pDdcObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnUserRoleObserver_ValueCnanged );
					_pObserversCache.Add( pDdcObserver );
				}
			}
		}

		/// <summary>
		/// Observers are disposed and the cache cleared only when disposing, but the cache
		/// reference is set to null in every case.
		/// </summary>
		private void ReleaseInternalObservers( bool bDisposing )
		{
			if ( bDisposing && _pObserversCache != null )
			{
				foreach ( IObserver pObserver in _pObserversCache )
				{
					if ( pObserver is IDisposable )
					{
						( (IDisposable)pObserver ).Dispose();
					}
				}
				_pObserversCache.Clear();
			}
			_pObserversCache = null;
		}

		private void OnLabelObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			// A new value is trimmed and given a trailing colon unless it is empty or already ends
			// with one, so " Pressure " shows "Pressure:" while _strLabel keeps "Pressure".
			if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) )
			{
				string strLabel = e.NewValue != null ? e.NewValue.ToString().Trim() : string.Empty;
				_strLabel = strLabel;
				if ( strLabel != string.Empty && !strLabel.EndsWith( ":" ) )
				{
					strLabel += ":";
				}
				this.Label.Text = strLabel;
			}
		}

		/// <summary>
		/// Old and new help text fall back to the stored help when missing or not convertible; the
		/// label tooltip is rewritten only when the two differ.
		/// </summary>
		private void OnHelpObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			string strOldHelp = _strHelp;
			try
			{
				if ( e.OldValue != null )
				{
					strOldHelp = e.OldValue.ToString();
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed menu item help (tooltip). OldValue = {0}", e.OldValue ) );
			}

			string strNewHelp = strOldHelp;
			try
			{
				if ( e.NewValue != null )
				{
					strNewHelp = e.NewValue.ToString();
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed menu item help (tooltip). NewValue = {0}", e.NewValue ) );
			}

			if ( strNewHelp != strOldHelp )
			{
				_strHelp = strNewHelp;
				SetTooltipToLabel( _strHelp );
			}
		}

		/// <summary>
		/// Same pattern as the help handler, with the current unit text as fallback; the unit label
		/// is set only when old and new differ.
		/// </summary>
		private void OnUnitObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			string strOldUnit = this.Unit.Text;
			try
			{
				if ( e.OldValue != null )
				{
					strOldUnit = e.OldValue.ToString();
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed unit. OldValue = {0}", e.OldValue ) );
			}

			string strNewUnit = strOldUnit;
			try
			{
				if ( e.NewValue != null )
				{
					strNewUnit = e.NewValue.ToString();
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed unit. NewValue = {0}", e.NewValue ) );
			}

			if ( strNewUnit != strOldUnit )
			{
				this.Unit.Text = strNewUnit;
			}
		}

		/// <summary>
		/// Both values are parsed by name or number into the SDK variable type; a failed parse is
		/// logged and keeps the previous type, and only a real change rebuilds the editor.
		/// </summary>
		private void OnTypeObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			MenuParameterValueSdkType enOldType = _enType;
			try
			{
				if ( e.OldValue != null )
				{
					enOldType = (MenuParameterValueSdkType)Enum.Parse( typeof( MenuParameterValueSdkType ), e.OldValue.ToString() );
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed parameter type. OldValue = {0}", e.OldValue ) );
			}

			MenuParameterValueSdkType enNewType = enOldType;
			try
			{
				if ( e.NewValue != null )
				{
					enNewType = (MenuParameterValueSdkType)Enum.Parse( typeof( MenuParameterValueSdkType ), e.NewValue.ToString() );
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed parameter type. NewValue = {0}", e.NewValue ) );
			}

			if ( enNewType != enOldType )
			{
				_enType = enNewType;
				SetEditorValueSdkType( _enType );
			}
		}

		/// <summary>
		/// Ignored until the editor's value observer has fired, and for updates whose value did not
		/// change.
		/// </summary>
		private void OnStatusObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) && _bValueObserverTriggered )
			{
				SetStatus( ParseObservedStatus( e.NewValue ) );
			}
		}

		/// <summary>
		/// The value is expected as a three-element array of status, error code and error text; the
		/// icon follows the status, and a non-zero error code also shows an SDK error box.
		/// </summary>
		private void OnStatusObserverExt_ValueChanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) )
			{
				object[] aoStatusExt = (object[])e.NewValue;
				if ( aoStatusExt.Length == 3 )
				{
					SetStatus( ParseObservedStatus( aoStatusExt[ 0 ] ) );
					string strErrorInformation = GetStatusExtDetailedErrorInformation( aoStatusExt );
					if ( strErrorInformation != string.Empty )
					{
						CCommonUsed.ShowSdkErrorMessageBox( ViewContainer.SDKManager, ViewContainer.SdkModuleID, strErrorInformation );
					}
				}
			}
		}

		/// <summary>
		/// Splits the error code into class (top byte), code (next byte) and additional code (low
		/// 16 bits): 0x01020003 gives class 1, code 2 and additional code 3. Returns an empty
		/// string unless there are three elements and the code is non-zero.
		/// </summary>
		private string GetStatusExtDetailedErrorInformation( object[] newValue )
		{
			string strInformation = string.Empty;
			if ( newValue.Length == 3 && (int)newValue[ 1 ] != 0 )
			{
				int iErrorCode = Convert.ToInt32( newValue[ 1 ] );
				strInformation = "Error Variable: " + _strLabel;
				strInformation = strInformation + "\nErrorClass: " + Convert.ToInt32( ( iErrorCode >> 24 ) & 0xFF ).ToString();
				strInformation = strInformation + "\nErrorCode: " + Convert.ToInt32( ( iErrorCode >> 16 ) & 0xFF ).ToString();
				strInformation = strInformation + "\nAdditionalErrorCode: " + Convert.ToInt32( iErrorCode & 0xFFFF ).ToString();
				strInformation = strInformation + "\nErrorText: " + newValue[ 2 ].ToString();
			}
			return strInformation;
		}

		/// <summary>
		/// A value converting to a non-zero integer means valid; parse failures keep the earlier
		/// value, and a change re-evaluates both mode and visibility.
		/// </summary>
		private void OnValidityObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			bool bOldValidity = _bValidity;
			try
			{
				if ( e.OldValue != null )
				{
					bOldValidity = Convert.ToInt32( e.OldValue ) != 0;
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed validity. OldValue = {0}", e.OldValue ) );
			}

			bool bNewValidity = bOldValidity;
			try
			{
				if ( e.NewValue != null )
				{
					bNewValidity = Convert.ToInt32( e.NewValue ) != 0;
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed validity. NewValue = {0}", e.NewValue ) );
			}

			if ( bNewValidity != bOldValidity )
			{
				_bValidity = bNewValidity;
				EvaluateControlMode();
			}
		}

		/// <summary>
		/// Old handling defaults to 0 rather than the stored value; bit 1 alone gives ReadOnly, bit
		/// 2 alone WriteOnly, and both or neither give ReadWrite, so 3 and 0 both give ReadWrite.
		/// </summary>
		private void OnHandlingObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			int iOldHandling = 0;
			try
			{
				if ( e.OldValue != null )
				{
					iOldHandling = Convert.ToInt32( e.OldValue );
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed handling. OldValue = {0}", e.OldValue ) );
			}

			int iNewHandling = iOldHandling;
			try
			{
				if ( e.NewValue != null )
				{
					iNewHandling = Convert.ToInt32( e.NewValue );
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed handling. NewValue = {0}", e.NewValue ) );
			}

			if ( iNewHandling != iOldHandling )
			{
				if ( ( iNewHandling & 1 ) != 0 && ( iNewHandling & 2 ) != 0 )
				{
					_enHandling = enumMenuElementParameterValueHandling.ReadWrite;
				}
				else if ( ( iNewHandling & 1 ) != 0 )
				{
					_enHandling = enumMenuElementParameterValueHandling.ReadOnly;
				}
				else if ( ( iNewHandling & 2 ) != 0 )
				{
					_enHandling = enumMenuElementParameterValueHandling.WriteOnly;
				}
				else
				{
					_enHandling = enumMenuElementParameterValueHandling.ReadWrite;
				}
				// The mode and visibility are re-evaluated only when the raw handling value
				// changed.
				EvaluateControlMode();
			}
		}

		/// <summary>
		/// Expects a two-dimensional array with one row per menu item, the item name in column 0
		/// and its flags in column 1, and at least three columns; the row whose name matches this
		/// parameter supplies the new flags.
		/// </summary>
		private void OnParentMenuObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) )
			{
				int iMenuItemsExtFlags = _iMenuItemsExtFlags;
				if ( e.NewValue != null && e.NewValue is Array )
				{
					Array aMenuItems = (Array)e.NewValue;
					if ( aMenuItems != null && aMenuItems.Rank > 1 && aMenuItems.GetLength( 1 ) > 2 && aMenuItems.GetLength( 0 ) > 0 )
					{
						for ( int i = 0; i < aMenuItems.GetLength( 0 ); i++ )
						{
							object oItemName = aMenuItems.GetValue( i, 0 );
							if ( oItemName != null && oItemName.ToString() == _strParameterName )
							{
								object oItemFlags = aMenuItems.GetValue( i, 1 );
								// A row with null flags, or flags that fail to convert, keeps the
								// previous flags; the search stops at the first matching row
								// either way.
								if ( oItemFlags == null )
								{
									break;
								}
								try
								{
									iMenuItemsExtFlags = Convert.ToInt32( oItemFlags );
								}
								catch ( Exception exc )
								{
									BrinoLin.Infrastructure.Logging.Log.Error( this, 
										string.Format( "HandleObservedMenuItemsExt: sdkAOMenuItemsExt for {0} parameter failed (value:{1})", 
										_strParentMenuName, e.NewValue.ToString() ), exc );
								}
								break;
							}
						}
					}
				}

				if ( _iMenuItemsExtFlags != iMenuItemsExtFlags )
				{
					_iMenuItemsExtFlags = iMenuItemsExtFlags;
					EvaluateControlMode();
				}
			}
		}

		/// <summary>
		/// A non-zero value means the dataset is locked; null converts to 0 and unlocks. Only
		/// editability is re-evaluated, visibility is left as it is.
		/// </summary>
		private void OnDatasetLockObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			try
			{
				if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) )
				{
					bool bIsDatasetLocked = Convert.ToInt32( e.NewValue ) != 0;
					if ( _bIsDatasetLocked != bIsDatasetLocked )
					{
						_bIsDatasetLocked = bIsDatasetLocked;
						EvaluateControlMode( false );
					}
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed dataset lock status. NewValue = {0}", e.NewValue ) );
			}
		}

		/// <summary>
		/// The value is parsed by name or number into enumUserRoleKind; null is ignored, a failed
		/// parse is logged and keeps the old role, and only editability is re-evaluated.
		/// </summary>
		private void OnUserRoleObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			try
			{
				if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) && e.NewValue != null )
				{
					enumUserRoleKind enUserRole = (enumUserRoleKind)Enum.Parse( typeof( enumUserRoleKind ), e.NewValue.ToString() );
					if ( _enUserRole != enUserRole )
					{
						_enUserRole = enUserRole;
						EvaluateControlMode( false );
					}
				}
			}
			catch ( Exception )
			{
				BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed user role. NewValue = {0}", e.NewValue ) );
			}
		}

		#endregion Internal Observers

		#region Status and Tooltip Support

		private void SetTooltipToLabel( string strTooltip )
		{
			// Uses the base tooltip manager, not _ttmToolTip, and wraps the text at
			// _ciLabelTooltipMaxWidthInChars characters per line.
			this.TooltipManager.SetToolTip( this.Label, CCommonUsed.WrapWords( strTooltip, _ciLabelTooltipMaxWidthInChars ) );
		}

		private void SetStatus()
		{
			SetStatus( string.Empty, true );
		}

		private void SetStatus( string strTooltip )
		{
			SetStatus( strTooltip, true );
		}

		/// <summary>
		/// Takes the icon from the cached STATUS observer's current value; without the cache, a
		/// parameter name or that observer, the current icon kind is kept.
		/// </summary>
		private void SetStatus( string strTooltip, bool bConcatenateWithDefaultTooltip )
		{
			enumDeviceParameterStatusIconType enStatus = _enStatus;
			if ( _pObserversCache != null && _strParameterName != null && _strParameterName != string.Empty )
			{
				IObserver pStatusObserver = _pObserversCache[ _strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS ];
				if ( pStatusObserver != null )
				{
					enStatus = ParseObservedStatus( pStatusObserver.Value );
				}
			}
			SetStatus( enStatus, strTooltip, bConcatenateWithDefaultTooltip );
		}

		private void SetStatus( enumDeviceParameterStatusIconType enStatus )
		{
			SetStatus( enStatus, string.Empty, true );
		}

		private void SetStatus( enumDeviceParameterStatusIconType enStatus, string strTooltip, bool bConcatenateWithDefaultTooltip )
		{
			// The status member's Description attribute becomes the tooltip prefix, followed by a
			// space and the given text only when that text is non-empty; without the attribute the
			// given text is used alone.
			if ( bConcatenateWithDefaultTooltip )
			{
				MemberInfo[] amiStatus = enStatus.GetType().GetMember( enStatus.ToString() );
				if ( amiStatus != null )
				{
					object[] aoAttributes = amiStatus[ 0 ].GetCustomAttributes( typeof( DescriptionAttribute ), false );
					if ( aoAttributes.Length > 0 )
					{
						strTooltip = string.Format( "{0}{1}{2}", 
							( (DescriptionAttribute)aoAttributes[ 0 ] ).Description,
							( strTooltip != null && strTooltip.Length > 0 ) ? " " : "",
							strTooltip );
					}
				}
			}

			_enStatus = enStatus;
			// The enum value is used as the image index; an index outside the list falls back to
			// image 0 with an empty tooltip set on the base manager.
			if ( (int)enStatus < _imglStatusIcon.Images.Count )
			{
				this.StatusIcon.Image = _imglStatusIcon.Images[ (int)enStatus ];
				_ttmToolTip.SetToolTip( this.StatusIcon, strTooltip );
			}
			else
			{
				this.StatusIcon.Image = _imglStatusIcon.Images[ 0 ];
				this.TooltipManager.SetToolTip( this.StatusIcon, "" );
			}
		}

		/// <summary>
		/// Maps an SDK status, parsed by name or number, to an icon kind; LOCKED, CALCULATED,
		/// DEFAULT, SUBSTITUTED and WRONG are logged and keep the current icon, unknown values give
		/// Invalid, and null or unparsable input keeps the current icon.
		/// </summary>
		private enumDeviceParameterStatusIconType ParseObservedStatus( object oSdkStatus )
		{
			enumDeviceParameterStatusIconType enStatus = _enStatus;
			if ( oSdkStatus != null )
			{
				try
				{
					enumSDKObserverStatusType enSdkStatus = (enumSDKObserverStatusType)Enum.Parse( typeof( enumSDKObserverStatusType ), oSdkStatus.ToString() );
					switch ( enSdkStatus )
					{
						case enumSDKObserverStatusType.enumSDKObserverStatusType_NOT_READ:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_NOT_AVAILABLE:
							enStatus = enumDeviceParameterStatusIconType.NotChanged;
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_MODIFIED:
							enStatus = enumDeviceParameterStatusIconType.ChangedByUser;
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_BAD:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_BAD_COMM:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_INVALID:
							enStatus = enumDeviceParameterStatusIconType.Invalid;
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_UNCERTAIN:
							enStatus = enumDeviceParameterStatusIconType.DynamicValid1;
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_INACTIVE:
							enStatus = enumDeviceParameterStatusIconType.DynamicValid2;
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_GOOD:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_CHECKED:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_UPDATED:
							enStatus = enumDeviceParameterStatusIconType.Insecure;
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_LOCKED:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_CALCULATED:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_DEFAULT:
						case enumSDKObserverStatusType.enumSDKObserverStatusType_SUBSTITUTED:
							BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unsupported status is received: {0}", enSdkStatus ) );
							break;
						case enumSDKObserverStatusType.enumSDKObserverStatusType_WRONG:
							BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Wrong status is received: {0}", enSdkStatus ) );
							break;
						default:
							enStatus = enumDeviceParameterStatusIconType.Invalid;
							BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unknown status is received: {0}", enSdkStatus ) );
							break;
					}
				}
				catch ( Exception exc )
				{
					BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "Unable parse observed status. NewValue = {0}", oSdkStatus ), exc );
				}
			}
			return enStatus;
		}

		/// <summary>
		/// The diagnostics tooltip is hooked only when the configuration enables
		/// ReportDataInfoToTooltip and the tooltip manager can extend that control.
		/// </summary>
		private void ShowObserversInfoOn( Control pControl )
		{
			if ( _pDevParmConfig != null && _pDevParmConfig.ReportDataInfoToTooltip && this.TooltipManager.CanExtend( pControl ) )
			{
				pControl.MouseEnter += new EventHandler( ObserversInfoControl_MouseEnter );
			}
		}

		private void ObserversInfoControl_MouseEnter( object sender, EventArgs e )
		{
			// The text is rebuilt on each mouse enter, so it shows current observer values, with
			// tabs turned into four spaces.
			this.TooltipManager.SetToolTip( sender as Control, GetObserversInfo().Replace( "\t", "    " ) );
		}

		#endregion Status and Tooltip Support
	}
}
