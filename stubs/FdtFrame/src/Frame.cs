// Stand-in for the FDT frame application (see Program.cs): the frame's project tree and the container object it
// hands each DTM (IFdtContainer with IFdtTopology, IDtmEvents, IDtmScanEvents). A DTM is created from its assembly
// and class name (no COM) and run through the FDT start sequence; children (the frame's own HART device or another
// DTM) are filed below a channel of their parent; scans wait for the scan events; a function's user interface
// (ActiveX control, found by its ProgId among the loaded assemblies) opens in a Form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Jigfdt.Fdt100;

namespace FdtFrame
{
    public sealed class Frame : IFdtContainer, IFdtTopology, IDtmEvents, IDtmScanEvents
    {
        private sealed class Node
        {
            public IDtm Dtm;
            public string Parent;
            public string ChannelPath;
        }

        private readonly Dictionary<string, Node> _nodes = new Dictionary<string, Node>();
        private readonly List<IDtm> _open = new List<IDtm>(); // opened and not released, a parent before its children
        private readonly Answers _scanResponses = new Answers();
        private readonly Action<string> _log;
        private int _invokeCount;

        private readonly List<string> _dtmFolders = new List<string>();
        private readonly ManualResetEvent _screenShown = new ManualResetEvent(false);
        private Form _screen;

        public Frame(Action<string> log)
        {
            _log = log;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveFromDtmFolders;
        }

        /// <summary>An assembly that the runtime does not find beside the frame is looked for beside the DTMs (any
        /// version: the one the DTM ships).</summary>
        private Assembly ResolveFromDtmFolders(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            string file = _dtmFolders.Select(folder => Path.Combine(folder, name + ".dll")).FirstOrDefault(File.Exists);
            return file == null ? null : Assembly.LoadFrom(file);
        }

