using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using ZenbeFen.Wgw.Pf.Serializable;
using Types;

namespace DeviceDriver    //<DevDriverNameSpace>
{
    /// <summary>
    /// Supports the Topologie value
    /// </summary>	  
    public class CAttrVarValueTopologie : CAttrVarValueAsciiString
    {
        #region constants & fields
        private const Int32 _ciCmd171OffsetStatisticsPeriod = 5;
        private const Int32 _ciCmd171OffsetPeriodIndex = 6;
        private const Int32 _ciDeviceIndexStart = 1;
        private const Int32 _ciCmd176OffsetLongTag = 5;
        private const Int32 _ciCmd176RequestDataLen = 37;
        private const Int32 _ciCmd176offsetUnitsCode = 37;
        private const Int32 _ciCmd171RequestDataLen = 7;
        internal const Int32 _ciCmd174RequestDataLen = 8;
        internal const Int32 _ciRC12MissingIOCard = 12;

        /// <summary>
        /// Signals driving the state machine
        /// </summary>
        private enum enFsmSignal : int
        {
            startObserve = 0,
            stopObserve = 1,
            instrumentListUpdate = 2,
            networkDeviceStatisticUpdate = 3,
            coordinatesUpdate = 4,
            pathStatisticUpdate = 5,
            deviceStatisticUpdate = 6,
        }

        /// <summary>
        /// States of the state machine
        /// </summary>
        private enum enFsmState : int
        {
            idle = 0,
            waitInstrumentList = 1,
            waitDeviceCoordinatesRead = 2,
            waitPathStatisticReadNumber = 3,
            waitPathStatisticRead = 4,
            waitDeviceStatisticRead = 5,
            waitNetworkDeviceStatisticRead = 6,
        }

        /// <summary>
        /// The current state
        /// </summary>
        private enFsmState State
        {
            get
            {
                return this._enState;
            }
        }

        private bool _bInvalidated = true;
        private enFsmState _enState = enFsmState.idle;
        private CAttrVarValueInstrumentList _ValueInstrumentListStatus = null;
        private DeviceListExtend _DeviceListExtend = null;
        private Int32 _ListIndex = 0;
        private bool _bExecutionPaused = false;
        private enFsmSignal _LastSignal = enFsmSignal.startObserve;
        private IAttributeValueBase _LastNewValue = null;
        private tAttributeFlags _LastByFlags = 0;
        private tParamFlags _LastEnFlags = 0;
        private Int32 _LastiAttributeId = 0;
        private eOnOfflineIdx _LastbyOnline = 0;
        #endregion

