/*
 * Connects the SDK's object, observer and processing interfaces to the device driver's TLOs. A
 * DriverObjectId carries a TLO, its kind and its data set; DriverObjectObserver hands out one
 * DriverAttributeObserver per SDK attribute, which maps that attribute to a driver attribute,
 * starts the driver's observation on Enable and converts each value into what the user interface
 * takes. DriverProcessing writes values or runs methods for the same ids and reports the outcome
 * through the async status. CallerContext decides which thread the observer's first value is
 * posted to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using DeviceDriverAccess;
using SDKTYPELIBLib;
using Types;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>A DD object of the driver: its TLO and the data set (offline or online) it is read from.</summary>
    internal sealed class DriverObjectId : ISDKDDObjectID
    {
        public DriverObjectId(string name, short tlo, eTLOKind kind, eOnOfflineIdx dataSet)
        {
            Name = name;
            Tlo = tlo;
            Kind = kind;
            DataSet = dataSet;
        }

        /// <summary>
        /// Shown for diagnostics only; lookups go through Tlo, because the driver's attribute ids
        /// are derived from the TLO and a slot.
        /// </summary>
        public string Name { get; private set; }

        public short Tlo { get; private set; }

        /// <summary>
        /// Chooses the attribute table in DriverAttributeObserver.DriverAttributeId and whether
        /// ExecuteMenuObject runs a method or sets a value.
        /// </summary>
        public eTLOKind Kind { get; private set; }

        /// <summary>
        /// Set by GetObjectID from the SDK access type; every observe, set and execute call for
        /// this object uses this data set.
        /// </summary>
        public eOnOfflineIdx DataSet { get; private set; }
    }

    /// <summary>The attribute observers of a driver object: each SDK attribute is one attribute of the TLO, its
    /// value converted to what the user interface takes.</summary>
    internal sealed class DriverObjectObserver : ISDKObjectObserver
    {
        private readonly IDeviceDriver _driver;
        private readonly DriverObjectId _id;

        public DriverObjectObserver(IDeviceDriver driver, DriverObjectId id)
        {
            _driver = driver;
            _id = id;
        }

        /// <summary>
        /// Each call builds a new observer with its own handle list, so handles from one returned
        /// observer mean nothing to another.
        /// </summary>
        public ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver enAttribute)
        {
            return new DriverAttributeObserver(_driver, _id, enAttribute);
        }
    }

    /// <summary>One SDK attribute of a driver object: Enable delivers the current value and starts the driver's
    /// observation; each change of the driver's attribute is delivered again.</summary>
    internal sealed class DriverAttributeObserver : ISDKObserver
    {
        private readonly IDeviceDriver _driver;
        private readonly DriverObjectId _id;
        private readonly enumSDKStdAttributeObserver _attribute;
        /// <summary>
        /// A handle is the index of its callback here; entries are never removed, so handles stay
        /// valid and are never reused (Attach, Attach gives 0, 1).
        /// </summary>
        private readonly List<ISDKObserverCallback> _callbacks = new List<ISDKObserverCallback>();
        /// <summary>
        /// Keeps the exact delegate passed to StartObserve for each enabled handle, because
        /// StopObserve needs that same delegate to end the observation.
        /// </summary>
        private readonly Dictionary<int, tObserverCallBack> _enabled = new Dictionary<int, tObserverCallBack>();

        public DriverAttributeObserver(IDeviceDriver driver, DriverObjectId id, enumSDKStdAttributeObserver attribute)
        {
            _driver = driver;
            _id = id;
            _attribute = attribute;
        }

        /// <summary>
        /// The attribute argument is not used; the attribute was fixed when GetStdAttributeObserver
        /// created this observer.
        /// </summary>
        public int Attach(int iAttribute, ISDKObserverCallback pCallback)
        {
            _callbacks.Add(pCallback);
            return _callbacks.Count - 1;
        }

        public void Enable(int iHandle)
        {
            // A value of 0 or less means the object has no driver attribute for this SDK
            // attribute, so there is nothing to observe.
            int attrId = DriverAttributeId();
            ISDKObserverCallback callback = _callbacks[iHandle];
            // Only validity gets a value without a driver attribute; every other unmapped
            // attribute never calls back.
            if (attrId <= 0 && _attribute == enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY)
            {
                // An object without a validity condition is always valid.
                CallerContext.Get().Post(state => callback.Update((int)_attribute, true), null);
            }
            // A second Enable on an enabled handle returns here, so the driver never gets two
            // observations for one handle.
            if (attrId <= 0 || _enabled.ContainsKey(iHandle))
            {
                return;
            }
            // The current value reaches the callback after Enable returned (the caller attaches its handlers
            // after enabling): posted to the caller's thread; later changes come as the driver reports them.
            SynchronizationContext context = CallerContext.Get();
            // True while StartObserve runs: a value the driver reports inside that call is posted,
            // so it still arrives after Enable returned; later values call the callback on the
            // driver's thread.
            bool starting = true;
            // Set by any driver report, so the current value returned by StartObserve is not
            // delivered a second time.
            bool delivered = false;
            tObserverCallBack observer = (value, attrFlags, paramFlags, id, onOffline) =>
            {
                delivered = true;
                object converted = Convert(value, attrFlags);
                if (starting)
                {
                    context.Post(state => callback.Update((int)_attribute, converted), null);
                }
                else
                {
                    callback.Update((int)_attribute, converted);
                }
            };
            _enabled[iHandle] = observer;
            tAttributeFlags flags;
            tParamFlags parameterFlags;
            // Returns the current value with its flags; the observer may already have run inside
            // this call.
            IAttributeValueBase current = _driver.StartObserve(attrId, _id.DataSet, observer, out flags, out parameterFlags);
            starting = false;
            // With a null current value and no report, the callback gets nothing until the
            // driver's first change.
            if (!delivered && current != null)
            {
                object converted = Convert(current, flags);
                context.Post(state => callback.Update((int)_attribute, converted), null);
            }
        }

        public void Disable(int iHandle)
        {
            tObserverCallBack observer;
            if (_enabled.TryGetValue(iHandle, out observer))
            {
                // Removed before StopObserve so a later Enable of the handle starts a fresh
                // observation; an unknown or disabled handle does nothing.
                _enabled.Remove(iHandle);
                _driver.StopObserve(DriverAttributeId(), _id.DataSet, observer);
            }
        }

        public void Detach(int iHandle)
        {
            // The callback stays in the list so the indices of later handles do not shift.
            Disable(iHandle);
        }

        /// <summary>The driver attribute that holds the SDK attribute of the object; 0 or -1 where the object has none.</summary>
        private int DriverAttributeId()
        {
            // Stays -1 for any kind or attribute without a mapping below.
            short slot = -1;
            // A localized value (the address controls' column headers and buttons) is the object's label text.
            enumSDKStdAttributeObserver attribute = (_attribute & enumSDKStdAttributeObserver.enumObserverLocalizedValue) != 0
                ? enumSDKStdAttributeObserver.eSDK_TEXT : _attribute;
            // Only variables use the localized-to-text mapping; menus and methods switch on the
            // attribute as given.
            switch (_id.Kind)
            {
                case eTLOKind.eTKVariable:
                    switch (attribute)
                    {
                        case enumSDKStdAttributeObserver.eSDK_TEXT: slot = (short)Functions.eAttrVariable.Label; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP: slot = (short)Functions.eAttrVariable.Help; break;
                        case enumSDKStdAttributeObserver.eSDK_HANDLING: slot = (short)Functions.eAttrVariable.Handling; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY: slot = (short)Functions.eAttrVariable.Validity; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_UNIT: slot = (short)Functions.eAttrVariable.Represent_Unit; break;
                        case enumSDKStdAttributeObserver.eSDK_ITEM_LIST: slot = (short)Functions.eAttrVariable.Enums; break;
                        // Value, type and availability all observe the Value attribute; Convert
                        // tells them apart by the SDK attribute.
                        case enumSDKStdAttributeObserver.eSDK_VALUE:
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_TYPE:
                        case enumSDKStdAttributeObserver.SDK_STDATTR_OBSERVER_AVAILABLE:
                            slot = (short)Functions.eAttrVariable.Value;
                            break;
                    }
                    break;
                case eTLOKind.eTKMenu:
                    switch (_attribute)
                    {
                        case enumSDKStdAttributeObserver.eSDK_TEXT: slot = (short)Functions.eAttrMenu.attrMenuLabel; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP: slot = (short)Functions.eAttrMenu.attrMenuHelp; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT: slot = (short)Functions.eAttrMenu.attrMenuItems; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY: slot = (short)Functions.eAttrMenu.attrtype_menu_validity; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MenuStyle: slot = (short)Functions.eAttrMenu.attrtype_menu_style; break;
                    }
                    break;
                case eTLOKind.eTKMethod:
                    switch (_attribute)
                    {
                        case enumSDKStdAttributeObserver.eSDK_TEXT: slot = (short)Functions.eAttrMethod.attrMethodLabel; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP: slot = (short)Functions.eAttrMethod.attrMethodHelp; break;
                        case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY: slot = (short)Functions.eAttrMethod.attrtype_method_validity; break;
                    }
                    break;
            }
            // An unmapped slot returns -1 without asking the driver.
            return slot < 0 ? -1 : _driver.GetTLOAttributeId(_id.Tlo, slot);
        }

        private object Convert(IAttributeValueBase value, tAttributeFlags flags)
        {
            // The SDK attribute, not the value's class, decides the shape delivered to the
            // callback.
            switch (_attribute)
            {
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_TYPE:
                    return VariableType(value);
                case enumSDKStdAttributeObserver.SDK_STDATTR_OBSERVER_AVAILABLE:
                    // Available unless the driver flags the value as not read yet, whatever the
                    // value itself holds.
                    return (flags & tAttributeFlags.ATTRFLAG_VALUE_NOT_READ) == 0;
                case enumSDKStdAttributeObserver.eSDK_HANDLING:
                    // Handling is delivered as an int, whatever numeric type the plain value has.
                    return System.Convert.ToInt32(PlainValue(value));
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT:
                    return MenuItems(value as IAttrValueMenuItems);
                case enumSDKStdAttributeObserver.eSDK_ITEM_LIST:
                    return EnumItems(value as IAttrValueEnumList);
                default:
                    return PlainValue(value);
            }
        }

        /// <summary>The value as the driver's value class gives it (its GetValue; a bit enumeration's byte), else its text.</summary>
        internal static object PlainValue(IAttributeValueBase value)
        {
            // Looks for a public parameterless GetValue on the value's runtime class; a null value
            // falls through every step and returns null.
            System.Reflection.MethodInfo getValue = value == null ? null : value.GetType().GetMethod("GetValue", Type.EmptyTypes);
            if (getValue != null)
            {
                return getValue.Invoke(value, null);
            }
            // Reached only when reflection found no GetValue; the bit enumeration is read through
            // its one-byte unsigned interface.
            if (value is IAttrValueBitEnum1)
            {
                return ((IAttrValueUnsignedInteger1)value).GetValue();
            }
            IAttrValueSingleValueBase single = value as IAttrValueSingleValueBase;
            return single == null ? null : single.GetValueString();
        }

        private static enumSDKVariableType VariableType(IAttributeValueBase value)
        {
            // The first match wins, so the bit enumeration is tested before the plain enumerations
            // and integers; any class not listed is reported as ASCII.
            if (value is IAttrValueBitEnum1) return enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8;
            if (value is IAttrValueEnum1) return enumSDKVariableType.enumSDKVariableType_ENUMERATED8;
            if (value is IAttrValueEnum2) return enumSDKVariableType.enumSDKVariableType_ENUMERATED16;
            if (value is IAttrValueUnsignedInteger1) return enumSDKVariableType.enumSDKVariableType_UNSIGNED8;
            if (value is IAttrValueUnsignedInteger2) return enumSDKVariableType.enumSDKVariableType_UNSIGNED16;
            if (value is IAttrValueUnsignedInteger3 || value is IAttrValueUnsignedInteger4) return enumSDKVariableType.enumSDKVariableType_UNSIGNED32;
            if (value is IAttrValueSignedInteger4) return enumSDKVariableType.enumSDKVariableType_INTEGER32;
            if (value is IAttrValueReal4) return enumSDKVariableType.enumSDKVariableType_FLOAT;
            if (value is DeviceDriver.CAttrVarValueDate) return enumSDKVariableType.enumSDKVariableType_DATE;
            if (value is IParamValueStringPackedAscii) return enumSDKVariableType.enumSDKVariableType_PACKED_ASCII;
            if (value is IParamValueStringOctet) return enumSDKVariableType.enumSDKVariableType_OCTETSTRING;
            return enumSDKVariableType.enumSDKVariableType_ASCII;
        }

        /// <summary>Rows of name, flags (1 read-only, 4 hidden) and element type (0 variable, 1 method, 2 menu).</summary>
        private object MenuItems(IAttrValueMenuItems items)
        {
            if (items == null)
            {
                return null;
            }
            // A menu with no items yields an empty 0 by 3 array, not null.
            object[,] rows = new object[items.GetItemCount(), 3];
            for (ushort i = 0; i < items.GetItemCount(); i++)
            {
                // Flags are read for this object's data set, so disabled and hidden can differ
                // between offline and online.
                tListItemFlags itemFlags = items.GetItem_Flags(i, _driver, _id.DataSet);
                rows[i, 0] = items.GetItemAttribute_Name(i);
                // Bits combine: an item both disabled and hidden gets 1 | 4 = 5.
                rows[i, 1] = ((itemFlags & tListItemFlags.it_flags_Disabled) != 0 ? 1 : 0) | ((itemFlags & tListItemFlags.it_flags_Hidden) != 0 ? 4 : 0);
                switch (items.GetItemAttribute_Kind(i))
                {
                    case eTLOKind.eTKVariable: rows[i, 2] = 0; break;
                    case eTLOKind.eTKMethod: rows[i, 2] = 1; break;
                    case eTLOKind.eTKMenu: rows[i, 2] = 2; break;
                    // Kinds other than variable, method and menu get -1.
                    default: rows[i, 2] = -1; break;
                }
            }
            return rows;
        }

        /// <summary>Rows of value and label text.</summary>
        private object EnumItems(IAttrValueEnumList list)
        {
            if (list == null)
            {
                return null;
            }
            object[,] rows = new object[list.GetItemCount(), 2];
            for (ushort i = 0; i < list.GetItemCount(); i++)
            {
                tAttributeFlags flags;
                tParamFlags parameterFlags;
                // Labels are always read from the offline data set, whatever the object's data set
                // is.
                IAttrValueStringId label = _driver.TriggerObserve(list.GetItem_Label(i), eOnOfflineIdx.Offline, out flags, out parameterFlags) as IAttrValueStringId;
                rows[i, 0] = list.GetItem_Value(i);
                // Without a string label the value's invariant text stands in, so value 3 shows as
                // "3".
                rows[i, 1] = label == null ? list.GetItem_Value(i).ToString(CultureInfo.InvariantCulture) : label.GetValue();
            }
            return rows;
        }
    }

    /// <summary>The DD processing of the user interface on the driver: a value written to a variable is set in
    /// the variable's data set, a method runs; entering and leaving menus and objects needs nothing of the driver.
    /// The driver has no edit displays.</summary>
    internal sealed class DriverProcessing : ISDKDDProcessing
    {
        private readonly IDeviceDriver _driver;

        public DriverProcessing(IDeviceDriver driver)
        {
            _driver = driver;
        }

        public void StartMenu(ISDKDDObjectID pMenu, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS); }

        public void ExitMenu(ISDKDDObjectID pMenu, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS); }

        public void EnterMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS); }

        public void ExitMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS); }

        public void ExecuteMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, object varValue, ISDKAsyncStatus pStatus)
        {
            // The object must come from GetObjectID; any other ISDKDDObjectID makes this cast
            // throw.
            DriverObjectId id = (DriverObjectId)pObject;
            if (id.Kind == eTLOKind.eTKMethod)
            {
                // A method runs through its execution attribute; the status is set when the
                // driver's callback reports, OK as success and anything else as failure.
                int execution = _driver.GetTLOAttributeId(id.Tlo, (short)Functions.eAttrMethod.attrtype_method_execution);
                _driver.MethodMenuItemExecute(execution, id.DataSet, result =>
                    Done(pStatus, result == eMethodExecStatus.OK ? enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS : enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED));
                return;
            }
            int valueId = _driver.GetTLOAttributeId(id.Tlo, (short)Functions.eAttrVariable.Value);
            tAttributeFlags flags;
            tParamFlags parameterFlags;
            // The current value is read only to learn the type the driver holds for the variable.
            object current = DriverAttributeObserver.PlainValue(_driver.TriggerObserve(valueId, id.DataSet, out flags, out parameterFlags));
            // The written value takes the current value's type: a string "12.5" for a float
            // variable becomes 12.5 using invariant culture; byte arrays, a null current value or
            // a null input pass unchanged. A value that cannot be converted throws here, before
            // the status is set.
            object value = current == null || varValue == null || current is byte[] ? varValue
                : System.Convert.ChangeType(varValue, current.GetType(), CultureInfo.InvariantCulture);
            // Success unless the driver flags a communication error in its result, whatever value
            // it reports.
            _driver.ValueMenuItemSetValue(valueId, id.DataSet, value, (result, resultFlags, attrId, onOffline) =>
                Done(pStatus, (resultFlags & tParamFlags.ComError) == 0 ? enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS : enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED));
        }

        /// <summary>
        /// The driver has no edit displays, so each edit display call reports failure at once.
        /// </summary>
        public void StartEditDisplay(ISDKDDObjectID pEditDisplay, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED); }

        public void ExitEditDisplay(ISDKDDObjectID pEditDisplay, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED); }

        public void EnterEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED); }

        public void ExecuteEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, object varValue, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED); }

        public void ExitEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done(pStatus, enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED); }

        /// <summary>
        /// A null status is allowed; the call then ends without reporting.
        /// </summary>
        private static void Done(ISDKAsyncStatus status, enumSDKAsyncStatus result)
        {
            if (status != null)
            {
                status.Status = result;
            }
        }
    }

    /// <summary>Posts to the calling thread. Mono's WindowsFormsSynchronizationContext posts to the first UI thread of the
    /// process, so a UI thread posts through a hidden control of its own.</summary>
    internal sealed class CallerContext : SynchronizationContext
    {
        /// <summary>
        /// One hidden control per thread, made on first use by that thread and kept for the
        /// thread's lifetime.
        /// </summary>
        [ThreadStatic]
        private static System.Windows.Forms.Control _threadControl;
        private readonly System.Windows.Forms.Control _control;

        private CallerContext(System.Windows.Forms.Control control)
        {
            _control = control;
        }

        public static SynchronizationContext Get()
        {
            if (!(Current is System.Windows.Forms.WindowsFormsSynchronizationContext))
            {
                // Outside a Windows Forms context the caller's own context is used, or a default
                // one, which posts to the thread pool.
                return Current ?? new SynchronizationContext();
            }
            if (_threadControl == null)
            {
                _threadControl = new System.Windows.Forms.Control();
                // Reading Handle creates the window handle on this thread, which ties BeginInvoke
                // on the control to this thread.
                IntPtr handle = _threadControl.Handle;
            }
            return new CallerContext(_threadControl);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            // Queues the delegate on the control's thread and returns without waiting for it to
            // run.
            _control.BeginInvoke(d, state);
        }
    }
}
