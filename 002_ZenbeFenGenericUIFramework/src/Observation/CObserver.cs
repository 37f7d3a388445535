/*
 * Wraps one native SDK attribute observer. The constructor attaches itself as the callback and
 * keeps the returned handle; Enabled switches that handle on and off, and Dispose disables and
 * detaches it. When the SDK calls Update for the watched attribute, the call is re-posted to the
 * parent control's thread if needed. The new value is then stored, with arrays cloned, and
 * ValueCnanged is raised with the previous value. Event args read the new value from Value, so it
 * reflects the stored value at the moment it is read.
 */
using System;
using SDKTYPELIBLib;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZenbeFen.GenericUI.Framework.Observation
{
    /// <summary>
    /// Observer object.
    /// </summary>
    [Serializable]
    public sealed class CObserver : IObserver, ISDKObserverCallback, IDisposable
    {
        enumSDKAccessType _enAccessType; // access type of the DD identifier.
        string _strDDIdentifier; // DD identifier
        enumSDKStdAttributeObserver _enAttribute; // observed attribute
        ISDKObserver _pAtributeObserver; // native observer object
        int _iObserverCallbackHandle; // SDK observation handle

        bool _bEnabled = false; // Indicates whether the component is enabled. 
        object _oValue = null; // Last observed value.

        bool _bDisposed = false; // Indicates whether the object was disposed.

        /// <summary>
        /// Counts updates handled on the delivering thread, wrapping to 0 at decimal.MaxValue.
        /// </summary>
        decimal _iCallbackCont = 0;

        System.Windows.Forms.Control _pParentControl = null;

        internal CObserver(enumSDKAccessType enAccessType,
                         string strDDIdentifier,
                         enumSDKStdAttributeObserver enAttribute,
                         ISDKObserver pAtributeObserver,
                         System.Windows.Forms.Control pParentControl
                         )
        {
            if (pAtributeObserver == null)
            {
                throw new ArgumentNullException("pAtributeObserver", "Unable initialize CObserver object.");
            }
            _enAccessType = enAccessType;
            _enAttribute = enAttribute;
            _strDDIdentifier = strDDIdentifier;
            _pAtributeObserver = pAtributeObserver;
            _pParentControl = pParentControl;
            // _bEnabled starts false, so the SDK handle is not enabled here; setting Enabled to
            // true calls Enable for it.
            _iObserverCallbackHandle = _pAtributeObserver.Attach((int)_enAttribute, this);
        }

        ~CObserver()
        {
            BrinoLin.Infrastructure.Logging.Log.Error(null, "~CObserver called.");
            // The finalizer path skips the SDK Disable and Detach calls and only drops references.
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this CObserver.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                // The flag is set first, so a second Dispose call does nothing.
                _bDisposed = true;

                if (bDisposing)
                {
                    _pAtributeObserver.Disable(_iObserverCallbackHandle);
                    _pAtributeObserver.Detach(_iObserverCallbackHandle);
                }

                _strDDIdentifier = null;
                _pAtributeObserver = null;
                _oValue = null;

                _pParentControl = null;
            }
        }

        #endregion

        #region IObserver Members
        /// <summary>
        /// The identifier of the database object which is the subject of this event.
        /// </summary>
        public string DDIdentifier
        {
            get
            {
                return _strDDIdentifier;
            }
        }

        /// <summary>
        /// Access type of the DD identifier.
        /// </summary>
        public enumSDKAccessType AccessType
        {
            get
            {
                return _enAccessType;
            }
        }

        /// <summary>
        /// The observed attribute.
        /// </summary>
        public enumSDKStdAttributeObserver Attribute
        {
            get
            {
                return _enAttribute;
            }
        }

        /// <summary>
        /// Last observed value
        /// </summary>
        public object Value
        {
            get
            {
                return _oValue;
            }
        }

        public event ObserverValueChangedEventHandler ValueCnanged;
        private void OnValueCnanged(CObserverValueChangedEventArgs e)
        {
            ObserverValueChangedEventHandler eh = ValueCnanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Indicates whether the component is enabled. 
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _bEnabled;
            }
            set
            {
                // The SDK Enable or Disable is called only when the value actually changes.
                if (_bEnabled != value)
                {
                    _bEnabled = value;
                    if (_bEnabled)
                    {
                        _pAtributeObserver.Enable(_iObserverCallbackHandle);
                    }
                    else
                    {
                        _pAtributeObserver.Disable(_iObserverCallbackHandle);
                    }
                }
            }
        }

        public void Reset()
        {
            // If enabled, this disables and re-enables the handle; if disabled, the first
            // assignment does nothing and the second enables it.
            this.Enabled = false;
            this.Enabled = true;
        }

        public decimal CallbackCont
        {
            get
            {
                return _iCallbackCont;
            }
        }

        #endregion

        delegate void ObserverUpdateDelegate(int iAttribute, object oNewAttributeValue);

        #region ISDKObserverCallback Members

        /// <summary>
        /// Observation callback method.
        /// </summary>
        /// <param name="iAttribute">Attribute of the subject which value has changed.</param>
        /// <param name="oNewAttributeValue">New value of the attribute.</param>     
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public void Update(int iAttribute, object oNewAttributeValue)
        {
            // The Synchronized attribute locks on this instance, so concurrent callbacks are
            // handled one at a time.
            if (!_bDisposed)
            {
                // Callbacks for other attributes are ignored.
                if (iAttribute == (int)_enAttribute)
                {
                    if (_pParentControl != null && _pParentControl.InvokeRequired)
                    {
                        // The update is re-posted to the control's thread and this call returns;
                        // the posted call re-enters Update there, so handlers run on that thread.
                        // A posted call that runs after Dispose reaches the disposed branch and
                        // only logs.
                        _pParentControl.BeginInvoke(new ObserverUpdateDelegate(this.Update), new object[] { iAttribute, oNewAttributeValue });
                    }
                    else
                    {
                        if (_iCallbackCont < decimal.MaxValue)
                        {
                            _iCallbackCont += 1;
                        }
                        else
                        {
                            _iCallbackCont = 0;
                        }
                        
                        object oOldValue = _oValue;
                        if (oNewAttributeValue != null)
                        {
                            if (oNewAttributeValue.GetType().IsArray ||
                                (oNewAttributeValue.GetType().BaseType != null && oNewAttributeValue.GetType().BaseType.IsArray))
                            {
                                // Array.Clone makes a shallow copy, so later changes to the
                                // caller's array do not alter the stored value.
                                oNewAttributeValue = ((Array)oNewAttributeValue).Clone();
                            }
                        }
                        // The value is stored before raising the event because the event args take
                        // NewValue from this observer's Value.
                        _oValue = oNewAttributeValue;
                        OnValueCnanged(new CObserverValueChangedEventArgs(this, oOldValue));
                    }
                }
            }
            else
            {
                // Updates after Dispose are logged and dropped.
                string strMessage = "An observer received update callback in disposed state.";
                BrinoLin.Infrastructure.Logging.Log.Error(this, strMessage);
            }
        }

        #endregion
    }
}
