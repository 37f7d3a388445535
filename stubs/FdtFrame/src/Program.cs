// Stand-in for the FDT frame application (the host program of the DTMs, which this machine lacks). It does the
// frame's part and no more: creates a DTM class from its assembly (no COM), hands it its IFdtContainer, runs the FDT
// sequence (Environment2, InitNew or Load, Config) and then the steps of its command line, in order, printing what
// comes back:
//   FdtFrame.exe --dtm ASSEMBLY --type CLASS [--tag SYSTEMTAG] [--load FILE.resx] STEP...
//     functions | information | parameters | channels    IDtm.GetFunctions, IDtmInformation, IDtmParameter, channels
//     child TAG [FILE]       the frame's HART device DTM (parameters FILE, default child-device.xml) below the
//                            first channel: ValidateAddChild, SetCommunication, OnAddChild
//     connect IP PORT POLL   the last child's ConnectRequest (HART-IP) on the channel
//     command N [HEX]        a HART command (FDT byteArray data) on the child's connection
//     disconnect             the child's DisconnectRequest
//     scan | topology-scan   FDT 1.2.1 channel scan (HART-IP bus category) | FDT 1.2 topology scan
//     screen FUNCTION [MS]   the function's user interface (ActiveX control) in a Form, closed after MS ms
//                            (default 0: by the user)
//     open FUNCTION [MS]     the same, but the steps after it run while the screen is open (the frame ends once
//                            it is closed)
//     close                  the open screen is closed (its texts printed, released)
//     click NAME             the user clicks the control NAME on the open screen (a check box toggles)
//     menu NAME [MS]         the user selects the menu NAME (label or DD name) in the open screen's menu tree; the
//                            texts the screen shows MS ms later are printed
//     save FILE.resx | release   (at the end the frame releases the DTMs it opened and has not released, children
//                            first)
//     dtm-child ASSEMBLY CLASS TAG [FILE.resx]  another DTM below the channel (Environment2, InitNew or Load of
//                            its saved data, Config, ValidateAddChild, SetCommunication, OnAddChild); the steps
//                            after it run on that DTM
//     slot CHANNEL           the channel (path) the next child, scan or dtm-child step uses (default: the first)
//     connect-module TAG     the last child's ConnectRequest by tag (protocol LBFB, a module on a backplane slot)
//     connect-hart TAG       the last child's ConnectRequest by tag (basic HART, a device on a module's channel)
//     and the steps of DtmSteps.cs
// A child DTM of another part runs below a channel through the same Frame.Open and Frame.AddChild.
using System;
using System.Collections.Generic;
using System.IO;
using Jigfdt.Fdt100;

namespace FdtFrame
{
    internal static class Program
    {
        private const int ScanTimeoutMs = 300000;
        private const int ScreenWaitMs = 30000;

