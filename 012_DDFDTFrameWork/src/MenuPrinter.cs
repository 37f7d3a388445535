/*
 * Builds XML documentation menus from device-driver data so that the engineering and
 * wireless-diagnosis pages print in the same nested layout as the FDT framework diagnosis output.
 * The public entry points create a menu element and then walk an instrument or device list. Each
 * row becomes one submenu, and each column becomes one variable element inside it. Column headings
 * come from GetPrintLabel, which resolves an enumTLO name through GetAttribute and
 * StartAttributeObserving and stops the observation once a string label has been read. The driver,
 * the target XmlDocument and the on/offline mode are captured by the constructor and shared by
 * every method until Release clears the driver and the document.
 */
using System;
using System.Xml;
using CWBaseDefinitions;
using ZenbeFen.Wgw.Pf.Serializable;
using ZenbeFen.GenericUI.Framework;
using DeviceDriverAccess;
using Types;

namespace DDFDTFrameWork
{
    using enumTLO = DeviceDriver.enumTLO;

    /// <summary>
    /// Diese Klasse gibt Menues im Stile der FDT Framework Diagnoseausgaben aus, um semi automatische
    /// Pruefung auf Historizliste wie Code zu ermoeglichen.
    /// </summary>
    internal partial class MenuPrinter
    {
        /// <summary>
        /// Information codes carried by each ModBusType entry. The print methods use them to sort
        /// entries into the input status, input register, coil and holding register menus.
        /// PrintFormatModbusValue switches on them to pick the value text, and
        /// PrintFormatRegisterNumberEnd uses them as indexes into _InfoCodeSize.
        /// </summary>
        private const int _InfoCodeHart48Status = 0;
        private const int _InfoCodeCMD48Status = 1;
        private const int _InfoCodeDeviceVariable = 2;
        private const int _InfoCodeModbusStatus = 3;
        private const int _InfoCodeDiscreteVariableLSB = 4;
        private const int _InfoCodeDiscreteVariableMSB = 5;
        private const int _InfoCodeNetworkStatistic = 6;
        private const int _InfoCodeCoilsLSB = 7;
        private const int _InfoCodeCoilsMSB = 8;
        private const int _InfoCodeInputRegisters = 9;
        private const int _InfoCodeStateVariable = 10;

        /// <summary>
        /// Rows whose IOCard equals this value are treated as the gateway. The instrument,
        /// downstream, substitution and security lists skip them. The topology and wireless KPI
        /// lists keep them, and the KPI list prints blank card, channel, status and join count for
        /// them.
        /// </summary>
        private const int _IOCardGateway = 251;

        public const string _FDTDocumentationDocumentVariable = "DocumentVariable";              // FDT Documentation Document Variable entity name
        public const string _FDTDocumentationDocumentVariables = "DocumentVariables";            // FDT Documentation Document Variables entity name
        public const string _DTMDocumentationSchema = "x-schema:DTMDocumentationSchema.xml";          //Workaround for namespace error in datat3.dll 02.2009
        public const string _FDTDocumentAttributeName = "name";                                 // attribute name for document display name
        public const string _FDTDocumentAttributeDisplay = "display";                            // attribute name for document display html

        private DeviceDriverAccess.IDeviceDriver _deviceDriver = null;
        private XmlDocument _xml = null;
        private Types.eOnOfflineIdx _onOffline;

        /// <summary>
        /// RawComLatencyToReadableText multiplies the raw integer latency by this factor before
        /// printing, so a raw value of 1500 becomes 1.500 followed by the seconds unit label.
        /// </summary>
        private double _LatencyScaleFactor = 0.001;                // _latency_scale_factor = _mac_slot_duration * _latency_altitude * MAC_slotduration in s 

        // INetworkKPI interface (m_INetworkKPIDiscrete4 == null):1
        // When the Gateway supports also Flavor 2 for the network diagnostics (which is applied also to 
        // HART-IP Devices), the Modbus register number regarding to the address list is increased by 1

        private int _ModBusRegisterOffset = 1;

        /// <summary>
        /// Register count per information code, indexed by the code itself: code 4 spans 8
        /// registers and code 2 spans 2. PrintFormatRegisterNumberEnd falls back to one register
        /// for any code at or above the array length.
        /// </summary>
        private readonly int[] _InfoCodeSize = { 1, 1, 2, 1, 8, 8, 2, 8, 8, 1, 1, 1 };


        /// <summary>
        /// All three values are kept for the printer's lifetime. Every new element is created from
        /// this document, so the elements later passed in as mainMenu or menu must belong to it;
        /// otherwise AppendChild rejects the child.
        /// </summary>
        public MenuPrinter(DeviceDriverAccess.IDeviceDriver deviceDriver, XmlDocument document, Types.eOnOfflineIdx onOffline)
        {
            _deviceDriver = deviceDriver;
            _xml = document;
            _onOffline = onOffline;
            
        }

        /// <summary>
        /// After Release, GetAttribute finds no driver and returns 0, so labels and values would
        /// resolve to empty strings. However, _xml is null, so any print call that creates elements
        /// throws. Release therefore belongs after the last print call.
        /// </summary>
        public void Release()
        {
            _deviceDriver = null;
            _xml = null;
        }

        /// <summary>
        /// The new menu uses the same element name, schema and namespaced name attribute as
        /// AppendMenu, labelled with the offline engineering parameter text. It is then filled by
        /// PrintEngineeringMenues with the instrument list fetched for the current on/offline mode.
        /// </summary>
        public void PrintEngineeringMenu(XmlElement mainMenu)
        {
            XmlElement engineeringMenu = _xml.CreateElement(_FDTDocumentationDocumentVariables, _DTMDocumentationSchema);
            engineeringMenu.SetAttribute(_FDTDocumentAttributeName, "x-schema:FDTDataTypesSchema.xml", GetPrintLabel(enumTLO.menu_parameter_engineering_offline));
            mainMenu.AppendChild(engineeringMenu);

            this.PrintEngineeringMenues(engineeringMenu, this.GetInstrumentItemList(this._onOffline));
        }

