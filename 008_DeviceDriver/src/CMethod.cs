/*
 * Registers the device's method objects by attribute id and runs at most one of them at a time.
 * Initalize resolves each method's attribute id from the database by name and type code. It then
 * builds one instance per id by reflection and hands every instance the same progress object and
 * FinishCallback. StartMethodExecution looks the id up, stores the caller's callback and
 * attribute, and starts the method; FinishCallback clears that state and passes the end status on.
 * StartValueExecution handles writes to seven online Ethernet variables directly, without a method
 * object, and Initalize must run first because the table and the ids are only filled there.
 */
using System;
using ZenbeFen.Wgw.Pf;
using System.Collections;

namespace DeviceDriver
{
	/// <summary>
	/// Method administration object.
	/// </summary>
	public class CMethod : IMethodExecution
	{
	    /// <summary>
	    /// Type code passed to TLOAttrTypeId2AttrId when resolving method attributes;
	    /// _cshAttrTypeVariable below is the code used for variable attributes.
	    /// </summary>
	    private const short                 _cshAttrTypeMethod = 2;
	    private const short                 _cshAttrTypeVariable = 7;

		/// <summary>
		/// Maps a method attribute id (boxed int) to its method object; it stays null until
		/// Initalize runs.
		/// </summary>
		private Hashtable		            _hashMethods = null;
		/// <summary>
		/// The method now running, or null; while it is set, StartMethodExecution refuses any other
		/// start.
		/// </summary>
		private CMethodBase	                _ActiveMethod = null;
		private CAttr			            _Attr = null;
		/// <summary>
		/// Held as object so FinishCallback can test which delegate type it carries before calling
		/// it; it is cleared when the method ends.
		/// </summary>
		private object						_CallBackOnFin = null;

        /// <summary>
        /// Attribute ids of the Ethernet variables that StartValueExecution handles itself; each
        /// one stays 0 if its lookup fails.
        /// </summary>
        private int                         _iAttrId_ether_ip_address_mode = 0;
	    private int                         _iAttrId_ether_ip_address = 0;
	    private int                         _iAttrId_ether_netmask = 0;
	    private int                         _iAttrId_ether_gateway_address = 0;
	    private int                         _iAttrId_ether_dns_server_mode = 0;
	    private int                         _iAttrId_ether_dns1 = 0;
	    private int	                        _iAttrId_ether_dns2 = 0;

	    private CDataBase                   _Db = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public CMethod()
		{
			
		}