        #region constuctors & public methods
        /// <summary>
        /// Default constructor
        /// </summary>
        public CAttrVarValueTopologie()
            : base(String.Empty, 0)
        {
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">The value to copy</param>
        public CAttrVarValueTopologie(CAttrVarValueTopologie src)
            : base(src)
        {
        }

        /// <summary>
        /// Factory
        /// </summary>
        /// <returns>A new copy of the object with the same parameters</returns>
        public override CAttr Copy()
        {
            return new CAttrVarValueTopologie(this);
        }

        /// <summary>
        /// Starts Observing the value of this attribute.
        /// </summary>
        /// <param name="iAttrId">The AttributeId of this attribute</param>
        /// <param name="observer">The callback function used to notify observers whenever the value of this attribute changes</param>
        public override void StartObserve(Int32 iAttrId, tObserverCallBack observer)
        {
            if ((this._enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
            {
                // First observer starts the observing
                StartIfIdle();
            }
            base.StartObserve(iAttrId, observer);

        } /* StartObserve */

        /// <summary>
        /// Stops Observing the value of this attribute.
        /// </summary>
        /// <param name="iAttrId">The AttributeId of this attribute</param>
        /// <param name="observer">The callback function used to stop notifying observers whenever the value of this attribute changes</param>
        public override void StopObserve(Int32 iAttrId, tObserverCallBack observer)
        {
            base.StopObserve(iAttrId, observer);
            if ((this._enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
            {
                // Last observer has gone - stop any activity
                ExecuteState(enFsmSignal.stopObserve);
            }

        } /* StopObserve */
	  
        #endregion

        private void StartIfIdle()
        {
            lock (this)
            {
                if (this.State == enFsmState.idle || this._bExecutionPaused)
                {
                    ExecuteState(enFsmSignal.startObserve);
                }
            }
        } /* StartIfIdle */

        private void ExecuteState(enFsmSignal signal)
        {
            this.ExecuteState(signal, null, 0, 0, 0, 0);
        } /* ExecuteState */
        /// <summary>
        /// Central state machine, run under lock(this); the lock is re-entrant, so the nested
        /// StartIfIdle and ExecuteState calls made from inside a case do not deadlock. Each wait
        /// state acts only on its own signal and, where bIsBusy is cleared, ignores any other.
        /// While paused, only the most recent non-start signal and its arguments are kept; earlier
        /// ones are overwritten and lost.
        /// </summary>
        private void ExecuteState(enFsmSignal signal, IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, Int32 iAttributeId, eOnOfflineIdx byOnline)
        {
            bool bIsBusy = true; ;
            bool bDoIt = true;
            lock (this)
            {
                bIsBusy = true;
                bDoIt = true;
                // stopObserve never runs a case. If a read is in flight, it marks the machine
                // paused so that the reply that eventually arrives is parked instead of processed.
                if (signal == enFsmSignal.stopObserve)
                {
                    bDoIt = false;
                    if (this.State != enFsmState.idle && !this._bExecutionPaused)
                    {
                        this._bExecutionPaused = true;
                        this._LastSignal = enFsmSignal.stopObserve;
                    }
                }
                else if (this._bExecutionPaused)
                {
                    // Resume
                    if (signal != enFsmSignal.startObserve)
                    {
                        // We're paused but still receiving observers 
                        this._LastSignal = signal;
                        this._LastNewValue = newValue;
                        this._LastByFlags = byFlags;
                        this._LastEnFlags = enFlags;
                        this._LastiAttributeId = iAttributeId;
                        this._LastbyOnline = byOnline;
                        bDoIt = false;
                    }
                    else
                    {
                        // If no reply has arrived since the pause, the last signal is still
                        // stopObserve, so there is nothing to replay. The machine stays in its
                        // wait state and the next reply runs normally because the pause flag is
                        // cleared below.
                        if (this._LastSignal == enFsmSignal.stopObserve)
                        {
                            // Not re-started yet
                            bDoIt = false;
                        }
                        else
                        {
                            // Resume
                            signal = this._LastSignal;
                            newValue = this._LastNewValue;
                            byFlags = this._LastByFlags;
                            enFlags = this._LastEnFlags;
                            iAttributeId = this._LastiAttributeId;
                            byOnline = this._LastbyOnline;
                        }
                        this._bExecutionPaused = false;
                    }
                }
                if (bDoIt)
                {
                    switch (this.State)
                    {
                        case enFsmState.idle:
                            if (signal != enFsmSignal.startObserve)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                // Start
                                this._bInvalidated = false;
                                // Observer states are not always read properly afeter a Data ID DISCARDED    
                                // Read instrumentlist status to know if topology available.
                                this.ChangeState(enFsmState.waitInstrumentList);
                                // The cast assumes the observer-status attribute is a
                                // CAttrVarValueInstrumentList; any other type throws
                                // InvalidCastException under the lock.
                                this._ValueInstrumentListStatus = (CAttrVarValueInstrumentList)DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_Observer_Status_IL.ToString()));
                                // The status is forced to "data receive" before observing, so the
                                // ready check below responds only to a ready value reported after
                                // this start.
                                this._ValueInstrumentListStatus.SetValue((ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_datareceive), null);
                                this._ValueInstrumentListStatus.StartObserve(this._ValueInstrumentListStatus.AttrId, this.OnInstrumentListUpdate);
                            }
                            break;
                        case enFsmState.waitInstrumentList:
                            if (signal != enFsmSignal.instrumentListUpdate)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                // Only the ready status moves the machine on; other status updates
                                // leave it waiting and still observing.
                                if (((CAttrVarValueEnum2)newValue).GetValue() == DataBase.GetValue(enumTLO.en_Observer_Status_IL_ready))
                                {
                                    this._ValueInstrumentListStatus.StopObserve(this._ValueInstrumentListStatus.AttrId, this.OnInstrumentListUpdate);
                                    // Invalidation is checked only once the list is ready, so a
                                    // MarkDirty during this wait restarts the read from idle
                                    // instead of using a stale list.
                                    if (this._bInvalidated)
                                    {
                                        // Instrument List read aborted because we've been invalidated
                                        this.ChangeState(enFsmState.idle);
                                        StartIfIdle();
                                    }
                                    else
                                    {
                                        this._DeviceListExtend = new DeviceListExtend();

                                        string strXml = this._ValueInstrumentListStatus.InstrumentList;
                                        //DeviceList XML tag differs not with Instrument list.
                                        //Creating XmlSerializer with "DeviceList" 
                                        //For HART5 - TOPOLOGY_DLL
                                        //For HART6 - TOPOLOGY_DLLDD 

                                        //Changes for defect 20431-INITIALIZE is missing 
                                        if (strXml == null || strXml == String.Empty)
                                        {
                                            this.ChangeState(enFsmState.idle);
                                            this.UpdateList();
                                        }

                                        else
                                        {

                                            XmlSerializer xs = new XmlSerializer(typeof(DeviceList));
                                            StringReader sr = new StringReader(strXml);
                                            XmlTextReader xReader = new XmlTextReader(sr);
                                            // No resolver means external entities and DTDs in the
                                            // list XML are not fetched while deserializing.
                                            xReader.XmlResolver = null;
                                            this._DeviceListExtend = new DeviceListExtend((DeviceList)xs.Deserialize(xReader));
                                            xReader.Close();
                                            sr.Close();
                                            // A list without devices ends the read here; every
                                            // later state indexes Device[_ListIndex] and needs at
                                            // least one entry.
                                            if (this._DeviceListExtend == null || this._DeviceListExtend._DeviceList == null ||
                                                this._DeviceListExtend._DeviceList.Device == null || this._DeviceListExtend._DeviceList.Device.Length < 1)
                                            {
                                                // The device list is Null or empty - this shouldn't happen!
                                                this.ChangeState(enFsmState.idle);
                                                this.UpdateList();
                                            }
                                            else
                                            {
                                                this._ListIndex = 0;
                                                // The network devices are all OK - get the coordinates for the first one
                                                this.ChangeState(enFsmState.waitDeviceCoordinatesRead);

                                                // Coordinates are read for every device in list
                                                // order, starting at index 0, with no check of
                                                // CommunicationStatus.
                                                this.GetDeviceCoordinates();
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case enFsmState.waitDeviceCoordinatesRead:
                            if (this._bInvalidated)
                            {
                                // We've aborted this read because we've been invalidatedt - start again (nothing is being sent on the network!)
                                this.ChangeState(enFsmState.idle);
                                StartIfIdle();
                            }
                            else if (signal != enFsmSignal.coordinatesUpdate)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                int iErrorCode = ((CAttrVarValue)newValue).LastResponseCode;
                                bool bResult = ((CAttrVarValue)newValue).CommunicationSucceeded();

                                // Response code 12 is treated as a reply rather than a failure;
                                // every other failure marks only this device with its code as the
                                // error, and the loop goes on to the next device.
                                if (!bResult &&
                                    iErrorCode != _ciRC12MissingIOCard)
                                {
                                    // This device has failed, but we won't stop reading from the other devices.
                                    ErrorType device = new ErrorType();
                                    device.Error = ((CAttrVarValue)newValue).LastResponseCode.ToString();
                                    this._DeviceListExtend.DeviceList.Device[this._ListIndex].Item = device;
                                }
                                else
                                {
                                    //get the response data
                                    CAttrVarValueOctetString cmdData = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_coordinate_value.ToString())) as CAttrVarValueOctetString;
                                    Byte[] respData = cmdData.GetValueBytes();
                                    Device device = this._DeviceListExtend.DeviceList.Device[this._ListIndex];

                                    // With code 12 the device is left without coordinates, and the
                                    // pending response-code message is cleared so it is not shown.
                                    if (iErrorCode == _ciRC12MissingIOCard)
                                    {
                                        // This is an I/O card - do no report
                                        DataBase.CurrentResponseCodeMessage = null;
                                    }
                                    else
                                    {
                                        device.Item = new KPIListType();
                                        //Range,UnitsCode,Xcoordinate,Ycoordinate,Zcoordinate
                                        Int32 iIndex = CAttrVarValueTopologie._ciCmd176RequestDataLen;  //37
                                        device.Unitscode = CAttrVarValueCustomHelper.GetValueUInt1(respData, ref iIndex);
                                        device.Range = CAttrVarValueCustomHelper.GetValueFloat(respData, ref iIndex);
                                        device.Xcoordinate = CAttrVarValueCustomHelper.GetValueFloat(respData, ref iIndex);
                                        device.Ycoordinate = CAttrVarValueCustomHelper.GetValueFloat(respData, ref iIndex);
                                        device.Zcoordinate = CAttrVarValueCustomHelper.GetValueFloat(respData, ref iIndex);
                                    }
                                }
                                // The pre-increment moves to the next device before the bound
                                // check; when the last device is done the index resets to 0 for
                                // the statistics pass.
                                if (++this._ListIndex < this._DeviceListExtend._DeviceList.Device.Length)
                                {
                                    // Do the next device
                                    this.GetDeviceCoordinates();
                                }
                                else
                                {

                                    this._ListIndex = 0;
                                    // Finished the Coords - get the device stats for the first one
                                    this.ChangeState(enFsmState.waitDeviceStatisticRead);
                                    // Like the coordinates pass, the statistics pass starts at
                                    // index 0 whatever that device's CommunicationStatus is; later
                                    // devices are chosen by AdvanceToCommunicatingDevice.
                                    this.GetDeviceStatistic();
                                }
                            }
                            break;
                        case enFsmState.waitDeviceStatisticRead:
                            if (this._bInvalidated)
                            {
                                // We've aborted this read because we've been invalidatedt - start again (nothing is being sent on the network!)
                                this.ChangeState(enFsmState.idle);
                                StartIfIdle();
                            }
                            else if (signal != enFsmSignal.deviceStatisticUpdate)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                if (!((CAttrVarValue)newValue).CommunicationSucceeded())
                                {
                                    // This device has failed, but we won't stop reading from the other devices. Mark it accordingly
                                    ErrorType device = new ErrorType();
                                    device.Error = ((CAttrVarValue)newValue).LastResponseCode.ToString();
                                    this._DeviceListExtend.DeviceList.Device[this._ListIndex].Item = device;
                                }
                                else
                                {
                                    CAttrVarValueOctetString cmdData = DataBase.GetAttrVarValue( eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.Var_response_cmd171.ToString())) as CAttrVarValueOctetString;
                                    Byte[] respData = cmdData.GetValueBytes();
                                    KPIListType device = new KPIListType();
                                    // Reliability and average latency are read in that order from
                                    // offset 7, past the 7 request bytes echoed in the reply. Both
                                    // are stored as text.
                                    Int32 iIndex = CAttrVarValueTopologie._ciCmd171RequestDataLen; // 7
                                    device.Reliability = CAttrVarValueCustomHelper.GetValueFloat(respData, ref iIndex).ToString();
                                    device.AverageComLatency = CAttrVarValueCustomHelper.GetValueUInt4(respData, ref iIndex).ToString();
                                    this._DeviceListExtend.DeviceList.Device[this._ListIndex].Item = device;
                                }

                                // Update the instrumentlist
                                UpdateList();

                                // Passing true moves forward from the current device to the next
                                // one whose status bits 2 and 4 are both clear; devices with
                                // either bit set get no statistics request.
                                if (this.AdvanceToCommunicatingDevice(true))
                                {
                                    // Do the next device
                                    this.GetDeviceStatistic();
                                }
                                else
                                {
                                    // Finished the Device Statistics - get the Network stats for the first OK device
                                    this._ListIndex = 0;
                                    this.ChangeState(enFsmState.waitNetworkDeviceStatisticRead);
                                    this.GetNetworkDeviceStatistic();
                                }
                            }
                            break;
                        case enFsmState.waitNetworkDeviceStatisticRead:
                            if (this._bInvalidated)
                            {
                                // We've aborted this read because we've been invalidatedt - start again (nothing is being sent on the network!)
                                this.ChangeState(enFsmState.idle);
                                StartIfIdle();
                            }
                            else if (signal != enFsmSignal.networkDeviceStatisticUpdate)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                // Device Statistics command succeeded?
                                int iErrorCode = ((CAttrVarValue)newValue).LastResponseCode;
                                bool bResult = ((CAttrVarValue)newValue).CommunicationSucceeded();
                                // No - we get 45-bytes back even when there's an error, so check that too
                                //Some devices query response data  more than 45 bytes  also device may have  neighbors < 5
                                CAttrVarValueOctetString cmdData = DataBase.GetAttrVarValue( eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_response175.ToString())) as CAttrVarValueOctetString;
                                byte[] respData = cmdData.GetValueBytes();
                                // A failed call, or a reply shorter than 45 bytes (byte 44, the
                                // neighbour count, is the highest offset read below), marks the
                                // device as failed; only a successful, long enough reply is parsed.
                                if (!bResult || respData.Length < 45)
                                {
                                    // This device has failed, but we won't stop reading from the other devices. Mark it accordingly
                                    ErrorType device = new ErrorType();
                                    device.Error = ((CAttrVarValue)newValue).LastResponseCode.ToString();
                                    this._DeviceListExtend.DeviceList.Device[this._ListIndex].Item = device;
                                }
                                else
                                {
                                    // Yes - retrieve the (long) datagram
                                    Device device = this._DeviceListExtend.DeviceList.Device[this._ListIndex];
                                    // Bit 0 of Channel set marks the manager, whose join and
                                    // neighbour fields are left unchanged.
                                    if ((device.Channel & 1) == 0)
                                    {
                                        // Not the Mgr - update it
                                        Int32 iIndex = 28;
                                        device.NumberOfJoins = CAttrVarValueCustomHelper.GetValueUInt2(respData, ref iIndex);
                                        device.RecentJoinDate = CAttrVarValue.ConvertByteArrayToString(respData, 32, 8);
                                        device.NeighboursNumSpecified = true;
                                        device.NeighboursNum = respData[44];
                                    }
                                }

                                // Update the instrumentlist
                                this.UpdateList();

                                if (this.AdvanceToCommunicatingDevice(true))
                                {
                                    // Do the next OK device
                                    this.GetNetworkDeviceStatistic();
                                }
                                else
                                {
                                    // Finished the Network Device Statistics - it's time to get the first number of paths
                                    this._ListIndex = 0;
                                    this.ChangeState(enFsmState.waitPathStatisticReadNumber);
                                    // The first path request asks for zero items; it is sent only
                                    // to learn the remaining count at offsets 8–9 of the reply.
                                    this.GetPathStatistic(0);
                                }
                            }
                            break;
                        case enFsmState.waitPathStatisticReadNumber:
                            if (this._bInvalidated)
                            {
                                // We've aborted this read because we've been invalidatedt - start again (nothing is being sent on the network!)
                                this.ChangeState(enFsmState.idle);
                                StartIfIdle();
                            }
                            else if (signal != enFsmSignal.pathStatisticUpdate)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                // Path Statistics command succeeded?
                                int iErrorCode = ((CAttrVarValue)newValue).LastResponseCode;
                                bool bResult = ((CAttrVarValue)newValue).CommunicationSucceeded();
                                // Response code 8 (no more data) is accepted as a normal reply;
                                // any other failure stops the read and publishes what has been
                                // collected so far.
                                if (!bResult && iErrorCode != 8  /*RC_8_NO_MORE_DATA_AVAILABLE*/)
                                {
                                    // We can't get the number of paths - that's all we're trying, so just stop
                                    this.ChangeState(enFsmState.idle);
                                    this.UpdateList();
                                }
                                else
                                {
                                    // Yes - attempt to process the response data
                                    CAttrVarValueOctetString cmdData = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_path_value.ToString())) as CAttrVarValueOctetString;
                                    Byte[] respData = cmdData.GetValueBytes();

                                    // Path1 format is 22-bytes: PathID + DeviceAID + DeviceBID + NumberOfLinks + RSSIA + RSSIB + Stability
                                    //                        or 27-bytes: PathID + DeviceAID + DeviceBID + NumberOfLinks + RSSIA + RSSIB + Stability + PER + Age Peak + Last Updated
                                    // Other paths are the same 22-byte format
                                    // Just read them in until we have read the [ExpectedRemainingPathUpdates + DataCount]
                                    // If the data is too short, just give up
                                    if (respData.Length < 10)
                                    {
                                        this.ChangeState(enFsmState.idle);
                                    }
                                    else
                                    {
                                        Int32 iIndex2 = 8;
                                        Int32 iExpectedRemainingPathUpdates = CAttrVarValueCustomHelper.GetValueUInt2(respData, ref iIndex2);
                                        // With no paths to read the machine returns to idle
                                        // without republishing; the device XML was already
                                        // published during the statistics passes.
                                        if (iExpectedRemainingPathUpdates <= 0)
                                        {
                                            // We're done - go to the next device
                                            this.ChangeState(enFsmState.idle);
                                        }
                                        else
                                        {
                                            // At most 4 paths are requested per call, so a count
                                            // of 10 becomes three requests of 4, 4 and 2, each
                                            // continuing from _ListIndex.
                                            if (iExpectedRemainingPathUpdates > 4)
                                            {
                                                // Get 4 more updates
                                                iExpectedRemainingPathUpdates = 4;
                                            }

                                            // Request the next batch of path info
                                            this._ListIndex = 0;
                                            this.ChangeState(enFsmState.waitPathStatisticRead);
                                            this.GetPathStatistic((Byte)iExpectedRemainingPathUpdates);
                                        }
                                    }
                                }
                            }
                            break;
                        case enFsmState.waitPathStatisticRead:
                            if (this._bInvalidated)
                            {
                                // We've aborted this read because we've been invalidatedt - start again (nothing is being sent on the network!)
                                this.ChangeState(enFsmState.idle);
                                StartIfIdle();
                            }
                            else if (signal != enFsmSignal.pathStatisticUpdate)
                            {
                                bIsBusy = false;
                            }
                            else
                            {
                                // Path Statistics command succeeded?
                                int iErrorCode = ((CAttrVarValue)newValue).LastResponseCode;
                                bool bResult = ((CAttrVarValue)newValue).CommunicationSucceeded();
                                // As in the count request, code 8 is treated as a reply; any other
                                // error ends the read and publishes the current list.
                                if (!bResult && iErrorCode != 8  /*RC_8_NO_MORE_DATA_AVAILABLE*/)
                                {
                                    // We have asked for valid data (we asked for the number of paths), so any error is really serious
                                    this.ChangeState(enFsmState.idle);
                                    this.UpdateList();
                                }
                                else
                                {
                                    // Yes - attempt to process the response data
                                    CAttrVarValueOctetString cmdData = DataBase.GetAttrVarValue( eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_path_value.ToString())) as CAttrVarValueOctetString;
                                    Byte[] respData = cmdData.GetValueBytes();

                                    // Get the first path fields - we must have also read the counter items successfully
                                    if (respData.Length < 10)
                                    {
                                        // We should have already read this amount of data successfully, but prevent an array overflow anyway
                                        this.ChangeState(enFsmState.idle);
                                    }
                                    else
                                    {
                                        // Add all of the paths, using the PathAID and BID to add them to the lists correctly
                                        // _ListIndex is updated to the current path
                                        // Path1 format is 22-bytes: PathID + DeviceAID + DeviceBID + NumberOfLinks + RSSIA + RSSIB + Stability
                                        //                        or 27-bytes: PathID + DeviceAID + DeviceBID + NumberOfLinks + RSSIA + RSSIB + Stability + PER + Age Peak + Last Updated
                                        // Other paths are the same 22-byte format
                                        // Source stability = incoming / outgoing (incoming = DevA-Received / DevB-Transmitted)
                                        // Destination stability = incoming / outgoing (incoming = DevB-Received / DevA-Transmitted)

                                        for (int pathIndex = 11; respData.Length >= pathIndex + 22; pathIndex += 22)
                                        {
                                            PathType newPath = new PathType();
                                            int iIndex2 = pathIndex;
                                            newPath.PathID = CAttrVarValueCustomHelper.GetValueUInt4(respData, ref iIndex2);
                                            newPath.DeviceAID = CAttrVarValueCustomHelper.GetValueUniqId(respData, ref iIndex2);
                                            newPath.DeviceBID = CAttrVarValueCustomHelper.GetValueUniqId(respData, ref iIndex2);
                                            newPath.NumberOfLinks = CAttrVarValueCustomHelper.GetValueUInt2(respData, ref iIndex2);
                                            // RSSI A and B are single bytes, read with a manual
                                            // index increment because no helper is used for them.
                                            newPath.RSSIA = respData[iIndex2++];
                                            newPath.RSSIB = respData[iIndex2++];
                                            newPath.Stability = CAttrVarValueCustomHelper.GetValueFloat(respData, ref iIndex2);
                                            // AddPath uses the A and B device IDs to attach the
                                            // path to the matching devices.
                                            this._DeviceListExtend.AddPath(newPath);
                                        }

                                        // How many more? The REMAINING NUMBER is at 8,9 within the REPLY data
                                        Int32 iIndex3 = 8;
                                        Int32 path_remNumber = CAttrVarValueCustomHelper.GetValueUInt2(respData, ref iIndex3);
                                        // The index advances by whole 22-byte multiples of the
                                        // full reply length, e.g. 55 bytes adds 2. The remaining
                                        // count is then reduced by the total index, not only by
                                        // the paths in this reply.
                                        this._ListIndex += (respData.Length / 22);
                                        path_remNumber -= this._ListIndex;
                                        // Zero or fewer paths left ends the read and publishes the
                                        // final list, including the paths.
                                        if (path_remNumber <= 0)
                                        {
                                            // All done - update the device stat
                                            this.ChangeState(enFsmState.idle);
                                            this.UpdateList();
                                        }
                                        else
                                        {
                                            // Each follow-up request is again capped at 4 paths;
                                            // the state stays at waitPathStatisticRead until the
                                            // count is used up.
                                            if (path_remNumber > 4)
                                            {
                                                // Get 4 more updates
                                                path_remNumber = 4;
                                            }
                                            // Get the next batch of paths
                                            this.GetPathStatistic((Byte)path_remNumber);
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            bIsBusy = false;
                            break;

                    }
                }
            }
        } /* ExecuteState */