        public void PrintDiagnosisWirelessCommunicationMenu(XmlElement mainMenu)
        {
            // Delegates directly with the device list for the current mode, so the KPI menu is
            // added straight under mainMenu without an extra wrapper element.
            this.PrintDiagnosisWirelessCommunicationDetailsMenu(mainMenu, this.GetDeviceList(this._onOffline));
        }

        /// <summary>
        /// Prints the Engineering parameter menues after the XMlElement "mainMenu"
        /// The structure has to be the same as the FDT Frame work diagnosis print out.
        /// </summary>
        public void PrintEngineeringMenues(XmlElement menu, InstrumentItemList list)
        {
            // The engineering-mode variable is consulted only in offline mode; online, the &&
            // short-circuits and IsEngineeringModeEnabled is never called. When the mode is off,
            // the menu gets a single variable saying engineering mode is disabled, and none of the
            // lists below are printed.
            if (this._onOffline == Types.eOnOfflineIdx.Offline
                && !this.IsEngineeringModeEnabled())
            {
                this.AppendVariable(menu, 
                    new PrintVariable(
                        this.GetPrintLabel(enumTLO.var_engineering_mode),
                        this.GetPrintLabel(enumTLO.en_engineering_mode_disabled)));
                return;
            }

            // The calls below append children in this order, so their sequence is the order of the
            // printed sections. Each list printer still adds its section heading when list is null
            // and simply leaves that section empty.
            this.PrintInstrumentList(menu, list);

            this.PrintDownstreamCommunication(menu, list);

            this.PrintSubstitutionValue(menu, list);

            if (this._onOffline == eOnOfflineIdx.online)
            {
                // The security section appears only online; offline output goes straight from the
                // substitution values to the Modbus list.
                this.PrintSecurity(menu, list);
            }

            // The Modbus settings, the four register-type tables and the topology all become
            // children of this one Modbus list menu, not of the engineering menu.
            XmlElement modbusList = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_modbuslist_offline));

            this.PrintModbusSettings(modbusList);

            this.PrintInputStatus(modbusList, list);

            this.PrintInputRegister(modbusList, list);

            this.PrintCoil(modbusList, list);

            this.PrintHoldingRegister(modbusList, list);

