using System;
using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework.Observation
{
    /// <summary>
    /// Provides observation data to the ObserverValueChanged event.
    /// </summary>
    public class CObserverValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Keeps the observer rather than a copy of its value. NewValue reads observer.Value when
        /// accessed, so a later update changes what it returns, while OldValue stays as captured.
        /// </summary>
        IObserver _observer;
        object _oldValue;

        /// <summary>
        /// Creates a new CObserverValueChangedEventArgs.
        /// </summary>
        internal CObserverValueChangedEventArgs(IObserver observer, object oldValue)
        {
            if (observer == null)
            {
                throw new ArgumentNullException("observer", "Unable to initialize CObserverValueChangedEventArgs object.");
            }
            _observer = observer;
            _oldValue = oldValue;
        }

        /// <summary>
        /// The subject which is the subject of this event.
        /// </summary>
        public virtual string DDIdentifier
        {
            get
            {
                return _observer.DDIdentifier;
            }
        }

        /// <summary>
        /// Access type of the DD identifier.
        /// </summary>
        public virtual enumSDKAccessType AccessType
        {
            get
            {
                return _observer.AccessType;
            }
        }

        /// <summary>
        /// The observed attribute.
        /// </summary>
        public virtual enumSDKStdAttributeObserver Attribute
        {
            get
            {
                return _observer.Attribute;
            }
        }

        /// <summary>
        /// New value of the observed subject's attribute
        /// </summary>
        public virtual object NewValue
        {
            get
            {
                return _observer.Value;
            }
        }

        /// <summary>
        /// Old value of the observed subject's attribute
        /// </summary>
        public virtual object OldValue
        {
            get
            {
                return _oldValue;
            }
        }
    }
}
