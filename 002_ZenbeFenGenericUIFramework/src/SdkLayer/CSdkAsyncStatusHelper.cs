using System;
using System.Windows.Forms;


using SDKTYPELIBLib;
using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
	/// <summary>
	///  Helps to create and initialize "CSdkAsyncStatus" objects
	/// </summary>
	public sealed class CSdkAsyncStatusHelper
	{
		/// <summary>
		///  Initializes "CSdkAsyncStatusHelper" object
		/// </summary>
		private CSdkAsyncStatusHelper()
		{ ;
		}

		/// <summary>
		///  Starts the execution of a menu/sub-menu
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strMenuName">Menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus StartMenu (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strMenuName, EventHandler ehAsyncStatusChanged)
                {
                    // The shorter overloads forward null for the owner data and the parent
                    // control, so all three share the checks and error handling of the full
                    // overload.
                    return (StartMenu (pSDKManager, enAccessType, strMenuName, ehAsyncStatusChanged, null, null));
                }
		/// <summary>
		///  Starts the execution of a menu/sub-menu
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strMenuName">Menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="oOwnerData">An object of any data type (the object will be associated with the "CSdkAsyncStatus" object)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus StartMenu (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strMenuName, EventHandler ehAsyncStatusChanged, object oOwnerData)
		{
			// Passes a null parent control to the full overload.
			return (StartMenu (pSDKManager, enAccessType, strMenuName, ehAsyncStatusChanged, oOwnerData, null));
		}
		/// <summary>
		///  Starts the execution of a menu/sub-menu
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strMenuName">Menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="oOwnerData">An object of any data type (the object will be associated with the "CSdkAsyncStatus" object)</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus StartMenu (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strMenuName, EventHandler ehAsyncStatusChanged, object oOwnerData, Control pParentControl)
		{
			// Stays null until every check and lookup has passed, so any failure before the SDK
			// call leaves nothing to hand back, and the catch block resets it to null for failures
			// after that point too.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				// All checks below throw inside the try block, so callers never see these
				// exceptions; each one is logged and turned into a null return.
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				// DDProcessing is dereferenced at the end of the try block, so a manager whose
				// DDProcessing is missing is rejected here with a message rather than failing
				// later on a null reference.
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				// SDKACCESS_MaxValue is the only access type rejected here; every other value is
				// passed on unchecked.
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				// An empty name is rejected the same way as a null one, and both are reported as
				// ArgumentNullException.
				if ((strMenuName == null) || (strMenuName == string.Empty))
				{
					throw new ArgumentNullException("strMenuName");
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified menu/sub-menu
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strMenuName);
				// A null ID means the name is unknown for this access type; the status object has
				// not been created yet, so no handler gets subscribed for a menu that cannot be
				// started.
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strMenuName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus						= new CSdkAsyncStatus(pParentControl);
				// The caller's data travels with the status object, so the StatusChanged handler
				// can recover it from the sender.
				pSdkAsyncStatus.OwnerData			= oOwnerData;
				// A null handler is allowed; the status object is then still returned and can be
				// polled by the caller.
				if (ehAsyncStatusChanged != null)
				{
					// The handler is attached before the SDK call below, so it is already in place
					// for any status change raised from inside that call.
					pSdkAsyncStatus.StatusChanged += ehAsyncStatusChanged;
				}

				// Start the execution of the specified object
				pSDKManager.DDProcessing.StartMenu(pSdkMenuID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				// Only the menu name goes into the log text; the exception itself is passed to the
				// log separately.
				string strError = string.Format("CSdkAsyncStatusHelper::StartMenu call failed (Menu: {0}).", strMenuName);
				Log.Error(null, strError, exceptionObject);
				// A status object created before a failing SDK call is dropped here, so on any
				// failure the caller receives null, even if a handler was already attached to that
				// object.
				pSdkAsyncStatus	= null;
			}
			// Null here means the operation was never started; a non-null object only means the
			// request was handed to the SDK, and the outcome arrives through the status object.
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Requests to exit from a menu/sub-menu
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strMenuName">Menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitMenu (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strMenuName, EventHandler ehAsyncStatusChanged)
		{
			// Forwards null for the owner data and the parent control.
			return (ExitMenu (pSDKManager, enAccessType, strMenuName, ehAsyncStatusChanged, null, null));
		}
		/// <summary>
		///  Requests to exit from a menu/sub-menu
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strMenuName">Menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="oOwnerData">An object of any data type (the object will be associated with the "CSdkAsyncStatus" object)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitMenu (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strMenuName, EventHandler ehAsyncStatusChanged, object oOwnerData)
		{
			// Passes a null parent control to the full overload.
			return (ExitMenu (pSDKManager, enAccessType, strMenuName, ehAsyncStatusChanged, oOwnerData, null));
		}
		/// <summary>
		///  Requests to exit from a menu/sub-menu
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strMenuName">Menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="oOwnerData">An object of any data type (the object will be associated with the "CSdkAsyncStatus" object)</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitMenu (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strMenuName, EventHandler ehAsyncStatusChanged, object oOwnerData, Control pParentControl)
		{
			// Mirrors StartMenu: validation and ID lookup come first, and the status object exists
			// only once the menu has been resolved.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				if ((strMenuName == null) || (strMenuName == string.Empty))
				{
					throw new ArgumentNullException("strMenuName");
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified menu/sub-menu
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strMenuName);
				// The exit request needs the same ID that the matching StartMenu call resolved, so
				// the same access type and menu name must be used for both calls.
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strMenuName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus						= new CSdkAsyncStatus(pParentControl);
				pSdkAsyncStatus.OwnerData			= oOwnerData;
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged	+= ehAsyncStatusChanged;
				}

				// Request to exit from the specified object
				pSDKManager.DDProcessing.ExitMenu(pSdkMenuID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				string strError = string.Format("CSdkAsyncStatusHelper::ExitMenu call failed (Menu: {0}).", strMenuName);
				Log.Error(null, strError, exceptionObject);
				// On failure the exit request is treated as not sent and null is returned.
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strMenuName">Parent menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus EnterMenuObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strMenuName, EventHandler ehAsyncStatusChanged)
		{
			// No owner-data overload exists for this operation; only the parent control is
			// defaulted to null.
			return (EnterMenuObject (pSDKManager, enAccessType, strParameterName, strMenuName, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strMenuName">Parent menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus EnterMenuObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strMenuName, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// Unlike StartMenu, this method never sets OwnerData, so the returned status object
			// carries no caller data.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				// Both names are required: the object is always addressed through its parent menu.
				if ((strParameterName == null) || (strParameterName == string.Empty))
				{
					throw new ArgumentNullException("strParameterName");
				}
				if ((strMenuName == null) || (strMenuName == string.Empty))
				{
					throw new ArgumentNullException("strMenuName");
				}

				// Obtain the "ISDKDDObjectID" object which represents tshe parent menu/sub-menu
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strMenuName);
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strMenuName));
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified method/list
				ISDKDDObjectID	pSdkParameterID = pSDKManager.GetObjectID (enAccessType, strParameterName);
				if (pSdkParameterID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strParameterName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus									= new CSdkAsyncStatus(pParentControl);
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged				+= ehAsyncStatusChanged;
				}

				// Start the execution of the specified object
				pSDKManager.DDProcessing.EnterMenuObject(pSdkMenuID, pSdkParameterID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				// The log text names both the menu and the object, so it shows which pair failed;
				// the exception says which lookup threw.
				string strError	= string.Format("CSdkAsyncStatusHelper::EnterMenuObject call failed (Menu: {0}; Object: {1}).", strMenuName, strParameterName);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strMenuName">Parent menu/sub-menu name</param>
		/// <param name="oValue">The value to pass to the method</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExecuteMenuObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strMenuName, object oValue, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control to the full overload.
			return (ExecuteMenuObject (pSDKManager, enAccessType, strParameterName, strMenuName, oValue, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strMenuName">Parent menu/sub-menu name</param>
		/// <param name="oValue">The value to pass to the method</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExecuteMenuObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strMenuName, object oValue, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// Here OwnerData holds the value being passed to the object, not separate caller data,
			// so a handler reading OwnerData gets oValue back.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				if ((strParameterName == null) || (strParameterName == string.Empty))
				{
					throw new ArgumentNullException("strParameterName");
				}
				if ((strMenuName == null) || (strMenuName == string.Empty))
				{
					throw new ArgumentNullException("strMenuName");
				}

				// Obtain the "ISDKDDObjectID" object which represents tshe parent menu/sub-menu
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strMenuName);
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strMenuName));
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified method/list
				ISDKDDObjectID	pSdkParameterID = pSDKManager.GetObjectID (enAccessType, strParameterName);
				if (pSdkParameterID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strParameterName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus						= new CSdkAsyncStatus(pParentControl);
				// The same oValue reference is both attached to the status object and passed to
				// the SDK call below.
				pSdkAsyncStatus.OwnerData			= oValue;
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged	+= ehAsyncStatusChanged;
				}

				// Start the execution of the specified object
				pSDKManager.DDProcessing.ExecuteMenuObject(pSdkMenuID, pSdkParameterID, oValue, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				// oValue is formatted into the log text; a null value shows up as an empty field.
				string strError = string.Format("CSdkAsyncStatusHelper::ExecuteMenuObject call failed (Menu: {0}; Object: {1}; Value: {2}).", strMenuName, strParameterName, oValue);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Requests to exit from a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strMenuName">Parent menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitMenuObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strMenuName, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control to the full overload.
			return (ExitMenuObject (pSDKManager, enAccessType, strParameterName, strMenuName, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Requests to exit from a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strMenuName">Parent menu/sub-menu name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitMenuObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strMenuName, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// Same order as EnterMenuObject: parent menu ID, then object ID, then the status
			// object, then the SDK request.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				 if (pSDKManager == null)
				 {
					 throw new ArgumentNullException("pSDKManager");
				 }
				 if (pSDKManager.DDProcessing == null)
				 {
					 throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				 }
				 if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				 {
					 throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				 }
				 if ((strParameterName == null) || (strParameterName == string.Empty))
				 {
					 throw new ArgumentNullException("strParameterName");
				 }
				 if ((strMenuName == null) || (strMenuName == string.Empty))
				 {
					 throw new ArgumentNullException("strMenuName");
				 }
 
				 // Obtain the "ISDKDDObjectID" object which represents tshe parent menu/sub-menu
				 ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strMenuName);
				 if (pSdkMenuID == null)
				 {
					 throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strMenuName));
				 }
 
				 // Obtain the "ISDKDDObjectID" object which represents the specified method/list
				 ISDKDDObjectID	pSdkParameterID = pSDKManager.GetObjectID (enAccessType, strParameterName);
				 if (pSdkParameterID == null)
				 {
					 throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strParameterName));
				 }
 
				 // Create and initialize the "SdkAsyncStatus" object
				 pSdkAsyncStatus									= new CSdkAsyncStatus(pParentControl);
				 if (ehAsyncStatusChanged != null)
				 {
					 pSdkAsyncStatus.StatusChanged				+= ehAsyncStatusChanged;
				 }
 
				 // Start the execution of the specified object
				 pSDKManager.DDProcessing.ExitMenuObject(pSdkMenuID, pSdkParameterID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				string strError	= string.Format("CSdkAsyncStatusHelper::ExitMenuObject call failed (Menu: {0}; Object: {1}).", strMenuName, strParameterName);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}




		/// <summary>
		///  Starts the execution of an edit display
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strEditDisplayName">Edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus StartEditDisplay (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strEditDisplayName, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control; no owner-data overload exists for edit displays.
			return (StartEditDisplay (pSDKManager, enAccessType, strEditDisplayName, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Starts the execution of an edit display
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strEditDisplayName">Edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus StartEditDisplay (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strEditDisplayName, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// The edit display name is resolved with the same GetObjectID call as a menu name;
			// only the SDK method used at the end differs.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				if ((strEditDisplayName == null) || (strEditDisplayName == string.Empty))
				{
					throw new ArgumentNullException("strEditDisplayName");
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified edit display
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strEditDisplayName);
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strEditDisplayName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus									= new CSdkAsyncStatus(pParentControl);
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged				+= ehAsyncStatusChanged;
				}

				// Start the execution of the specified object
				pSDKManager.DDProcessing.StartEditDisplay(pSdkMenuID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				string strError	= string.Format("CSdkAsyncStatusHelper::StartEditDisplay call failed (EditDisplay: {0}).", strEditDisplayName);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Requests to exit from an edit display
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strEditDisplayName">Edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitEditDisplay (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strEditDisplayName, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control to the full overload.
			return (ExitEditDisplay (pSDKManager, enAccessType, strEditDisplayName, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Requests to exit from an edit display
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strEditDisplayName">Edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitEditDisplay (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strEditDisplayName, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// Exit counterpart of StartEditDisplay; it uses the same name-to-ID resolution, so the
			// name and access type must match the start call.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				if ((strEditDisplayName == null) || (strEditDisplayName == string.Empty))
				{
					throw new ArgumentNullException("strEditDisplayName");
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified edit display
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strEditDisplayName);
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strEditDisplayName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus									= new CSdkAsyncStatus(pParentControl);
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged				+= ehAsyncStatusChanged;
				}

				// Request to exit from the specified object
				pSDKManager.DDProcessing.ExitEditDisplay(pSdkMenuID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				string strError	= string.Format("CSdkAsyncStatusHelper::ExitEditDisplay call failed (EditDisplay: {0}).", strEditDisplayName);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strEditDisplayName">Parent edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus EnterEditDisplayObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strEditDisplayName, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control to the full overload.
			return (EnterEditDisplayObject (pSDKManager, enAccessType, strParameterName, strEditDisplayName, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strEditDisplayName">Parent edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus EnterEditDisplayObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strEditDisplayName, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// Same order as EnterMenuObject, except that the parent is an edit display; no
			// OwnerData is set.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				if ((strParameterName == null) || (strParameterName == string.Empty))
				{
					throw new ArgumentNullException("strParameterName");
				}
				if ((strEditDisplayName == null) || (strEditDisplayName == string.Empty))
				{
					throw new ArgumentNullException("strEditDisplayName");
				}

				// Obtain the "ISDKDDObjectID" object which represents tshe parent edit display
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strEditDisplayName);
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strEditDisplayName));
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified method/list
				ISDKDDObjectID	pSdkParameterID = pSDKManager.GetObjectID (enAccessType, strParameterName);
				if (pSdkParameterID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strParameterName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus									= new CSdkAsyncStatus(pParentControl);
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged				+= ehAsyncStatusChanged;
				}

				// Start the execution of the specified object
				pSDKManager.DDProcessing.EnterEditDisplayObject(pSdkMenuID, pSdkParameterID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				string strError	= string.Format("CSdkAsyncStatusHelper::EnterEditDisplayObject call failed (EditDisplay: {0}; Object: {1}).", strEditDisplayName, strParameterName);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strEditDisplayName">Parent edit display name</param>
		/// <param name="oValue">Parameter's value to set</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExecuteEditDisplayObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strEditDisplayName, object oValue, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control to the full overload.
			return (ExecuteEditDisplayObject (pSDKManager, enAccessType, strParameterName, strEditDisplayName, oValue, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Starts the execution of a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strEditDisplayName">Parent edit display name</param>
		/// <param name="oValue">Parameter's value to set</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExecuteEditDisplayObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strEditDisplayName, object oValue, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// As in ExecuteMenuObject, OwnerData is set to the value being passed, so handlers can
			// read back the value that was sent.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				if (pSDKManager == null)
				{
					throw new ArgumentNullException("pSDKManager");
				}
				if (pSDKManager.DDProcessing == null)
				{
					throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				}
				if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				{
					throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				}
				if ((strParameterName == null) || (strParameterName == string.Empty))
				{
					throw new ArgumentNullException("strParameterName");
				}
				if ((strEditDisplayName == null) || (strEditDisplayName == string.Empty))
				{
					throw new ArgumentNullException("strEditDisplayName");
				}

				// Obtain the "ISDKDDObjectID" object which represents the parent edit display
				ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strEditDisplayName);
				if (pSdkMenuID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strEditDisplayName));
				}

				// Obtain the "ISDKDDObjectID" object which represents the specified method/list
				ISDKDDObjectID	pSdkParameterID = pSDKManager.GetObjectID (enAccessType, strParameterName);
				if (pSdkParameterID == null)
				{
					throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strParameterName));
				}

				// Create and initialize the "SdkAsyncStatus" object
				pSdkAsyncStatus						= new CSdkAsyncStatus(pParentControl);
				pSdkAsyncStatus.OwnerData			= oValue;
				if (ehAsyncStatusChanged != null)
				{
					pSdkAsyncStatus.StatusChanged	+= ehAsyncStatusChanged;
				}

				// Start the execution of the specified object
				pSDKManager.DDProcessing.ExecuteEditDisplayObject(pSdkMenuID, pSdkParameterID, oValue, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				// The value is included in the log text next to both names; null formats as empty.
				string strError = string.Format("CSdkAsyncStatusHelper::ExecuteEditDisplayObject call failed (EditDisplay: {0}; Object: {1}; Value: {2}).", strEditDisplayName, strParameterName, oValue);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}

		/// <summary>
		///  Requests to exit from a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strEditDisplayName">Parent edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitEditDisplayObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strEditDisplayName, EventHandler ehAsyncStatusChanged)
		{
			// Forwards a null parent control to the full overload.
			return (ExitEditDisplayObject (pSDKManager, enAccessType, strParameterName, strEditDisplayName, ehAsyncStatusChanged, null));
		}
		/// <summary>
		///  Requests to exit from a parameter object (method and an "enumerated" list only)
		/// </summary>
		/// <param name="pSDKManager">"SDK manager" object reference</param>
		/// <param name="enAccessType">Parameter's access type</param>
		/// <param name="strParameterName">Parameter object name</param>
		/// <param name="strEditDisplayName">Parent edit display name</param>
		/// <param name="ehAsyncStatusChanged">"Async status changed" event handler</param>
		/// <param name="pParentControl">Owner (parent) "Control" object (the method assumes that the specified object exists during the entire operation)</param>
		/// <returns>
		///  "CSdkAsyncStatus" object or NULL in cases of failures
		/// </returns>
		public static CSdkAsyncStatus ExitEditDisplayObject (ISDKManager pSDKManager, enumSDKAccessType enAccessType, string strParameterName, string strEditDisplayName, EventHandler ehAsyncStatusChanged, Control pParentControl)
		{
			// Exit counterpart of EnterEditDisplayObject and ExecuteEditDisplayObject; the same
			// access type, object name and display name resolve the IDs it needs.
			CSdkAsyncStatus	pSdkAsyncStatus	= null;
			try
			{
				 if (pSDKManager == null)
				 {
					 throw new ArgumentNullException("pSDKManager");
				 }
				 if (pSDKManager.DDProcessing == null)
				 {
					 throw new ArgumentException("The DDProcessing is not initialized.", "pSDKManager");
				 }
				 if (enAccessType == enumSDKAccessType.SDKACCESS_MaxValue)
				 {
					 throw new ArgumentException(string.Format("The value is invalid: {0}.", enAccessType), "enAccessType");
				 }
				 if ((strParameterName == null) || (strParameterName == string.Empty))
				 {
					 throw new ArgumentNullException("strParameterName");
				 }
				 if ((strEditDisplayName == null) || (strEditDisplayName == string.Empty))
				 {
					 throw new ArgumentNullException("strEditDisplayName");
				 }

				 // Obtain the "ISDKDDObjectID" object which represents tshe parent edit display
				 ISDKDDObjectID	pSdkMenuID	= pSDKManager.GetObjectID(enAccessType, strEditDisplayName);
				 if (pSdkMenuID == null)
				 {
					 throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strEditDisplayName));
				 }
 
				 // Obtain the "ISDKDDObjectID" object which represents the specified method/list
				 ISDKDDObjectID	pSdkParameterID = pSDKManager.GetObjectID (enAccessType, strParameterName);
				 if (pSdkParameterID == null)
				 {
					 throw new InvalidOperationException(string.Format("Unable obtain object ID for the DD identifier: {0}.", strParameterName));
				 }
 
				 // Create and initialize the "SdkAsyncStatus" object
				 pSdkAsyncStatus									= new CSdkAsyncStatus(pParentControl);
				 if (ehAsyncStatusChanged != null)
				 {
					 pSdkAsyncStatus.StatusChanged				+= ehAsyncStatusChanged;
				 }
 
				 // Start the execution of the specified object
				 pSDKManager.DDProcessing.ExitEditDisplayObject(pSdkMenuID, pSdkParameterID, pSdkAsyncStatus);
			}
			catch (Exception exceptionObject)
			{
				string strError	= string.Format("CSdkAsyncStatusHelper::ExitEditDisplayObject call failed (EditDisplay: {0}; Object: {1}).", strEditDisplayName, strParameterName);
				Log.Error(null, strError, exceptionObject);
				pSdkAsyncStatus	= null;
			}
			return (pSdkAsyncStatus);
		}
	}	// of class "CSdkAsyncStatusHelper"
}	// of namespace
