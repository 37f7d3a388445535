/*
 * Defines observers, each watching one attribute of one SDK item identified by access type and
 * identifier. An observer exposes the current value, raises a change event, and can be enabled,
 * disabled or reset. The manager hands out observers, optionally set to an initial enabled state
 * or with a change handler attached.
 */
using System;

namespace ZenbeFen.GenericUI.Framework.Observation
{
    #region defining event handlers
    public delegate void ObserverValueChangedEventHandler(IObserver sender, CObserverValueChangedEventArgs e);
    #endregion defining event handlers

    #region interface IObserver
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IObserver
    {
        string DDIdentifier { get; }
        SDKTYPELIBLib.enumSDKAccessType AccessType { get; }
        SDKTYPELIBLib.enumSDKStdAttributeObserver Attribute { get; }
        object Value { get; }

        event ObserverValueChangedEventHandler ValueCnanged;

        bool Enabled { get; set; }
        void Reset();
        decimal CallbackCont { get; }
    }
    #endregion interface IObserver

    #region interface IObserverManager
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IObserverManager
    {
        /// <summary>
        /// The three overloads differ only in their last argument: none, an initial enabled state,
        /// or a handler for the value change event.
        /// </summary>
        IObserver GetObserver(
            SDKTYPELIBLib.enumSDKAccessType enAccessType,
            string strDDIdentifier,
            SDKTYPELIBLib.enumSDKStdAttributeObserver enAttribute
            );
        IObserver GetObserver(
            SDKTYPELIBLib.enumSDKAccessType enAccessType,
            string strDDIdentifier,
            SDKTYPELIBLib.enumSDKStdAttributeObserver enAttribute,
            bool bEnabled
            );
        IObserver GetObserver(
            SDKTYPELIBLib.enumSDKAccessType enAccessType,
            string strDDIdentifier,
            SDKTYPELIBLib.enumSDKStdAttributeObserver enAttribute,
            ObserverValueChangedEventHandler ehValueChanged
            );
    }
    #endregion interface IObserverManager
}
