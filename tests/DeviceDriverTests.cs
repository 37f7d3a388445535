/*
 * Tests a gateway device driver against an in-process host that stands in for its SDK manager,
 * user interaction, DD information and HART transport. The host records each command number handed
 * to Transfer and answers from a dictionary of scripted responses, giving null for any command not
 * scripted. xUnit builds a new DeviceDriverTests instance per test, so each test gets a fresh
 * driver that is initialized with the host, started, and disconnected on dispose. Tests look
 * attributes up by TLO name and slot, set values offline, switch the connection online to drive
 * reads and methods through the host, and wait on events for callbacks that arrive asynchronously.
 * A separate class checks ini-file reading, where the file ends in an MD5 checksum of everything
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DeviceDriver;
using SDKTYPELIBLib;
using Types;
using Xunit;

namespace Tests
{
    /// <summary>The host the gateway driver runs in: SDK manager, user interaction and a scripted HART device.</summary>
    class DriverTestHost : ISDKManager, ISDKOnlineRequest, ISDKUserInteraction, ISDKDDInformation, IHartTransport
    {
        /// <summary>
        /// Scripted answers keyed by HART command number, returned unchanged to the driver; in
        /// these tests the first byte is the response code and the second the status, with data
        /// after them (e.g. {6, 0} yields LastResponseCode 6).
        /// </summary>
        public readonly Dictionary<ushort, byte[]> Responses = new Dictionary<ushort, byte[]>();
        /// <summary>
        /// Every command number the driver sent, in order, including commands that had no scripted
        /// answer.
        /// </summary>
        public readonly List<ushort> Sent = new List<ushort>();

        public byte[] Transfer(ushort usCmdNo, byte[] request)
        {
            // Recorded under a lock because online reads and methods finish on the driver's own
            // schedule, not on the test thread.
            lock (Sent)
            {
                Sent.Add(usCmdNo);
            }
            byte[] response;
            // An unscripted command yields null; FailedTransferMarksTheCommunicationError relies
            // on this to produce a communication error.
            return Responses.TryGetValue(usCmdNo, out response) ? response : null;
        }

        /// <summary>
        /// The host answers as its own DD information; DD processing, object IDs and observers are
        /// not provided.
        /// </summary>
        public ISDKDDInformation DDInformation { get { return this; } }
        public ISDKDDProcessing DDProcessing { get { return null; } }
        public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccess, string strDDIdentifier) { return null; }
        public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID) { return null; }
        public enumSDKQueryDisconnectResult DestroyModule(string moduleID) { return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT; }
        public void RequestOnlineConnection(string moduleID, bool bRequest, object varArgument) { }
        public void ErrorMessage(string moduleID, string strMessage) { }
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Records the text and returns the default button, so no dialog ever waits for a user.
        /// </summary>
        public enumSDKMessageBoxButton MessageBox(string moduleID, string strText, enumSDKMessageBoxTypes enType, enumSDKMessageBoxButtonGroup enButtons, enumSDKMessageBoxButton enDefaultButton) { Messages.Add(strText); return enDefaultButton; }
        public bool PrivateDialogEnabled() { return false; }
        public void ProgressBar(string moduleID, string strText, short shPercent, bool bVisible) { }
        /// <summary>
        /// Points the driver at the test output directory.
        /// </summary>
        public string DataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        public string LanguageIdentifier { get { return "en"; } }
        public string CompilationTime { get { return "2020-01-01"; } }
    }

    public class DeviceDriverTests : IDisposable
    {
        readonly DriverTestHost _host = new DriverTestHost();
        readonly CDeviceDriver _driver = new CDeviceDriver();

        /// <summary>
        /// The driver is given the host in Initialize and only then started;
        /// PersistentDataRestoresTheOfflineValues builds its second driver in the same order.
        /// </summary>
        public DeviceDriverTests()
        {
            _driver.Initialize("module", 0, null, _host);
            _driver.StartDeviceDriver();
        }

        /// <summary>
        /// Disconnecting here ends the driver of each test, since every test has its own instance.
        /// </summary>
        public void Dispose()
        {
            _driver.Disconnect();
        }

        /// <summary>
        /// Resolves a TLO name to its id, then to the id of one attribute slot of it; the slot enum
        /// is passed as a short.
        /// </summary>
        int Attr(string tlo, DeviceDriverAccess.Functions.eAttrVariable slot)
        {
            return _driver.GetTLOAttributeId(_driver.GetTLOId(tlo), (short)slot);
        }

        /// <summary>
        /// Starts observing and drops the returned flags; a null observer just fetches the
        /// attribute object.
        /// </summary>
        IAttributeValueBase Observe(string tlo, DeviceDriverAccess.Functions.eAttrVariable slot, eOnOfflineIdx idx, tObserverCallBack observer)
        {
            tAttributeFlags attrFlags;
            tParamFlags paramFlags;
            return _driver.StartObserve(Attr(tlo, slot), idx, observer, out attrFlags, out paramFlags);
        }

        [Fact]
        public void DataSetHoldsEveryTloWithLabelsInTwoLanguages()
        {
            short id = 1;
            // Walks TLO ids from 1 upward until GetTLOKind reports unknown, so id ends one past
            // the last TLO.
            for (; _driver.GetTLOKind(id) != eTLOKind.eTKUnknown; id++)
            {
                Assert.NotEqual(0, _driver.GetTLOAttributeId(id, 0));
            }
            // The data set must hold more than a thousand TLOs.
            Assert.True(id > 1000, "TLOs: " + id);
            // An unknown name maps to the INVALID index rather than throwing.
            Assert.Equal(DeviceDriverAccess.DDUIObjectIdx.INVALID, (DeviceDriverAccess.DDUIObjectIdx)_driver.GetTLOId("no_such_tlo"));

            CAttrVarLabel label = (CAttrVarLabel)Observe("var_temporary_join_key_1", DeviceDriverAccess.Functions.eAttrVariable.Label, eOnOfflineIdx.Offline, null);
            string english = label.GetValue();
            // Switching to German must change the same label object's text, and that text must
            // contain no '|'.
            _driver.OnLanguageIDChange("de");
            Assert.NotEqual(english, label.GetValue());
            Assert.DoesNotContain("|", label.GetValue());
        }

        /// <summary>
        /// Value and expected HART bytes pairs: integers are big-endian (0x1234 → 12 34), negatives
        /// two's complement (-2 → FE), Real4 IEEE single (1.5 → 3F C0 00 00), ASCII zero-padded to
        /// its length, and the date day, month, year minus 1900 (2009 → 109).
        /// </summary>
        public static IEnumerable<object[]> Values()
        {
            yield return new object[] { new CAttrVarValueUInt1(0xA5), new byte[] { 0xA5 } };
            yield return new object[] { new CAttrVarValueUInt2(0x1234), new byte[] { 0x12, 0x34 } };
            yield return new object[] { new CAttrVarValueUInt3(0x123456), new byte[] { 0x12, 0x34, 0x56 } };
            yield return new object[] { new CAttrVarValueUInt4(0x12345678), new byte[] { 0x12, 0x34, 0x56, 0x78 } };
            yield return new object[] { new CAttrVarValueInt1(-2), new byte[] { 0xFE } };
            yield return new object[] { new CAttrVarValueInt4(-2), new byte[] { 0xFF, 0xFF, 0xFF, 0xFE } };
            yield return new object[] { new CAttrVarValueReal4(1.5f), new byte[] { 0x3F, 0xC0, 0x00, 0x00 } };
            yield return new object[] { new CAttrVarValueEnum1(3), new byte[] { 3 } };
            yield return new object[] { new CAttrVarValueEnum2(0x4445), new byte[] { 0x44, 0x45 } };
            yield return new object[] { new CAttrVarValueEnum4(7), new byte[] { 0, 0, 0, 7 } };
            yield return new object[] { new CAttrVarValueBitEnum1(0x81), new byte[] { 0x81 } };
            yield return new object[] { new CAttrVarValueAsciiString("AB", 4), new byte[] { 0x41, 0x42, 0, 0 } };
            // Packed ASCII keeps the low six bits of each character: A B C D → 000001 000010
            // 000011 000100 → 04 20 C4, four characters in three bytes.
            yield return new object[] { new CAttrVarValuePackedAsciiString("ABCD", 3), new byte[] { 0x04, 0x20, 0xC4 } };
            yield return new object[] { new CAttrVarValueOctetString(new byte[] { 1, 2 }, 2), new byte[] { 1, 2 } };
            yield return new object[] { new CAttrVarValueDate(24, 12, 2009), new byte[] { 24, 12, 109 } };
            yield return new object[] { new CAttrVarValueUInt4IPV4Address("192.168.1.2"), new byte[] { 192, 168, 1, 2 } };
        }

        [Theory]
        [MemberData(nameof(Values))]
        public void ValueRoundTripsThroughItsHartBytes(CAttrVarValue value, byte[] expected)
        {
            Assert.Equal(expected, value.GetValueBytes());

            CAttrVarValue back = (CAttrVarValue)value.Copy();
            // The bytes sit one place into a larger frame, so decoding has to start at index and
            // advance it exactly to the frame's end.
            byte[] frame = new byte[expected.Length + 1];
            expected.CopyTo(frame, 1);
            int index = 1;
            Assert.True(back.SetValueBytes(frame, ref index));
            Assert.Equal(frame.Length, index);
            Assert.Equal(value.GetValueString(), back.GetValueString());

            // Starting past the end of a one-byte buffer must fail instead of reading out of
            // range.
            index = 2;
            Assert.False(back.SetValueBytes(new byte[] { 0 }, ref index));
        }

        [Fact]
        public void ValueRefusesWrongTypeAndOutOfRange()
        {
            CAttrVarValueUInt1 value = new CAttrVarValueUInt1(1);
            // UInt1 takes numbers 0..255 only: text and 300 are refused, 200 accepted.
            Assert.False(value.CheckTypeAndRange("text"));
            Assert.False(value.CheckTypeAndRange(300));
            Assert.True(value.CheckTypeAndRange(200));
            // A two-character ASCII value refuses a three-character string.
            Assert.False(new CAttrVarValueAsciiString("", 2).CheckTypeAndRange("ABC"));
        }

        [Fact]
        public void ValidityAndHandlingFollowTheirExpressions()
        {
            // Valid and writable only while the polling address is set in software (setting != 0).
            CAttrVarValidity validity = (CAttrVarValidity)Observe("var_hart_polling_address", DeviceDriverAccess.Functions.eAttrVariable.Validity, eOnOfflineIdx.Offline, null);
            CAttrVarHandling handling = (CAttrVarHandling)Observe("var_hart_polling_address", DeviceDriverAccess.Functions.eAttrVariable.Handling, eOnOfflineIdx.Offline, null);
            // The setting variable is the operand of both the validity and the handling
            // expression.
            int setting = Attr("var_hart_polling_address_setting", DeviceDriverAccess.Functions.eAttrVariable.Value);

            _driver.ValueMenuItemSetValue(setting, eOnOfflineIdx.Offline, (byte)0, null);
            Assert.False(validity.GetValue());
            Assert.Equal(eHandling.Read, handling.GetValue());

            _driver.ValueMenuItemSetValue(setting, eOnOfflineIdx.Offline, (byte)1, null);
            Assert.True(validity.GetValue());
            Assert.Equal(eHandling.Read | eHandling.Write, handling.GetValue());
        }

        [Fact]
        public void ObservedValidityIsToldWhenItsOperandChanges()
        {
            List<bool> seen = new List<bool>();
            // The observer is called once when observing starts (the first false), then once per
            // change of the operand.
            Observe("var_hart_polling_address", DeviceDriverAccess.Functions.eAttrVariable.Validity, eOnOfflineIdx.Offline,
                (v, a, p, id, idx) => seen.Add(((CAttrVarValidity)v).GetValue()));
            int setting = Attr("var_hart_polling_address_setting", DeviceDriverAccess.Functions.eAttrVariable.Value);
            _driver.ValueMenuItemSetValue(setting, eOnOfflineIdx.Offline, (byte)1, null);
            _driver.ValueMenuItemSetValue(setting, eOnOfflineIdx.Offline, (byte)0, null);
            // Two changes of the setting give exactly three calls: initial false, true, false.
            Assert.Equal(new[] { false, true, false }, seen);
        }

        [Fact]
        public void ObserverHearsOfANewValue()
        {
            List<string> seen = new List<string>();
            Observe("var_descriptor", DeviceDriverAccess.Functions.eAttrVariable.Value, eOnOfflineIdx.Offline,
                (v, a, p, id, idx) => seen.Add(((CAttrVarValue)v).GetValueString()));
            _driver.ValueMenuItemSetValue(Attr("var_descriptor", DeviceDriverAccess.Functions.eAttrVariable.Value), eOnOfflineIdx.Offline, "PUMP 7", null);
            // Only the last notification is checked, since the start of observing also notifies.
            Assert.Equal("PUMP 7", seen[seen.Count - 1]);
        }

        [Fact]
        public void SelfTestMethodSendsCommand41()
        {
            // Response code 0 and status 0, with no data.
            _host.Responses[41] = new byte[] { 0, 0 };
            // The method runs online, so the connection is reported online first.
            _driver.OnConnectionStatusChange("bus", enumSDKConnectionState.enumSDKConnectionState_ONLINE);
            ManualResetEvent finished = new ManualResetEvent(false);
            eMethodExecStatus result = eMethodExecStatus.idle;
            int method = _driver.GetTLOAttributeId(_driver.GetTLOId("method_perform_self_test"), (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution);

            // The status comes back through the callback, possibly on another thread; finished
            // lets the test wait up to 5 s.
            _driver.MethodMenuItemExecute(method, eOnOfflineIdx.online, s => { result = s; finished.Set(); });

            Assert.True(finished.WaitOne(5000));
            Assert.Equal(eMethodExecStatus.OK, result);
            // The self-test must send command 41 once and nothing else.
            Assert.Equal(new ushort[] { 41 }, _host.Sent.ToArray());
        }

        [Fact]
        public void MethodWithoutAJobReportsError()
        {
            eMethodExecStatus result = eMethodExecStatus.idle;
            int method = _driver.GetTLOAttributeId(_driver.GetTLOId("method_write_burst_list"), (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution);

            // Result is checked right after the call with no wait, so the error has to be reported
            // before MethodMenuItemExecute returns.
            _driver.MethodMenuItemExecute(method, eOnOfflineIdx.Offline, s => result = s);

            Assert.Equal(eMethodExecStatus.Error, result);
        }

        [Fact]
        public void PersistentDataRestoresTheOfflineValues()
        {
            int descriptor = Attr("var_descriptor", DeviceDriverAccess.Functions.eAttrVariable.Value);
            _driver.ValueMenuItemSetValue(descriptor, eOnOfflineIdx.Offline, "PUMP 7", null);
            CDeviceDriver restored = new CDeviceDriver();
            restored.Initialize("module", 0, null, _host);
            restored.StartDeviceDriver();

            // The second driver is filled only from the first driver's persistent data, so the
            // descriptor can only come from there.
            restored.SetPersistentData(_driver.GetPersistentData());

            tAttributeFlags attrFlags;
            tParamFlags paramFlags;
            Assert.Equal("PUMP 7", ((CAttrVarValue)restored.StartObserve(descriptor, eOnOfflineIdx.Offline, null, out attrFlags, out paramFlags)).GetValueString());
            restored.Disconnect();
        }

        /// <summary>
        /// Goes online and observes the value; answered is set once the value is read or an error
        /// flag appears, so failed reads release the wait too.
        /// </summary>
        CAttrVarValue ReadOnline(string tlo, ManualResetEvent answered)
        {
            _driver.OnConnectionStatusChange("bus", enumSDKConnectionState.enumSDKConnectionState_ONLINE);
            return (CAttrVarValue)Observe(tlo, DeviceDriverAccess.Functions.eAttrVariable.Value, eOnOfflineIdx.online,
                (v, a, p, id, idx) => { if ((a & tAttributeFlags.ATTRFLAG_VALUE_NOT_READ) == 0 || (p & (tParamFlags.ComError | tParamFlags.FLAG_ACTION_ERR)) != 0) answered.Set(); });
        }

        [Fact]
        public void ReadingAVariableSendsItsReadCommand()
        {
            // Two header bytes (code 0, status 0) followed by the 32-byte ASCII message.
            byte[] response = new byte[2 + 32];
            new CAttrVarValueAsciiString("HELLO", 32).GetValueBytes().CopyTo(response, 2);
            _host.Responses[12] = response;
            ManualResetEvent answered = new ManualResetEvent(false);

            CAttrVarValue message = ReadOnline("var_message", answered);

            Assert.True(answered.WaitOne(5000));
            Assert.Equal(new ushort[] { 12 }, _host.Sent.ToArray());
            Assert.Equal("HELLO", message.GetValueString());
            Assert.True(message.CommunicationSucceeded());
        }

        [Fact]
        public void MacAddressShowsTheSixBytesAfterTheResponseCodeAndStatus()
        {
            // After code and status come the six MAC bytes, shown as colon-separated hex:
            // 01:02:03:04:AB:06.
            _host.Responses[155] = new byte[] { 0, 0, 1, 2, 3, 4, 0xAB, 6 };
            ManualResetEvent answered = new ManualResetEvent(false);

            CAttrVarValue mac = ReadOnline("var_mac_address", answered);

            Assert.True(answered.WaitOne(5000));
            Assert.Equal("01:02:03:04:AB:06", mac.GetValueString());
        }

        [Fact]
        public void TriggeredObserverGetsTheReadValueOnce()
        {
            byte[] response = new byte[2 + 32];
            new CAttrVarValueAsciiString("AGAIN", 32).GetValueBytes().CopyTo(response, 2);
            _host.Responses[12] = response;
            _driver.OnConnectionStatusChange("bus", enumSDKConnectionState.enumSDKConnectionState_ONLINE);
            List<string> seen = new List<string>();
            ManualResetEvent answered = new ManualResetEvent(false);
            int message = Attr("var_message", DeviceDriverAccess.Functions.eAttrVariable.Value);
            tAttributeFlags attrFlags;
            tParamFlags paramFlags;

            ((DeviceDriverAccess.ISimpleObserve)_driver).TriggerObserve(message, eOnOfflineIdx.online,
                (v, a, p, id, idx) => { seen.Add(((CAttrVarValue)v).GetValueString()); answered.Set(); }, out attrFlags, out paramFlags);
            Assert.True(answered.WaitOne(5000));
            ManualResetEvent written = new ManualResetEvent(false);
            // The later online write signals through its own callback; the observer must not be
            // told of it.
            _driver.ValueMenuItemSetValue(message, eOnOfflineIdx.online, "LATER", (v, p, id, idx) => written.Set());

            Assert.True(written.WaitOne(5000));
            // Only the triggered read reached the observer, so seen holds just "AGAIN".
            Assert.Equal(new[] { "AGAIN" }, seen);
        }

        [Fact]
        public void ErrorResponseCodeMarksTheValue()
        {
            // Response code 6 with status 0: a device error rather than a failed transfer.
            _host.Responses[12] = new byte[] { 6, 0 };
            ManualResetEvent answered = new ManualResetEvent(false);

            CAttrVarValue message = ReadOnline("var_message", answered);

            Assert.True(answered.WaitOne(5000));
            Assert.Equal(6, message.LastResponseCode);
            Assert.NotEqual(tParamFlags.NONE, message.ParamFlags & tParamFlags.FLAG_ACTION_ERR);
        }

        [Fact]
        public void FailedTransferMarksTheCommunicationError()
        {
            // No answer is scripted for command 12, so Transfer returns null.
            ManualResetEvent answered = new ManualResetEvent(false);

            CAttrVarValue message = ReadOnline("var_message", answered);

            Assert.True(answered.WaitOne(5000));
            Assert.False(message.CommunicationSucceeded());
        }
    }
}

namespace Tests
{
    public class DeviceDriverIniFileTests
    {
        static string WriteIni(string body, bool bValidChecksum)
        {
            // The checksum covers the body and the "[Checksum]" header line, as UTF-8.
            string head = body + "[Checksum]\r\n";
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(head));
            if (!bValidChecksum)
            {
                // Flipping all bits of the first hash byte makes the stored checksum wrong while
                // the body stays the same.
                hash[0] ^= 0xFF;
            }
            string path = System.IO.Path.GetTempFileName();
            // The hash is written as uppercase hex without dashes, one line after the header.
            System.IO.File.WriteAllText(path, head + BitConverter.ToString(hash).Replace("-", "") + "\r\n");
            return path;
        }

        /// <summary>
        /// The comment line and the blank after "Maker" are in the body; the table still yields
        /// "Maker", so the name is trimmed and the comment ignored.
        /// </summary>
        const string Body = "[File Version]\r\nVersion = 1.0\r\n; maker table\r\n[Manufacturers]\r\n0x5D = Maker \r\n";

        [Fact]
        public void ManufacturerTableIsReadFromAnIntactFile()
        {
            string path = WriteIni(Body, true);
            IniFile.CIniFileDataBase db = new IniFile.CIniFileDataBase(path);
            // The file is deleted straight after construction, so the table is read in full by the
            // constructor.
            System.IO.File.Delete(path);

            Assert.True(db.ContainsId(0x5D));
            Assert.Equal("Maker", db.Name(0x5D));
        }

        [Fact]
        public void FileWithAWrongChecksumGivesNoTable()
        {
            string path = WriteIni(Body, false);
            IniFile.CIniFileDataBase db = new IniFile.CIniFileDataBase(path);
            System.IO.File.Delete(path);

            // With a wrong checksum the manufacturer table stays empty.
            Assert.False(db.ContainsId(0x5D));
        }

        [Fact]
        public void ValueIsFoundByKeyInItsSection()
        {
            string path = WriteIni(Body, true);
            // "file version" and "VERSION" still find [File Version] and Version, so sections and
            // keys match without regard to case.
            string version = IniFile.CIniFileReader.GetIniFileString(path, "file version", "VERSION", "none");
            // A key from another section is not found and the default comes back.
            string missing = IniFile.CIniFileReader.GetIniFileString(path, "Manufacturers", "Version", "none");
            System.IO.File.Delete(path);

            Assert.Equal("1.0", version);
            Assert.Equal("none", missing);
        }
    }
}
