/*
 * Watches one parameter through two observers, one for its value and one for its availability, and
 * passes both to every message that depends on that parameter. Several messages can share one
 * observer: the first comes with the constructor, and more are added through AddMessage, which
 * replays the last value to the newcomer. Each callback converts the new value to uint and ignores
 * values that fail to convert or repeat the last one, except on the first arrival. Release
 * disposes the observers and drops them.
 */
using System;
using System.Collections;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Interface;

namespace VALVABEX
{
	public class CParameterObserver : IReleasable
	{
        CObserverCollection _Observers      = null;
		string				_sParamId		= null;
		ArrayList			_alMessages		= new ArrayList();
        /// <summary>
        /// _uiLastValue and _bLastAvailable are meaningful only once their matching first-update
        /// flag has been cleared.
        /// </summary>
        bool                _bFirstUpdateValue = true;
        uint                _uiLastValue    = 0;
        bool                _bFirstUpdateAvailable = true;
        bool                _bLastAvailable = false;

        public CParameterObserver(IViewContainer cont, string sParamId, CMessageData msg)
        {
			_sParamId	= sParamId;
			_alMessages.Add(msg);

            _Observers = new CObserverCollection();

            // Both observers watch the same parameter Id; their handlers are the two callbacks
            // below.
            _Observers.Add(cont.ObserverManager.GetObserver(cont.SdkAccessType,
                                    sParamId,
									SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE,
                                    new ObserverValueChangedEventHandler(CallBackValueChanged)));
            _Observers.Add(cont.ObserverManager.GetObserver(cont.SdkAccessType,
                                    sParamId,
									SDKTYPELIBLib.enumSDKStdAttributeObserver.SDK_STDATTR_OBSERVER_AVAILABLE,
                                    new ObserverValueChangedEventHandler(CallBackAvailableChanged)));
        }

        public virtual void Release()
        {
            if (_Observers != null)
            {
                // Only observers that implement IDisposable are disposed; a second call finds
                // _Observers null and does nothing.
                foreach (IObserver obs in _Observers)
                {
                    if (obs is IDisposable)
                    {
                        ((IDisposable)obs).Dispose();
                    }
                }
                _Observers.Clear();
                _Observers = null;
            }
        }

		internal void AddMessage(CMessageData msg)
		{
			_alMessages.Add(msg);
			// A message added after a value has arrived gets that value at once, together with the
			// last availability, which may still be false.
			if (!_bFirstUpdateValue)
			{	// do an update, to be sure
				msg.Update(_uiLastValue,_bLastAvailable);
			}
		}

        // indicate we have had an update to BOTH parameters
        public bool HadUpdate
        {
            // True only after both callbacks have delivered a value and the parameter is currently
            // available.
            get{return (_bLastAvailable && !_bFirstUpdateAvailable && !_bFirstUpdateValue);}
        }

        private void CallBackValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            bool bConverted = false;
            uint newValue = 0;
            try
            {
                // Values that cannot be converted, such as non-numeric or negative ones, are
                // dropped without changing any state.
                newValue = Convert.ToUInt32(e.NewValue);
                bConverted = true;
            }
            catch (Exception)
            {
                // not a valid number
            }

            // HERE WARE WE ASSUME THAT A CHANGE IN PARAMETER VALUE CALLS THIS METHOD ONLY ONCE
            // eg. a parameter is still a valif 'message array' when its not critical regarding 
            // available/not available
            if (bConverted)
            {
				if ((newValue != _uiLastValue) || _bFirstUpdateValue)
                {
                    _uiLastValue = newValue;
                    _bFirstUpdateValue = false;
                    // Value changes reach the messages only while HadUpdate holds; a value that
                    // arrives while the parameter is unavailable is stored and passed on at the
                    // next change of availability.
                    if (HadUpdate)
                    {
						foreach (CMessageData msg in _alMessages)
						{
							msg.Update(_uiLastValue,_bLastAvailable);
						}
                    }
                }
            }
        }

        private void CallBackAvailableChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            bool bConverted = false;
            bool isAvailable = false;
            try
            {
                uint tmp = Convert.ToUInt32(e.NewValue);
                // Any non-zero number counts as available.
                isAvailable = (tmp != 0);
                bConverted = true;
            }
            catch (Exception)
            {
                // not a valid number
            }

            if (bConverted)
            {
                // Changes of availability always reach the messages, even before any value has
                // arrived, in which case the messages get the value 0.
                if ((isAvailable != _bLastAvailable) || _bFirstUpdateAvailable)
                {
                    _bLastAvailable = isAvailable;
                    _bFirstUpdateAvailable = false;
					foreach (CMessageData msg in _alMessages)
					{
						msg.Update(_uiLastValue,_bLastAvailable);
					}
                }
            }
        }
	}
}
