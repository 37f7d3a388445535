/*
 * Keeps the state of one menu element for a tree view (name, label, style, flags, type, validity
 * and child elements) and keeps that state in step with SDK attribute observers. The second
 * constructor asks the observer manager for a label observer and, for Menu elements, for validity
 * and style observers, then subscribes private handlers to them. When an observed value changes,
 * the handlers update the stored label, validity or style. They also push a new label into the
 * bound TreeNode and raise ValidityChanged or the menu style event. Disposing releases the
 * observers and disposes qualifying child elements through Release.
 */
using System;
using System.Windows.Forms;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework.Observation;
using System.Collections;

namespace ZenbeFen.GenericUI.Framework.Controls
{

    public class CMenuItemContext : IDisposable
    {
        
        /// <summary>
        /// Set to 1 by the first Dispose call through Interlocked.CompareExchange, so Release(true)
        /// runs at most once even with concurrent callers.
        /// </summary>
        int _iExecutedDispose = 0;

        TreeNode _RelatedTreeNode = null;

        string _strName = string.Empty;
        string _strLabel = string.Empty;
        string _strStyle = string.Empty;
        int _iFlags = 0;

        enumMenuElementType _enType = enumMenuElementType.Invalid;        

        IObserver _pMenuItemsObserver = null;

        /// <summary>
        /// Holds child CMenuItemContext objects; Release casts every entry to CMenuItemContext, so
        /// only that type may be added through SubNodes.
        /// </summary>
        ArrayList _alSubNodes = null;

        IObserverManager _pObserverManager = null;

        IObserver _pLabelObserver = null;
        IObserver _pValidityObserver = null;
        IObserver _pStyleObserver = null;

        string _strParentMenuName = null;
        /// <summary>
        /// Starts true and changes only through the validity observer handler, which sets it from a
        /// zero or nonzero integer.
        /// </summary>
        bool _bValidity = true;

        CMenuItemContext _ParentMenuItemContext = null;

        int _RelatedTreeNodeIndex = 0;

        /// <summary>
        /// Bumped atomically by IncreaseMenuVersion; within this class only the MenuVersion getter
        /// reads it.
        /// </summary>
        Int64 _MenuVersion = 0;

        public CMenuItemContext(object oName, object oFlags, object oType)
        {
            // The label starts as the name until the label observer reports a different text.
            GetAttributes(oName, oFlags, oType, out _strName, out _iFlags, out _enType);
            _strLabel = _strName;
            _alSubNodes = new ArrayList();
        }

