/*
 * Writes substitution values and stale thresholds to each instrument of the instrument list, as a
 * state machine whose steps run in Handle_ExecuteState. Start parses the list from the online XML,
 * fills missing entries with defaults and sends the first request; each waiting state checks the
 * last reply and sends the next request. For each instrument the order is loop current, PV, SV, TV
 * and QV through the cmd 190 request array, then both stale thresholds through cmd 188, after
 * which the index moves on. A failed or short reply ends the run with Error through Finished,
 * which leads to Final, where the progress bar stops.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using ZenbeFen.Wgw.Pf;
using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
	internal class CMethodWriteSubstitutionValues : CMethodBase
	{
		/// <summary>
		/// Idle and Final frame a run; each WaitingFor state waits for the reply to one request for
		/// the current instrument.
		/// </summary>
		private enum MethodState
		{
		    Idle,
			Start,
            WaitingForWriteLoopCurrent,
            WaitingForWritePV,
            WaitingForWriteSV,
            WaitingForWriteTV,
            WaitingForWriteQV,
            WaitingForWriteStaleThreshold,
			Final
		}

        /// <summary>
        /// Item 0 of the list is never written; both the default-filling loop and the device index
        /// begin at 1.
        /// </summary>
        private const int _ciDeviceIndexStart = 1;
	    /// <summary>
	    /// Minimum byte lengths a reply must have to count as success: 41 for the cmd 188 reply and
	    /// 43 for the cmd 190 reply.
	    /// </summary>
	    private const int _ciCmd188ResponseLength = 41;
	    private const int _ciCmd190ResponseLength = 43;

		/// <summary>
		/// Each row starts with a state and lists the states the code moves to from it, as handed
		/// to the base constructor. Every row but Final allows Final, so any step can abort, and
		/// WaitingForWriteStaleThreshold leads back to WaitingForWriteLoopCurrent for the next
		/// instrument.
		/// </summary>
		private static readonly Enum[][] _AllowedStateChanges =
		{
			new Enum[] { MethodState.Idle, MethodState.Start, MethodState.Final },                                                      // from _idle
			new Enum[] { MethodState.Start, MethodState.WaitingForWriteLoopCurrent, MethodState.Final },                                // from _start
		    new Enum[] { MethodState.WaitingForWriteLoopCurrent, MethodState.WaitingForWritePV, MethodState.Final },                    // from _WaitingForWriteLoopCurrent
            new Enum[] { MethodState.WaitingForWritePV, MethodState.WaitingForWriteSV, MethodState.Final },                             // from _WaitingForWritePV
            new Enum[] { MethodState.WaitingForWriteSV, MethodState.WaitingForWriteTV, MethodState.Final },                             // from _WaitingForWriteSV
            new Enum[] { MethodState.WaitingForWriteTV, MethodState.WaitingForWriteQV, MethodState.Final },                             // from _WaitingForWriteTV
            new Enum[] { MethodState.WaitingForWriteQV, MethodState.WaitingForWriteStaleThreshold, MethodState.Final },                 // from _WaitingForWriteQV
            new Enum[] { MethodState.WaitingForWriteStaleThreshold, MethodState.WaitingForWriteLoopCurrent, MethodState.Final },        // from _WaitingForWriteStaleThreshold
			new Enum[] { MethodState.Final, MethodState.Idle }                                                                          // from _Final
		};

        /// <summary>
        /// Parsed list for the current run; ReadInstrumentList replaces it each time a run starts
        /// with a non-empty XML string.
        /// </summary>
        private ZenbeFen.Wgw.Pf.Serializable.InstrumentItemListExtend    _InstrumentList = null;
        /// <summary>
        /// Index into InstrumentItems of the instrument being written; it starts at 1 and advances
        /// only after that instrument's stale thresholds are accepted.
        /// </summary>
        private int                                                         _CurrentDeviceIndex = 0;


		public CMethodWriteSubstitutionValues( int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack ) :
            base( attrid, db, progress, callBack, _AllowedStateChanges )
		{
		}

	    /// <summary>
	    /// Start only switches to the Start state; the real work begins in Handle_ExecuteState.
	    /// </summary>
	    protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
        }

		/// <summary>
		/// Returns false for Idle and for unknown states, and true otherwise, including after an
		/// abort through Finished.
		/// </summary>
		protected override Boolean Handle_ExecuteState()
		{
		    Boolean bRv = true;

			switch ( State )
			{
			case MethodState.Idle:
                bRv = false;
				break;
                
			case MethodState.Start:
                // For the download variant, an engineering-mode value equal to the disabled enum
                // value skips all writing and goes straight to Final.
                if (ThisMethodIs(enumTLO.method_write_substitution_values_download) &&
                    GetValueUInt(Types.eOnOfflineIdx.Offline, enumTLO.var_engineering_mode) == (UInt32)Db.GetValue(enumTLO.en_engineering_mode_disabled))
                {
                    // In the smart module scenario, the file was loaded from device
                    RunNewState(MethodState.Final);
                }
                else if (!this.ReadInstrumentList())
				{
					// With no list, or with fewer than two items, there is nothing to write; the
					// run ends OK, and clearList drops any substitution values held in the parsed
					// list.
					this.Finished(true, Types.eMethodExecStatus.OK);
				}
				else
				{
                    // The text holds several language variants, which CProgress passes to
                    // CAttrVarLabel.LangText together with the database language id.
                    Progress.Start("Write substitution value list to device. Please wait...|de|Schreibe Ersatzwerteliste. Bitte warten…|jp|代替値リストのデバイスへの書き込み中です。お待ちください…。");
                    // Uses one step per list entry, item 0 included. With 5 items the bar spans 0
                    // to 100 and, after two instruments finish, shows (100*2/5)*99/100 = 39
                    // percent.
                    Progress.RangeStart(_InstrumentList.List.InstrumentItems.Length);

                    _CurrentDeviceIndex = _ciDeviceIndexStart;


                    // Write substitution list to each instrument
                    InitializeInstrumentItemsWithDefaultSubstitutionValueWhenRequired();

                    // Get next device to process
                    this.RequestWriteSubstitutionValue(MethodState.WaitingForWriteLoopCurrent, WriteSpecifier.LoopCurrent,
                        _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues.LoopCurrent,
                        this.GetLongAddressAsByteArray(_CurrentDeviceIndex),                       
                        this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                }
				break;

            case MethodState.WaitingForWriteLoopCurrent:
                // Each waiting state first checks the reply to the request just sent; on failure,
                // Finished switches to Final and the method ends with Error.
                if (!CheckWriteSubstitutionValueCommandResult())
                {
                    // Error while restoring, so abort here                            
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    return true;
                }

                // Successfully written the loop current value, now write the pv value
                this.RequestWriteSubstitutionValue(MethodState.WaitingForWritePV, WriteSpecifier.PV,
                    _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues.PV,
                    this.GetLongAddressAsByteArray(_CurrentDeviceIndex),                       
                    this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                break;

            case MethodState.WaitingForWritePV:
                // Same check as for loop current: a failed or short cmd 190 reply for PV aborts
                // the whole run, and later instruments are not written.
                if (!CheckWriteSubstitutionValueCommandResult())
                {
                    // Error while restoring, so abort here                            
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    return true;
                }

                // Successfully written the pv value, now write the sv value
                this.RequestWriteSubstitutionValue(MethodState.WaitingForWriteSV, WriteSpecifier.SV,
                    _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues.SV,
                    this.GetLongAddressAsByteArray(_CurrentDeviceIndex),
                    this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                break;

            case MethodState.WaitingForWriteSV:
                if (!CheckWriteSubstitutionValueCommandResult())
                {
                    // Error while restoring, so abort here                            
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    return true;
                }

                // Successfully written the sv value, now write the tv value
                this.RequestWriteSubstitutionValue(MethodState.WaitingForWriteTV, WriteSpecifier.TV,
                    _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues.TV,
                    this.GetLongAddressAsByteArray(_CurrentDeviceIndex),                       
                    this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                break;

            case MethodState.WaitingForWriteTV:
                if (!CheckWriteSubstitutionValueCommandResult())
                {
                    // Error while restoring, so abort here                            
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    return true;
                }

                // Successfully written the tv value, now write the qv value
                this.RequestWriteSubstitutionValue(MethodState.WaitingForWriteQV, WriteSpecifier.QV,
                    _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues.QV,
                    this.GetLongAddressAsByteArray(_CurrentDeviceIndex),                       
                    this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                break;

            case MethodState.WaitingForWriteQV:
                if (!CheckWriteSubstitutionValueCommandResult())
                {
                    // Error while restoring, so abort here                            
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    return true;
                }

                // Successfully written the qv value, now write the stale threshold values
                this.RequestWriteStaleThresholdValues(_InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues,
                    this.GetLongAddressAsByteArray(_CurrentDeviceIndex),                       
                    this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                break;

            case MethodState.WaitingForWriteStaleThreshold:
                // This reply comes from cmd 188, so it is checked here directly rather than
                // through CheckWriteSubstitutionValueCommandResult, which reads the cmd 190 array.
                if (ComSuccess == false)
                {
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    break; 
                }

                var responseData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_188_response_data_array);
			    if (responseData.Length < _ciCmd188ResponseLength)
			    {
                    this.Finished(false, Types.eMethodExecStatus.Error);
                    break;
			    }

                // The index and the progress advance only after the cmd 188 reply is accepted. For
                // example, with 3 items, indices 1 and 2 are written, and the run ends OK when the
                // index reaches 3.
                _CurrentDeviceIndex++;
                Progress.RangeStep();
                if (_CurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length)
                {
                    // Successfully written the data, now process next device
                    this.RequestWriteSubstitutionValue(MethodState.WaitingForWriteLoopCurrent, WriteSpecifier.LoopCurrent,
                        _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues.LoopCurrent,
                        this.GetLongAddressAsByteArray(_CurrentDeviceIndex),                       
                        this.GetLongTagAsByteArray(_CurrentDeviceIndex));
                }
                else
                {
                    // Finished writing all devices                            
                    this.Finished(false, Types.eMethodExecStatus.OK);
                }
                break;

			case MethodState.Final:
                // Final is reached from Finished or from the download shortcut in Start; it stops
                // the bar, tells the base class the method ended, and returns to Idle so the
                // object can run again.
                Progress.Stop();
                this.MethodExecutionFinished();
				ChangeState( MethodState.Idle );
				break;

			default:
                bRv = false;
				break;
			}

			return bRv;
		}

	    private void InitializeInstrumentItemsWithDefaultSubstitutionValueWhenRequired()
	    {
            // Starts at 1, like _ciDeviceIndexStart; items that already have substitution values
            // are left untouched.
            for(var i = 1; i < _InstrumentList.List.InstrumentItems.Length; i++)
            {
                InstrumentItemType current = _InstrumentList.List.InstrumentItems[i];
                if (current.SubstitutionValues == null)
                {
                    current.SubstitutionValues = new DeviceSubstitutionValuesType();

                    current.SubstitutionValues.LoopCurrent = CreateDefaultSubstitutionValue();
                    current.SubstitutionValues.PV = CreateDefaultSubstitutionValue();
                    current.SubstitutionValues.SV = CreateDefaultSubstitutionValue();
                    current.SubstitutionValues.TV = CreateDefaultSubstitutionValue();
                    current.SubstitutionValues.QV = CreateDefaultSubstitutionValue();

                    current.SubstitutionValues.ErrorStaleThresholdSpecified = true;
                    // Default stale thresholds are error 300 and warning 150, with their Specified
                    // flags set, which XmlSerializer uses to decide whether optional values are
                    // written.
                    current.SubstitutionValues.ErrorStaleThreshold = 300;

                    current.SubstitutionValues.WarningStaleThresholdSpecified = true;
                    current.SubstitutionValues.WarningStaleThreshold = 150;
                }
            }
	    }

	    /// <summary>
	    /// The default entry uses the code Latest with a user-defined value of 0.
	    /// </summary>
	    public static SubstitutionValueType CreateDefaultSubstitutionValue()
	    {
            var cvResult = new SubstitutionValueType();
	        cvResult.SubstitutionValueCode = SubstitutionValueCode.Latest;
            cvResult.UserDefined = 0;

	        return cvResult;
	    }

	    /// <summary>
	    /// Success means the communication succeeded and the cmd 190 reply array holds at least 43
	    /// bytes; the bytes are not otherwise inspected.
	    /// </summary>
	    private bool CheckWriteSubstitutionValueCommandResult()
        {
            bool bRv = false;

            if (ComSuccess == true)
            {
                var responseData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_190_response_data_array);
                if (responseData.Length >= _ciCmd190ResponseLength)
                {
                    bRv = true;
                }
            } 
            
            return bRv;
        }

        public byte[] GetLongAddressAsByteArray(int index)
        {
            // "X4" and "X6" give at least 4 and 6 zero-padded uppercase hex digits. For example,
            // type code 0x1234 and device id 0xABCDEF give "1234ABCDEF", and larger values give
            // longer strings.
            string hexAddress = _InstrumentList.List.InstrumentItems[index].ExpandedDeviceTypeCode.ToString("X4") + 
                  _InstrumentList.List.InstrumentItems[index].DeviceId.ToString("X6");
                   
            return CAttrVarValueCustomHelper.GetByteArrayFromHexString(hexAddress);
        }
        
        public byte[] GetLongTagAsByteArray(int index)
        {
            // The tag text is converted with a length argument of 32.
            return (CAttrVarValue.ConvertAsciiStringToByteArray(_InstrumentList.List.InstrumentItems[index].LongTag, 32));
        }

        /// <summary>
        /// The cmd 190 payload is, in order: long address, long tag, one specifier byte, one code
        /// byte, then the bytes of the user-defined float.
        /// </summary>
        private void RequestWriteSubstitutionValue(MethodState nextState, WriteSpecifier writeSpecifier, 
            SubstitutionValueType substitutionValue, byte[] longAddress, byte[] longTag)
        {
            var sub = new ArrayList(longAddress);
            sub.AddRange(longTag);
            // Convert.ToByte on an enum uses its underlying value and throws OverflowException
            // above 255.
            sub.Add(Convert.ToByte(writeSpecifier));
            sub.Add(Convert.ToByte(substitutionValue.SubstitutionValueCode));
            sub.AddRange(CAttrVarValueCustomHelper.GetByteArrayFromFloat(substitutionValue.UserDefined));

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_190_request_data_array, (byte[])sub.ToArray(typeof(byte)));
            // The waiting state is set before the transaction is added, so the next pass of
            // Handle_ExecuteState checks this request's reply.
            ChangeState(nextState);
            AddMethodTransaction(enumTLO.var_device_cmd_190_response_data_array.ToString(), null, false);
        }

        private void RequestWriteStaleThresholdValues(DeviceSubstitutionValuesType substitutionValue, byte[] longAddress, byte[] longTag)
        {
            var sub = new ArrayList(longAddress);
            sub.AddRange(longTag);
            // The warning threshold is placed before the error threshold, each as a UInt16.
            sub.AddRange(CAttrVarValueCustomHelper.GetByteArrayFromUInt16(substitutionValue.WarningStaleThreshold));
            sub.AddRange(CAttrVarValueCustomHelper.GetByteArrayFromUInt16(substitutionValue.ErrorStaleThreshold));

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_188_request_data_array, (byte[])sub.ToArray(typeof(byte)));
            ChangeState(MethodState.WaitingForWriteStaleThreshold);
            AddMethodTransaction(enumTLO.var_device_cmd_188_response_data_array.ToString(), null, false);
        }

        private bool ReadInstrumentList()
        {
            bool bRv = true;

            // Get Instrument List
            var instrumentList = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);
            // A null or empty string leaves bRv false, so the method returns false whatever list
            // an earlier run left in _InstrumentList.
            if (instrumentList == null || instrumentList == string.Empty)
			{
				bRv = false;
			}
			else
			{
                // An invalid XML string makes Deserialize throw InvalidOperationException, which
                // is not caught in this method.
                var s = new XmlSerializer(typeof(InstrumentItemList));
                var textReader = new StringReader(instrumentList);
                var reader = new XmlTextReader(textReader);
                // A null XmlResolver stops the reader from fetching external DTDs or entities
                // while parsing.
                reader.XmlResolver = null;
                _InstrumentList = new InstrumentItemListExtend((InstrumentItemList)s.Deserialize(reader));
                reader.Close();
                textReader.Close();
            }

            // Returns true only if the list is not empty and has at least one item from the start index up.
            return bRv && _InstrumentList != null && _InstrumentList.List != null &&
                   _InstrumentList.List.InstrumentItems != null && _InstrumentList.List.InstrumentItems.Length > _ciDeviceIndexStart;
		}


		/// <summary>
		/// With clearList true, the SubstitutionValues of every item are set to null; the status is
		/// stored first, before Final runs MethodExecutionFinished.
		/// </summary>
		private void Finished( bool clearList, Types.eMethodExecStatus status ) 
        {
		    // Finished can run before any list was parsed, so an empty list is created to keep the
		    // loop below free of null checks.
		    if (_InstrumentList == null)
		    {
		        _InstrumentList = new InstrumentItemListExtend();
		    }

            if (_InstrumentList.List.InstrumentItems == null)
            {
                _InstrumentList.List.InstrumentItems = new InstrumentItemType[0];
            }

		    if (clearList == true)
		    {
		        foreach (InstrumentItemType item in _InstrumentList.List.InstrumentItems)
		        {
		            item.SubstitutionValues = null;
		        }		        
		    }

            MethodExecStatus = status;
            RunNewState(MethodState.Final);
		}


	} // CMethodWriteSubstitutionValues
} // DeviceDriver