        /// <summary>
        /// Move to a new state and update the model
        /// </summary>
        /// <param name="newState"></param>
        private void ChangeState(enFsmState newState)
        {
            bool bResult = false;
            // The switch only evaluates the transition table; the assignment below always takes
            // the new state.
            switch (this.State)
            {
                case enFsmState.idle:
                    bResult = (newState == enFsmState.waitInstrumentList);
                    break;
                case enFsmState.waitInstrumentList:
                    bResult = (newState == enFsmState.waitDeviceCoordinatesRead || newState == enFsmState.idle);
                    break;
                case enFsmState.waitDeviceCoordinatesRead:
                    bResult = (newState == enFsmState.waitDeviceStatisticRead || newState == enFsmState.idle);
                    break;
                case enFsmState.waitDeviceStatisticRead:
                    bResult = (newState == enFsmState.waitNetworkDeviceStatisticRead || newState == enFsmState.idle);
                    break;
                case enFsmState.waitNetworkDeviceStatisticRead:
                    bResult = (newState == enFsmState.waitPathStatisticReadNumber || newState == enFsmState.idle);
                    break;
                case enFsmState.waitPathStatisticReadNumber:
                    bResult = (newState == enFsmState.waitPathStatisticRead || newState == enFsmState.idle);
                    break;
                case enFsmState.waitPathStatisticRead:
                    bResult = (newState == enFsmState.idle);
                    break;
            }
            this._enState = newState; // new state 
        } /* ChangeState */

