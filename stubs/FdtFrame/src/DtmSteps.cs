// Stand-in for the FDT frame application (see Program.cs): the steps on the DTM last opened that a frame and the
// DTM's own screens take, and the frame's log that the steps wait on:
//     upload | download       IDtmOnlineParameter Upload/DownloadRequest, waiting for OnUpload/DownloadFinished
//     document FUNCTION       IDtmDocumentation.GetDocumentation of the function (4, 2, 9...)
//     read NAME [offline]     a device-driver DTM's variable NAME read online (what its screen shows), or its
//                            offline value
//     set NAME VALUE [online] a device-driver DTM's variable NAME set (offline, or online), VALUE taken as the
//                            variable's type
//     method NAME             a device-driver DTM's method NAME run online, waiting for its end
//     wait TEXT [MS]          waits until the log holds a line with TEXT (default 60000 ms)
//     sleep MS                waits MS ms (for a job the DTM runs on its own)
//     dialogs on|off          IDtm.PrivateDialogEnabled: off, the DTM reports its questions to the frame instead
// The screens of a device-driver DTM reach its driver through the DTM's DeviceDriver; the steps do the same.
using System;
using System.Collections.Generic;
using System.Threading;
using DeviceDriverAccess;
using Jigfdt.Fdt100;
using Types;

namespace FdtFrame
{
    public sealed class DtmSteps
    {
        /// <summary>Attribute kind of a variable's value and of a method's execution (the driver's numbers).</summary>
        private const short ValueKind = (short)Functions.eAttrVariable.Value;
        private const short ExecutionKind = (short)Functions.eAttrMethod.attrtype_method_execution;
        private const int DefaultWaitMs = 60000;

        /// <summary>How long a read may take: the DTM ends it itself (answer, error, or the end of its busy
        /// retries with their dialog).</summary>
        private const int ReadWaitMs = 300000;

        private readonly List<string> _lines = new List<string>();
        private readonly Action<string> _print;
        private int _invokeCount;

        public DtmSteps(Action<string> print)
        {
            _print = print;
        }

        /// <summary>Prints the line and keeps it for <see cref="Wait"/>.</summary>
        public void Log(string line)
        {
            lock (_lines)
            {
                _lines.Add(line);
                Monitor.PulseAll(_lines);
            }
            _print(line);
        }

        /// <summary>Waits until a line logged (from the index from on) holds the text; the line, or null after
        /// timeoutMs.</summary>
        public string Wait(string text, int timeoutMs, int from = 0)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_lines)
            {
                while (true)
                {
                    for (; from < _lines.Count; from++)
                    {
                        if (_lines[from].Contains(text))
                        {
                            return _lines[from];
                        }
                    }
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_lines, left))
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>Runs the step on the DTM; false where the step is not one of these.</summary>
        public bool Run(IDtm dtm, string tag, string step, Func<string> next, Func<bool> more)
        {
            switch (step)
            {
                case "upload":
                case "download":
                    UpDownload(dtm, tag, step == "upload");
                    return true;
                case "document":
                    string call = "<FDT xmlns=\"x-schema:FDTFunctionCallSchema.xml\"><FunctionCall functionId=\"" + next() + "\"/></FDT>";
                    Log("GetDocumentation: " + ((IDtmDocumentation)dtm).GetDocumentation(call));
                    return true;
                case "read":
                    string variable = next();
                    if (more() && next() == "offline")
                    {
                        ReadOffline(dtm, variable);
                    }
                    else
                    {
                        Read(dtm, variable);
                    }
                    return true;
                case "set":
                    string name = next(), newValue = next();
                    Set(dtm, name, newValue, more() && next() == "online" ? eOnOfflineIdx.online : eOnOfflineIdx.Offline);
                    return true;
                case "method":
                    Method(dtm, next());
                    return true;
                case "sleep":
                    Thread.Sleep(int.Parse(next()));
                    return true;
                case "dialogs":
                    Log("PrivateDialogEnabled: " + dtm.PrivateDialogEnabled(next() == "on"));
                    return true;
                case "wait":
                    string text = next();
                    int timeout = more() ? int.Parse(next()) : DefaultWaitMs;
                    Log("wait " + text + ": " + (Wait(text, timeout) != null ? "seen" : "not seen within " + timeout + " ms"));
                    return true;
                default:
                    return false;
            }
        }

