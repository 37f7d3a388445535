using System;
using System.Collections;
using System.Collections.Generic;
using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework.Observation
{
    /// <summary>
    /// A collection class for the IObserver object. This class represents the strongly typed 
    /// collection of ZenbeFen.GenericUI.Framework.Observation.IObserver objects.
    /// </summary>
    public class CObserverCollection : CollectionBase
    {
        /// <summary>
        /// Creates a new CObserverCollection.
        /// </summary>
        public CObserverCollection()
        { }

        /// <summary>
        /// Gets the ZenbeFen.GenericUI.Framework.Observation.IObserver at the specified index.
        /// </summary>
        public IObserver this[int index]
        {
            get
            {
                return (IObserver)List[index];
            }
        }

        /// <summary>
        /// Gets the ZenbeFen.GenericUI.Framework.Observation.IObserver with parameters.
        /// </summary>
        public IObserver this[string strDDIdentifier, enumSDKStdAttributeObserver enAttribute]
        {

            get
            {
                IObserver obsRetVal = null;

                //get the index of the specified ZenbeFen.GenericUI.Framework.Observation.IObserver.
                int iIndex = IndexOf(strDDIdentifier, enAttribute);
                if (iIndex >= 0)
                {
                    obsRetVal = (IObserver)List[iIndex];
                }
                return obsRetVal;
            }
        }

        /// <summary>
        /// Adds a ZenbeFen.GenericUI.Framework.Observation.IObserver to the CObserverCollection.
        /// </summary>
        public int Add(IObserver value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Gets the index of a specified ZenbeFen.GenericUI.Framework.Observation.IObserver in the CObserverCollection.
        /// </summary>
        public int IndexOf(IObserver value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Gets the index of a IObserver with specified DD identifier and Observer attribute 
        /// in the CObserverCollection.
        /// </summary>
        public int IndexOf(string strDDIdentifier, enumSDKStdAttributeObserver enAttribute)
        {
            int iRetVal = -1;
            for (int i = 0; i < List.Count; i++)
            {
                // Identifiers are compared ordinally and case-sensitively, and the first match
                // wins.
                if (this[i].DDIdentifier == strDDIdentifier && this[i].Attribute == enAttribute)
                {
                    iRetVal = i;
                    break;
                }
            }
            return iRetVal;
        }

        /// <summary>
        /// Inserts a ZenbeFen.GenericUI.Framework.Observation.IObserver to the CObserverCollection at the specified index.
        /// </summary>
        public void Insert(int index, IObserver value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes a specific ZenbeFen.GenericUI.Framework.Observation.IObserver from the CObserverCollection.
        /// </summary>
        public void Remove(IObserver value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Checks if the specified ZenbeFen.GenericUI.Framework.Observation.IObserver object exists in the CObserverCollection.
        /// </summary>
        public bool Contains(IObserver value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Checks if the ZenbeFen.GenericUI.Framework.Observation.IObserver object with specified DD identifier and Observer 
        /// attribute exists in the of the ZenbeFen.GenericUI.Framework.Observation.IObserver objects.
        /// </summary>
        public bool Contains(string strDDIdentifier, enumSDKStdAttributeObserver enAttribute)
        {
            return IndexOf(strDDIdentifier, enAttribute) >= 0;
        }

        //Performs additional custom processes before inserting a new element into the CObserverCollection instance. 
        protected override void OnInsert(int index, object value)
        {
            // No two entries may share the same observer instance or the same
            // identifier-and-attribute pair. The check runs before the item is stored, so a
            // duplicate throws ArgumentException and leaves the collection unchanged.
            if (this.Contains((IObserver)value) || this.Contains(((IObserver)value).DDIdentifier, ((IObserver)value).Attribute))
            {
                throw new ArgumentException(string.Format("Observer with DDIdentifier: {0} and Attribute: {1} is already in the collection.",
                    ((IObserver)value).DDIdentifier, ((IObserver)value).Attribute),
                    "value");
            }
            base.OnInsert(index, value);
        }

        //Performs additional custom processes when validating a value.
        protected override void OnValidate(Object value)
        {
            // The base call rejects null with ArgumentNullException. CollectionBase calls this
            // before OnInsert, so the casts there only see IObserver values.
            base.OnValidate(value);
            if (!(value is IObserver))
            {
                throw new ArgumentException("Value must be of ZenbeFen.ZenbeFen.ZenbeFen.GenericUI.Framework.Observation.IObserver type.", "value");
            }

        }

        /// <summary>
        /// Disable all observers in this CObserverCollection.
        /// </summary>
        public void StopAllObservers()
        {
            SetObserversEnabledTo(false);
        }

        /// <summary>
        /// Enable all observers in this CObserverCollection.
        /// </summary>
        public void StartAllObservers()
        {
            SetObserversEnabledTo(true);
        }


        /// <summary>
        /// Changes observers in list order. If one setter throws, the observers after it keep their
        /// previous state.
        /// </summary>
        public void SetObserversEnabledTo(bool bEnabled)
        {
            foreach (IObserver obs in List)
            {
                obs.Enabled = bEnabled;
            }
        }
        
    }
}