        /// <summary>
        /// Observer callback from the CEventHelper to handle device statistics updates even for network devices
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="enFlags"></param>
        /// <param name="iAttributeId"></param>
        /// <param name="byOnline"></param>
        private void OnDeviceStatisticsUpdate(IAttributeValueBase newValue, tParamFlags enFlags, Int32 iAttributeId, eOnOfflineIdx byOnline)
        {
            this.ExecuteState(enFsmSignal.deviceStatisticUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
        } /* OnDeviceStatisticsUpdate */

        /// <summary>
        /// Observer callback from the CAttrVarValueInstrumentList to show that it has been updated
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="byFlags"></param>
        /// <param name="enFlags"></param>
        /// <param name="iAttributeId"></param>
        /// <param name="byOnline"></param>
        private void OnInstrumentListUpdate(IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, Int32 iAttributeId, eOnOfflineIdx byOnline)
        {
            this.ExecuteState(enFsmSignal.instrumentListUpdate, newValue, byFlags, enFlags, iAttributeId, byOnline);
        } /* OnInstrumentListUpdate */

        /// <summary>
        /// Observer callback from the CEventHelper to handle the Network Device Statistics
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="enFlags"></param>
        /// <param name="iAttributeId"></param>
        /// <param name="byOnline"></param>
        private void OnNetworkDeviceStatisticsUpdate(IAttributeValueBase newValue, tParamFlags enFlags, Int32 iAttributeId, eOnOfflineIdx byOnline)
        {
            this.ExecuteState(enFsmSignal.networkDeviceStatisticUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
        } /* OnNetworkDeviceStatisticsUpdate */

        /// <summary>
        /// Observer callback from the CEventHelper to handle reading the device coordinates
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="enFlags"></param>
        /// <param name="iAttributeId"></param>
        /// <param name="byOnline"></param>
        private void OnDeviceCoordinatesUpdate(IAttributeValueBase newValue, tParamFlags enFlags, Int32 iAttributeId, eOnOfflineIdx byOnline)
        {
            this.ExecuteState(enFsmSignal.coordinatesUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
        } /* OnDeviceCoordinatesUpdate */

        /// <summary>
        /// Observer callback from the CEventHelper to handle Path statistics
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="enFlags"></param>
        /// <param name="iAttributeId"></param>
        /// <param name="byOnline"></param>
        private void OnPathStatisticsUpdate(IAttributeValueBase newValue, tParamFlags enFlags, Int32 iAttributeId, eOnOfflineIdx byOnline)
        {
            this.ExecuteState(enFsmSignal.pathStatisticUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
        } /* OnPathStatisticsUpdate */

        /// <summary>
        /// keeps overridden method from throwing a TID0001 exception, corrects assert fault, adds call to start method
        /// </summary>
        /// <param name="value">value to be set</param>
        public override void ValueSetValue(object value)
        {
            // "REFRESH" starts a read only when idle or paused. A read already in progress is not
            // restarted by this value; MarkDirty is what forces a restart.
            if ((string)value == "REFRESH")
            {
                StartIfIdle();
            }
            base.ValueSetValue(value);
        }

        /// <summary>
        /// Notifies this instance that it needs to update the data.
        /// </summary>
        public override void MarkDirty()
        {
            // The flag is set before any restart, so a wait state that is reached next sees it and
            // starts over from idle.
            this._bInvalidated = true;
            base.MarkDirty();
            // A new read is started only while someone observes; without observers only the flag
            // stays set for the next StartObserve.
            if ((this._enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) != 0)
            {
                this.StartIfIdle();
            }
        }

        /// <summary>
        /// Advance the list index to the next communicating device, or the start if needed
        /// </summary>
        /// <param name="doIntialStep">true if setting _listcount to 0, false if continuing on from its current value</param>
        /// <returns></returns>
        private Boolean AdvanceToCommunicatingDevice(Boolean doIntialStep)
        {
            Boolean result = false;

            // With false the index steps back one, so the current device itself is checked again
            // before later ones.
            if (!doIntialStep)
            {
                // Go back one
                this._ListIndex--;
            }
            // Returns false once the index passes the last device, leaving _ListIndex equal to
            // Device.Length; callers reset it to 0 before using it again.
            while (++this._ListIndex < this._DeviceListExtend._DeviceList.Device.Length)
            {
                // A device is skipped when CommunicationStatus has bit 2 or bit 4 set.
                if ((this._DeviceListExtend._DeviceList.Device[this._ListIndex].CommunicationStatus & (2 | 4)) == 0)
                {
                    // We've found one!
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Serializes the DeviceList and Updates the instrument list
        /// </summary>
        private void UpdateList()
        {
            // Pending changes are merged into DeviceList first, so the serialized XML includes
            // paths and per-device items.
            this._DeviceListExtend.UpdateDeviceList();
            XmlSerializer xs = new XmlSerializer(typeof(DeviceList));
            StringWriter sw = new StringWriter();
            XmlWriter xWriter = new XmlTextWriter(sw);
            xs.Serialize(xWriter, this._DeviceListExtend.DeviceList);
            String strXml = sw.ToString();
            // The XML is written into item 7 of the device topology attribute in the offline
            // database, which is where observers read the published list.
            DataBase.ValueMenuItemSetValue(DataBase.GetTLOAttributeId(DataBase.GetTLOId(enumTLO.var_device_Topology), 7), eOnOfflineIdx.Offline, strXml, null);
        }

        #region *** Read actions ***

        /// <summary>
        /// Reads the next communicating network device's statistics
        /// (sends a message to all devices)
        /// </summary>
        private void GetDeviceStatistic()
        {
            // Request layout: long address in bytes 0–4, statistics period at 5 and period index
            // at 6. The address must fit before offset 5, or the period bytes overwrite its end.
            Byte[] data = new Byte[_ciCmd171RequestDataLen];
            Byte[] longAddress = CAttrVarValue.ConvertStringToByteArray(this._DeviceListExtend.DeviceList.Device[this._ListIndex].LongAddress);
            longAddress.CopyTo(data, 0);
            // Broadcast - 01.01.00
            data[_ciCmd171OffsetStatisticsPeriod] = 0x01;                     // Period   
            data[_ciCmd171OffsetPeriodIndex] = 0x00;                     // Index  [ we CANNOT read back the stats already on the device !]

            CAttrVarValue requestCmd171 = DataBase.GetAttrVarValue( eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.Var_request_cmd171.ToString()));

            requestCmd171.SetValue(data, this.OnDeviceStatisticsUpdate);
        }

        /// <summary>
        /// Reads the next communicating network device's coordinates
        /// (sends a message to all devices)
        /// </summary>
        private void GetDeviceCoordinates()
        {
            // Request layout: five 0xFF bytes at 0–4, then the long tag from offset 5. The tag can
            // take up to 32 bytes before CopyTo exceeds the 37-byte buffer and throws.
            Byte[] data = new Byte[_ciCmd176RequestDataLen];
            Byte[] suType = new Byte[5];
            for (int iCount = 0; iCount < 5; iCount++)
            {
                suType[iCount] = 0xFF;
            }
            suType.CopyTo(data, 0);
            Byte[] longTag = CAttrVarValue.ConvertStringToByteArray(this._DeviceListExtend.DeviceList.Device[this._ListIndex].LongTagHex);
            longTag.CopyTo(data, _ciCmd176OffsetLongTag);

            CAttrVarValue requestCmd176 = DataBase.GetAttrVarValue( eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_request_cmd176.ToString()));
            requestCmd176.SetValue(data, this.OnDeviceCoordinatesUpdate);
        }

        /// <summary>
        /// Reads the next communicating network device's network statistics
        /// </summary>
        private void GetNetworkDeviceStatistic()
        {
            // The request data is only the device's long address, converted from its string form.
            Byte[] data = CAttrVarValue.ConvertStringToByteArray(this._DeviceListExtend.DeviceList.Device[this._ListIndex].LongAddress);

            CAttrVarValue requestCmd175 = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_request175.ToString()));

            requestCmd175.SetValue(data, this.OnNetworkDeviceStatisticsUpdate);
        }

        /// <summary>
        /// Reads the paths for the current network device.
        /// The current MinIndex is specified, along with the maximum number of items to return (255 means get all of them)
        /// </summary>
        private void GetPathStatistic(Byte numberItems)
        {
            // Bytes 0–4 stay zero; byte 5 holds the item count and bytes 6–7 the start index. The
            // start index is byte-reversed from BitConverter's order, which on a little-endian
            // host gives big-endian. For example, index 4 goes out as 00 04.
            Byte[] requestData = new Byte[8];
            // Convert.ToUInt16 throws OverflowException when _ListIndex is above 65535 or
            // negative.
            Byte[] minIndexData = CAttrVarValue.RevertByteArray(BitConverter.GetBytes(Convert.ToUInt16(this._ListIndex)));

            requestData[5] = numberItems;                     // Maximum Expected Remaining Updates
            minIndexData.CopyTo(requestData, 6);        // Min Expected Remaining Updates: [Current Path ID]

            CAttrVarValue requestCmd174 = DataBase.GetAttrVarValue( eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_request_cmd174.ToString()));

            requestCmd174.SetValue(requestData, this.OnPathStatisticsUpdate);
        }

        #endregion
    }
}
