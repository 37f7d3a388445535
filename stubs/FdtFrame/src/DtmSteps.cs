// Stand-in for the FDT frame application (see Program.cs): the steps on the DTM last opened that a frame and the
// DTM's own screens take, and the frame's log that the steps wait on:
//     upload | download       IDtmOnlineParameter Upload/DownloadRequest, waiting for OnUpload/DownloadFinished
//     document FUNCTION       IDtmDocumentation.GetDocumentation of the function (4, 2, 9...)
//     read NAME               a device-driver DTM's variable NAME read online (what its screen shows)
//     set NAME VALUE          a device-driver DTM's variable NAME set offline
//     method NAME             a device-driver DTM's method NAME run online, waiting for its end
//     wait TEXT [MS]          waits until the log holds a line with TEXT (default 60000 ms)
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
                    Read(dtm, next());
                    return true;
                case "set":
                    string name = next();
                    Driver(dtm).ValueMenuItemSetValue(Attribute(dtm, name, ValueKind), eOnOfflineIdx.Offline, next(),
                        (value, flags, id, index) => Log("set " + name + ": " + flags));
                    return true;
                case "method":
                    Method(dtm, next());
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
            bool answered = read.WaitOne(DefaultWaitMs);
            driver.StopObserve(attribute, eOnOfflineIdx.online, observer);
            Log("read " + name + ": " + (answered ? text : "no value within " + DefaultWaitMs + " ms"));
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