        public CMenuItemContext(object oName, object oFlags, object oType,
                                IObserverManager pObserverManager, enumSDKAccessType enAccessType)
            : this(oName, oFlags, oType)
        {
            _pObserverManager = pObserverManager;
            // No observers are requested when there is no manager or the name is empty; the
            // element then keeps its initial label, validity true and empty style.
            if (pObserverManager != null && Name != null && Name != string.Empty)
            {
                // The label observer is requested for every element type, and the validity and
                // style observers below only for Menu elements. Each may come back null, and a
                // handler is attached only to a non-null one.
                _pLabelObserver = pObserverManager.GetObserver(enAccessType, Name, enumSDKStdAttributeObserver.eSDK_TEXT);
                if (_pLabelObserver != null)
                {
                    _pLabelObserver.ValueCnanged += OnLabelObserver_ValueCnanged;
                }

                if (_enType == enumMenuElementType.Menu)
                {
                    _pValidityObserver = pObserverManager.GetObserver(enAccessType, Name, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);
                    if (_pValidityObserver != null)
                    {
                        _pValidityObserver.ValueCnanged += OnValidityObserver_ValueChanged;
                    }

                    _pStyleObserver = pObserverManager.GetObserver(enAccessType, Name, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MenuStyle);
                    if (_pStyleObserver != null)
                    {
                        _pStyleObserver.ValueCnanged += OnStyleObserver_ValueChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only if Dispose did not complete with Release returning true. It passes false, so
        /// the observers are only dropped, not disposed, and child elements are not touched.
        /// </summary>
        ~CMenuItemContext()
        {
            BrinoLin.Infrastructure.Logging.Log.Error(null, "~CMenuItemContext called");
            Release(false);
        }

        #region IDisposable Members

        void System.IDisposable.Dispose()
        {
            if (System.Threading.Interlocked.CompareExchange(ref _iExecutedDispose, 1, 0) == 0)
            {
                // If a step inside Release throws, it returns false, finalization stays
                // registered, and the finalizer later calls Release(false).
                if (Release(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        #endregion

        /// <summary>
        /// Drops all observers, event subscribers, the parent link, the sub-node list and the tree
        /// node. Returns false if any step throws, leaving the remaining steps undone.
        /// </summary>
        protected virtual bool Release(bool bCalledFromDispose)
        {
            bool bRetVal = false;
            try
            {
                if (bCalledFromDispose)
                {
                    // Observers are disposed only on the Dispose path, which for CObserver
                    // disables and detaches its SDK callback.
                    if (_pLabelObserver != null && _pLabelObserver is IDisposable)
                    {
                        ((IDisposable)_pLabelObserver).Dispose();
                    }
                    if (_pValidityObserver != null && _pValidityObserver is IDisposable)
                    {
                        ((IDisposable)_pValidityObserver).Dispose();
                    }
                    if (_pStyleObserver != null && _pStyleObserver is IDisposable)
                    {
                        ((IDisposable)_pStyleObserver).Dispose();
                    }
                }
                _pLabelObserver = null;
                _pValidityObserver = null;
                _pStyleObserver = null;
                _pObserverManager = null;
                // Clearing the delegate fields removes every subscriber, whether added through the
                // event accessors or the Add/Remove methods.
                _MenuStyleChangedEvent = null;
                _ValidityChangedEvent = null;
                _ParentMenuItemContext = null;
                if (_alSubNodes != null)
                {
                    if (bCalledFromDispose)
                    {
                        foreach (CMenuItemContext mic in _alSubNodes)
                        {
                            // A child is disposed when it is not a Menu element, or when its flags
                            // have the bit with value 4 set. For example, a Menu child with flags
                            // 6 is disposed and one with flags 2 is not, but both are removed from
                            // the list.
                            if (mic.Type != enumMenuElementType.Menu || (mic.Flags & 4) > 0)
                            {
                                ((IDisposable)mic).Dispose();
                            }
                        }
                        _alSubNodes.Clear();
                    }
                    _alSubNodes = null;
                    _RelatedTreeNode = null;
                }

                bRetVal = true;
            }
            catch (Exception)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Setting a node writes the current Label into its Text, so the node shows the label at
        /// once; later label changes reach it through the label handler.
        /// </summary>
        public TreeNode RelatedTreeNode
        {
            get
            {
                return _RelatedTreeNode;
            }
            set
            {
                _RelatedTreeNode = value;
                if (_RelatedTreeNode != null)
                {
                    _RelatedTreeNode.Text = Label;
                }
            }
        }

        public string Name
        {
            get
            {
                return _strName;
            }
        }

        public string Label
        {
            get
            {
                return _strLabel;
            }
            // Setting Label directly does not update the bound TreeNode; only the observer handler
            // does that.
            set
            {
                _strLabel = value;
            }
        }

        public string Style
        {
            get
            {
                return _strStyle;
            }
        }

        public int Flags
        {
            get
            {
                return _iFlags;
            }
        }

        public enumMenuElementType Type
        {
            get
            {
                return _enType;
            }
        }

        public IObserver MenuItemsObserver
        {
            get
            {
                return _pMenuItemsObserver;
            }

            set
            {
                _pMenuItemsObserver = value;
            }
        }

        public ArrayList SubNodes
        {
            get
            {
                return _alSubNodes;
            }
        }

        public string ParentMenuName
        {
            get
            {
                return _strParentMenuName;
            }
            set
            {
                _strParentMenuName = value;
            }
        }

        public bool Validity
        {
            get
            {
                return _bValidity;
            }
        }

        public CMenuItemContext ParentMenuItemContext
        {
            get
            {
                return _ParentMenuItemContext;
            }
            set
            {
                _ParentMenuItemContext = value;
            }
        }

        public int RelatedTreeNodeIndex
        {
            get
            {
                return _RelatedTreeNodeIndex;
            }
            set
            {
                _RelatedTreeNodeIndex = value;
            }
        }

        public Int64 MenuVersion
        {
            get
            {
                return _MenuVersion;
            }
        }

        /// <summary>
        /// Converts the raw values to name, flags and type; a null or unconvertible value leaves
        /// the defaults of empty string, 0 and Invalid. For example, oFlags "12" gives 12, and an
        /// integer not defined in enumMenuElementType gives Invalid.
        /// </summary>
        public static void GetAttributes(object oName, object oFlags, object oType, out string strName, out int iFlags, out enumMenuElementType enType)
        {
            strName = string.Empty;
            iFlags = 0;
            enType = enumMenuElementType.Invalid;

            if (oName != null)
            {
                strName = oName.ToString();
            }

            if (oFlags != null)
            {
                try
                {
                    iFlags = Convert.ToInt32(oFlags);
                }
                catch
                {
                }
            }

            if (oType != null)
            {
                try
                {
                    int iTypeVal = Convert.ToInt32(oType);
                    if (Enum.IsDefined(typeof(enumMenuElementType), iTypeVal))
                    {
                        enType = (enumMenuElementType)iTypeVal;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Interlocked.Increment keeps concurrent increments from being lost.
        /// </summary>
        public void IncreaseMenuVersion()
        {
            System.Threading.Interlocked.Increment(ref _MenuVersion);
        }
       
        void OnLabelObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            // The fallback chain is: old label from the event, else the current Label; new label
            // from the event, else the old one. So a null NewValue never changes anything.
            string strOldLabel = this.Label;
            
            try
            {
                if (e.OldValue != null)
                {
                    strOldLabel = e.OldValue.ToString();
                }
            }
            catch (Exception)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, string.Format("Unable parse observed menu item label. OldValue = {0}", e.OldValue));
            }


            string strNewLabel = strOldLabel;
                
            try
            {
                if (e.NewValue != null)
                {
                    strNewLabel = e.NewValue.ToString();
                }
            }
            catch (Exception)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, string.Format("Unable parse observed menu item label. NewValue = {0}", e.NewValue));
            }

            // The comparison uses the event's old value, not _strLabel. Example: OldValue "Open"
            // and NewValue "Save" store "Save" and set the node text to "Save"; if OldValue is
            // null, the current Label stands in as the old value.
            if (strNewLabel != strOldLabel)
            {
                _strLabel = strNewLabel;
                if (_RelatedTreeNode != null)
                {
                    _RelatedTreeNode.Text = strNewLabel;
                }
            }
        }

        void OnValidityObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            bool bOldVal = _bValidity;
            try
            {
                if (e.OldValue != null)
                {
                    // Any nonzero integer means valid; OldValue 1 and NewValue 0 give false and
                    // raise ValidityChanged once. A value that fails to convert falls back to the
                    // previous step's value.
                    bOldVal = (Convert.ToInt32(e.OldValue) == 0) ? false : true;
                }
            }
            catch (Exception)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, string.Format("Unable parse observed validity. OldValue = {0}", e.OldValue));
            }

            bool bNewVal = bOldVal;
            try
            {
                if (e.NewValue != null)
                {
                    bNewVal = (Convert.ToInt32(e.NewValue) == 0) ? false : true;
                }
            }
            catch (Exception)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, string.Format("Unable parse observed validity. NewValue = {0}", e.NewValue));
            }
            
            if (bNewVal != bOldVal)
            {
                _bValidity = bNewVal;
                // Copying the delegate first means a handler removed on another thread between the
                // null check and the call cannot lead to a null call.
                EventHandler ehValid = this._ValidityChangedEvent;
                if (ehValid != null)
                {
                    ehValid(this, EventArgs.Empty);
                }
            }
        }

        void OnStyleObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            // Only a value that CCommonUsed.VarEquals reports as different is acted on; a new
            // value that is not a string clears the style to empty.
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                if (e.NewValue != null && e.NewValue.GetType() == typeof(string))
                {
                    _strStyle = e.NewValue.ToString();
                }
                else
                {
                    _strStyle = string.Empty;
                }

                // The args are disposed when the using block ends, after every handler returns, so
                // handlers should not keep them.
                using (CMenuStyleChangedEventArgs mscArgs = new CMenuStyleChangedEventArgs(this))
                {
                    RaiseMenuStyleChangedEvent(mscArgs);
                }
            }
        }

        #region "Menu style changed event"
        public delegate void MenuStyleChangedEventHandler(object oSender, CMenuStyleChangedEventArgs eventArgs);
        private MenuStyleChangedEventHandler _MenuStyleChangedEvent;
        /// <summary>
        /// The internal event and the two public methods below all write the same delegate field,
        /// so a handler added one way can be removed the other way.
        /// </summary>
        internal event MenuStyleChangedEventHandler _MenuStyleChanged
        {
            add
            {
                _MenuStyleChangedEvent += value;
            }
            remove
            {
                _MenuStyleChangedEvent -= value;
            }
        }

        public void AddMenuStyleChangedEventHandler(MenuStyleChangedEventHandler MenuStyleChangedToAdd)
        {
            _MenuStyleChangedEvent += MenuStyleChangedToAdd;
        }

        public void RemoveMenuStyleChangedEventHandler(MenuStyleChangedEventHandler MenuStyleChangedToRemove)
        {
            _MenuStyleChangedEvent -= MenuStyleChangedToRemove;
        }

        private void RaiseMenuStyleChangedEvent(CMenuStyleChangedEventArgs eventArgs)
        {
            MenuStyleChangedEventHandler ehSelectedIndexChanged = _MenuStyleChangedEvent;

            if (ehSelectedIndexChanged != null)
            {
                ehSelectedIndexChanged(this, eventArgs);
            }

        }
        #endregion //"Menu style changed event"

        #region "ValidityChanged event"
        /// <summary>
        /// Raised only from the validity observer handler, after _bValidity has already been
        /// updated.
        /// </summary>
        EventHandler _ValidityChangedEvent;

        public event EventHandler ValidityChanged
        {
            add
            {
                _ValidityChangedEvent += value;
            }
            remove
            {
                _ValidityChangedEvent -= value;
            }
        }

        #endregion //"ValidityChanged event"
    }
}
