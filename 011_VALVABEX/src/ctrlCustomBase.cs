/*
 * Base user control for custom device panels hosted in a view container. It wires container
 * events, SDK observers and menu execution into overridable hooks. Initialize flows from the four-
 * to the three- to the two-argument overload. The three-argument overload stores the parent menu
 * name, and the two-argument overload initialises the base, creates the observer cache, subscribes
 * to GUI-lock and connection-state events, and then calls OnInitialized. Derived controls override
 * the virtual hooks, register observers with AddObserver and send values with WriteValue or
 * ExecuteObject. OnResize keeps the control filling its grandparent and raises
 * DeviceParameterLayoutChanged, and Release unsubscribes and disposes the cached observers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;

using SDKTYPELIBLib;

namespace VALVABEX
{
	/// <summary>
	/// Summary description for ctrlCustomBase.
	/// </summary>
	public class ctrlCustomBase : ZenbeFen.GenericUI.Framework.Controls.CModuleControl, IMenuElement, ICustomControlLayout
	{
		/// <summary>
		/// Designer container, which stays null unless components are added to it; Dispose and
		/// Release receive it as is.
		/// </summary>
		private System.ComponentModel.Container components = null;
		//----------

		private string _strEditDisplayName = string.Empty;
		private int _iHandlingByEditDisplay = 0;
		/// <summary>
		/// Menu name passed to every call in ExecuteObject. It stays empty unless the three- or
		/// four-argument Initialize ran.
		/// </summary>
		private string _strParentMenuName = string.Empty;

		private CDeviceParameterLayoutInfo _LayoutInfo=null;
		
		/// <summary>
		/// Created in Initialize and set to null by Release, so AddObserver succeeds only between
		/// those two calls.
		/// </summary>
		private CObserverCollection _ObserversCache=null;

		/// <summary>
		/// Makes sure the grandparent SizeChanged handler is attached only once, however often
		/// OnResize runs.
		/// </summary>
		private bool _bHasParentParentSizeEvent=false;

		//----------
		public ctrlCustomBase()
		{
			InitializeComponent();
			_LayoutInfo = new CDeviceParameterLayoutInfo(this);
		}

		#region IMenuElement Members

		string IMenuElement.EditDisplayName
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

		int IMenuElement.HandlingByEditDisplay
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
		/// Standard initialisation for custom controls.
		/// </summary>
		/// <param name="pViewContainer"></param>
		/// <param name="strParameterName"></param>
		/// <param name="strParentMenuName"></param>
		/// <param name="strInitString"></param>
		void IMenuElement.Initialize(IViewContainer pViewContainer,
									 string strParameterName,
									 string strParentMenuName,
									 string strInitString)
		{
			// Call our normal initialize with three parameters
			((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		/// <summary>
		/// Stores the parent menu name before delegating, so that ExecuteObject can use it later.
		/// </summary>
		void IMenuElement.Initialize(IViewContainer pViewContainer,
			string strParameterName, string strParentMenuName)
		{
			_strParentMenuName = strParentMenuName;
			((IMenuElement)this).Initialize(pViewContainer, strParameterName);
		}

		/// <summary>
		/// The base initialization and the observer cache are in place before OnInitialized runs,
		/// so overrides can call AddObserver and ExecuteObject from there.
		/// </summary>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			base.Initialize(pViewContainer);

			_ObserversCache=new CObserverCollection();

			pViewContainer.AddLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(LockGuiChangedEvent));
			pViewContainer.AddConnectionStatusChangedEventHandler (new SdkModuleConnectionStatusChangedEventHandler (ConnectionStatusChangedEvent));

			this.OnInitialized();
		}		
		#endregion
		
		#region //=== ICustomControlLayout members
        void ICustomControlLayout.PerformElementsLayout()
		{
   		}

		CDeviceParameterLayoutInfo ICustomControlLayout.LayoutInfo
		{
			get
			{
				return _LayoutInfo;
			}
		}
		
		private DeviceParameterLayoutChangedEventHandler _deviceParameterLayoutChanged;
        public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged
		{
			add
			{
				_deviceParameterLayoutChanged += value;
			}
			remove
			{
				if(_deviceParameterLayoutChanged!=null)
				{
					_deviceParameterLayoutChanged-=value;
				}
			}
		}

		/// <summary>
		/// Raised at the end of every OnResize outside design mode, even when there is no
		/// grandparent to size against.
		/// </summary>
		private void OnLayoutChanged()
		{
			if (_deviceParameterLayoutChanged!=null) 
			{
				_deviceParameterLayoutChanged(this,CDeviceParameterLayoutChangedEventArgs.Empty);
			}
		}

		#endregion
		
		/// <summary>
		/// override that changes the control size when refreshing
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (!DesignMode)
			{

				if ((Parent!=null)&&(Parent.Parent!=null))
				{
					// Stretches the control from its own top-left corner to the grandparent's
					// client edge. A 600x400 grandparent with Left 10 and Top 20 gives 590x380,
					// and SetMinSize(640, 0) raises the width to 640 while leaving the height
					// alone.
					int w=Parent.Parent.ClientSize.Width-Left;
					int h=Parent.Parent.ClientSize.Height-Top;
					// allow minHeight, minWidth
					if (m_MinWidth > 0)
						if (w < m_MinWidth)
							w = m_MinWidth;
					if (m_MinHeight > 0)
						if (h < m_MinHeight)
							h = m_MinHeight;
					
					Size=new Size(w,h);
					
					if(!_bHasParentParentSizeEvent)
					{
						_bHasParentParentSizeEvent=true;
						// From here on, each grandparent size change calls OnResize again, so the
						// control keeps filling it.
						Parent.Parent.SizeChanged+=new EventHandler(ParentParentSizeChanged);
					}
				}
				OnLayoutChanged();
			}
		}

		private void ParentParentSizeChanged(object sender, EventArgs e)
		{
			// Skips controls that are disposed, being disposed or released, because the handler
			// stays attached to the grandparent.
			if(!IsDisposed&&!Disposing&&!Released)
			{
				OnResize(null);
			}
		}

		#region Observer Management		
		//----------
		protected bool AddObserver(string varname, enumSDKStdAttributeObserver attrtype,
			ObserverValueChangedEventHandler handler)
		{
			// Uses the control's current SdkAccessType as the access type.
			return AddObserver(varname, SdkAccessType, attrtype, handler);
		}
		//----------
		protected bool AddObserver(string varname, enumSDKAccessType accesstype, enumSDKStdAttributeObserver attrtype,
			ObserverValueChangedEventHandler handler)
		{
			bool addok=false;

			if(_ObserversCache!=null)
			{
				// The observer comes from the container's ObserverManager, and keeping it in the
				// cache lets Release dispose it.
				_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(accesstype, varname, attrtype, handler));
				addok=true;
			}

			return addok;
		}
		#endregion
		
		#region Locking events
		private void LockGuiChangedEvent(object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs)
		{
			this.OnLockGuiChanged(eventArgs.GuiLocked);
		}
		#endregion
		
		#region Connection events
		private void ConnectionStatusChangedEvent (object oSender, CSdkModuleConnectionStatusChangedEventArgs eventArgs)
		{
			this.OnConnectionStateChanged (eventArgs.NewConnectionStatus);
		}		
		#endregion

		#region Member files
		private void InitializeComponent()
		{
			// 
			// ctrlCustomBase
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "ctrlCustomBase";
			this.Size = new System.Drawing.Size(352, 160);
		}
		#endregion

		#region Cleanup
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void Release(bool disposing)
		{
			if (disposing) 
			{
				// Handlers are removed with fresh delegates. Delegate removal matches on target
				// and method, so these undo the subscriptions made in Initialize.
				IViewContainer container=ViewContainer;
				if(container!=null)
				{
					container.RemoveLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(LockGuiChangedEvent));
					container.RemoveConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler (ConnectionStatusChangedEvent));
				}
				if(_ObserversCache!=null)
				{
					// Only observers that implement IDisposable are disposed; the rest are simply
					// dropped when the cache is cleared.
					foreach(IObserver observer in _ObserversCache)
					{
						if(observer is IDisposable)
						{
							((IDisposable)observer).Dispose();
						}
					}
					_ObserversCache.Clear();
					ReleaseComponents(components);				
				}
			}
			// Set to null even when disposing is false, so AddObserver returns false from here on.
			_ObserversCache=null;
			base.Release (disposing);
		}
		#endregion

		#region Virtual functions

		/// <summary>
		/// Hooks for derived controls; the base versions do nothing.
		/// </summary>
		protected virtual void OnInitialized()
		{

		}

		protected virtual void OnLockGuiChanged(bool locked)
		{
			
		}

		protected virtual void OnConnectionStateChanged (enumSDKConnectionState state)
		{
		}
		#endregion
		//----------
		protected void ExecuteObject(string strTLO, object oValue, EventHandler eventHandler)
		{
			// Without a view container or an SDK manager, the method does nothing.
			IViewContainer viewContainer = ViewContainer;

			ISDKManager sdkmgr = null;
			enumSDKAccessType sdkaccess = enumSDKAccessType.enumSdkAccessOffline;

			if (viewContainer != null)
			{
				sdkmgr = viewContainer.SDKManager;
				sdkaccess = viewContainer.SdkAccessType;
			}

			if (sdkmgr != null) 
			{
				// The five calls run in a fixed order: start the parent menu, enter the object,
				// execute it with oValue and the handler, exit the object, then exit the menu. All
				// of them use the parent menu name stored by Initialize.
				CSdkAsyncStatusHelper.StartMenu(sdkmgr, sdkaccess, _strParentMenuName, null, null, this);
				CSdkAsyncStatusHelper.EnterMenuObject(sdkmgr, sdkaccess, strTLO, _strParentMenuName, null, this);
				CSdkAsyncStatusHelper.ExecuteMenuObject(sdkmgr, sdkaccess, strTLO, _strParentMenuName, oValue, eventHandler, this);
				CSdkAsyncStatusHelper.ExitMenuObject(sdkmgr, sdkaccess, strTLO, _strParentMenuName, null, this);
				CSdkAsyncStatusHelper.ExitMenu(sdkmgr, sdkaccess, _strParentMenuName, null, null, this);
			}
		}
		//----------
		protected void WriteValue(string strTLO, Object value)
		{
			// Runs the same menu sequence with no completion handler.
			ExecuteObject(strTLO, value, null);
		}
		//----------
		private int m_MinWidth = 0;
		private int m_MinHeight = 0;
		/// <summary>
		/// A value of 0 or less turns off that bound in OnResize.
		/// </summary>
		protected void SetMinSize(int width, int height)
		{
			m_MinWidth = width;
			m_MinHeight = height;
		}
		//----------
	}
}