		/// <summary>
        /// Initalizes the method administration object and stores the data base object.
		/// </summary>
		/// <param name="db">Communication oriented database</param>
		public void Initalize( CDataBase db )
		{
			// One progress object and one end delegate are shared by every method created below.
			CProgress							        progress = null;
			Types.tMethodExecCallBack	                methodEndCallBack = null;

			_Db = db;
			_hashMethods = new Hashtable();
			progress = new CProgress( db );
			methodEndCallBack = new Types.tMethodExecCallBack( this.FinishCallback );

            // Each id comes from the offline copy of the variable; getAttrId returns 0 when the
            // database is null or the name is not found.
            _iAttrId_ether_ip_address_mode = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_ip_address_mode), _cshAttrTypeVariable);
            _iAttrId_ether_ip_address = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_ip_address), _cshAttrTypeVariable);
            _iAttrId_ether_netmask = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_netmask), _cshAttrTypeVariable);
            _iAttrId_ether_gateway_address = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_gateway_address), _cshAttrTypeVariable);
            _iAttrId_ether_dns_server_mode = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_dns_server_mode), _cshAttrTypeVariable);
            _iAttrId_ether_dns1 = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_dns1), _cshAttrTypeVariable);
            _iAttrId_ether_dns2 = getAttrId(db, CConsts.GetEnumDescription(enumTLO.var_ether_dns2), _cshAttrTypeVariable);

            // Every registration builds its own instance, so enum values mapped to the same class,
            // such as the three instrument list entries below, still get separate objects with
            // separate state.
            AddMethod(progress, methodEndCallBack, enumTLO.method_transfer_to_whitelist, typeof(CMethodTransferToWhitelist));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_temporary_join_start, typeof(CMethodTemporaryJoinStart));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_temporary_join_stop, typeof(CMethodTemporaryJoinStop));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_reset, typeof(CMethodReset));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_reset_instrumentlist, typeof(CMethodResetInstrumentList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_reform_network, typeof(CMethodReformNetwork));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_instrument_list, typeof(CmethodReadInstrumentList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_instrument_list_upload, typeof(CmethodReadInstrumentList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_refresh_scan_list, typeof(CmethodReadInstrumentList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_topology_upload, typeof(CMethodReadTopology));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_modbus_list, typeof(CMethodReadModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_modbus_list_upload, typeof(CMethodReadModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_ethernet_variables, typeof(CMethodWriteEthernetVariables));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_ethernet_variables_quiet, typeof(CMethodWriteEthernetVariables));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_join_network, typeof(CMethodWriteJoinKey));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_activate_global_advertising, typeof(CMethodWriteGlobalAdvertising));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_channel_blacklist, typeof(CMethodWriteChannelBlackList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_device_statistics, typeof(CMethodReadDeviceStatistics));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_perform_self_test, typeof(CMethodSelftest));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_shadow_list, typeof(CMethodWriteShadowList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_shadow_list_download, typeof(CMethodWriteShadowList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_delete_sub_device, typeof(CMethodDeleteSubDevice));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_coordinate, typeof(CMethodWriteCoordinate));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_coordinate_download, typeof(CMethodWriteCoordinate));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_input_register_download, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_input_register, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_input_status_download, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_input_status, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_coils_download, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_coils, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_holding_register_download, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_modbus_list_holding_register, typeof(CMethodWriteModBusList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_reset_diagnostic_bits, typeof(CMethodResetDiagnosticBits));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_substitution_values, typeof(CMethodReadSubstitutionValues));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_white_list, typeof(CMethodReadWhiteList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_delete_from_white_list, typeof(CMethodDeleteFromWhiteList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_substitution_values_download, typeof(CMethodWriteSubstitutionValues));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_substitution_values, typeof(CMethodWriteSubstitutionValues));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_downstream_periods, typeof(CMethodReadDownstreamPeriods));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_downstream_periods, typeof(CMethodWriteDownstreamPeriods));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_write_downstream_periods_download, typeof(CMethodWriteDownstreamPeriods));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_kpi_list, typeof(CMethodReadKpiList));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_device_variables, typeof(CMethodReadDeviceVariables));
		    AddMethod(progress, methodEndCallBack, enumTLO.method_read_burst_list, typeof(CMethodReadBurstList));
        }
	    

        /// <summary>
        /// Resolves the method's id and creates the instance through a constructor taking (int,
        /// CDataBase, CProgress, tMethodExecCallBack); Activator.CreateInstance throws
        /// MissingMethodException if the type has no such constructor.
        /// </summary>
        private void AddMethod(CProgress progress, Types.tMethodExecCallBack callback, enumTLO methodTlo, Type typ)
        {
            int iAttrId = getAttrId(_Db, CConsts.GetEnumDescription(methodTlo), _cshAttrTypeMethod);

            // create method instance using reflection
            object method = Activator.CreateInstance(typ,
                                                     new object[] { iAttrId, _Db, progress, callback });

            // Hashtable.Add throws ArgumentException if the key already exists, for example when
            // two method names both resolve to 0 because their lookups failed.
            _hashMethods.Add(iAttrId, method);
        }


		/// <summary>
        /// Starts executing the method.
		/// </summary>
		/// <param name="attr">Attribute of the method</param>
		/// <param name="callBack">Callback function after method signing off</param>
		public void StartMethodExecution( CAttr attr, Types.tMethodExecCallBack callBack )
		{
			// Only one method may run at a time; a second start is answered with Error at once,
			// and the running method keeps its own callback.
			if ( _ActiveMethod != null )
			{
				if ( callBack != null )
				{
					callBack(Types.eMethodExecStatus.Error);
				}
			}
			else if ( _hashMethods.ContainsKey(attr.AttrId) == false )
			{
				// An id with no registered method is also reported as Error; with a null callback,
				// both refusals are silent.
				if( callBack != null )
				{
					callBack(Types.eMethodExecStatus.Error);
				}
			}
			else
			{
				// FinishCallback reads the callback and the attribute, so both are stored before
				// Start hands control to the method.
				_CallBackOnFin = callBack;
				_Attr = attr;
				// The as-cast yields null for an object that is not a CMethodBase, and the Start
				// call would then throw.
				_ActiveMethod = _hashMethods[attr.AttrId] as CMethodBase;
                _ActiveMethod.Start( attr );
			}
		}


        /// <summary>
        /// Starts executing the method.
        /// </summary>
        /// <param name="attr">Attribute to set</param>
        /// <param name="callBack">Callback function after method signing off</param>
        /// <param name="oNewValue">New value to set when the attribute is a Writeable Method</param>
        /// <returns>true if the value was handled</returns>
        public bool StartValueExecution(CAttr attr, Types.tSetValueCallBack callBack, object oNewValue)
        {
            // Returns false, leaving the write to the caller, for offline attributes and for any
            // id outside the seven Ethernet variables.
            bool bResult = false;

            if (attr.OnOffline == Types.eOnOfflineIdx.online)
            {
                if (attr.AttrId == _iAttrId_ether_ip_address_mode ||
                    attr.AttrId == _iAttrId_ether_ip_address ||
                    attr.AttrId == _iAttrId_ether_netmask ||
                    attr.AttrId == _iAttrId_ether_gateway_address ||
                    attr.AttrId == _iAttrId_ether_dns_server_mode ||
                    attr.AttrId == _iAttrId_ether_dns1 ||
                    attr.AttrId == _iAttrId_ether_dns2)
                {
                    // Fetches the online copy of the attribute; the cast assumes these variables
                    // are stored as CAttrVarValue.
                    CAttrVarValue attrOnline = (CAttrVarValue)_Db.GetAttr(attr.AttrId, attr.OnOffline);
                    // Stores the new value and marks the write as active and then done with
                    // success, so no device transaction is queued for these variables.
                    attrOnline.ValueSetValue(oNewValue);
                    attrOnline.WriteActiveInc();
                    attrOnline.CommunicationDone(true, 0, false);

                    if (callBack != null)
                    {
                        // The edit flag is set before the callback so the receiver sees the
                        // attribute as edited; exceptions from either call are swallowed, and the
                        // value already stored stays in place.
                        try
                        {
                            attrOnline.SetEditFlag();
                            callBack(attrOnline, attrOnline.ParamFlags, attrOnline.AttrId, attrOnline.OnOffline);
                        }
                        catch { }
                    }

                    // True tells the caller the value was handled here, even when no callback was
                    // given.
                    bResult = true;
                }
            }

            return bResult;
        }


	    /// <summary>
		/// Is called from the device driver class. Sets language index for generating text replies.
		/// </summary>
		/// <param name="sLangId">Language id</param>
		public void SetLanguageId( string sLangId )
		{

		}


		/// <summary>
		/// Do some initialization when device gets offline.
		/// </summary>
		public void DeviceIsOffline()
		{
	
		}


        /// <summary>
        /// Converts a TLO name and a type code into the attribute id known to the database, looking
        /// at the offline copy; returns 0 when db is null or no attribute matches.
        /// </summary>
        private int getAttrId(CDataBase db, string sAttrName, short shAttribType)
        {
            int iRv = 0;

			if ( db != null )
			{
                // The attribute id is built from the TLO id and the type code, for example
                // _cshAttrTypeMethod (2) for methods and _cshAttrTypeVariable (7) for variables.
                CAttr attr = db.GetAttr( CDataBase.TLOAttrTypeId2AttrId(db.GetTLOId( sAttrName ), shAttribType), Types.eOnOfflineIdx.Offline );
                if ( attr != null )
				{
                    iRv = attr.AttrId;
				}
			}

			return iRv;
		}


		/// <summary>
		/// Handles a method end action.
		/// </summary>
		/// <param name="state">methode sign off state</param>
		private void FinishCallback( Types.eMethodExecStatus state )
		{
			// Taken and cleared first, so the callback below can start the next method (and a late
			// second finish cannot call the caller twice).
			object callBackOnFin = _CallBackOnFin;
			_CallBackOnFin = null;
			_ActiveMethod = null;

		    if ( callBackOnFin != null )
		    {
		        // callBackOnFin is typed as object because it may hold either kind of callback.
		        if ( callBackOnFin is Types.tMethodExecCallBack )
		        {
		            // Exceptions thrown by the caller's callback are swallowed, so the cleared
		            // state set above stays as it is.
		            var callBack = (Types.tMethodExecCallBack) callBackOnFin;

		            try
		            {
		                callBack(state);
		            }
		            catch{}
		        }
                else if (callBackOnFin is Types.tSetValueCallBack)
                {
                    // This path reports the stored _Attr, so it relies on _Attr having been set by
                    // the start that stored this callback.
                    var callBack = (Types.tSetValueCallBack) callBackOnFin;
                    
                    // Setting this flag so the attribute value can be processed by PfSDKIF::Utility.setAttrValue only!
                    ((CAttrVarValue) _Attr).EditActive();

                    Types.tAttributeFlags attrFlags;
                    Types.tParamFlags paramFlags;
                    // Reads the attribute's current flags; only the parameter flags are changed
                    // before they are passed on.
                    _Attr.GetFlags(out attrFlags, out paramFlags);

                    // Setting the modified parameter flag so that the GUI is updated correctly
                    paramFlags |= Types.tParamFlags.Modified;

                    try
                    {
                        // Exceptions from this callback are swallowed here as well, as in the
                        // method branch.
                        callBack(_Attr, paramFlags, _Attr.AttrId, _Attr.OnOffline);
                    }
                    catch {}
                }
		    }
		}
	}
}