            this.PrintTopology(modbusList, list);
        }

        /// <summary>
        /// Each non-gateway instrument becomes one list-item submenu holding six variables. The
        /// device ID and the expanded device type code are printed as zero-padded uppercase hex:
        /// 0x1A2B becomes 001A2B and 0x12 becomes 0012.
        /// </summary>
        private void PrintInstrumentList(XmlElement menu, InstrumentItemList list)
        {
            XmlElement instrumentList = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.root_menu_shadowlist_offline));

            if (list != null)
            {
                // The label array is built once and its PrintVariable objects are reused for every
                // row. This works because AppendMenu copies each label and value into XML
                // attributes immediately. SetPrintVariableValues and AppendMenu must therefore
                // stay paired inside the loop, or later rows would overwrite earlier values before
                // they are written.
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_index, 
                    enumTLO.label_longtag, 
                    enumTLO.label_iocard, 
                    enumTLO.label_channel,
                    enumTLO.label_deviceid,
                    enumTLO.label_devicetypeid);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.IOCard == _IOCardGateway)
                    {
                        continue;
                    }

                    this.SetPrintVariableValues(
                        printVariables, 
                        instrumentItem.Index.ToString(),
                        instrumentItem.LongTag, 
                        instrumentItem.IOCard.ToString(),
                        instrumentItem.Channel.ToString(),
                        instrumentItem.DeviceId.ToString("X6"),
                        instrumentItem.ExpandedDeviceTypeCode.ToString("X4"));

                    this.AppendMenu(instrumentList, menuItemLabel, printVariables);
                }
            }
        }

        /// <summary>
        /// Only the first entry of DiscreteDeviceDownstreamPeriods is printed per instrument. Its
        /// publishing period is shown as hh:mm:ss by PrintFormatTime, and the first variable index
        /// and variable count are printed as plain numbers.
        /// </summary>
        private void PrintDownstreamCommunication(XmlElement menu, InstrumentItemList list)
        {
            XmlElement downstreamCommunication = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.root_menu_downstream_communication_offline));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_index, 
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_downstream_communication_column_upload_period,
                    enumTLO.label_downstream_communication_column_hart_index,
                    enumTLO.label_downstream_communication_column_number_of_variables);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.IOCard == _IOCardGateway)
                    {
                        continue;
                    }

                    // When the instrument has no periods (a null or empty array), the row still
                    // appears and is filled from this newly constructed default instance.
                    DiscreteDeviceDownstreamPeriodType discreteDeviceDownstreamPeriod = new DiscreteDeviceDownstreamPeriodType();

                    if (instrumentItem.DiscreteDeviceDownstreamPeriods != null && instrumentItem.DiscreteDeviceDownstreamPeriods.Length > 0)
                    {
                        discreteDeviceDownstreamPeriod = instrumentItem.DiscreteDeviceDownstreamPeriods[0];
                    }

                    this.SetPrintVariableValues(
                        printVariables,
                        instrumentItem.Index.ToString(),
                        instrumentItem.LongTag,
                        instrumentItem.IOCard.ToString(),
                        instrumentItem.Channel.ToString(),
                        this.PrintFormatTime(discreteDeviceDownstreamPeriod.DownstreamPublishingPeriod),
                        discreteDeviceDownstreamPeriod.IndexOfFirstDiscreteVariable.ToString(),
                        discreteDeviceDownstreamPeriod.NumberOfDiscreteVariables.ToString());

                    this.AppendMenu(downstreamCommunication, menuItemLabel, printVariables);
                }
            }
        }

        private void PrintSubstitutionValue(XmlElement menu, InstrumentItemList list)
        {
            XmlElement substitutionValue = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.root_menu_substitution_value_offline));

            if (list != null)
            {
                // Thirteen columns: the identifying fields and status, then one substitution rule
                // each for the loop current and the four device variables, then the warning and
                // error age thresholds.
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_device,
                    enumTLO.label_status,
                    enumTLO.label_devicestatus,
                    enumTLO.var_device_analoguevalue_ascii,
                    enumTLO.var_device_pv_ascii,
                    enumTLO.var_device_sv_ascii,
                    enumTLO.var_device_tv_ascii,
                    enumTLO.var_device_qv_ascii,
                    enumTLO.label_age_warning_threshold,
                    enumTLO.label_age_error_threshold);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.IOCard == _IOCardGateway)
                    {
                        continue;
                    }

					DeviceSubstitutionValuesType deviceSubstitutionValue = instrumentItem.SubstitutionValues;

                    // A missing substitution block is replaced by a fresh instance so the property
                    // reads below need no null checks. Any of its substitution values that are
                    // null print as -/- through PrintFormatSubstitutionValue.
                    if (deviceSubstitutionValue == null)
                    {
                        deviceSubstitutionValue = new DeviceSubstitutionValuesType();
                    }

					SubstitutionValueType LoopCurrent = deviceSubstitutionValue.LoopCurrent;
					SubstitutionValueType PV = deviceSubstitutionValue.PV;
					SubstitutionValueType SV = deviceSubstitutionValue.SV;
					SubstitutionValueType TV = deviceSubstitutionValue.TV;
					SubstitutionValueType QV = deviceSubstitutionValue.QV;

                    this.SetPrintVariableValues(
                        printVariables,
                        instrumentItem.LongTag,
                        instrumentItem.IOCard.ToString(),
                        instrumentItem.Channel.ToString(),
                        instrumentItem.DeviceTypeName,
                        instrumentItem.CommunicationStatus.ToString(),
                        instrumentItem.DeviceStatus.ToString(),
						this.PrintFormatSubstitutionValue(LoopCurrent),
						this.PrintFormatSubstitutionValue(PV),
						this.PrintFormatSubstitutionValue(SV),
						this.PrintFormatSubstitutionValue(TV),
						this.PrintFormatSubstitutionValue(QV),
						this.PrintFormatAgeThreshold(deviceSubstitutionValue.WarningStaleThresholdSpecified, deviceSubstitutionValue.WarningStaleThreshold), 
						this.PrintFormatAgeThreshold(deviceSubstitutionValue.ErrorStaleThresholdSpecified, deviceSubstitutionValue.ErrorStaleThreshold));

                    this.AppendMenu(substitutionValue, menuItemLabel, printVariables);
                }
            }
        }

        /// <summary>
        /// Lists the whitelist state of each device. Only the channel 0 row of each non-gateway IO
        /// card is printed, so a card with several channels appears once.
        /// </summary>
        private void PrintSecurity(XmlElement menu, InstrumentItemList list)
        {
            XmlElement substitutionValue = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_security));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_device,
                    enumTLO.label_manufacturer,
                    enumTLO.label_white_list_column_unique_id,
                    enumTLO.label_status,
                    enumTLO.label_devicestatus,
                    enumTLO.label_white_list_column_whitelisted);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.IOCard == _IOCardGateway || instrumentItem.Channel != 0)
                    {
                        continue;
                    }

                    // A missing WhiteListStatus counts as not whitelisted, so the column prints
                    // False rather than being left empty.
                    bool isWhiteListed = instrumentItem.WhiteListStatus != null && instrumentItem.WhiteListStatus.Active;

                    this.SetPrintVariableValues(
                        printVariables,
                        instrumentItem.LongTag,
                        instrumentItem.IOCard.ToString(),
                        instrumentItem.Channel.ToString(),
                        instrumentItem.DeviceTypeName,
                        instrumentItem.ManufacturerName,
                        instrumentItem.ExpandedUniqueId,
                        instrumentItem.CommunicationStatus.ToString(),
                        instrumentItem.DeviceStatus.ToString(),
                        isWhiteListed.ToString());

                    this.AppendMenu(substitutionValue, menuItemLabel, printVariables);
                }
            }
        }

        /// <summary>
        /// This function prints the Modbus settings n the variables
        /// "Modbus Swap Byte Align (Intel-Mode)", "Addressing Method" and "Re-Route Mode" into the 
        /// Modbus List menu.
        /// </summary>
        private void PrintModbusSettings(XmlElement menu)
        {
            // All modbus settings should be between 0 and 3: Intel, addressing means and rere-route mode
            // Until now no enumerations are defined. In this case it is not possible to use the FDT-function
            // TAttrValue_Enum GetLabelObject().
            this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_modbus_settings),
                this.GetEnumVariable(enumTLO.var_modbus_swap),
                this.GetEnumVariable(enumTLO.var_addressing_method),
                this.GetEnumVariable(enumTLO.var_reroute_mode));
        }

        /// <summary>
        /// Input status lists only Modbus entries with information code 4 or 5. One instrument can
        /// contribute several rows, one per matching entry. Instruments with a null ModBusList are
        /// skipped, and gateway rows are not filtered out here.
        /// </summary>
        private void PrintInputStatus(XmlElement menu, InstrumentItemList list)
        {
            XmlElement inputStatus = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_input_status));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_register,
                    enumTLO.label_endregister,
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_value);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.ModBusList == null)
                    {
                        continue;
                    }

                    foreach (ModBusType modBus in instrumentItem.ModBusList)
                    {
                        if (modBus.InformationCode != _InfoCodeDiscreteVariableLSB && modBus.InformationCode != _InfoCodeDiscreteVariableMSB)
                        {
                            continue;
                        }

                        this.SetPrintVariableValues(
                            printVariables,
                            this.PrintFormatRegisterNumberStart(modBus),
                            this.PrintFormatRegisterNumberEnd(modBus),
                            instrumentItem.LongTag,
                            instrumentItem.IOCard.ToString(),
                            instrumentItem.Channel.ToString(),
                            this.PrintFormatModbusValue(modBus));

                        this.AppendMenu(inputStatus, menuItemLabel, printVariables);
                    }
                }
            }
        }

        /// <summary>
        /// The input register table is defined by exclusion: every code except 4, 5, 7, 8 and 10
        /// lands here, including codes not named by this class. Together with the input status,
        /// coil and holding register tables, this places each Modbus entry in exactly one table.
        /// </summary>
        private void PrintInputRegister(XmlElement menu, InstrumentItemList list)
        {
            XmlElement inputRegister = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_input_register));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_register,
                    enumTLO.label_endregister,
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_value);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.ModBusList == null)
                    {
                        continue;
                    }

                    foreach (ModBusType modBus in instrumentItem.ModBusList)
                    {
                        if (modBus.InformationCode == _InfoCodeDiscreteVariableLSB
                            || modBus.InformationCode == _InfoCodeDiscreteVariableMSB
                            || modBus.InformationCode == _InfoCodeCoilsLSB
                            || modBus.InformationCode == _InfoCodeCoilsMSB
                            || modBus.InformationCode == _InfoCodeStateVariable)
                        {
                            continue;
                        }

                        this.SetPrintVariableValues(
                            printVariables,
                            this.PrintFormatRegisterNumberStart(modBus),
                            this.PrintFormatRegisterNumberEnd(modBus),
                            instrumentItem.LongTag,
                            instrumentItem.IOCard.ToString(),
                            instrumentItem.Channel.ToString(),
                            this.PrintFormatModbusValue(modBus));

                        this.AppendMenu(inputRegister, menuItemLabel, printVariables);
                    }
                }
            }
        }

        /// <summary>
        /// Coils hold only entries with code 7 or 8. Per _InfoCodeSize, each such entry spans 8
        /// register numbers.
        /// </summary>
        private void PrintCoil(XmlElement menu, InstrumentItemList list)
        {
            XmlElement coils = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_coils));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_register,
                    enumTLO.label_endregister,
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_value);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.ModBusList == null)
                    {
                        continue;
                    }

                    foreach (ModBusType modBus in instrumentItem.ModBusList)
                    {
                        if (modBus.InformationCode != _InfoCodeCoilsLSB && modBus.InformationCode != _InfoCodeCoilsMSB)
                        {
                            continue;
                        }

                        this.SetPrintVariableValues(
                            printVariables,
                            this.PrintFormatRegisterNumberStart(modBus),
                            this.PrintFormatRegisterNumberEnd(modBus),
                            instrumentItem.LongTag,
                            instrumentItem.IOCard.ToString(),
                            instrumentItem.Channel.ToString(),
                            this.PrintFormatModbusValue(modBus));

                        this.AppendMenu(coils, menuItemLabel, printVariables);
                    }
                }
            }
        }

        /// <summary>
        /// Holding registers hold only code 10 entries, each one register wide.
        /// </summary>
        private void PrintHoldingRegister(XmlElement menu, InstrumentItemList list)
        {
            XmlElement holdingRegister = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_holding_register));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_register,
                    enumTLO.label_endregister,
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_value);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    if (instrumentItem.ModBusList == null)
                    {
                        continue;
                    }

                    foreach (ModBusType modBus in instrumentItem.ModBusList)
                    {
                        if (modBus.InformationCode != _InfoCodeStateVariable)
                        {
                            continue;
                        }

                        this.SetPrintVariableValues(
                            printVariables,
                            this.PrintFormatRegisterNumberStart(modBus),
                            this.PrintFormatRegisterNumberEnd(modBus),
                            instrumentItem.LongTag,
                            instrumentItem.IOCard.ToString(),
                            instrumentItem.Channel.ToString(),
                            this.PrintFormatModbusValue(modBus));

                        this.AppendMenu(holdingRegister, menuItemLabel, printVariables);
                    }
                }
            }
        }

        private void PrintTopology(XmlElement menu, InstrumentItemList list)
        {
            // The three topology image parameters are read as REAL values and attached directly to
            // the topology menu, ahead of the per-device rows.
            XmlElement topology = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_engineering_Topology_offline),
                this.GetRealVariable(enumTLO.var_topology_image_origin_horicontal),
                this.GetRealVariable(enumTLO.var_topology_image_origin_vertical),
                this.GetRealVariable(enumTLO.var_topology_image_resolution));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_fw_topology_coordinate_x,
                    enumTLO.label_fw_topology_coordinate_y);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                foreach (InstrumentItemType instrumentItem in list.InstrumentItems)
                {
                    // Print only master (gateway, channel = 0) entries
                    if (instrumentItem.IOCard != _IOCardGateway
                        && instrumentItem.Channel != 0)
                    {
                        continue;
                    }

                    this.SetPrintVariableValues(
                        printVariables,
                        instrumentItem.LongTag,
                        instrumentItem.IOCard.ToString(),
                        instrumentItem.Channel.ToString(),
                        instrumentItem.Xcoordinate.ToString(),
                        instrumentItem.Ycoordinate.ToString());

                    this.AppendMenu(topology, menuItemLabel, printVariables);
                }
            }
        }

        //Replacement for others PrintNetworkdiagnosisStatistics
        public void PrintDiagnosisWirelessCommunicationDetailsMenu(XmlElement menu, DeviceList list)
        {
            // Builds one submenu per device with its KPI values, and beneath it a neighbors
            // submenu listing every path that touches the device.
            XmlElement networkKpiMenu = this.AppendMenu(menu, this.GetPrintLabel(enumTLO.menu_parameter_wireless_communication_kpilist));

            if (list != null)
            {
                PrintVariable[] printVariables = this.GetPrintVariableLabels(
                    enumTLO.label_longtag,
                    enumTLO.label_iocard,
                    enumTLO.label_channel,
                    enumTLO.label_device,
                    enumTLO.label_status,
                    enumTLO.label_devicestatus,
                    enumTLO.var_device_number_of_joins_ascii,
                    enumTLO.label_kpi_headline_time_of_joins,
                    enumTLO.Var_reliability,
                    enumTLO.Var_latency);

                PrintVariable[] printVariablesNeighbors = this.GetPrintVariableLabels(
                    enumTLO.label_longtag,
                    enumTLO.label_kpi_headline_rssi,
                    enumTLO.Var_stability);

                string menuItemLabel = this.GetPrintLabel(enumTLO.label_fw_print_list_item_menu);

                // Maps upper-cased long addresses to devices so that neighbor addresses from the
                // path list can be shown by long tag. Hashtable.Add throws if two devices share an
                // address, including addresses that differ only in case.
                System.Collections.Hashtable hash = new System.Collections.Hashtable();

                foreach (Device device in list.Device)
                {
                    hash.Add(device.LongAddress.ToUpper(), device);
                }

                foreach (Device device in list.Device)
                {
                    bool isGateway = device.IOCard == _IOCardGateway;

                    // The low-bit test skips non-gateway devices on odd channels such as 1 and 3.
                    // Channels 0, 2 and 4 are printed, and gateway rows are always printed.
                    if (!isGateway && (device.Channel & 0x01) != 0)
                    {
                        continue;
                    }

                    // Without a KPIListType item, the device prints reliability "0" and latency
                    // "0". After formatting these become "0" plus the percent label and "0.000"
                    // plus the seconds label.
                    string reliability = "0";
                    string averageLatency = "0";

                    KPIListType networkKPI = device.Item as KPIListType;

                    if (networkKPI != null)
                    {
                        reliability = networkKPI.Reliability;
                        averageLatency = networkKPI.AverageComLatency;
                    }

                    // For the gateway row, the card, channel, communication status, device status
                    // and join count are printed as empty strings. The name, join time,
                    // reliability and latency are still filled.
                    this.SetPrintVariableValues(
                        printVariables,
                        device.LongTag,
                        isGateway ? string.Empty : device.IOCard.ToString(),
                        isGateway ? string.Empty : device.Channel.ToString(),
                        device.DeviceName,
                        isGateway ? string.Empty : device.CommunicationStatus.ToString(),
                        isGateway ? string.Empty : device.DeviceStatus.ToString(),
                        isGateway ? string.Empty : device.NumberOfJoins.ToString(),
                        this.JoinDateTimeToString(device.RecentJoinDate),
                        this.ReliabilityToReadableText(reliability),
                        this.RawComLatencyToReadableText(averageLatency));

                    XmlElement devicesMenu = this.AppendMenu(networkKpiMenu, menuItemLabel, printVariables);
                    // The neighbors submenu is created even when no path touches the device, which
                    // leaves an empty submenu in the output.
                    XmlElement neighborsMenu = this.AppendMenu(devicesMenu, this.GetPrintLabel(enumTLO.label_kpi_headline_neighbors));

                    foreach (PathType path in list.Path)
                    {
                        // Addresses are compared upper-cased on both sides, so case differences
                        // between the device list and the path list do not hide a path.
                        bool isA = path.DeviceAID.ToUpper() == device.LongAddress.ToUpper();

                        if (!isA && path.DeviceBID.ToUpper() != device.LongAddress.ToUpper())
                        {
                            continue;
                        }

                        // The neighbor is the opposite end of the path. If it is not in the device
                        // table, its upper-cased long address is printed in place of a long tag.
                        string neighborLongAddress = (isA ? path.DeviceBID : path.DeviceAID).ToUpper();

                        if (hash.ContainsKey(neighborLongAddress))
                        {
                            neighborLongAddress = ((Device)hash[neighborLongAddress]).LongTag;
                        }

                        // The RSSI shown is RSSIA when the current device is end A of the path and
                        // RSSIB otherwise.
                        this.SetPrintVariableValues(
                            printVariablesNeighbors,
                            neighborLongAddress,
                            isA ? this.RawRssiToReadableNumber(path.RSSIA) : this.RawRssiToReadableNumber(path.RSSIB),
                            path.Stability.ToString());

                        this.AppendMenu(neighborsMenu, menuItemLabel, printVariablesNeighbors);
                    }
                }
            }
        }

        #region Print format functions

        /// <summary>
        /// Register numbers are shifted by _ModBusRegisterOffset, currently 1, so a stored register
        /// 0 prints as 1.
        /// </summary>
        private string PrintFormatRegisterNumberStart(ModBusType modBus)
        {
            return (modBus.RegisterNumber + _ModBusRegisterOffset).ToString();
        }

        /// <summary>
        /// The end register is the start plus size minus one. A code 7 entry (size 8) at register
        /// 100 prints 101 as start and 108 as end, and a single-register entry prints the same
        /// number as its start.
        /// </summary>
        private string PrintFormatRegisterNumberEnd(ModBusType modBus)
        {
            int size = 1;

            if (modBus.InformationCode < (uint)_InfoCodeSize.Length)
            {
                size = _InfoCodeSize[modBus.InformationCode];
            }

            int offset = size - 1;

            return (modBus.RegisterNumber + _ModBusRegisterOffset + offset).ToString();
        }

        /// <summary>
        /// Turns the information and mapping code pair into display text. Fixed meanings get a
        /// localized label, numbered items get a label followed by the mapping code, and
        /// combinations not handled fall back to a literal "Information Code(x) Mapping Code(y)"
        /// text.
        /// </summary>
        private string PrintFormatModbusValue(ModBusType modBus)
        {
            string ret = string.Empty;

            switch (modBus.InformationCode)
            {
                case _InfoCodeHart48Status:
                    switch (modBus.MappingCode)
                    {
                        case 0:
                            ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_device_status);
                            break;
                        case 1:
                            ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_extended_device_status);
                            break;
                        case 2:
                            ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_device_status_extended_device_status);
                            break;
                        default:
                            ret = "Information Code(" + modBus.InformationCode + ") Mapping Code(" + modBus.MappingCode + ")";
                            break;
                    }
                    break;
                case _InfoCodeCMD48Status:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_cmd48) + " " + modBus.MappingCode;
                    break;
                case _InfoCodeDeviceVariable:
                    switch (modBus.MappingCode)
                    {
                        // Mapping codes 243 to 249 and 255 have their own labels. Every other
                        // device variable code prints the generic label followed by the number, so
                        // code 5 gives the device-variables label plus " 5".
                        case 243:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_battery_life);
                            break;
                        case 244:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_percent_range);
                            break;
                        case 245:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_loop_current);
                            break;
                        case 246:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_primary_variable);
                            break;
                        case 247:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_secondary_variable);
                            break;
                        case 248:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_tertiary_variable);
                            break;
                        case 249:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_quaternary_variable);
                            break;
                        case 255:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_slot_0);
                            break;
                        default:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_Device_variables) + " " + modBus.MappingCode;
                            break;
                    }
                    break;
                case _InfoCodeModbusStatus:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_modbus_status);
                    break;
                case _InfoCodeDiscreteVariableLSB:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_discrete_variable_lsb) + " " + modBus.MappingCode;
                    break;
                case _InfoCodeDiscreteVariableMSB:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_discrete_variable_msb) + " " + modBus.MappingCode;
                    break;
                case _InfoCodeNetworkStatistic:
                    switch (modBus.MappingCode)
                    {
                        case 0:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_reliability);
                            break;
                        case 1:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_stability);
                            break;
                        case 2:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_latency);
                            break;
                        case 3:
                            ret = GetPrintLabel(enumTLO.en_info_mapping_code_lost_upstream_packets);
                            break;
                        default:
                            ret = "Information Code(" + modBus.InformationCode + ") Mapping Code(" + modBus.MappingCode + ")";
                            break;
                    }
                    break;
                case _InfoCodeCoilsLSB:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_coils_lsb) + " " + modBus.MappingCode;
                    break;
                case _InfoCodeCoilsMSB:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_coils_msb) + " " + modBus.MappingCode;
                    break;
                case _InfoCodeStateVariable:
                    ret = this.GetPrintLabel(enumTLO.en_info_mapping_code_state_variable_holding_register) + " " + modBus.MappingCode;
                    break;
                default:
                    ret = "Information Code(" + modBus.InformationCode + ") Mapping Code(" + modBus.MappingCode + ")";
                    break;
            }

            return ret;
        }

        private string PrintFormatSubstitutionValue(SubstitutionValueType substitutionValue)
        {
            // A missing value prints as -/-. A user-defined value equal to float.MaxValue or
            // float.MinValue prints as the upscale or downscale label instead of the number, and
            // any other user-defined value uses float.ToString with the current culture. Codes not
            // handled here print their enum name.
            string ret = "-/-";

            if (substitutionValue != null)
            {
              switch (substitutionValue.SubstitutionValueCode)
              {
                case SubstitutionValueCode.Latest:
                  ret = this.GetPrintLabel(enumTLO.enum_substitutionValueType_KeepLastValue);
                  break;
                case SubstitutionValueCode.NaN1:
                  ret = this.GetPrintLabel(enumTLO.enum_substitutionValueType_NaN1);
                  break;
                case SubstitutionValueCode.NaN2:
                  ret = this.GetPrintLabel(enumTLO.enum_substitutionValueType_NaN2);
                  break;
                case SubstitutionValueCode.UserDefined:
                  if (substitutionValue.UserDefined == float.MaxValue)
                  {
                    ret = this.GetPrintLabel(enumTLO.enum_substitutionValueType_Upscale);
                  }
                  else if (substitutionValue.UserDefined == float.MinValue)
                  {
                    ret = this.GetPrintLabel(enumTLO.enum_substitutionValueType_Downscale);
                  }
                  else
                  {
                    ret = substitutionValue.UserDefined.ToString();
                  }
                  break;
                default:
                  ret = substitutionValue.SubstitutionValueCode.ToString();
                  break;
              }
            }

            return ret;
        }

        private string PrintFormatAgeThreshold(bool specified, ushort threshold)
        {
            string sThreshold = string.Empty;

            // An unspecified threshold returns an empty string, so the column stays blank instead
            // of showing the stored number.
            if (specified)
            {
                sThreshold = threshold.ToString();
            }

            return sThreshold;
        }

        private string PrintFormatTime(uint time)
        {
            // Treats the input as 32000 ticks per second, drops whole days and prints hours,
            // minutes and seconds with two digits each. For example, 115200000 gives 3600 seconds
            // and prints 01:00:00, and 2880000000 gives 25 hours, which also prints 01:00:00.
            uint sec = time / 32000;
            uint min = sec / 60;
            uint hour = min / 60;

            sec = sec % 60;
            min = min % 60;
            hour = hour % 24;

            return string.Format("{0,2:D2}:{1,2:D2}:{2,2:D2}", hour, min, sec);
        }

        private TimeHelper JoinDateTimeToTimeHelper(string joinTime)
        {
            TimeHelper timeHelper = new TimeHelper();

            // Strings shorter than 8 characters, or null, return a default TimeHelper. Otherwise
            // the first 8 characters are converted to bytes, which are folded big-endian with the
            // first byte most significant: bytes 01 00 give 256.
            if (!string.IsNullOrEmpty(joinTime) && joinTime.Length >= 8)
            {
                byte[] ntpTime = BaseFunctions.ConvertStringToByteArray(joinTime.Substring(0, 8));

                long time = 0;

                foreach (byte timeByte in ntpTime)
                {
                    time <<= 8;
                    time += timeByte;
                }

                // The subtracted difference is 63072000. The shifted value is then scaled by
                // 32000, the same ticks-per-second factor PrintFormatTime divides by, before being
                // wrapped as a TIME_VALUE.
                time -= 2145916800 - 2082844800;    // ntp timestamp = 1901 - 2036, diag timestamp = 1997 - 2032   

                time *= 32000;

                timeHelper = new TimeHelper(SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIME_VALUE, time);
            }

            return timeHelper;
        }


        private string JoinDateTimeToString(string joinTime)
        {
            TimeHelper timeHelper = JoinDateTimeToTimeHelper(joinTime);

            // Uses the current culture's short date and long time patterns and its AM/PM
            // designators, so the text depends on the machine's regional settings.
            string text = timeHelper.ToString(SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIME_VALUE,
                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern,
                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator);

            return text;
        }

        private string RawComLatencyToReadableText(string comLatency)
        {
            string textValueRaw = string.Empty;

            // A null or empty latency is treated as 0. A string that Convert.ToInt32 cannot parse,
            // such as "12.5", leaves the result empty because the exception is swallowed. "1500"
            // prints as 1.500 plus the seconds label, with the decimal separator taken from the
            // current culture.
            if (comLatency == null || comLatency == string.Empty)
            {
                comLatency = "0";            // when no value is available set 0ms
            }

            try
            {
                double latencyValue = Convert.ToInt32(comLatency) * _LatencyScaleFactor;

                textValueRaw = string.Format("{0:0.000}", latencyValue) + " " + GetPrintLabel(enumTLO.en_unit_code_s);
            }
            catch
            {
            }

            return textValueRaw;
        }

        private string ReliabilityToReadableText(string reliability)
        {
            // The reliability string is never parsed, only suffixed: "97" becomes "97 " plus the
            // percent label, and null or empty becomes "0" with the label.
            if (reliability == null || reliability == string.Empty)
            {
                reliability = "0";          // when no value is availbale set 0%
            }

            reliability = reliability + " " + GetPrintLabel(enumTLO.en_unit_code_percent);

            return reliability;
        }

        private string RawRssiToReadableNumber(int rssi)
        {
            // Set RSSI to readable number (63 instead of -63 dB)
            if (rssi > 127)
            {
                rssi = rssi - 256;
            }

            return rssi.ToString() + " " + this.GetPrintLabel(enumTLO.label_unit_code_db);
        }

        #endregion


        private PrintVariable GetEnumVariable(enumTLO tlo)
        {
            // Reads the variable's numeric value, then its enumeration list, finds the list item
            // whose value matches, and reads that item's label string as the displayed value. If
            // an attribute is missing or of another type, the value stays empty and only the label
            // is shown.
            PrintVariable printVariable = new PrintVariable(this.GetPrintLabel(tlo));

            int iAttributeId = 0;

            Types.IAttributeValueBase attrValue = this.StartAttributeObserving(tlo.ToString(), null, this._onOffline, (short)DeviceDriverAccess.Functions.eAttrVariable.Value, out iAttributeId);

            if (attrValue != null && attrValue is Types.IAttrValueEnum1)
            {
                this._deviceDriver.StopObserve(iAttributeId, this._onOffline, null);

                Types.IAttrValueEnum1 enumValue = (Types.IAttrValueEnum1)attrValue;

                // The current value is a byte and is widened to UInt16 for comparison with the
                // list item values.
                byte value = enumValue.GetValue();

                attrValue = this.StartAttributeObserving(tlo.ToString(), null, this._onOffline, (short)DeviceDriverAccess.Functions.eAttrVariable.Enums, out iAttributeId);

                if (attrValue != null && attrValue is Types.IAttrValueEnumList)
                {
                    this._deviceDriver.StopObserve(iAttributeId, this._onOffline, null);

                    Types.IAttrValueEnumList enumListValue = (Types.IAttrValueEnumList)attrValue;

                    ushort iEnum = 0;
                    // The loop stops at the first list item whose value equals the current byte,
                    // leaving iEnum pointing at that item's label.
                    for (; iEnum < enumListValue.GetItemCount(); iEnum++)
                    {
                        if (enumListValue.GetItem_Value(iEnum) == (System.UInt16)value)
                        {
                            break;
                        }
                    }

                    Types.tAttributeFlags attributeFlags = 0;
                    Types.tParamFlags paramFlags = 0;

                    // The item label is itself an attribute reference, so it is observed through
                    // the driver to get the localized text. The observation is stopped again once
                    // a string value has come back.
                    attrValue = this._deviceDriver.StartObserve(enumListValue.GetItem_Label(iEnum), this._onOffline, null, out attributeFlags, out paramFlags);

                    if (attrValue != null && attrValue is Types.IAttrValueStringId)
                    {
                        this._deviceDriver.StopObserve(enumListValue.GetItem_Label(iEnum), this._onOffline, null);

                        printVariable.Value = ((Types.IAttrValueStringId)attrValue).GetValueString();
                    }
                }
            }

            return printVariable;
        }

        private PrintVariable GetRealVariable(enumTLO tlo)
        {
            // Reads a REAL value in the current on/offline mode and prints it with its default
            // ToString. If the attribute is missing or of another type, the value stays empty.
            PrintVariable printVariable = new PrintVariable(this.GetPrintLabel(tlo));

            int iAttributeId = 0;

            Types.IAttributeValueBase attrValue = this.StartAttributeObserving(tlo.ToString(), null, this._onOffline, (short)DeviceDriverAccess.Functions.eAttrVariable.Value, out iAttributeId);

            if (attrValue != null && attrValue is Types.IAttrValueReal4)
            {
                this._deviceDriver.StopObserve(iAttributeId, this._onOffline, null);

                Types.IAttrValueReal4 realValue = (Types.IAttrValueReal4)attrValue;

                printVariable.Value = realValue.GetValue().ToString();
            }

            return printVariable;
        }

        private PrintVariable[] GetPrintVariableLabels(params enumTLO[] labelTlos)
        {
            // Returns one PrintVariable per TLO in the given order, each with its resolved label
            // and an empty value. This order defines the column order that SetPrintVariableValues
            // must follow.
            PrintVariable[] printVariables = new PrintVariable[labelTlos.Length];

            for (int iLabel = 0; iLabel < labelTlos.Length; iLabel++)
            {
                printVariables[iLabel] = new PrintVariable(this.GetPrintLabel(labelTlos[iLabel]));
            }

            return printVariables;
        }

        private void SetPrintVariableValues(PrintVariable[] variables, params string[] values)
        {
            // Values are assigned by position, so values must have at least as many entries as
            // variables. Surplus values are ignored, and null values become empty strings through
            // the Value setter.
            for (int iLabel = 0; iLabel < variables.Length; iLabel++)
            {
                variables[iLabel].Value = values[iLabel];
            }
        }

        private XmlElement AppendMenu(XmlElement parent, string menuLabel, params PrintVariable[] printVariables)
        {
            // Each menu is a DocumentVariables element with a namespaced name attribute. It is
            // appended to parent and then receives one DocumentVariable child per print variable,
            // in array order. The returned element lets callers nest further menus beneath it.
            XmlElement menuElement = this._xml.CreateElement(MenuPrinter._FDTDocumentationDocumentVariables, _DTMDocumentationSchema);
            menuElement.SetAttribute(MenuPrinter._FDTDocumentAttributeName, "x-schema:FDTDataTypesSchema.xml", menuLabel);
            parent.AppendChild(menuElement);

            foreach (PrintVariable printVariable in printVariables)
            {
                this.AppendVariable(menuElement, printVariable);
            }

            return menuElement;
        }

        private void AppendVariable(XmlElement parent, PrintVariable variable)
        {
            XmlElement variableElement = this._xml.CreateElement(MenuPrinter._FDTDocumentationDocumentVariable, _DTMDocumentationSchema);
            parent.AppendChild(variableElement);
            variableElement.SetAttribute(MenuPrinter._FDTDocumentAttributeName, "x-schema:FDTDataTypesSchema.xml", variable.Label);
            // The display attribute holds ValueUnit, so the shown text is the value, followed by
            // the unit in brackets when a unit was set.
            variableElement.SetAttribute(MenuPrinter._FDTDocumentAttributeDisplay, "x-schema:FDTDataTypesSchema.xml", variable.ValueUnit);
        }

        /// <summary>
        /// Holds one label, value and unit triple for output. Null inputs are stored as empty
        /// strings, so Label and ValueUnit never return null.
        /// </summary>
        private class PrintVariable
        {
            private string _label = string.Empty;
            private string _value = string.Empty;
            private string _unit = string.Empty;

            public PrintVariable(string label, string value, string unit)
            {
                if (label != null)
                {
                    this._label = label;
                }

                if (value != null)
                {
                    this._value = value;
                }

                if (unit != null)
                {
                    this._unit = unit;
                }
            }

            public PrintVariable(string label, string value)
                : this(label, value, null)
            {
            }

            public PrintVariable(string label)
                : this(label, null, null)
            {
            }

            public string Label
            {
                get
                {
                    return this._label;
                }
            }

            public string Value
            {
                set
                {
                    if (value == null)
                    {
                        this._value = string.Empty;
                    }
                    else
                    {
                        this._value = value;
                    }
                }
            }

            public string ValueUnit
            {
                get
                {
                    string value = this._value;

                    // An empty unit leaves the value untouched; with value "4" and unit "mA" the
                    // result would be "4 [mA]".
                    if (this._unit != string.Empty)
                    {
                        value += " [" + this._unit + "]";
                    }

                    return value;
                }
            }
        }

        #region Some DeviceDriver Functions

        private string GetPrintLabel(enumTLO tlo)
        {
            int iAttributeId = 0;

            // Labels are always read from the offline data set, whatever _onOffline says. An
            // unknown TLO, or a label that is not a string, yields an empty string.
            Types.IAttributeValueBase value = this.StartAttributeObserving(tlo.ToString(), null, Types.eOnOfflineIdx.Offline, (short)DeviceDriverAccess.Functions.eAttrVariable.Label, out iAttributeId);

            string result = null;

            if (value != null && value is Types.IAttrValueStringId)
            {
                result = ((Types.IAttrValueStringId)value).GetValueString();

                this._deviceDriver.StopObserve(iAttributeId, Types.eOnOfflineIdx.Offline, null);
            }

            if (result == null)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Returns whether the engineering mode is enabled.
        /// </summary>
        private bool IsEngineeringModeEnabled()
        {
            bool engEnabled = false;

            int iAttributeId = 0;

            // The value is read from the offline data set. Any non-zero enum value counts as
            // enabled, while a missing or mistyped attribute yields false, which in offline mode
            // suppresses the whole engineering menu.
            Types.IAttributeValueBase value = this.StartAttributeObserving(enumTLO.var_engineering_mode.ToString(), null, Types.eOnOfflineIdx.Offline, (short)DeviceDriverAccess.Functions.eAttrVariable.Value, out iAttributeId);

            if (value != null && value is Types.IAttrValueEnum1)
            {
                this._deviceDriver.StopObserve(iAttributeId, Types.eOnOfflineIdx.Offline, null);

                Types.IAttrValueEnum1 engVar = (Types.IAttrValueEnum1)value;

                engEnabled = (engVar.GetValue() != 0);
            }

            return engEnabled;
        }

        /// <summary>
        /// This function enables the observation of a given variable and returns the AttributValue.
        /// </summary>
        /// <param name="strVarName">Read only variable</param>
        /// <param name="Callback">Callback if variable will be change. When Callback is NULL</param>
        /// <param name="onoffline">Only Online or offline communication</param>
        /// <param name="attrType">Attribut type of variable to observe</param>
        /// <param name="iAttrId">Return value - Attribut ID that can be used to stop observe</param>
        /// <returns>AttributValue of variable</returns>
        private Types.IAttributeValueBase StartAttributeObserving(string strVarName, Types.tObserverCallBack Callback, Types.eOnOfflineIdx onoffline, short attrType, out int iAttrId)
        {
            Types.IAttributeValueBase returnValue = null;

            Types.tAttributeFlags penAttributeFlags = 0;	// *penAttributeFlags - Filled with the actual value of the attribute flags.
            Types.tParamFlags penParamFlags = 0;	// *penParamFlags - Filled with the actual value of the parameter flags.

            // A zero attribute ID means the variable or its attribute was not found. In that case
            // no observation is started, null is returned, and iAttrId stays 0.
            iAttrId = this.GetAttribute(strVarName, attrType);

            if (iAttrId != 0)
            {
                returnValue = this._deviceDriver.StartObserve(
                    iAttrId,
                    onoffline,
                    Callback,
                    out penAttributeFlags,
                    out penParamFlags);
            }

            return returnValue;
        }

        /// <summary>
        /// This function returns the attribut ID of teh variable and used attribut.
        /// If there is no variable/attribut combination is return value zero(0).
        /// With this attribut id the interface functions can be aproached.
        /// </summary>
        /// <param name="variableName">Read only variable</param>
        /// <param name="attr">Attribut that shoul be read or changed</param>
        /// <returns>Attribut ID of variable/attribut</returns>
        private int GetAttribute(string variableName, short attr)
        {
            // Resolution takes two steps: name to TLO ID, then TLO ID plus attribute kind to
            // attribute ID. A zero at either step, or a released driver, yields 0.
            int returnValue = 0;

            if (this._deviceDriver != null)
            {
                short varId = this._deviceDriver.GetTLOId(variableName);

                if (varId != 0)
                {
                    returnValue = this._deviceDriver.GetTLOAttributeId(varId, attr);
                }
            }

            return returnValue;
        }
        #endregion Some DeviceDriver Functions
    }
}