        [STAThread]
        private static int Main(string[] args)
        {
            string dtmPath = null, typeName = null, tag = "DTM1", load = null;
            int i = 0;
            for (; i + 1 < args.Length && args[i].StartsWith("--"); i += 2)
            {
                switch (args[i])
                {
                    case "--dtm": dtmPath = args[i + 1]; break;
                    case "--type": typeName = args[i + 1]; break;
                    case "--tag": tag = args[i + 1]; break;
                    case "--load": load = args[i + 1]; break;
                    default: dtmPath = null; break;
                }
            }
            if (dtmPath == null || typeName == null)
            {
                Console.WriteLine("Usage: FdtFrame.exe --dtm ASSEMBLY --type CLASS [--tag SYSTEMTAG] [--load FILE.resx] STEP...");
                return 1;
            }
            var steps = new DtmSteps(Console.WriteLine);
            var frame = new Frame(steps.Log);
            IDtm dtm = frame.Open(dtmPath, typeName, tag, load);
            if (dtm == null)
            {
                return 2;
            }
            ChildDevice child = null;
            var screens = new List<System.Threading.Thread>();
            string dtmTag = tag, channelPath = null;
            while (i < args.Length)
            {
                string step = args[i++];
                if (child == null && (step == "connect" || step == "connect-module" || step == "connect-hart" || step == "command" || step == "disconnect"))
                {
                    Console.WriteLine(step + " needs a child step before it");
                    return 1;
                }
                Func<string> next = () => args[i++];
                Func<bool> more = () => i < args.Length && Array.IndexOf(Steps, args[i]) < 0;
                switch (step)
                {
                    case "functions":
                        Console.WriteLine("GetFunctions: " + dtm.GetFunctions("<FDT/>"));
                        break;
                    case "information":
                        Console.WriteLine("GetInformation: " + ((IDtmInformation)dtm).GetInformation());
                        break;
                    case "parameters":
                        Console.WriteLine("GetParameters: " + ((IDtmParameter)dtm).GetParameters("FDT"));
                        break;
                    case "channels":
                        foreach (IFdtChannel channel in ((IDtmChannel)dtm).GetChannels())
                        {
                            Console.WriteLine("channel " + channel.GetChannelPath() + ": " + ((IFdtCommunication)channel).GetSupportedProtocols());
                        }
                        break;
                    case "child":
                        string childTag = next();
                        string file = more() ? next() : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "child-device.xml");
                        child = new ChildDevice(File.ReadAllText(file), steps.Log);
                        frame.AddChild(dtm, frame.Channel(dtm, channelPath), childTag, child);
                        break;
                    case "connect":
                        child.Connect(next(), int.Parse(next()), int.Parse(next()));
                        break;
                    case "connect-module":
                        child.ConnectTag(ChildDevice.LbfbProtocolId, next());
                        break;
                    case "connect-hart":
                        child.ConnectHart(next());
                        break;
                    case "dtm-child":
                        IDtm parent = dtm;
                        string childAssembly = next(), childType = next();
                        dtmTag = next();
                        dtm = frame.Open(childAssembly, childType, dtmTag, more() ? next() : null);
                        if (dtm == null || !frame.AddChild(parent, frame.Channel(parent, channelPath), dtmTag, dtm))
                        {
                            Environment.Exit(2); // the DTMs' own threads end with the process
                        }
                        channelPath = null;
                        break;
                    case "slot":
                        channelPath = next();
                        break;
                    case "command":
                        int command = int.Parse(next());
                        child.Transaction(command, more() ? next() : "");
                        break;
                    case "disconnect":
                        child.Disconnect();
                        break;
                    case "scan":
                        frame.Scan(frame.Channel(dtm, channelPath), ChildDevice.HartIpProtocolId, ScanTimeoutMs);
                        break;
                    case "topology-scan":
                        frame.TopologyScan(frame.Channel(dtm, channelPath), ScanTimeoutMs);
                        break;
                    case "screen":
                        int function = int.Parse(next());
                        foreach (string text in frame.OpenScreen(dtm, function, more() ? int.Parse(next()) : 0))
                        {
                            Console.WriteLine("  " + text);
                        }
                        break;
                    case "open":
                        int openFunction = int.Parse(next());
                        screens.Add(frame.ShowScreen(dtm, openFunction, more() ? int.Parse(next()) : 0, texts => texts.ForEach(text => Console.WriteLine("  " + text))));
                        frame.OnScreen(form => true, ScreenWaitMs); // the steps after it run once the screen is shown
                        break;
                    case "close":
                        frame.OnScreen(form => { form.Close(); return true; }, ScreenWaitMs);
                        screens.ForEach(thread => thread.Join());
                        screens.Clear();
                        break;
                    case "click":
                        string control = next();
                        Console.WriteLine("click " + control + ": " + frame.Click(control, ScreenWaitMs));
                        break;
                    case "cell":
                        string cellRow = next(), cellColumn = next(), cellValue = next();
                        Console.WriteLine("cell " + cellRow + " " + cellColumn + " " + cellValue + ": " + frame.EditCell(int.Parse(cellRow), cellColumn, cellValue, ScreenWaitMs));
                        break;
                    case "menu":
                        string menu = next();
                        List<string> shown = frame.SelectMenu(menu, more() ? int.Parse(next()) : 0, ScreenWaitMs);
                        Console.WriteLine("menu " + menu + ": " + (shown != null));
                        (shown ?? new List<string>()).ForEach(text => Console.WriteLine("  " + text));
                        break;
                    case "save":
                        string saveFile = next();
                        Console.WriteLine("Save " + saveFile + ": " + frame.Save(dtm, saveFile));
                        break;
                    case "release":
                        screens.ForEach(screen => screen.Join()); // the frame closes the screens first
                        frame.Release(dtm);
                        break;
                    default:
                        if (!steps.Run(dtm, dtmTag, step, next, more))
                        {
                            Console.WriteLine("unknown step " + step);
                            return 1;
                        }
                        break;
                }
            }
            screens.ForEach(screen => screen.Join());
            // The frame closes: it releases the DTMs still open; what else runs on their own threads ends with the process.
            frame.ReleaseOpen();
            Environment.Exit(0);
            return 0;
        }

        private static readonly string[] Steps =
        {
            "functions", "information", "parameters", "channels", "child", "connect", "command", "disconnect", "scan", "topology-scan", "screen", "open", "close", "click", "cell", "menu",
            "save", "release", "dtm-child", "slot", "connect-module", "connect-hart", "upload", "download", "document", "read", "set", "method", "wait", "dialogs", "sleep",
        };
    }
}
