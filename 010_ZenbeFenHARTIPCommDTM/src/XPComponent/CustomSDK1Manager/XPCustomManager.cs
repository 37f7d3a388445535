/*
 * Lets a DTM's user interfaces reach business-object variables by name. GetObjectID looks the name
 * up in the DTM's BOModule and wraps the variable it finds. GetObjectObserver turns that wrapper
 * into an observer, which hands out one AttributeObserver per standard attribute. An
 * AttributeObserver reports the variable's value, validity, handling, unit or resource label to
 * attached callbacks, but only while a callback is enabled. DDInformation, GetObjectID and
 * GetObjectObserver all read the stored DTM, so SetDTM has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CWGenericBase;
using SDKTYPELIBLib;

namespace XPComponent.CustomSDK1Manager
{
    /// <summary>The DTM's "SDKManager" component: gives the DTM's user interfaces the business-object variables
    /// by name (the VAR names) and their value, validity, handling, unit and label as observable
    /// attributes.</summary>
    public class XPCustomManager : ISDKManager, IDTMComponent
    {
        private CWBaseDTM _dtm;

        public void SetDTM(CWBaseDTM dtm)
        {
            _dtm = dtm;
        }

        public ISDKDDInformation DDInformation
        {
            // A new Information is built on each get, and its properties read the DTM only when
            // they are asked, so they always reflect the DTM's current state.
            get { return new Information(_dtm); }
        }

        /// <summary>The DTM's variables are no device description: there are no DD menus or methods to run.</summary>
        public ISDKDDProcessing DDProcessing
        {
            get { throw new NotSupportedException("the DTM's variables have no DD menus or methods"); }
        }

        /// <summary>The variable of that name, or null.</summary>
        public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccess, string strDDIdentifier)
        {
            CWGenericDataType variable = _dtm.BOModule.GetObject(strDDIdentifier);
            return variable == null ? null : new VariableId(variable);
        }

        public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID)
        {
            // pObjectID must be a wrapper returned by GetObjectID; any other ISDKObjectID
            // implementation fails this cast.
            return new VariableObserver(((VariableId)pObjectID).Variable, _dtm);
        }

        /// <summary>The manager creates no modules; destroying one is always allowed.</summary>
        public enumSDKQueryDisconnectResult DestroyModule(string moduleID)
        {
            return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT;
        }

        private class Information : ISDKDDInformation3
        {
            private readonly CWBaseDTM _dtm;

            internal Information(CWBaseDTM dtm)
            {
                _dtm = dtm;
            }

            public string DataPath
            {
                get { return _dtm.DtmDataPath; }
            }

            public string LanguageIdentifier
            {
                // Two-letter ISO code of the current UI culture, for example "de" under a German
                // culture.
                get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
            }

            public string CompilationTime
            {
                // Reports the last write time of the DTM assembly's file on disk. It is formatted
                // with the invariant culture so the text does not change with the user's locale.
                get { return File.GetLastWriteTime(_dtm.GetType().Assembly.Location).ToString(CultureInfo.InvariantCulture); }
            }

            public string DtmVersion
            {
                get { return _dtm.AssemblyVersion.ToString(); }
            }
        }

        private class VariableId : ISDKDDObjectID
        {
            internal VariableId(CWGenericDataType variable)
            {
                Variable = variable;
            }

            internal CWGenericDataType Variable { get; private set; }
        }

        private class VariableObserver : ISDKObjectObserver
        {
            private readonly CWGenericDataType _variable;
            private readonly CWBaseDTM _dtm;

            internal VariableObserver(CWGenericDataType variable, CWBaseDTM dtm)
            {
                _variable = variable;
                _dtm = dtm;
            }

            public ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver enAttribute)
            {
                return new AttributeObserver(_variable, _dtm, enAttribute);
            }
        }

        /// <summary>Tells attached callbacks the attribute's value when enabled and whenever the variable
        /// changes.</summary>
        private class AttributeObserver : ISDKObserver
        {
            private readonly CWGenericDataType _variable;
            private readonly CWBaseDTM _dtm;
            private readonly enumSDKStdAttributeObserver _attribute;
            /// <summary>
            /// Callbacks by handle; a callback stays here from Attach until Detach, whether or not
            /// it is enabled.
            /// </summary>
            private readonly Dictionary<int, ISDKObserverCallback> _callbacks = new Dictionary<int, ISDKObserverCallback>();
            /// <summary>
            /// The Changed handler subscribed for each enabled handle. It is kept so Disable can
            /// remove that exact delegate.
            /// </summary>
            private readonly Dictionary<int, Action<CWGenericDataType, bool>> _enabled = new Dictionary<int, Action<CWGenericDataType, bool>>();
            private int _lastHandle;

            internal AttributeObserver(CWGenericDataType variable, CWBaseDTM dtm, enumSDKStdAttributeObserver attribute)
            {
                _variable = variable;
                _dtm = dtm;
                _attribute = attribute;
            }

            public int Attach(int iAttribute, ISDKObserverCallback pCallback)
            {
                // Handles count up from 1, one per Attach. Attaching the same callback twice gives
                // two independent handles, and iAttribute is not used.
                _callbacks[++_lastHandle] = pCallback;
                return _lastHandle;
            }

            public void Enable(int iHandle)
            {
                ISDKObserverCallback callback;
                // An unknown handle, or one already enabled, is ignored, so a handle never
                // subscribes two handlers to Changed.
                if (!_callbacks.TryGetValue(iHandle, out callback) || _enabled.ContainsKey(iHandle))
                {
                    return;
                }
                // The handler ignores the event arguments and reads the attribute afresh on each
                // change.
                Action<CWGenericDataType, bool> handler = (variable, valueChanged) => callback.Update((int)_attribute, Current());
                _enabled[iHandle] = handler;
                _variable.Changed += handler;
                // Sends the current state at once, so the callback has a value before the variable
                // first changes.
                callback.Update((int)_attribute, Current());
            }

            public void Disable(int iHandle)
            {
                Action<CWGenericDataType, bool> handler;
                if (_enabled.TryGetValue(iHandle, out handler))
                {
                    _variable.Changed -= handler;
                    _enabled.Remove(iHandle);
                }
            }

            public void Detach(int iHandle)
            {
                // Unsubscribing first keeps the variable's Changed event from still calling a
                // callback that is no longer listed.
                Disable(iHandle);
                _callbacks.Remove(iHandle);
            }

            private object Current()
            {
                // Validity, handling and unit come straight from the variable. Every other
                // attribute, including the value one, falls to the variable's Value.
                switch (_attribute)
                {
                    case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY:
                        return _variable.Validity;
                    case enumSDKStdAttributeObserver.eSDK_HANDLING:
                        return _variable.Handling;
                    case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_UNIT:
                        return _variable.Unit;
                    case enumSDKStdAttributeObserver.eSDK_TEXT:
                        // The label is looked up in the DTM's resources under the "GLOBAL"
                        // section, keyed by the variable's name.
                        return _dtm.Resource.GetResourceLabel("GLOBAL", _variable.Name);
                    default:
                        return _variable.Value;
                }
            }
        }
    }
}