        /// <summary>Creates the DTM class of the assembly and runs Environment2, then Load (from a .resx file of saved
        /// data) or InitNew (none), then Config; null when the DTM refuses Environment2.</summary>
        public IDtm Open(string assemblyPath, string typeName, string systemTag, string loadFile)
        {
            _dtmFolders.Add(Path.GetDirectoryName(Path.GetFullPath(assemblyPath)));
            Type type = Assembly.LoadFrom(Path.GetFullPath(assemblyPath)).GetType(typeName, true);
            var dtm = (IDtm)Activator.CreateInstance(type);
            _nodes[systemTag] = new Node { Dtm = dtm };
            bool environment = ((IDtm2)dtm).Environment2(systemTag, this, systemTag);
            _log("Environment2 " + systemTag + ": " + environment);
            if (!environment)
            {
                _nodes.Remove(systemTag);
                return null;
            }
            _open.Add(dtm);
            if (loadFile != null)
            {
                var values = new Hashtable();
                using (var reader = new ResXResourceReader(loadFile))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        values[entry.Key] = entry.Value;
                    }
                }
                // The DTM's persistence (IPersist* under COM) is its LoadPersistentData(Hashtable).
                type.GetMethod("LoadPersistentData", new[] { typeof(Hashtable) }).Invoke(dtm, new object[] { values });
                _log("Load " + loadFile + ": " + values.Count + " values");
            }
            else
            {
                _log("InitNew");
            }
            _log("Config: " + dtm.Config("<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><UserInformation userLevel=\"planningEngineer\"/></FDT>"));
            return dtm;
        }

        /// <summary>Saves the DTM's data into a .resx file (its SavePersistentData(ResXResourceWriter)).</summary>
        public bool Save(IDtm dtm, string file)
        {
            using (var writer = new ResXResourceWriter(file))
            {
                return (bool)dtm.GetType().GetMethod("SavePersistentData", new[] { typeof(ResXResourceWriter) }).Invoke(dtm, new object[] { writer });
            }
        }

        /// <summary>The channel of the DTM with the path, or its first channel where path is null.</summary>
        public IFdtChannel Channel(IDtm dtm, string path)
        {
            IFdtChannel[] channels = ((IDtmChannel)dtm).GetChannels();
            return channels.FirstOrDefault(channel => path == null || channel.GetChannelPath() == path);
        }

        /// <summary>Files the child below the channel of the parent: ValidateAddChild, then (when valid)
        /// SetCommunication and OnAddChild; false when the channel refuses it.</summary>
        public bool AddChild(IDtm parent, IFdtChannel channel, string childTag, IDtm child)
        {
            string parentTag = TagOf(parent);
            _nodes[childTag] = new Node { Dtm = child, Parent = parentTag, ChannelPath = channel.GetChannelPath() };
            var topology = (IFdtChannelSubTopology)channel;
            bool valid = topology.ValidateAddChild(childTag);
            _log("ValidateAddChild " + childTag + ": " + valid);
            if (!valid)
            {
                _nodes.Remove(childTag);
                return false;
            }
            _log("SetCommunication " + childTag + ": " + child.SetCommunication((IFdtCommunication)channel));
            _log("OnAddChild " + childTag + ": " + topology.OnAddChild(childTag));
            return true;
        }

        /// <summary>The FDT 1.2.1 scan of the channel for the bus category; the ScanIdentifications document, or null
        /// when the channel refuses the scan or does not answer within timeoutMs.</summary>
        public string Scan(IFdtChannel channel, string busCategory, int timeoutMs)
        {
            string request = "<FDT xmlns=\"x-schema:FDTHART_ExtendedScanRequestSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">"
                             + "<ScanMode fdt:busCategory=\"" + busCategory + "\"/></FDT>";
            return WaitForScan(invokeId => ((IFdtChannelScan)channel).ScanRequest(invokeId, request), timeoutMs);
        }

        /// <summary>The FDT 1.2 topology scan of the channel (IFdtChannelSubTopology.ScanRequest).</summary>
        public string TopologyScan(IFdtChannel channel, int timeoutMs)
        {
            return WaitForScan(invokeId => ((IFdtChannelSubTopology)channel).ScanRequest(invokeId), timeoutMs);
        }

        private string WaitForScan(Func<string, bool> start, int timeoutMs)
        {
            string invokeId = "scan-" + Interlocked.Increment(ref _invokeCount);
            bool started = start(invokeId);
            _log("ScanRequest " + invokeId + ": " + started);
            string response = started ? _scanResponses.Take(invokeId, timeoutMs) : null;
            if (started && response == null)
            {
                _log("ScanRequest " + invokeId + ": no answer within " + timeoutMs + " ms");
            }
            return response;
        }

        /// <summary>Opens the user interface of the DTM's function in a Form: the ProgId from
        /// IDtmActiveXInformation, the control class found by its [ProgId] among the loaded assemblies (the DTM's and
        /// those it references), initialised
        /// through IFdtActiveX; the Form closes after closeAfterMs (0: when the user closes it). Returns the texts the
        /// controls showed.</summary>
        public List<string> OpenScreen(IDtm dtm, int functionId, int closeAfterMs)
        {
            string functionCall = "<FDT xmlns=\"x-schema:FDTFunctionCallSchema.xml\"><FunctionCall functionId=\"" + functionId + "\"/></FDT>";
            string progId = ((IDtmActiveXInformation)dtm).GetActiveXProgId(functionCall);
            _log("GetActiveXProgId " + functionId + ": " + progId);
            // The classes registered for COM: those loaded (with the DTM's references), then those installed beside the DTM.
            LoadReferences(dtm.GetType().Assembly);
            Func<IEnumerable<Assembly>, Type> find = assemblies => assemblies.SelectMany(Types)
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == progId));
            Type type = find(AppDomain.CurrentDomain.GetAssemblies());
            if (type == null)
            {
                // Loading one may load another as its reference (from another DTM's folder): all are looked at again.
                Directory.GetFiles(Path.GetDirectoryName(new Uri(dtm.GetType().Assembly.CodeBase).LocalPath), "*.dll")
                    .Where(file => AppDomain.CurrentDomain.GetAssemblies().All(a => a.GetName().Name != Path.GetFileNameWithoutExtension(file)))
                    .ToList().ForEach(file => Assembly.LoadFrom(file));
                type = find(AppDomain.CurrentDomain.GetAssemblies());
            }
            if (type == null)
            {
                throw new InvalidOperationException("no loaded class has the ProgId " + progId);
            }
            var control = (Control)Activator.CreateInstance(type);
            var texts = new List<string>();
            using (var form = new Form { Text = TagOf(dtm) + " - " + progId, Width = 1000, Height = 700 })
            {
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                var activeX = control as IFdtActiveX;
                var timer = new System.Windows.Forms.Timer { Interval = Math.Max(closeAfterMs, 1) };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    Collect(form, texts);
                    form.Close();
                };
                form.Shown += (sender, e) =>
                {
                    // The control has its window before the frame initialises it (the screens' updates go to it).
                    if (activeX != null)
                    {
                        _log("IFdtActiveX.Init: " + activeX.Init(dtm, functionCall));
                    }
                    _screen = form;
                    _screenShown.Set();
                    if (closeAfterMs > 0) timer.Start();
                };
                form.FormClosing += (sender, e) =>
                {
                    _screenShown.Reset();
                    if (texts.Count == 0) Collect(form, texts);
                };
                // Modal: its loop ends when the form closes (Application.Run's, on a screen thread of its own, missed
                // Mono's quit at times and never returned).
                form.ShowDialog();
                timer.Dispose();
                if (activeX != null)
                {
                    _log("IFdtActiveX.Release: " + activeX.Release());
                }
            }
            return texts;
        }

        /// <summary>Opens the screen as <see cref="OpenScreen"/> does, on a UI thread of its own, and returns at once:
        /// the frame goes on with its steps while the screen is open. The thread hands the texts to shown when the
        /// screen closes.</summary>
        public Thread ShowScreen(IDtm dtm, int functionId, int closeAfterMs, Action<List<string>> shown)
        {
            var thread = new Thread(() => shown(OpenScreen(dtm, functionId, closeAfterMs)));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>Runs the look (or action) on the open screen's thread with its Form; default(T) when no screen
        /// opens within timeoutMs.</summary>
        public T OnScreen<T>(Func<Form, T> look, int timeoutMs)
        {
            Form form = _screenShown.WaitOne(timeoutMs) ? _screen : null;
            return form == null ? default(T) : (T)form.Invoke(look, form);
        }

        /// <summary>What the user does on the open screen: clicks the control with the name (or the DD item's row of
        /// that name; a check box toggles;
        /// a control that holds buttons, such as a method's row, gets its first visible button clicked). False when no
        /// screen opens within timeoutMs or it has no such control.</summary>
        public bool Click(string name, int timeoutMs)
        {
            return OnScreen(form =>
            {
                // A DD item's row is named by its DD name and a number.
                Control control = All(form).FirstOrDefault(c => c.Name.StartsWith(name) && c.Name.Substring(name.Length).All(ch => char.IsDigit(ch) || ch == '-'));
                var box = control as CheckBox;
                var button = control as Button ?? (control == null ? null : All(control).OfType<Button>().FirstOrDefault(b => b.Visible));
                if (box != null)
                {
                    box.Checked = !box.Checked;
                }
                else if (button != null)
                {
                    button.PerformClick();
                }
                return box != null || button != null;
            }, timeoutMs);
        }

        /// <summary>What the user does in a grid of the open screen: clicks the cell (row, column by index or name) once
        /// the grid shows that row, types the value over the text of the editor that opens and presses Enter. False
        /// when no such cell shows or opens an editor within timeoutMs.</summary>
        public bool EditCell(int row, string column, string value, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            Func<Form, Control> click = form =>
            {
                DataGridView grid = All(form).OfType<DataGridView>().FirstOrDefault(g => g.Visible && g.Rows.Count > row);
                int col;
                if (grid == null || !(int.TryParse(column, out col) || (col = grid.Columns.Contains(column) ? grid.Columns[column].Index : -1) >= 0))
                {
                    return null;
                }
                grid.CurrentCell = grid[col, row];
                Raise(grid, "OnClick", EventArgs.Empty);
                return grid.EditingControl ?? grid.Controls.Cast<Control>().FirstOrDefault(c => c.Visible && c is TextBoxBase);
            };
            Control editor;
            while ((editor = OnScreen(click, timeoutMs)) == null && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
            return editor != null && OnScreen(form =>
            {
                editor.Focus();
                for (int i = 0; i < value.Length; i++)
                {
                    var press = new KeyPressEventArgs(value[i]);
                    Raise(editor, "OnKeyPress", press);
                    if (!press.Handled) editor.Text = (i == 0 ? "" : editor.Text) + value[i];
                }
                Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Raise(editor, "OnKeyPress", new KeyPressEventArgs('\r'));
                return true;
            }, timeoutMs);
        }

        /// <summary>Raises a control's event as its own input would (its protected On... method).</summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        /// <summary>What the user does in the open screen's menu tree: clicks the menu with the label or DD name (a
        /// node's text or its menu item's Name) once the tree holds it and the page has selected a menu (its startup
        /// menu, else the root), then, waitMs later, the texts the screen shows. Null when no such menu shows within
        /// timeoutMs.</summary>
        public List<string> SelectMenu(string menu, int waitMs, int timeoutMs)
        {
            Func<TreeNode, string> name = node => node.Tag == null ? null : node.Tag.GetType().GetProperty("Name")?.GetValue(node.Tag) as string;
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            bool selected;
            while (!(selected = OnScreen(form =>
            {
                TreeView tree = All(form).OfType<TreeView>().FirstOrDefault();
                TreeNode node = tree == null ? null : Nodes(tree.Nodes).FirstOrDefault(n => n.Text == menu || name(n) == menu);
                if (node == null || tree.SelectedNode == null)
                {
                    return false;
                }
                // The user's click (a selection by mouse, which the page's startup path does not override).
                node.EnsureVisible();
                var click = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 1, node.Bounds.Y + node.Bounds.Height / 2, 0);
                Raise(tree, "OnMouseDown", click);
                Raise(tree, "OnMouseUp", click);
                return tree.SelectedNode == node;
            }, timeoutMs)) && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(selected ? waitMs : 0);
            return selected ? OnScreen(form => { var texts = new List<string>(); Collect(form, texts); return texts; }, timeoutMs) : null;
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Nodes(node.Nodes)));
        }

        /// <summary>Loads the assemblies the DTM's assembly names that lie beside it (its user interface classes may
        /// live there), so that a ProgId lookup sees them.</summary>
        private static void LoadReferences(Assembly assembly)
        {
            foreach (AssemblyName name in assembly.GetReferencedAssemblies())
            {
                string file = Path.Combine(Path.GetDirectoryName(assembly.Location), name.Name + ".dll");
                if (File.Exists(file))
                {
                    Assembly.LoadFrom(file);
                }
            }
        }

        private static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>The visible text of the control and its children, one entry per control that shows one (a list: per item).</summary>
        private static void Collect(Control control, List<string> texts)
        {
            foreach (Control child in control.Controls)
            {
                if (child.Visible && !string.IsNullOrEmpty(child.Text))
                {
                    texts.Add(child.GetType().Name + " " + child.Name + ": " + child.Text);
                }
                var grid = child as DataGridView;
                if (grid != null && grid.Visible)
                {
                    texts.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => "Grid " + grid.Name + ": " + string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
                }
                var list = child as ListView;
                if (list != null && list.Visible)
                {
                    texts.AddRange(list.Items.Cast<ListViewItem>().Select(item => "ListViewItem " + list.Name + ": " + item.Text));
                }
                var table = child as DataGrid;
                if (table != null && table.Visible && table.TableStyles.Count > 0 && table.DataSource is DataView)
                {
                    // A table: its column headers, then each row shown.
                    var columns = table.TableStyles[0].GridColumnStyles.Cast<DataGridColumnStyle>().ToList();
                    texts.Add("DataGrid " + table.Name + ": " + string.Join(" | ", columns.Select(column => column.HeaderText)));
                    texts.AddRange(((DataView)table.DataSource).Cast<DataRowView>().Select(row => "DataGridRow " + table.Name + ": " + string.Join(" | ", columns.Select(column => row[column.MappingName]))));
                }
                Collect(child, texts);
            }
        }

        private string TagOf(IDtm dtm)
        {
            return _nodes.First(node => node.Value.Dtm == dtm).Key;
        }

        public void Release(IDtm dtm)
        {
            _open.Remove(dtm);
            _log("ReleaseDtm " + TagOf(dtm) + ": " + dtm.ReleaseDtm());
        }

        /// <summary>The frame closes: it releases the DTMs it opened and has not released yet, children first (the
        /// last opened first).</summary>
        public void ReleaseOpen()
        {
            while (_open.Count > 0)
            {
                Release(_open[_open.Count - 1]);
            }
        }

        #region IFdtTopology
        string[] IFdtTopology.GetChildNodes(string systemTag, string channelPath)
        {
            if (!_nodes.ContainsKey(systemTag))
            {
                return null;
            }
            // A channel is named by its path or by the frame path "<parent's system tag>/<channel path>".
            return _nodes.Where(node => node.Value.Parent == systemTag
                                        && (channelPath == null || node.Value.ChannelPath == channelPath || systemTag + "/" + node.Value.ChannelPath == channelPath))
                .Select(node => node.Key).ToArray();
        }

        string[] IFdtTopology.GetParentNodes(string systemTag)
        {
            Node node;
            if (!_nodes.TryGetValue(systemTag, out node))
            {
                return null;
            }
            var parents = new List<string>();
            while (node.Parent != null)
            {
                parents.Add(node.Parent);
                node = _nodes[node.Parent];
            }
            return parents.ToArray();
        }

        IDtm IFdtTopology.GetDtmForSystemTag(string systemTag)
        {
            Node node;
            return _nodes.TryGetValue(systemTag, out node) ? node.Dtm : null;
        }

        bool IFdtTopology.ReleaseDtmForSystemTag(string systemTag)
        {
            return _nodes.ContainsKey(systemTag);
        }
        #endregion

        #region IDtmEvents, IDtmScanEvents
        void IDtmEvents.OnErrorMessage(string systemTag, string errorMessage)
        {
            _log("OnErrorMessage " + systemTag + ": " + errorMessage);
        }

        void IDtmEvents.OnProgress(string systemTag, string title, short percent, bool show)
        {
            _log("OnProgress " + systemTag + ": " + title + " " + percent + "%");
        }

        void IDtmEvents.OnInvokedFunctionFinished(string systemTag, string invokeId, bool success)
        {
            _log("OnInvokedFunctionFinished " + systemTag + " " + invokeId + ": " + success);
        }

        void IDtmEvents.OnUploadFinished(string systemTag, string invokeId, bool success)
        {
            _log("OnUploadFinished " + systemTag + " " + invokeId + ": " + success);
        }

        void IDtmEvents.OnDownloadFinished(string systemTag, string invokeId, bool success)
        {
            _log("OnDownloadFinished " + systemTag + " " + invokeId + ": " + success);
        }

        void IDtmEvents.OnFunctionChanged(string systemTag)
        {
            _log("OnFunctionChanged " + systemTag);
        }

        void IDtmEvents.OnParameterChanged(string systemTag)
        {
            _log("OnParameterChanged " + systemTag);
        }

        void IDtmEvents.OnPrint(string systemTag, string documentReference)
        {
            _log("OnPrint " + systemTag + ": " + documentReference);
        }

        void IDtmEvents.OnScanResponse(string systemTag, string invokeId, string response)
        {
            ScanResponse("OnScanResponse", systemTag, invokeId, response);
        }

        void IDtmScanEvents.OnScanResponse(string systemTag, string invokeId, string response)
        {
            ScanResponse("IDtmScanEvents.OnScanResponse", systemTag, invokeId, response);
        }

        private void ScanResponse(string name, string systemTag, string invokeId, string response)
        {
            _log(name + " " + systemTag + " " + invokeId + ": " + response);
            _scanResponses.Put(invokeId, response);
        }
        #endregion
    }
}