        private void UpDownload(IDtm dtm, string tag, bool upload)
        {
            string name = upload ? "Upload" : "Download";
            string invokeId = name.ToLowerInvariant() + "-" + Interlocked.Increment(ref _invokeCount);
            int from = LineCount();
            var online = (IDtmOnlineParameter)dtm;
            bool started = upload ? online.UploadRequest(invokeId) : online.DownloadRequest(invokeId);
            Log(name + "Request " + invokeId + ": " + started);
            if (started && Wait("On" + name + "Finished " + tag + " " + invokeId, DefaultWaitMs, from) == null)
            {
                Log(name + "Request " + invokeId + ": not finished within " + DefaultWaitMs + " ms");
            }
        }

        /// <summary>Observes the variable online (the driver reads it from the device) and logs the value it gives.</summary>
        private void Read(IDtm dtm, string name)
        {
            IDeviceDriver driver = Driver(dtm);
            int attribute = Attribute(dtm, name, ValueKind);
            var read = new ManualResetEvent(false);
            string text = null;
            tObserverCallBack observer = (value, attrFlags, paramFlags, id, index) =>
            {
                if ((attrFlags & tAttributeFlags.ATTRFLAG_VALUE_NOT_READ) == 0 || (paramFlags & (tParamFlags.ComError | tParamFlags.FLAG_ACTION_ERR)) != 0)
                {
                    var single = value as IAttrValueSingleValueBase;
                    text = (single == null ? "" : single.GetValueString()) + " (" + paramFlags + ")";
                    read.Set();
                }
            };
            tAttributeFlags flags;
            tParamFlags parameterFlags;
            driver.StartObserve(attribute, eOnOfflineIdx.online, observer, out flags, out parameterFlags);
            bool answered = read.WaitOne(ReadWaitMs);
            driver.StopObserve(attribute, eOnOfflineIdx.online, observer);
            Log("read " + name + ": " + (answered ? text : "no value within " + ReadWaitMs + " ms"));
        }

        private void ReadOffline(IDtm dtm, string name)
        {
            tAttributeFlags flags;
            tParamFlags parameterFlags;
            var value = Driver(dtm).TriggerObserve(Attribute(dtm, name, ValueKind), eOnOfflineIdx.Offline, out flags, out parameterFlags) as IAttrValueSingleValueBase;
            Log("read " + name + " offline: " + (value == null ? "" : value.GetValueString()));
        }

        /// <summary>Sets the variable to the text converted to the type of its value, as a screen hands it over.</summary>
        private void Set(IDtm dtm, string name, string text, eOnOfflineIdx index)
        {
            IDeviceDriver driver = Driver(dtm);
            int attribute = Attribute(dtm, name, ValueKind);
            tAttributeFlags flags;
            tParamFlags parameterFlags;
            IAttributeValueBase current = driver.TriggerObserve(attribute, index, out flags, out parameterFlags);
            var getValue = current == null ? null : current.GetType().GetMethod("GetValue", Type.EmptyTypes);
            object value = getValue == null ? text : Convert.ChangeType(text, getValue.ReturnType, System.Globalization.CultureInfo.InvariantCulture);
            var written = new ManualResetEvent(false);
            driver.ValueMenuItemSetValue(attribute, index, value, (result, resultFlags, id, onOffline) =>
            {
                Log("set " + name + ": " + resultFlags);
                written.Set();
            });
            written.WaitOne(DefaultWaitMs);
        }

        private void Method(IDtm dtm, string name)
        {
            var finished = new ManualResetEvent(false);
            eMethodExecStatus result = eMethodExecStatus.idle;
            Driver(dtm).MethodMenuItemExecute(Attribute(dtm, name, ExecutionKind), eOnOfflineIdx.online, status =>
            {
                result = status;
                finished.Set();
            });
            Log("method " + name + ": " + (finished.WaitOne(DefaultWaitMs * 2) ? result.ToString() : "not finished"));
        }

        private int LineCount()
        {
            lock (_lines)
            {
                return _lines.Count;
            }
        }

        private static IDeviceDriver Driver(IDtm dtm)
        {
            var property = dtm.GetType().GetProperty("DeviceDriver");
            if (property == null)
            {
                throw new InvalidOperationException(dtm.GetType().Name + " has no device driver");
            }
            return (IDeviceDriver)property.GetValue(dtm, null);
        }

        private static int Attribute(IDtm dtm, string name, short kind)
        {
            IDeviceDriver driver = Driver(dtm);
            short tlo = driver.GetTLOId(name);
            if (tlo == 0)
            {
                throw new ArgumentException("the driver has no " + name);
            }
            return driver.GetTLOAttributeId(tlo, kind);
        }
    }
}
