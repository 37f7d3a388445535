/*
 * Displays a device diagnostic state as a status icon and a localized text, and runs an
 * asynchronous enter, execute and exit edit sequence against the SDK. The Initialize overloads
 * bind the control to a view container and parameter name, set the mode, and then subscribe
 * observers. Value-observer bits are decoded into a category state, and UpdateCatState turns that
 * state into an icon and a text. Button clicks and editor events drive the edit sequence through
 * doPreEdit, doSave or doCancel, and doPostEdit, and each step is confirmed by an SDK status
 * callback. _bEditSequenceRunning and _iMenuObjectEntered are shared by these callbacks and by
 * Release, and they decide which exit calls are still owed to the SDK.
 */
using System;
using System.Collections;
using System.ComponentModel;

using System.Drawing;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.WinForms.Controls;
using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.MenuElementParameter
{

	/// <summary>
	/// This control displays\edits a device diagnostic status in a control similar to Windows explorer menu entries.
	/// </summary>
	public class CMenuElementDiagnosticStatus : CDeviceParameter, IMenuElement
	{
	
		#region Public Constructors
		
		/// <summary>
		/// This is the standard constructor
		/// </summary>
		public CMenuElementDiagnosticStatus() :	base()
		{
            // Only logging and visual setup run in this constructor. The control stays unbound,
            // with no parameter name and no observers, until one of the Initialize overloads
            // supplies the view container.
            Log.Initialize();

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Initialize only visual parts
			InitDefaultVisualStyle();
		}
        /// <summary>
        /// Builds a copy of pSource on the same view container. Cached state is copied before
        /// base.Initialize and visual content after it, and the copy is then forced into Edit mode
        /// and made visible. StartInternalObservers is not called here, so the copy keeps its own
        /// empty observer cache.
        /// </summary>
        [Obsolete]
		private CMenuElementDiagnosticStatus(CMenuElementDiagnosticStatus pSource) : base(pSource)
		{
            Log.Initialize();

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Initialize only visual parts
			InitDefaultVisualStyle();

			// Get cached values (language, user role etc.)
			_enCurrentConnectionState		= pSource._enCurrentConnectionState;
			_strLanguageId					= pSource._strLanguageId;
			
			_bIsDatasetLocked				= pSource._bIsDatasetLocked;
			
			_strHelp						= pSource._strHelp;
			// The label tooltip is rebuilt from the copied help text, because no help observer
			// exists on the copy to deliver it.
			SetTooltipToLabel(_strHelp);

			_enStatus						= pSource._enStatus;
			_bValidity						= pSource._bValidity;
			_enHandling						= pSource._enHandling;
			_iMenuItemsExtFlags				= pSource._iMenuItemsExtFlags;

			// base.Initialize must run before InitHelpOnLabel, because InitHelpOnLabel does
			// nothing while ViewContainer is null.
			base.Initialize(pSource.ViewContainer);
			InitHelpOnLabel();

			_strParameterName			= pSource._strParameterName;
			_enType						= pSource._enType;
			// The value type is applied before Editor.Value is copied below, so the copied value
			// goes into an editor that matches that type.
			SetEditorValueSdkType(_enType);

			Application.DoEvents();

			// Copy visual parts
			this.Label.Text								= pSource.Label.Text;
			this.Editor.Value							= pSource.Editor.Value;
			this.Unit.Text								= pSource.Unit.Text;
			
			this.Mode									= EnumDeviceParameterMode.Edit;
			// The preferred layout is computed from both this control and the source's layout
			// info, so the copy is laid out like the original.
			this.LayoutInfo.SetPrefferedLayout(CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo(this, pSource.LayoutInfo));

			this.Visible								= true;

		}

		#endregion Public Constructors
		
		#region Dispose context
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only when disposing is true. A finalizer-driven call skips
			// straight to base.Dispose.
			if( disposing )
			{
				// Unsubscribing from the view container's connection, language and lock events
				// stops the container from calling into a disposed control.
				Detach_Language_LockGUI_ConnectionState_EventHandlers();

				if(_ttmToolTip != null)
				{
					_ttmToolTip.RemoveAll();
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Dispose context
		
		#region Component Designer Helper methods
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify.
		/// Do not change the method contents inside the source code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMenuElementDiagnosticStatus));
			this._imglStatusIcon = new System.Windows.Forms.ImageList(this.components);
			this._ttmToolTip = new ZenbeFen.WinForms.Controls.ToolTipManager(this.components);
			this.SuspendLayout();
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
			// StatusIcon
			// 
			this.StatusIcon.Size = new System.Drawing.Size(16, 16);
			// 
			// CMenuElementDiagnosticStatus
			// 
			this.Name = "CMenuElementDiagnosticStatus";
			this.Size = new System.Drawing.Size(348, 40);
			this.ResumeLayout(false);

		}
		#endregion Component Designer Helper methods

		
		#region Public specific methods
		    /// <summary>
		    /// Builds a help command line and launches it. The application comes from the
		    /// "HelpApplication" init parameter, or from the default constant when that parameter
		    /// is null. The argument is DataPath + "\" + HelpFile, or HelpFile alone when no data
		    /// path is known. For example, with data path C:\dd and help file x.chm, it runs the
		    /// application with "C:\dd\x.chm". Failures are logged and also shown through
		    /// ISDKUserInteraction when the SDK manager implements it.
		    /// </summary>
		    private void doCallHelp()
		{
			if(ViewContainer != null)
			{
				string						strHelpApplication;
				string						strHelpParameter;

			    // The lock serializes concurrent help calls on this instance, so only one launch
			    // sequence runs at a time.
			    lock(_oHelpSyncAccessObject)
			    {
				    // Fill IE application and its parameter with learned values - default
				    strHelpApplication		= ViewContainer.GetInitParameter(_cstrInitStringKeyHelpApplication);
	
				    if(strHelpApplication != null)
				    {
					    // Only the [HELPAPPLICATION] placeholder is replaced. An init value of
					    // "[HELPAPPLICATION]" becomes the default application, and any other text
					    // passes through unchanged.
					    strHelpApplication	= strHelpApplication.Replace(_cstrInitStringPatternHelpApplication, _cstrDefaultHelpApplication);
				    }
				    else
				    {
					    strHelpApplication	= _cstrDefaultHelpApplication;
				    }

				    strHelpParameter		= string.Empty;

				    string					strDataPath	= string.Empty;

				    if(ViewContainer.SDKManager != null)
				    {
					    SDKTYPELIBLib.ISDKDDInformation		pDDInformation	= ViewContainer.SDKManager.DDInformation;

					    if(pDDInformation != null)
					    {
						    strDataPath	= pDDInformation.DataPath;
					    }
				    }

				    string					strHelpFullPath	= string.Empty;

				    if(strDataPath != string.Empty)
				    {
					    strHelpFullPath	= strDataPath + "\\" + ViewContainer.HelpFile;
				    }
				    else
				    {
					    strHelpFullPath	= ViewContainer.HelpFile;
				    }

				    strHelpParameter			= strHelpFullPath;

				    // When the help file name and the data path are both empty, the parameter
				    // stays empty, nothing is started, and the link is not marked visited.
				    if(strHelpParameter != string.Empty)
				    {
					    try
					    {
						    // An empty application string makes Process.Start open the help file
						    // directly, so the shell association chooses the program.
						    if(strHelpApplication != string.Empty)
						    {
							    // Quote the path so that it is passed as a single argument
							    Process.Start(strHelpApplication, "\"" + strHelpParameter.Trim('"') + "\"");
						    }
						    else
						    {
							    Process.Start(strHelpParameter);
						    }
						
						    // Mark the link as visited
						    Label.LinkVisited	= true;
					    }
					    catch(Exception ex)
					    {
						    Log.Error(this, "Unable call help.", ex);

						    SDKTYPELIBLib.ISDKUserInteraction	pSdkUserInteraction	= ViewContainer.SDKManager as SDKTYPELIBLib.ISDKUserInteraction;

						    if(pSdkUserInteraction != null)
						    {
							    pSdkUserInteraction.ErrorMessage("CMenuElementDiagnosticStatus", ex.ToString());
						    }
					    }
				    }
			    }
			}
		}

		#endregion Public specific methods
		
		#region Protected Editation methods

		/// <summary>
		/// Event handler for value editor BeginEdit event
		/// </summary>
		private void OnEditor_BeginEdit(object sender, CDeviceParameterBeginEditEventArgs e)
		{
			// The value captured here is what doCancel restores and what OnEditor_ValueChanged
			// compares against.
			_oValueBeforeEdit	= e.ValueBeforeChange;

			doPreEdit();
		}
		
		/// <summary>
		/// Manage block of structure, enter menu object - value selector
		/// </summary>
		protected override void doPreEdit()
		{
			// _bEditSequenceRunning stops a second enter request while one is pending or active.
			// It is cleared only by a failed or cancelled enter callback or by a completed exit
			// callback.
			if((Released == false) && !(Editor is CDeviceParameterValueEditorPlaceHolder) && (ViewContainer != null) && (_bEditSequenceRunning == false))
			{
				_bEditSequenceRunning	= true;

				// An edit display needs a single EnterEditDisplayObject call. Otherwise the parent
				// menu is started first, without a callback, and then the object is entered inside
				// it. Both paths report to OnEnterMenuObject_AsyncStatusChanged.
				if(BelongsToEditDisplay)
				{
					// Start menu edit display
                    CSdkAsyncStatusHelper.EnterEditDisplayObject(
                        ViewContainer.SDKManager,
                        SdkAccessType,
                        _strParameterName,
                        _strEditDisplayName,
                        new EventHandler(OnEnterMenuObject_AsyncStatusChanged),
                        this);
				}
				else
				{
					// Inform SDK that editing is going to be started (object id and its metadata are set in SDK)
                    CSdkAsyncStatusHelper.StartMenu(
                        ViewContainer.SDKManager,
                        SdkAccessType,
                        _strParentMenuName,
                        null,
                        null,
                        this);

					// Propagate our local requirement to the SDK
                    CSdkAsyncStatusHelper.EnterMenuObject(
                        ViewContainer.SDKManager,
                        SdkAccessType,
                        _strParameterName,
                        _strParentMenuName,
                        new EventHandler(OnEnterMenuObject_AsyncStatusChanged),
                        this);
				}

			}
		}


		/// <summary>
		/// On value selector value accepted
		/// </summary>
		protected override void doSave()
		{
			// Sends the editor's current value to the SDK. The outcome arrives in
			// OnExecuteMenuObject_AsyncStatusChanged, which calls doPostEdit to exit once the
			// execute has finished.
			if((Released == false) && !(Editor is CDeviceParameterValueEditorPlaceHolder) && (ViewContainer != null))
			{
				if(BelongsToEditDisplay)
				{
                    CSdkAsyncStatusHelper.ExecuteEditDisplayObject(
                        ViewContainer.SDKManager,
                        SdkAccessType,
                        _strParameterName,
                        _strEditDisplayName,
                        Editor.Value,
                        new EventHandler(OnExecuteMenuObject_AsyncStatusChanged),
                        this);
				}
				else
				{
                    CSdkAsyncStatusHelper.ExecuteMenuObject(
                        ViewContainer.SDKManager,
                        SdkAccessType,
                        _strParameterName,
                        _strParentMenuName,
                        Editor.Value,
                        new EventHandler(OnExecuteMenuObject_AsyncStatusChanged),
                        this);
				}

			}
		}

		/// <summary>
		/// On value selector canceled
		/// </summary>
		protected override void doCancel()
		{
			// Cancel bypasses the SDK execute step entirely. It restores the pre-edit value
			// locally and then goes straight to the exit step.
			if(Released == false)
			{
				if(!(Editor is CDeviceParameterValueEditorPlaceHolder))
				{
					// Restore value
					Editor.Value		= _oValueBeforeEdit;

					doPostEdit();
				}
			}
		}

		/// <summary>
		/// On value selector cancel caused by releasing this object
		/// </summary>
		protected virtual void doCancelFromRelease()
		{
            // Runs from Release while a sequence is active. All callbacks are null because the
            // control is going away. For the non-edit-display case, ExitMenu is issued here
            // directly, because no exit callback will run to issue it.
            if ((!(Editor is CDeviceParameterValueEditorPlaceHolder)) && (ViewContainer != null))
            {
                // The counter is above zero only after a successful enter. If the enter is still
                // pending, no exit is sent from here.
                if(_iMenuObjectEntered > 0)
                {
				    // Decrementing before the exit calls brings the counter back to zero, so a
				    // later doPostEdit will not issue a second exit for the same enter.
				    Interlocked.Decrement(ref _iMenuObjectEntered);

				    if(BelongsToEditDisplay)
				    {	// Exit edit display
                        CSdkAsyncStatusHelper.ExitEditDisplayObject(
                            ViewContainer.SDKManager,
                            SdkAccessType,
                            _strParameterName,
                            _strEditDisplayName,
                            null,
                            this);
				    }
				    else
				    {
					    // Exit menu
                        CSdkAsyncStatusHelper.ExitMenuObject(
                            ViewContainer.SDKManager,
                            SdkAccessType,
                            _strParameterName,
                            _strParentMenuName,
                            null,
                            this);

					    // Exit menu - implicite
                        CSdkAsyncStatusHelper.ExitMenu(
                            ViewContainer.SDKManager,
                            SdkAccessType,
                            _strParentMenuName,
                            null,
                            null,
                            this);
				    }
			    }
			}
		}



		/// <summary>
		/// Manage block of structure, exit menu object - value selector
		/// </summary>
		protected override void doPostEdit()
		{
			// Only the exit of the menu object is requested here. Leaving Edit mode and the
			// implicit ExitMenu of the parent happen in OnExitMenuObject_AsyncStatusChanged once
			// the SDK confirms.
			if((Released == false) && (!(Editor is CDeviceParameterValueEditorPlaceHolder)) && (ViewContainer != null))
			{
			    // The counter guard means an exit is sent only for an object that was actually
			    // entered. It makes repeated calls, such as a cancel after a completed execute,
			    // harmless.
			    if(_iMenuObjectEntered > 0)
			    {
				    Interlocked.Decrement(ref _iMenuObjectEntered);

				    if(BelongsToEditDisplay)
				    {
					    // Exit menu edit display status call
                        CSdkAsyncStatusHelper.ExitEditDisplayObject(
                            ViewContainer.SDKManager,
                            SdkAccessType,
                            _strParameterName,
                            _strEditDisplayName,
                            new EventHandler(OnExitMenuObject_AsyncStatusChanged),
                            this);
				    }
				    else
				    {
					    // Inform SDK that editing is going to be finished
                        CSdkAsyncStatusHelper.ExitMenuObject(
                            ViewContainer.SDKManager,
                            SdkAccessType,
                            _strParameterName,
                            _strParentMenuName,
                            new EventHandler(OnExitMenuObject_AsyncStatusChanged),
                            this);
				    }
                }
			}
		}

		/// <summary>
		/// Callback on enter menu object status 
		/// </summary>
		private void OnEnterMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			CSdkAsyncStatus	pSdkAsyncStatus	= sender as CSdkAsyncStatus;
			
			switch(pSdkAsyncStatus.Status)
			{
                    // Still in progress
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
                // IGNORED and PENDING are intermediate states. Nothing changes, and the sequence
                // flag stays set while a final status is awaited.
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
                    {
                        break;
                    }
                    // Cancelled
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
                // The object was never entered. The non-edit-display path therefore closes the
                // parent menu opened by StartMenu, and the flag is cleared so a new edit can
                // start.
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
                    {
                        Log.Error(null, string.Format("Entering to object {0}.{1} is cancelled.", _strParentMenuName, _strParameterName));

                        if((ViewContainer != null) && !BelongsToEditDisplay)
                        {
                            CSdkAsyncStatusHelper.ExitMenu(ViewContainer.SDKManager, SdkAccessType, _strParentMenuName, null, null, this);
                        }
                        _bEditSequenceRunning = false;

                        break;
                    }
                    // Completed successfully
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
                    {
                        Trace.WriteLine(string.Format("Entered to object {0}.{1}.", _strParentMenuName, _strParameterName));

                        // This increment is the precondition that doPostEdit and
                        // doCancelFromRelease test before they send an exit.
                        Interlocked.Increment(ref _iMenuObjectEntered);

                        // Menu is successfully entered, this control can work in edit mode
                        Mode = EnumDeviceParameterMode.Edit;

                        break;
                    }
                    // Completed with an error and some explicit error message
                case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
                    {
                        Log.Error(null, string.Format("Failed to enter object {0}.{1}.", _strParentMenuName, _strParameterName), new Exception(pSdkAsyncStatus.ErrorInformation));

                        // Same cleanup as the cancelled case. The menu started in doPreEdit is
                        // exited so it is not left open after a failed enter.
                        if((ViewContainer != null) && !BelongsToEditDisplay)
                        {
                            CSdkAsyncStatusHelper.ExitMenu(ViewContainer.SDKManager, SdkAccessType, _strParentMenuName, null, null, this);
                        }
                        _bEditSequenceRunning = false;

                        break;
                    }
                default:
                    {
                        // For an unknown status, only the sequence flag is cleared. No ExitMenu is
                        // issued in this branch.
                        Log.Error(null, string.Format("The '{0}' status value is not supported.", pSdkAsyncStatus.Status));

                        _bEditSequenceRunning = false;

                        break;
                    }
			}
		}

		/// <summary>
		/// Callback on execute menu object status 
		/// </summary>
		private void OnExecuteMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			// Results that arrive while the control is disposing or released are ignored. In that
			// state, Release has already handled the exit through doCancelFromRelease.
			if( Disposing == false && IsDisposed == false && Released == false )
            {
                // A late execute result that arrives after the sequence has ended, for example
                // after a cancel, is dropped.
                if (_bEditSequenceRunning)
                {
                    CSdkAsyncStatus pSdkAsyncStatus = sender as CSdkAsyncStatus;

                    bool completed = false;

                    switch (pSdkAsyncStatus.Status)
                    {
                            // Still in progress
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
                            {
                                break;
                            }
                            // Cancelled
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
                            {
                                Log.Error(null, string.Format("Executing of object {0}.{1} is cancelled.", _strParentMenuName, _strParameterName));

                                completed = true;

                                break;
                            }
                            // Completed successfully
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
                            {
                                Trace.WriteLine(string.Format("Executed object {0}.{1} value: {2}.", _strParentMenuName, _strParameterName, pSdkAsyncStatus.OwnerData));

                                completed = true;

                                break;
                            }
                            // Completed with an error and some explicit error message
                        case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
                            {
                                Log.Error(null, string.Format("Failed to execute object {0}.{1} value: {2}.", _strParentMenuName, _strParameterName, pSdkAsyncStatus.OwnerData), new Exception(pSdkAsyncStatus.ErrorInformation));

                                // A FAILED status completes the sequence only when the dialog flag
                                // is set. When it is not set, doPostEdit is not called, so the
                                // control stays in Edit mode with the sequence running until
                                // Confirm or Cancel is used again.
                                if (_bShowWriteErrorInFdtDialog)
                                {
                                    string strMessage = pSdkAsyncStatus.ErrorInformation;

                                    // A null or empty SDK error text is replaced with a generic
                                    // message, so the message box always has content.
                                    if (strMessage == null || strMessage == string.Empty)
                                    {
                                        strMessage = "User action failed.";
                                    }

                                    CCommonUsed.ShowSdkErrorMessageBox(ViewContainer.SDKManager, ViewContainer.SdkModuleID, strMessage);

                                    completed = true;
                                }

                                break;
                            }
                        default:
                            {
                                Log.Error(null, string.Format("The '{0}' status value is not supported.", pSdkAsyncStatus.Status));

                                completed = true;

                                break;
                            }
                    }

                    // Every terminal status except the unflagged FAILED case ends with doPostEdit,
                    // which exits the object only if it was entered.
                    if (completed)
                    {
                        doPostEdit();
                    }
                }
			}
		}

		/// <summary>
		/// Callback on exit menu object status 
		/// </summary>
		private void OnExitMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			// Every final status counts as completed, including failure and cancel. The control
			// therefore always leaves Edit mode once the exit attempt has finished.
			CSdkAsyncStatus	pSdkAsyncStatus	= sender as CSdkAsyncStatus;

			bool completed = false;

			switch(pSdkAsyncStatus.Status)
			{
					// Still in progress
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
					{
						break;
					}
					// Cancelled
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
					{
						Log.Error(null, string.Format("Exiting from object {0}.{1} is cancelled.", _strParentMenuName, _strParameterName));

						completed = true;

						break;
					}
					// Completed successfully
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
					{
						Trace.WriteLine(string.Format("Exited from object {0}.{1}.", _strParentMenuName, _strParameterName));
							
						completed = true;

						break;
					}
					// Completed with an error and some explicit error message
				case SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
					{
                        Log.Error(null, string.Format("Failed to exit from object {0}.{1}.", _strParentMenuName, _strParameterName), new Exception(pSdkAsyncStatus.ErrorInformation));

						completed = true;

						break;
					}
				default:
					{
						Log.Error(null, string.Format("The '{0}' status value is not supported.", pSdkAsyncStatus.Status));

						completed = true;

						break;
					}
			}

			if(completed)
			{
				// While the control is still alive, it returns to Editable, clears the input hint,
				// closes the parent menu, refreshes the editor and resets the status observer.
				if(!Released)
				{
					// This control can no more work in edit mode
					Mode	= EnumDeviceParameterMode.Editable;

					// Clears the "Press [Enter]" or "Press [Escape]" hint that
					// OnEditor_ValueChanged attached during editing.
					_ttmToolTip.SetStaticToolTip(Editor as Control, ZenbeFen.WinForms.Controls.ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft);

					// ViewContainer is checked because these SDK calls need its manager. The
					// observer cache is checked below because ReleaseInternalObservers sets it to
					// null.
					if(ViewContainer != null)
					{
						if(!BelongsToEditDisplay)
							{	// Exit menu - implicite
                                CSdkAsyncStatusHelper.ExitMenu(
                                    ViewContainer.SDKManager,
                                    SdkAccessType,
                                    _strParentMenuName,
                                    null,
                                    null,
                                    this);
						}

						// Update editor value, because it doesn't know the value written by event handler yet
						Editor.RefreshValue();

						// Reset status observer
						if(_pObserversCache != null)
						{
							IObserver	pObserver;

							// The status observer is reset only if the cache holds one for this
							// parameter name. Otherwise no reset happens.
							if((pObserver = _pObserversCache[_strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS]) != null)
							{
								pObserver.Reset();
							}
						}
					}
				}
				else
				{
					// We were released while the editation was still in progress. We are waiting for exit menu,
					// and now we only check possible error
					if(ViewContainer != null)
					{
						// Exit menu - implicite
						if(!BelongsToEditDisplay)
							{
                                CSdkAsyncStatusHelper.ExitMenu(
                                    ViewContainer.SDKManager,
                                    SdkAccessType,
                                    _strParentMenuName,
                                    null,
                                    null,
                                    this);
						}
					}
				}

					// Cleared on both paths after completion, which re-enables doPreEdit and makes
					// the execute callback ignore stray results.
					_bEditSequenceRunning = false;
			}
		}

		/// <summary>
		/// Event handler on value editor value changed event
		/// </summary>
		private void OnEditor_ValueChanged(object sender, System.EventArgs e)
		{
			// Runs only in Edit mode, because OnModeChanged subscribes this handler there. Three
			// outcomes are possible. A value equal to the original gives NotChanged with no hint.
			// A different, valid value gives ChangedByUser with the Enter hint. A different,
			// invalid value gives Invalid with the Escape hint.
			ToolTipInfo		pttiPush				= new ToolTipInfo("Press [Enter] to accept the new value.");
			enumDeviceParameterStatusIconType		enStatus	= enumDeviceParameterStatusIconType.ChangedByUser;

			// Current value equals original value
			if(CCommonUsed.VarEquals(_oValueBeforeEdit, Editor.Value))
			{
				// No information to display
				pttiPush		= ToolTipInfo.Empty;

				// Good status
				enStatus		= enumDeviceParameterStatusIconType.NotChanged;
			}
			else
			{
				// Invalid new value can not be applied
				if(!Editor.IsValidValueEntered)
				{
					pttiPush	= new ToolTipInfo("Press [Escape] to cancel changes.");

					enStatus	= enumDeviceParameterStatusIconType.Invalid;
				}
			}

			// SetStatus is called only on a change of state, so typing inside the same state does
			// not rebuild the status tooltip each time.
			if(_enStatus != enStatus)
			{
				SetStatus(enStatus);
			}

			// The hint is always re-applied, even when the status is unchanged, so the empty hint
			// also clears an earlier one.
			_ttmToolTip.SetStaticToolTip(Editor as Control, pttiPush, ToolTipStaticPosition.BottomLeft);
		}

		/// <summary>
		/// Overriden WndProc is for supporting dynamic changes of static tooltips
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// On focus gain or loss, a non-empty static tooltip is re-applied so it is
			// repositioned. An empty one is skipped, so a cleared hint is not shown again.
			if(Editor is Control)
			{
				// Update static tooltip position on focus change
				switch(m.Msg)
				{
					case WinMessages.WM_SETFOCUS:
					case WinMessages.WM_KILLFOCUS:
					{
						ToolTipInfo					pttiInfo	= _ttmToolTip.GetStaticToolTip(Editor as Control);

						if(pttiInfo != ZenbeFen.WinForms.Controls.ToolTipInfo.Empty)
						{
							_ttmToolTip.SetStaticToolTip(Editor as Control, pttiInfo, ToolTipStaticPosition.BottomLeft);
						}

						break;
					}
				}
			}

			// Every message, including the focus messages, is still passed to the base window
			// procedure.
			base.WndProc(ref m);

		}

		#endregion Protected Editation methods


		#region Methods published by IMenuElement Interface

		/// <summary>
		/// Initialize control for use
		/// </summary>
		/// <param name="pViewContainer">View container (access to SDK, cache etc.)</param>
		public override void Initialize(IViewContainer pViewContainer)
		{
			// Passes an empty parameter name. StartInternalObservers then does no more than draw
			// the startup icon, and no observers are subscribed.
			Initialize(pViewContainer, string.Empty);
		}
		#endregion Methods published by IMenuElement Interface


		#region Overriden Methods from CDeviceParameter
		
		/// <summary>
		/// Releaser is for explicit release from providing container. Dispose method is called from releaser.
		/// </summary>
		protected override void Release(bool disposing)
		{
			// Observers are disposed first so no more value callbacks arrive. Then any running
			// edit sequence is cancelled, and then components are released before the base
			// release.
			Log.Debug(this, "+OnRelease");

			ReleaseInternalObservers(disposing);

			// Exit calls are needed only while a sequence is active. An idle control has nothing
			// to hand back to the SDK.
			if(_bEditSequenceRunning)
			{
				doCancelFromRelease();
			}

			ReleaseComponents(components);

			Log.Debug(this, "-OnRelease");

			base.Release(disposing);
		}

		/// <summary>
		/// Factory method - get editor control according requested IDS data type. This method must be
		/// overriden for supporting non trivial editors.
		/// </summary>
		protected override IDeviceParameterValueEditor GetEditorByValueSdkType(SDKTYPELIBLib.enumSDKVariableType enValueSdkType)
		{
			// Every value type gets the same text box, so the type argument does not affect the
			// editor chosen here.
			return new Editors.CParamTextBox();
		}

		/// <summary>
		/// Attach events handlers of fresh created editor
		/// </summary>
		protected override void ReplaceEditorControl(IDeviceParameterValueEditor pEditor)
		{
			// The editor is first initialized with an empty name. Initialize(pViewContainer,
			// strParameterName) later initializes it again with the real parameter name.
			base.ReplaceEditorControl(pEditor);

			pEditor.Initialize(ViewContainer, string.Empty);

			// Placeholder editors get no handlers, which matches the placeholder checks that turn
			// every edit step into a no-op.
			if(!(pEditor is CDeviceParameterValueEditorPlaceHolder))
			{
				// Install BeginEdit event handler - mutual specific functionality
				pEditor.BeginEdit		+=new DeviceParameterBeginEditEventHandler(OnEditor_BeginEdit);
				// RaiseEvents observer event after sub class because value is already got from observer
				pEditor.ValueObserverTriggered	+=new EventHandler(OnValueObserverTriggeredNotify);

			}
		}

		/// <summary>
		/// Event - mode changed
		/// </summary>
		protected override void OnModeChanged(EnumDeviceParameterMode enMode)
		{
			// ValueChanged is subscribed only in Edit mode. Leaving for Editable unsubscribes it
			// and reloads the status from the observer. Removing a delegate that was never added
			// has no effect.
			if(!(Editor is CDeviceParameterValueEditorPlaceHolder))
			{
				switch(enMode)
				{
					case EnumDeviceParameterMode.Editable:
                        Editor.ValueChanged -= new System.EventHandler(OnEditor_ValueChanged);
			
						// Status from observer
						SetStatus();

						break;

                    case EnumDeviceParameterMode.Edit:
                        Editor.ValueChanged += new System.EventHandler(OnEditor_ValueChanged);
			
						break;

				}
			}

			base.OnModeChanged(enMode);

            // The edit button image index follows the mode, with the same rule used in
            // InitDefaultVisualStyle.
            EditButton.Image	= enMode == EnumDeviceParameterMode.Edit ? CButtonImageResources.ButtonImages.Images[2] : CButtonImageResources.ButtonImages.Images[0];

            // When Edit mode ends while focus is inside this control, focus goes back to the
            // editor, so keyboard input continues there.
            if (enMode == EnumDeviceParameterMode.Editable)
            {
                if (Focused || ContainsFocus)
                {
                    // Edit mode left so lets set focus to the editor
                    if (!(Editor is CDeviceParameterValueEditorPlaceHolder))
                    {
                        Editor.Focus();
                    }
                }
            }
		}

		/// <summary>
		/// Event - button clicked
		/// </summary>
		protected override void OnButtonClick(object oSender, enumDeviceParameterButtonType enButtonType)
		{
			// Edit saves the current value and starts the enter request. Confirm sends the value,
			// Cancel restores it, and Help launches the help file. The base handler runs after
			// each case.
			switch(enButtonType)
			{
				case enumDeviceParameterButtonType.Edit:
				{
					// The Edit button does the same capture as OnEditor_BeginEdit, so cancel and
					// change detection have a baseline whichever way editing starts.
					_oValueBeforeEdit	= Editor.Value;

					doPreEdit();

					break;
				}
				case enumDeviceParameterButtonType.Confirm:
				{
					doSave();
					break;
				}
				case enumDeviceParameterButtonType.Cancel:
				{
					doCancel();

					break;
				}
				case enumDeviceParameterButtonType.Help:
				{
					doCallHelp();

					break;
				}
			}

			base.OnButtonClick(oSender, enButtonType);
		}

		#endregion Methods overriden from CDeviceParameter

        /// <summary>
        /// Initialize control for use
        /// </summary>
        /// <param name="pViewContainer">View container (access to SDK, cache etc.)</param>
        /// <param name="strParameterName">Name of device parameter</param>
        /// <param name="strParentMenuName">Name of menu containing the parameter</param>
        /// <param name="strInitString">Backward compatibility</param>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
        {
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
        }

        /// <summary>
        /// Initialize control for use
        /// </summary>
        /// <param name="pViewContainer">View container (access to SDK, cache etc.)</param>
        /// <param name="strParameterName">Name of device parameter</param>
        /// <param name="strParentMenuName">Name of menu containing the parameter</param>
		public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
		{
			// The parent menu name must be stored before the two-argument overload runs, because
			// EvaluateControlMode and StartInternalObservers both read it.
			_strParentMenuName = strParentMenuName;

			Initialize(pViewContainer, strParameterName);
		}

		/// <summary>
		/// Initialize control
		/// </summary>
		public void Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			// Initialize base
			base.Initialize(pViewContainer);

			// The name is set after base.Initialize but before mode evaluation, editor setup and
			// observer subscription, all of which depend on it.
			_strParameterName			= strParameterName;

			InitHelpOnLabel();

			// Debug info button
			ShowObserversInfoOn(StatusIcon);

			// Get cached values (language, user role etc.) install event handlers for signals from ViewContainer
			Attach_Language_LockGUI_ConnectionState_EventHandlers();

			// The mode is chosen before any observer is cached, so the visibility test has no
			// validity observer yet. For a non-edit-display control, the control stays visible at
			// this point.
			EvaluateControlMode();

			// This second editor initialization supplies the real parameter name that
			// ReplaceEditorControl left empty.
			Editor.Initialize(pViewContainer, strParameterName);

			// Observers start last, so their first callbacks find the label, editor and mode
			// already set up.
			StartInternalObservers(ObserverManager, _strParameterName, _strParentMenuName);

		}

		/// <summary>
		/// Update status on control resize
		/// </summary>
		private void UpdateStatus(Size newSize)
		{
		}

		#region public properties
        /// <summary>
        /// Gets or sets an edit display name
        /// </summary>
		public string EditDisplayName
		{
			get
			{
				return _strEditDisplayName;
			}
			set
			{
				// A non-empty name makes BelongsToEditDisplay true and switches every SDK call to
				// its edit display variant. The setter does not re-evaluate the mode, so the name
				// must be set before Initialize.
				_strEditDisplayName = value;
			}
		}

        /// <summary>
        /// Gets or sets the handling flags given by the edit display
        /// </summary>
        public int HandlingByEditDisplay
		{
			get
			{
				return _iHandlingByEditDisplay;
			}
			set
			{
				// EvaluateControlMode tests these flags against the ReadWrite bit to choose
				// between ReadOnly and Editable, and to decide visibility, for edit display
				// controls.
				_iHandlingByEditDisplay	= value;
			}
		}
		#endregion public properties
		
        #region Private implementation

        /// <summary>
        /// The numeric values index _casCatLabelIds and are switched on in UpdateCatState, so the
        /// member order must match the label id array.
        /// </summary>
        private enum enumCatState : int
        {
            StartUp         = 0,
            Good            = 1,
            OutOfSpecification = 2,
            Maintenance     = 3,
            Service         = 4,
            Failure         = 5
        }

        /// <summary>
        /// Loaded by UpdateCatState from the UI configuration directory. A missing file makes
        /// Image.FromFile throw there.
        /// </summary>
        private const string _csCatCheckIconFile            = "CheckSmall.png";
        private const string _csCatGoodIconFile             = "GoodSmall.png";
        private const string _csCatSpecificationIconFile    = "SpecificationSmall.png";
        private const string _csCatFailureIconFile          = "FailureSmall.png";
        private const string _csCatMaintenanceIconFile      = "MaintenanceSmall.png";

        /// <summary>
        /// OnValueObserver_ValueChanged tests these bits in priority order Failure, Service,
        /// Maintenance, OutOfSpecification. For example, 0x000C gives Maintenance, and 0x0003 gives
        /// Failure.
        /// </summary>
        private const int    _ciCatMaskOutOfSpecification   = 0x0008;
        private const int    _ciCatMaskMaintenance          = 0x0004;
        private const int    _ciCatMaskService              = 0x0002;
        private const int    _ciCatMaskFailure              = 0x0001;

        private const int    _ciLabelTooltipMaxWidthInChars = 100;

        /// <summary>
        /// Indexed by (int)enumCatState, so entry n must be the label id for state n. The same ids
        /// are used as keys in _htCatLabels and as observer names.
        /// </summary>
        private readonly string[] _casCatLabelIds =
        {
            "var_diagnostic_status_StartUp",
            "var_diagnostic_status_Good",
            "var_diagnostic_status_OutOfSpecification",
            "var_diagnostic_status_Maintenance",
            "var_diagnostic_status_Service",
            "var_diagnostic_status_Failure"
        };

        /// <summary>
        /// The image count also bounds which status values get a tooltip in SetStatus.
        /// </summary>
        private ImageList              _imglStatusIcon;
		private ZenbeFen.WinForms.Controls.ToolTipManager _ttmToolTip;

        /// <summary>
        /// Maps each category label id to its latest observed text. The entries start as empty
        /// strings when the observers are registered.
        /// </summary>
        private Hashtable               _htCatLabels        = new Hashtable();
        /// <summary>
        /// The state currently shown. It stays StartUp until the availability observer has reported
        /// true once.
        /// </summary>
        private enumCatState            _enCatState         = enumCatState.StartUp;
        /// <summary>
        /// The latest state decoded from the value bits. It is held here until availability allows
        /// it to be shown.
        /// </summary>
        private enumCatState            _enCatStateUpd      = enumCatState.StartUp;
        /// <summary>
        /// Latches to true on the first true availability value and never resets. After that, value
        /// changes are shown immediately.
        /// </summary>
        private bool                    _bAvailableWasTrue  = false;

		// Cached informations from View Element
		private SDKTYPELIBLib.enumSDKConnectionState		_enCurrentConnectionState = SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED;
		private string										_strLanguageId			= "en";
		private bool										_bGuiLocked				= false;

		// Identification - from Configuration file or Initialize
		private string										_strParentMenuName		= string.Empty;
		private string										_strParameterName		= string.Empty;

		private string										_strEditDisplayName		= string.Empty;

		private int											_iHandlingByEditDisplay	= 0;

		// Editation
		private object										_oValueBeforeEdit		= null;
		/// <summary>
		/// Decides whether a FAILED execute shows an SDK error box and completes the sequence.
		/// </summary>
		private bool										_bShowWriteErrorInFdtDialog	= false;

		// Cache for controls
		private object										_oHelpSyncAccessObject	= new object();

		/// <summary>
		/// Set to null by ReleaseInternalObservers, so every later reader must check for null
		/// first.
		/// </summary>
		private CObserverCollection							_pObserversCache		= new CObserverCollection();
		private string										_strHelp				= string.Empty;
		private enumDeviceParameterStatusIconType			_enStatus				= enumDeviceParameterStatusIconType.Insecure;
		private bool										_bValidity				= true;
		private enumMenuElementParameterValueHandling		_enHandling				= enumMenuElementParameterValueHandling.ReadWrite;
		private	SDKTYPELIBLib.enumSDKVariableType			_enType					= SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNDEFINED;
		/// <summary>
		/// Bit 0x0001 is the bit IsSetMenuItemsExtReadonlyFlag reports. With this default, a
		/// control that has a parent menu and no edit display is made ReadOnly by
		/// EvaluateControlMode.
		/// </summary>
		private int											_iMenuItemsExtFlags		= 0x0001;

		/// <summary>
		/// With these defaults alone, the first condition in EvaluateControlMode holds, so ReadOnly
		/// is chosen unless the values change.
		/// </summary>
		private bool										_bIsDatasetLocked		= true;
		private enumUserRoleKind							_enUserRole				= enumUserRoleKind.Observer;

		// Editation flags - due to asynchronous manipulation with device
		private bool										_bEditSequenceRunning	= false;
		/// <summary>
		/// Counts successful enters that have not been exited yet. It is changed with Interlocked
		/// because SDK callbacks update it alongside UI actions.
		/// </summary>
		private int											_iMenuObjectEntered		= 0;
		/// <summary>
		/// Remembers that an edit was running when the GUI was locked, so focus can return to the
		/// editor on unlock.
		/// </summary>
		private bool										_bWasFocusedBeforeLockGUI	= false;

		/// <summary>
		/// Records every attribute that was requested, even when GetObserver returned null, so
		/// GetObserversInfo can list missing observers with a "-" sign.
		/// </summary>
		private ArrayList									_alRequiredInternalObservers = new ArrayList();

        private const string _cstrInitStringKeyHelpApplication      = "HelpApplication";
        private const string _cstrInitStringKeyHelpParameter        = "HelpParameter";

        /// <summary>
        /// doCallHelp replaces this placeholder in the configured help application with the default
        /// application.
        /// </summary>
        private const string _cstrInitStringPatternHelpApplication  = "[HELPAPPLICATION]";
        private const string _cstrInitStringPatternHelpFilePathName = "[HELPFILEPATHNAME]";
        private const string _cstrInitStringPatternHelpMenuId       = "[HELPMENUID]";
        private const string _cstrInitStringPatternHelpTopic        = "[HELPTOPIC]";

        private const string _strDefaultHelpMenuId                  = "/Dummy";
        private const string _cstrDefaultHelpApplication            = "IExplore.exe";

        private const string _cstrHelpParameterSeparator            = "\\";
        private const string _cstrDefaultHelpTopicSeparator         = "#";

        private const string _cstrRegExpression1                    = "^(.*)_\\d+\\s*$";
        private const string _cstrRegExpression2                    = "$1";


		/// <summary>
		/// The configuration is applied first, so the button image, shape and style settings below
		/// take priority over it.
		/// </summary>
		private void InitDefaultVisualStyle()
		{
			// Get default layout from configuration file before init from initialize method
			ApplyConfiguration(CDeviceParameterConfiguration.GetMenuElementParameterConfiguration());

			EditButton.Image			= Mode == EnumDeviceParameterMode.Edit ? CButtonImageResources.ButtonImages.Images[2] : CButtonImageResources.ButtonImages.Images[0];
			EditButton.BtnShape			= emunType.BtnShape.Rectangle;
			EditButton.BtnStyle			= emunType.XPStyle.Flat;

			CancelButton.Image			= CButtonImageResources.ButtonImages.Images[3];
			CancelButton.BtnShape		= emunType.BtnShape.Rectangle;
			CancelButton.BtnStyle		= emunType.XPStyle.Flat;

			HelpButton.Image			= CButtonImageResources.ButtonImages.Images[1];
			HelpButton.BtnShape			= emunType.BtnShape.Rectangle;
			HelpButton.BtnStyle			= emunType.XPStyle.Flat;
		}

		/// <summary>
		/// Without a help file, the label's link is removed, so clicking the label does not look
		/// like a help link.
		/// </summary>
		private void InitHelpOnLabel()
		{
			if(ViewContainer != null)
			{
				if(ViewContainer.HelpFile == null || ViewContainer.HelpFile == string.Empty)
				{
					CCommonUsed.RemoveLinkLabelLinks(this.Label);
				}
			}
			
		}

		/// <summary>
		/// Each handler is added once per Initialize call. Dispose removes them again through the
		/// matching Detach method.
		/// </summary>
		private void Attach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if(ViewContainer != null)
			{
				// Disconnect...
				ViewContainer.AddConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler(OnConnectionStatusChanged));
				// Language changed...
				ViewContainer.AddLanguageChangedEventHandler(new SdkModuleLanguageChangedEventHandler(OnLanguageChanged));
				// Lock GUI...
				ViewContainer.AddLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
			}
		}

		/// <summary>
		/// New delegates with the same target and method compare equal, so these Remove calls
		/// detach the handlers added in Attach.
		/// </summary>
		private void Detach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if(ViewContainer != null)
			{
				// Disconnect...
				ViewContainer.RemoveConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler(OnConnectionStatusChanged));
				// Language changed...
				ViewContainer.RemoveLanguageChangedEventHandler(new SdkModuleLanguageChangedEventHandler(OnLanguageChanged));
				// Lock GUI...
				ViewContainer.RemoveLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
			}
		}

		private void EvaluateControlMode()
		{
			EvaluateControlMode(true);
		}

		/// <summary>
		/// The mode is left alone in Edit mode, and visibility is not evaluated then either.
		/// BrowseOnly keeps its mode, but its visibility is still evaluated. Otherwise the control
		/// becomes ReadOnly if any one condition holds: the dataset is locked; the role is
		/// Observer; the handling is ReadOnly; an edit display lacks the ReadWrite bit; or a parent
		/// menu is set without an edit display and flag bit 0x0001 is set.
		/// </summary>
		private void EvaluateControlMode(bool bEvaluateVisibility)
		{
			if(Mode != EnumDeviceParameterMode.Edit)
			{
				if(Mode != EnumDeviceParameterMode.BrowseOnly)
				{
					if(_bIsDatasetLocked || _enUserRole == enumUserRoleKind.Observer || _enHandling == enumMenuElementParameterValueHandling.ReadOnly ||
						(BelongsToEditDisplay && (HandlingByEditDisplay & (int)enumMenuElementParameterValueHandling.ReadWrite) == 0 ||
						(_strParentMenuName != null && _strParentMenuName != string.Empty && !BelongsToEditDisplay && (_iMenuItemsExtFlags & 0x0001) > 0)))
					{
						Mode			= EnumDeviceParameterMode.ReadOnly;
					}
					else
					{
						Mode			= EnumDeviceParameterMode.Editable;
					}
				}

				if(bEvaluateVisibility)
				{
					// The conditional has the lowest precedence, so this reads as (A && B && C) ?
					// X : true. With a non-empty name and a cached validity observer, visibility
					// is _bValidity with bit 0x0004 clear. In every other case the control is
					// visible.
					bool								bVisibility		= (Mode != EnumDeviceParameterMode.BrowseOnly || _strParameterName != null) && _strParameterName != string.Empty &&
						_pObserversCache[_strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY] != null ?
							_bValidity && ((_iMenuItemsExtFlags & 0x0004) == 0) : true;

					// An edit display with read-write handling overrides that result. Its
					// visibility becomes: own handling has the ReadWrite bit, and validity is
					// either unobserved or true.
					if(BelongsToEditDisplay && (HandlingByEditDisplay & (int)enumMenuElementParameterValueHandling.ReadWrite) > 0)
					{
						bVisibility				= (((int)_enHandling & (int)enumMenuElementParameterValueHandling.ReadWrite) > 0) && (_pObserversCache[_strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY] == null || _bValidity) ;
					}

					// Visible is assigned only on a change, which avoids layout work on every
					// validity callback.
					if(Visible != bVisibility)
					{
						Visible		= bVisibility;
					}
				}
			}
		}

		/// <summary>
		/// If 'Read only' is set then control can not be editable even the observer of 'Read only' doesn't observe 'Read only' flag
		/// </summary>
		internal bool IsSetMenuItemsExtReadonlyFlag
		{
			get
			{
				return ((_iMenuItemsExtFlags & 0x0001) > 0);
			}
		}

		private void OnConnectionStatusChanged(object oSender, CSdkModuleConnectionStatusChangedEventArgs eventArgs)
		{
			_enCurrentConnectionState	= eventArgs.NewConnectionStatus;
		}

		private void OnLanguageChanged(object oSender, CSdkModuleLanguageChangedEventArgs eventArgs)
		{
			_strLanguageId				= eventArgs.LanguageID;

			// Observers change language on their own...
		}

		/// <summary>
		/// Locking is ignored for edit display controls. Otherwise the control is disabled, and if
		/// an edit was running, focus is restored to the editor when the lock is lifted.
		/// </summary>
		private void OnLockGuiChanged(object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs)
		{
			// Even in edit display?
			if(!BelongsToEditDisplay)
			{
				_bGuiLocked				= eventArgs.GuiLocked;

				if(_bGuiLocked)
				{
					// Takes the edit-sequence flag, not actual focus, as the measure of whether to
					// refocus later.
					_bWasFocusedBeforeLockGUI	= _bEditSequenceRunning;

					Enabled					= false;
				}
				else
				{
					Enabled					= true;

					if(_bWasFocusedBeforeLockGUI == true)
					{
						_bWasFocusedBeforeLockGUI	= false;

						if(Editor != null)
						{
							Editor.Focus();
						}
					}
				}
			}
		}

		private void OnValueObserverTriggeredNotify(object sender, EventArgs e)
		{
			SetStatus();
		}

		#region internal observers
		/// <summary>
		/// Draws the startup icon first, before any observer value exists. It then subscribes the
		/// text, help, validity, value and availability observers for the parameter, plus one text
		/// observer per category label. Each observer that is found is added to the cache so that
		/// Release can dispose it.
		/// </summary>
		private void StartInternalObservers(IObserverManager pObserverManager, string strParameterName, string strParentMenuName)
		{
			UpdateCatState();

			// With an empty name, only the startup icon is drawn, and no observer or cache entry
			// is created.
			if(strParameterName != null && strParameterName != string.Empty)
			{
				_alRequiredInternalObservers.Add(SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_TEXT);

				IObserver			pObserver;

				if((pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_TEXT)) != null)
				{
					pObserver.ValueCnanged	+=new ObserverValueChangedEventHandler(OnLabelObserver_ValueCnanged);

					// Add observer to the cache
					_pObserversCache.Add(pObserver);
				}

				_alRequiredInternalObservers.Add(SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP);

				if((pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP)) != null)
				{
					pObserver.ValueCnanged	+=new ObserverValueChangedEventHandler(OnHelpObserver_ValueCnanged);

					// Add observer to the cache
					_pObserversCache.Add(pObserver);
				}

				_alRequiredInternalObservers.Add(SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);

				if((pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY)) != null)
				{
					pObserver.ValueCnanged	+=new ObserverValueChangedEventHandler(OnValidityObserver_ValueCnanged);

					// Add observer to the cache
					_pObserversCache.Add(pObserver);
				}

				_alRequiredInternalObservers.Add(SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE);

				if((pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE)) != null)
				{
					pObserver.ValueCnanged	+=new ObserverValueChangedEventHandler(OnValueObserver_ValueChanged);

					// Add observer to the cache
					_pObserversCache.Add(pObserver);
				}

				_alRequiredInternalObservers.Add(SDKTYPELIBLib.enumSDKStdAttributeObserver.SDK_STDATTR_OBSERVER_AVAILABLE);

				if((pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.SDK_STDATTR_OBSERVER_AVAILABLE)) != null)
				{
					pObserver.ValueCnanged	+=new ObserverValueChangedEventHandler(OnAvailableObserver_ValueChanged);

					// Add observer to the cache
					_pObserversCache.Add(pObserver);
				}

				// Hashtable.Add throws on a duplicate key, so this loop must run only once per
				// instance. A second Initialize with a name would fail here.
				foreach(string strCatLabelId in _casCatLabelIds)
				{
					_htCatLabels.Add(strCatLabelId, string.Empty);

					_alRequiredInternalObservers.Add(SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_TEXT);

					if((pObserver = pObserverManager.GetObserver(SdkAccessType, strCatLabelId, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_TEXT)) != null)
					{
						pObserver.ValueCnanged	+=new ObserverValueChangedEventHandler(OnCatIdLabelObserver_ValueCnanged);

						// Add observer to the cache
						_pObserversCache.Add(pObserver);
					}
				}

				// DDL type is fixed
				SetEditorValueSdkType(SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_STRING);
			}
		}

		/// <summary>
		/// Disposes every cached observer that is IDisposable, then clears and drops the cache. The
		/// bDisposing argument does not change this behavior.
		/// </summary>
		private void ReleaseInternalObservers(bool bDisposing)
		{
			// Release all observers in cache if we are no more alive
			if(_pObserversCache != null)
			{
				foreach(IObserver pObserver in _pObserversCache)
				{
					if(pObserver is IDisposable)
					{
						((IDisposable)pObserver).Dispose();
					}
				}

				_pObserversCache.Clear();
				_pObserversCache		= null;
			}
		}

		/// <summary>
		/// Shows the observed text with a trailing colon. For example, "Status" becomes "Status:",
		/// "Status:" is unchanged, and null or blank text gives an empty label with no colon.
		/// </summary>
		private void OnLabelObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				// Display label with a tail ":"
				string			strText				= e.NewValue != null ? e.NewValue.ToString().Trim() : string.Empty;

				if(strText != string.Empty && !strText.EndsWith(":"))
				{
					strText						+= ":";
				}

				Label.Text						= strText;
			}
		}

		/// <summary>
		/// Stores the new text for that label id. The display is refreshed only if the id belongs
		/// to the state now shown. For example, in state Maintenance (index 3), only the
		/// "var_diagnostic_status_Maintenance" text triggers UpdateCatState.
		/// </summary>
		private void OnCatIdLabelObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				string			strText				= e.NewValue != null ? e.NewValue.ToString().Trim() : string.Empty;

				_htCatLabels[sender.DDIdentifier]	= strText;

				if(_casCatLabelIds[(int)_enCatState] == sender.DDIdentifier)
				{
					UpdateCatState();
				}
			}
		}

		/// <summary>
		/// A null old value falls back to the cached help, and a null new value falls back to the
		/// old one. The label tooltip is rebuilt only when the resulting text changes.
		/// </summary>
		private void OnHelpObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// Label tooltip
			string			strOldContent		= _strHelp;

			try
			{
				if(e.OldValue != null)
				{
					strOldContent				= e.OldValue.ToString();
				}
			}
			catch(System.Exception)
			{
				Log.Error(this, string.Format("Unable parse observed menu item help (tooltip). OldValue = {0}", e.OldValue));
			}

			string			strNewContent		= strOldContent;

			try
			{
				if(e.NewValue != null)
				{
					strNewContent				= e.NewValue.ToString();
				}
			}
			catch(System.Exception)
			{
				Log.Error(this, string.Format("Unable parse observed menu item help (tooltip). NewValue = {0}", e.NewValue));
			}

			if(strNewContent != strOldContent)
			{
				_strHelp						= strNewContent;

				SetTooltipToLabel(_strHelp);
			}
		}

		/// <summary>
		/// Any nonzero integer counts as valid. A value that cannot be parsed keeps the previous
		/// validity and is logged. The result is further ANDed with read access on the view
		/// container, and the mode and visibility are always re-evaluated.
		/// </summary>
		private void OnValidityObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			bool			bOldValidity		= _bValidity;

			try
			{
				if(e.OldValue != null)
				{
					bOldValidity				= Convert.ToInt32(e.OldValue) != 0;
				}
			}
			catch(System.Exception)
			{
				Log.Error(this, string.Format("Unable parse observed validity. OldValue = {0}", e.OldValue));
			}

			bool			bNewValidity		= bOldValidity;

			try
			{
				if(e.NewValue != null)
				{
					bNewValidity				= Convert.ToInt32(e.NewValue) != 0;
				}
			}
			catch(System.Exception)
			{
				Log.Error(this, string.Format("Unable parse observed validity. NewValue = {0}", e.NewValue));
			}
			
			_bValidity							= bNewValidity && ViewContainer.SdkAccessType == SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;

			EvaluateControlMode();
		}

		/// <summary>
		/// Decodes the bits into a state. For example, 0x0006 gives Service, because 0x0002 is
		/// tested before 0x0004, and 0 gives Good, as does a null value, which Convert.ToInt32 maps
		/// to 0. The decoded state is only shown after availability has reported true once.
		/// </summary>
		private void OnValueObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				int									iValue			= Convert.ToInt32(e.NewValue);

				enumCatState						enCatState		= enumCatState.Good;

				if((iValue & _ciCatMaskFailure) != 0)
				{
					enCatState		= enumCatState.Failure;
				}
				else if((iValue & _ciCatMaskService) != 0)
				{
					enCatState		= enumCatState.Service;
				}
				else if((iValue & _ciCatMaskMaintenance) != 0)
				{
					enCatState		= enumCatState.Maintenance;
				}
				else if((iValue & _ciCatMaskOutOfSpecification) != 0)
				{
					enCatState		= enumCatState.OutOfSpecification;
				}

				_enCatStateUpd		= enCatState;

				if(_bAvailableWasTrue)
				{	// Normal running - no startup
					_enCatState		= _enCatStateUpd;

					UpdateCatState();
				}
			}
		}

		/// <summary>
		/// The first true value latches _bAvailableWasTrue and shows the state decoded so far.
		/// Every later change reapplies the held state, whatever the new value is. A null value
		/// converts to false.
		/// </summary>
		private void OnAvailableObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				if(_bAvailableWasTrue || Convert.ToBoolean(e.NewValue))
				{	// Normal running - no startup
					_bAvailableWasTrue	= true;

					_enCatState			= _enCatStateUpd;

					UpdateCatState();
				}
			}
		}

		/// <summary>
		/// Chooses the icon for the current state, loads it from the configuration path, and sets
		/// the editor text to that state's label. The text is null until the label ids have been
		/// added, and an empty string until a text observer delivers one.
		/// </summary>
		private void UpdateCatState()
		{
			string					strIconFile	= null;

			switch(_enCatState)
			{
				case enumCatState.StartUp:
				case enumCatState.Good:
					strIconFile			= _csCatGoodIconFile;

					break;
				case enumCatState.OutOfSpecification:
					strIconFile			= _csCatSpecificationIconFile;

					break;
				case enumCatState.Maintenance:
					strIconFile			= _csCatMaintenanceIconFile;

					break;
				case enumCatState.Service:
					strIconFile			= _csCatCheckIconFile;

					break;
				case enumCatState.Failure:
					strIconFile			= _csCatFailureIconFile;

					break;
			}

			Image						pCatImage					= Image.FromFile(
				CConfiguration.UIConfigurationPath + System.IO.Path.DirectorySeparatorChar + strIconFile);

			// StartUp uses the Good icon drawn in disabled style into a new bitmap. This makes the
			// not-yet-confirmed state look different from a real Good.
			if(_enCatState == enumCatState.StartUp)
			{
				Bitmap					pCatNewBitmap				= new Bitmap(pCatImage.Width, pCatImage.Height);

				Graphics				pGraphicsForCatImage		= Graphics.FromImage(pCatNewBitmap);
				
				try
				{
                    ControlPaint.DrawImageDisabled(pGraphicsForCatImage, pCatImage, 0, 0, Color.Transparent);
				}
				finally
				{
					// The Graphics object is disposed in finally, so it is released even if
					// drawing throws.
					if(pGraphicsForCatImage != null)
					{
						pGraphicsForCatImage.Dispose();
					}
				}

				pCatImage				= pCatNewBitmap;
			}

			StatusIcon.Image			= pCatImage;

			// Hashtable returns null for a missing key. The first call from
			// StartInternalObservers, made before the label loop, therefore sets the editor value
			// to null.
			EditorValue					= _htCatLabels[_casCatLabelIds[(int)_enCatState]];
		}

		#endregion internal observers

		/// <summary>
		/// Wraps the help text at 100 characters per line before it is set as the label tooltip.
		/// </summary>
		private void SetTooltipToLabel(string strTooltip)
		{
			TooltipManager.SetToolTip(Label, CCommonUsed.WrapWords(strTooltip, _ciLabelTooltipMaxWidthInChars));
		}

		/// <summary>
		/// True for any non-empty edit display name. This one test chooses between edit display and
		/// menu handling throughout the SDK calls.
		/// </summary>
		private bool BelongsToEditDisplay
		{
			get
			{
				return (_strEditDisplayName != null && _strEditDisplayName != string.Empty);
			}
		}
		/// <summary>
		/// Reloads the status from the STATUS observer, when the cache holds one, and applies the
		/// default description with no extra text.
		/// </summary>
		private void SetStatus()
		{
            this.SetStatus(string.Empty, true);
		}

		private void SetStatus(string strTooltip)
		{
			SetStatus(strTooltip, true);
		}

		/// <summary>
		/// Starts from the current _enStatus, so the status is unchanged when the cache is gone,
		/// the name is empty, or no STATUS observer is cached.
		/// </summary>
		private void SetStatus(string strTooltip, bool bConcatenateWithDefaultTooltip)
		{
			enumDeviceParameterStatusIconType		enStatus	= _enStatus;

			// Status change is already processing because of current editation...
			if(_pObserversCache != null && _strParameterName != null && _strParameterName != string.Empty)
			{
				IObserver					pObserver;

				if((pObserver = _pObserversCache[_strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS]) != null)
				{
					enStatus				= ParseObservedStatus(pObserver.Value);
				}
			}

			SetStatus(enStatus, strTooltip, bConcatenateWithDefaultTooltip);
		}

		private void SetStatus(enumDeviceParameterStatusIconType enStatus)
		{
			SetStatus(enStatus, string.Empty, true);
		}

		/// <summary>
		/// When concatenation is requested, the enum member's Description attribute is put in front
		/// of the text. For a description D and tooltip T the result is "D T"; an empty T gives
		/// just "D". The status is stored before the tooltip is applied.
		/// </summary>
		private void SetStatus(enumDeviceParameterStatusIconType enStatus, string strTooltip, bool bConcatenateWithDefaultTooltip)
		{
			// Concatenate  supplied tooltip with a default description for each status
			if(bConcatenateWithDefaultTooltip)
			{
				System.Reflection.MemberInfo[]			piMemberInfos	= enStatus.GetType().GetMember(enStatus.ToString());

				if(piMemberInfos != null)
				{
					object[]							pcaAttributes	= piMemberInfos[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

					if(pcaAttributes.Length > 0)
					{
						strTooltip										= string.Format("{0}{1}{2}",
							((System.ComponentModel.DescriptionAttribute)pcaAttributes[0]).Description,
							strTooltip != null && strTooltip.Length > 0 ? " " : string.Empty, strTooltip);
					}
				}
			}

			_enStatus			= enStatus;

			// Only a status whose numeric value is below the image count gets a tooltip. Any other
			// status has its status icon tooltip cleared instead.
			if((int)enStatus < _imglStatusIcon.Images.Count)
			{
				_ttmToolTip.SetToolTip(StatusIcon, strTooltip);
			}
			else
			{
				TooltipManager.SetToolTip(StatusIcon, string.Empty);
			}
		}

		/// <summary>
		/// Parses the observed value by its string form, so either an enum member name or a numeric
		/// string is accepted. Statuses that are unsupported or WRONG, and values that cannot be
		/// parsed, keep the previous status and are logged. An undefined number goes to the default
		/// branch and gives Invalid.
		/// </summary>
		private enumDeviceParameterStatusIconType ParseObservedStatus(object oSdkStatus)
		{
			enumDeviceParameterStatusIconType		enStatus	= _enStatus;

			if(oSdkStatus != null)
			{
				try
				{
					SDKTYPELIBLib.enumSDKObserverStatusType		iSdkStatus	= (SDKTYPELIBLib.enumSDKObserverStatusType)Enum.Parse(typeof(SDKTYPELIBLib.enumSDKObserverStatusType), oSdkStatus.ToString());

					switch(iSdkStatus)
					{
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_NOT_READ:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_NOT_AVAILABLE:
						{
							enStatus			= enumDeviceParameterStatusIconType.NotChanged;

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_MODIFIED:
						{
							enStatus			= enumDeviceParameterStatusIconType.ChangedByUser;

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_BAD:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_BAD_COMM:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_INVALID:
						{
							enStatus			= enumDeviceParameterStatusIconType.Invalid;

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_UNCERTAIN:
						{
							enStatus			= enumDeviceParameterStatusIconType.DynamicValid1;

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_INACTIVE:
						{
							enStatus			= enumDeviceParameterStatusIconType.DynamicValid2;

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_GOOD:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_CHECKED:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_UPDATED:
						{
							enStatus			= enumDeviceParameterStatusIconType.Insecure;

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_LOCKED:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_CALCULATED:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_DEFAULT:
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_SUBSTITUTED:
						{
							Log.Error(this, string.Format("Unsupported status is received: {0}", iSdkStatus));

							break;
						}
						case SDKTYPELIBLib.enumSDKObserverStatusType.enumSDKObserverStatusType_WRONG:
						{
							Log.Error(this, string.Format("Wrong status is received: {0}", iSdkStatus));

							break;
						}
						default:
						{
							// Display error - not known status
							enStatus		= enumDeviceParameterStatusIconType.Invalid;

							Log.Error(this, string.Format("Unknown status is received: {0}", iSdkStatus));

							break;
						}
					}
				}
				catch(System.Exception ex)
				{
					Log.Error(this, string.Format("Unable parse observed status. NewValue = {0}", oSdkStatus), ex);
				}
			}

			return enStatus;
		}

		/// <summary>
		/// If supplied control support tooltips and if requested by _pDevParmConfig then tooltips are extended
		/// for observers info display - useful for debuging UI.
		/// </summary>
		private void ShowObserversInfoOn(Control pControl)
		{
			// The MouseEnter hook is installed only when the configuration asks for data info in
			// tooltips and the tooltip manager can extend this control.
			if(_pDevParmConfig != null && _pDevParmConfig.ReportDataInfoToTooltip)
			{
				if(TooltipManager.CanExtend(pControl))
				{
					pControl.MouseEnter	+=new EventHandler(ObserversInfoControl_MouseEnter);
				}
			}
		}

		private void ObserversInfoControl_MouseEnter(object sender, EventArgs e)
		{
			// Tabs are replaced with four spaces, so the indentation of the observer listing shows
			// up in the tooltip.
			TooltipManager.SetToolTip(sender as Control, GetObserversInfo().Replace("\t", "    "));
		}

		/// <summary>
		/// Get info on all observers used by this class. This information can be used for help message of error that observer or observers are not provided by originator (SDK). This method is mainly intended for debugging purposes.
		/// </summary>
		/// <returns>Text of information - tabulators as "\t" and newlines as "\n" are used inside</returns>
		public override string GetObserversInfo()
		{
			// Lists the identity, lock and role, then one line per requested attribute. Each line
			// shows "+" or "-" for whether the observer was found, its callback count, the
			// attribute, and its value, with string values wrapped. The editor's own listing is
			// appended when the editor supports it.
			StringBuilder			pSB	= new StringBuilder();

			pSB.Append("---MenuElementParameter---\n");
			pSB.AppendFormat("Parameter Name: {0}\n", _strParameterName);
			pSB.AppendFormat("Paren Menu Name: {0}\n", _strParentMenuName);

			pSB.AppendFormat("Dataset Lock: {0}\n", _bIsDatasetLocked ? "Yes" : "No");
			pSB.AppendFormat("User Role: {0}\n", _enUserRole);

			pSB.Append("Observers:\n");
			// Observers...
			foreach(SDKTYPELIBLib.enumSDKStdAttributeObserver	pEnumeratedObserver in _alRequiredInternalObservers)
			{
				// MENU_ITEMS_EXT observers are looked up under the parent menu name, and every
				// other attribute under the parameter name.
				IObserver		pObserver		= _pObserversCache[pEnumeratedObserver == SDKTYPELIBLib.enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT ? _strParentMenuName : _strParameterName, pEnumeratedObserver];

				pSB.AppendFormat("\t{0}[{1}] {2} observer: {3}\n", pObserver != null ? "+" : "-", pObserver != null ? pObserver.CallbackCont : 0, pEnumeratedObserver, pObserver != null ? pObserver.Value != null ? pObserver.Value.GetType() == typeof(string) ? CCommonUsed.WrapWords((string)pObserver.Value, _ciLabelTooltipMaxWidthInChars) : pObserver.Value : "" : "");
			}

			// + Sub controls info
			if(Editor is CModuleControl)
			{
				pSB.Append(((CModuleControl)Editor).GetObserversInfo());
			}

			return pSB.ToString();
		}
        #endregion Private implementation
	}
}
