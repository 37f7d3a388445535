/*
 * Splits itself into a menu tree and a display area that are placed, coloured and shown as the
 * configuration says when the control is built. Initialize sizes the tree panel, initializes the
 * display, splits the startup path and adds one root node. That node's items observer drives the
 * rest: each change notification is moved to the UI thread, releases the menu's old sub-contexts,
 * rebuilds its sub-nodes from a two-dimensional items array and starts an observer for each
 * visible sub-menu, so the tree grows one level per notification. After each rebuild the startup
 * path is walked as far as it exists, and selection changes reach the subscribers through
 * RaiseSelectedMenuItemChanged. Release frees the display and the whole context tree with its
 * observers.
 */
using System;
using System.Windows.Forms;

using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Observation;

using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.Areas
{
    #region Summary ...
    /// <summary>
    /// The view area: the menu tree (View.MenuTree.Control) beside the display (View.Display.Control). The tree
    /// is built from the root menu through the observers: each menu's items (name, flags, type) come from its
    /// MENU_ITEMS_EXT attribute (flag 4: hidden); sub-menus that are not hidden become tree nodes, all items
    /// are the menu's sub-nodes the display shows. Selecting a node raises SelectedMenuItemChanged; the startup menu path
    /// ("menu;menu;...") is selected as its menus arrive.
    /// </summary>
    #endregion
    public class CView : CModuleControl, IView
    {
        /// <summary>
        /// Bit of an item's flags that keeps a sub-menu out of the tree: flags 5 (4 + 1) give 5
        /// &amp; 4 = 4, so that menu still joins its parent's SubNodes but gets no node and no
        /// observer.
        /// </summary>
        private const int _ciHiddenFlag = 4;

        private readonly SplitContainer _splitContainer;
        private TreeView _tvMenuTree;
        private Control _ctrlDisplay;
        private CMenuItemContext _RootMenuItemContext;
        /// <summary>
        /// Starts empty rather than null so SelectStartupMenu can loop over it without a check;
        /// with no path the first walk ends at depth 0 of length 0, clears _bStartupPending and
        /// selects the root node once.
        /// </summary>
        private string[] _astrStartupMenuPath = new string[0];
        private bool _bLockGUI;
        /// <summary>
        /// True until the whole startup path has been selected or the user picks a node; while it
        /// is true, each menu rebuild retries the startup selection.
        /// </summary>
        private bool _bStartupPending = true;
        private SelectedMenuItemChangedEventHandler _SelectedMenuItemChangedEvent;

        public CView()
        {
            Log.Initialize();

            _splitContainer = new SplitContainer();
            _splitContainer.Dock = DockStyle.Fill;
            // The fixed panel keeps its width when the view is resized, so the tree's panel is
            // made the fixed one; ApplyConfigurationData moves this to Panel2 when the tree goes
            // to the right.
            _splitContainer.FixedPanel = FixedPanel.Panel1;
            Controls.Add(_splitContainer);

            // Anything other than a TreeView leaves _tvMenuTree null; Initialize then adds no root
            // node, LockGUI changes no control and no selection is ever made.
            _tvMenuTree = CControlFactory.CreateViewMenuTree() as TreeView;
            if (_tvMenuTree != null)
            {
                _tvMenuTree.Dock = DockStyle.Fill;
                // Keeps the selected menu highlighted while the focus is in the display.
                _tvMenuTree.HideSelection = false;
                _tvMenuTree.AfterSelect += OnMenuTree_AfterSelect;
            }
            else
            {
                Log.Error(this, "View: the 'View.MenuTree' control is not a TreeView.");
            }

            // A null display is neither docked nor placed in a panel, and Display then returns
            // null.
            _ctrlDisplay = CControlFactory.CreateDisplay();
            if (_ctrlDisplay != null)
            {
                _ctrlDisplay.Dock = DockStyle.Fill;
            }

            // Must run after both controls exist, since it puts them into their panels.
            ApplyConfigurationData();
        }

        /// <summary>Places tree and display (View.MenuTree.Position: Left or Right) and takes the colours and the
        /// tree's visibility from the configuration.</summary>
        private void ApplyConfigurationData()
        {
            CConfigurationNavigator.CViewNavigationItem pView = CConfiguration.Navigator._View;
            // Only a defined position whose value is the string "Right", in any case, puts the
            // tree on the right; anything else, a non-string value included, keeps it on the left.
            bool bTreeRight = pView._MenuTree.Position.IsDefined && "Right".Equals(pView._MenuTree.Position.Value.Value as string, StringComparison.OrdinalIgnoreCase);
            SplitterPanel pnlTree = bTreeRight ? _splitContainer.Panel2 : _splitContainer.Panel1;
            SplitterPanel pnlDisplay = bTreeRight ? _splitContainer.Panel1 : _splitContainer.Panel2;
            // TreePanelCollapsed, SetMenuTreeVisible and the width set in Initialize all find the
            // tree's panel through FixedPanel, so FixedPanel must follow the tree here.
            _splitContainer.FixedPanel = bTreeRight ? FixedPanel.Panel2 : FixedPanel.Panel1;
            if (_tvMenuTree != null)
            {
                pnlTree.Controls.Add(_tvMenuTree);
            }
            if (_ctrlDisplay != null)
            {
                pnlDisplay.Controls.Add(_ctrlDisplay);
            }
            if (pView.BackColor.IsDefined)
            {
                BackColor = pView.BackColor.Value.Value;
            }
            if (_tvMenuTree != null && pView._MenuTree.BackColor.IsDefined)
            {
                _tvMenuTree.BackColor = pView._MenuTree.BackColor.Value.Value;
            }
            // A visibility value that is not a Boolean is ignored and the tree stays shown.
            if (pView._MenuTree.Visible.IsDefined && pView._MenuTree.Visible.Value.TypeCode == TypeCode.Boolean)
            {
                SetMenuTreeVisible((bool)pView._MenuTree.Visible.Value.Value);
            }
        }

        #region IView

        public void Initialize(IViewContainer viewContainer, string nameOfTopLevelMenu, string startupMenuPath)
        {
            base.Initialize(viewContainer);
            // The tree panel takes a quarter of the view (at most 250 pixels) once the view has its size.
            int iTreeWidth = Math.Min(250, Width / 4);
            // Example: a 600-pixel view gives min(250, 150) = 150; with the tree on the right the
            // splitter goes to 600 - 150 - SplitterWidth. A width not above the two panels'
            // minimum sizes together leaves the split unchanged.
            if (iTreeWidth > _splitContainer.Panel1MinSize + _splitContainer.Panel2MinSize)
            {
                _splitContainer.SplitterDistance = _splitContainer.FixedPanel == FixedPanel.Panel1 ? iTreeWidth
                    : Width - iTreeWidth - _splitContainer.SplitterWidth;
            }

            IDisplay display = _ctrlDisplay as IDisplay;
            if (display != null)
            {
                display.Initialize(viewContainer);
            }
            if (!string.IsNullOrEmpty(startupMenuPath))
            {
                _astrStartupMenuPath = startupMenuPath.Split(';');
            }
            // Without a top-level menu or a tree the startup path is kept, but nothing is observed
            // and no selection event is raised.
            if (string.IsNullOrEmpty(nameOfTopLevelMenu) || _tvMenuTree == null)
            {
                return;
            }

            _RootMenuItemContext = new CMenuItemContext(nameOfTopLevelMenu, 0, (int)enumMenuElementType.Menu, ObserverManager, SdkAccessType);
            TreeNode rootNode = new TreeNode();
            rootNode.Tag = _RootMenuItemContext;
            // Node and context point at each other: the node's Tag gives the context on selection,
            // RelatedTreeNode gives OnMenuItemsChanged the node to rebuild, and a non-null
            // RelatedTreeNode tells DisposeMenu which contexts were observed.
            _RootMenuItemContext.RelatedTreeNode = rootNode;
            _tvMenuTree.Nodes.Add(rootNode);
            // From here the tree fills through OnMenuItemsChanged as the observer reports the
            // root's items.
            ObserveMenuItems(_RootMenuItemContext);
        }

        public void ToggleMenuTreeViewVisibility()
        {
            // A collapsed tree panel is shown again and a shown one is collapsed.
            SetMenuTreeVisible(TreePanelCollapsed);
        }

        public IModuleControl Display
        {
            get { return _ctrlDisplay as IModuleControl; }
        }

        /// <summary>While the GUI is locked the user cannot change the selected menu.</summary>
        public bool LockGUI
        {
            get { return _bLockGUI; }
            set
            {
                _bLockGUI = value;
                if (_tvMenuTree != null)
                {
                    // Disabling the tree stops the user from selecting another node.
                    _tvMenuTree.Enabled = !value;
                }
            }
        }

        public string SelectedMenuName
        {
            get
            {
                CMenuItemContext selected = SelectedMenuItemContext;
                return selected == null ? null : selected.Name;
            }
        }

        public void AddSelectedMenuItemChangedEventHandler(SelectedMenuItemChangedEventHandler SelectedMenuItemChangedToAdd)
        {
            _SelectedMenuItemChangedEvent += SelectedMenuItemChangedToAdd;
        }

        public void RemoveSelectedMenuItemChangedEventHandler(SelectedMenuItemChangedEventHandler SelectedMenuItemChangedToRemove)
        {
            _SelectedMenuItemChangedEvent -= SelectedMenuItemChangedToRemove;
        }

        #endregion IView

        private bool TreePanelCollapsed
        {
            get { return _splitContainer.FixedPanel == FixedPanel.Panel1 ? _splitContainer.Panel1Collapsed : _splitContainer.Panel2Collapsed; }
        }

        private void SetMenuTreeVisible(bool bVisible)
        {
            if (_splitContainer.FixedPanel == FixedPanel.Panel1)
            {
                _splitContainer.Panel1Collapsed = !bVisible;
            }
            else
            {
                _splitContainer.Panel2Collapsed = !bVisible;
            }
        }

        private CMenuItemContext SelectedMenuItemContext
        {
            // Null when there is no tree, no selected node, or the node's Tag is not a
            // CMenuItemContext.
            get { return _tvMenuTree == null || _tvMenuTree.SelectedNode == null ? null : _tvMenuTree.SelectedNode.Tag as CMenuItemContext; }
        }

        /// <summary>Follows the items of the menu: each change rebuilds its sub-nodes and tree nodes.</summary>
        private void ObserveMenuItems(CMenuItemContext menuItemContext)
        {
            // The callback captures this menu's context, so each observer rebuilds only its own
            // menu; a NewValue that is not an Array arrives as null and empties the menu.
            IObserver observer = ObserverManager.GetObserver(SdkAccessType, menuItemContext.Name, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT,
                (sender, e) => OnMenuItemsChanged(menuItemContext, e.NewValue as Array));
            menuItemContext.MenuItemsObserver = observer;
        }

        /// <summary>Releases the menu with its observers and the menus below it in the tree.</summary>
        private static void DisposeMenu(CMenuItemContext menuItemContext)
        {
            // Only sub-items with a tree node are recursed into, because only those were given
            // observers and sub-nodes by OnMenuItemsChanged.
            foreach (CMenuItemContext item in menuItemContext.SubNodes)
            {
                if (item.RelatedTreeNode != null)
                {
                    DisposeMenu(item);
                }
            }
            // An observer that is not IDisposable is left as it is; the context is disposed after
            // its observer.
            IDisposable observer = menuItemContext.MenuItemsObserver as IDisposable;
            if (observer != null)
            {
                observer.Dispose();
            }
            ((IDisposable)menuItemContext).Dispose();
        }

        private void OnMenuItemsChanged(CMenuItemContext menuItemContext, Array aMenuItems)
        {
            // Notifications may come on another thread; the same call is queued to the control's
            // thread and this one returns, so tree nodes are changed only on that thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnMenuItemsChanged(menuItemContext, aMenuItems)));
                return;
            }
            TreeNode menuNode = menuItemContext.RelatedTreeNode;
            // The old contents go first: observed sub-menus with their whole subtree and
            // observers, plain items by their own Dispose.
            foreach (CMenuItemContext old in menuItemContext.SubNodes)
            {
                if (old.RelatedTreeNode != null)
                {
                    DisposeMenu(old);
                }
                else
                {
                    ((IDisposable)old).Dispose();
                }
            }
            menuItemContext.SubNodes.Clear();
            menuNode.Nodes.Clear();
            // The items must be a two-dimensional array with at least three columns and one row
            // per item: column 0 is the name, 1 the flags, 2 the type. Any other shape leaves the
            // menu empty, since its old contents are already gone.
            if (aMenuItems != null && aMenuItems.Rank == 2 && aMenuItems.GetLength(1) > 2)
            {
                for (int i = 0; i < aMenuItems.GetLength(0); i++)
                {
                    CMenuItemContext item = new CMenuItemContext(aMenuItems.GetValue(i, 0), aMenuItems.GetValue(i, 1), aMenuItems.GetValue(i, 2), ObserverManager, SdkAccessType);
                    item.ParentMenuName = menuItemContext.Name;
                    item.ParentMenuItemContext = menuItemContext;
                    menuItemContext.SubNodes.Add(item);
                    // A visible sub-menu gets a node and its own observer, so its children appear
                    // with a later notification; all other items stay only in SubNodes.
                    if (item.Type == enumMenuElementType.Menu && (item.Flags & _ciHiddenFlag) == 0)
                    {
                        TreeNode node = new TreeNode();
                        node.Tag = item;
                        item.RelatedTreeNode = node;
                        // Add returns the node's position among its siblings, which is kept with
                        // the context.
                        item.RelatedTreeNodeIndex = menuNode.Nodes.Add(node);
                        ObserveMenuItems(item);
                    }
                }
            }
            menuItemContext.IncreaseMenuVersion();
            menuNode.Expand();
            // When the startup walk did not move the selection but this rebuilt menu is the
            // selected one, subscribers are told directly, since its contents changed without an
            // AfterSelect; a move made by the walk raises the event through AfterSelect instead.
            if (!SelectStartupMenu() && ReferenceEquals(SelectedMenuItemContext, menuItemContext))
            {
                RaiseSelectedMenuItemChanged(menuItemContext);
            }
        }

        /// <summary>Until the user selects a menu or the whole startup path is in the tree, selects the deepest
        /// menu of the path that is (else the root); true when the selection changed.</summary>
        private bool SelectStartupMenu()
        {
            if (!_bStartupPending)
            {
                return false;
            }
            int iDepth = 0;
            TreeNode node = null;
            TreeNodeCollection nodes = _tvMenuTree.Nodes;
            // Example: for "Root;Diag;Health" with only Root and Diag in the tree, the walk stops
            // at depth 2, selects Diag and stays pending; when Health's node arrives, the next
            // rebuild selects it and ends the startup.
            foreach (string strMenu in _astrStartupMenuPath)
            {
                TreeNode next = null;
                foreach (TreeNode candidate in nodes)
                {
                    // Every node made here carries a CMenuItemContext; the loop does not break, so
                    // of two siblings with one name the last is taken.
                    if (((CMenuItemContext)candidate.Tag).Name == strMenu)
                    {
                        next = candidate;
                    }
                }
                if (next == null)
                {
                    break;
                }
                node = next;
                nodes = node.Nodes;
                iDepth++;
            }
            _bStartupPending = iDepth < _astrStartupMenuPath.Length;
            // The root is the fallback only while nothing is selected and no part of the path
            // matched.
            if (node == null && _tvMenuTree.SelectedNode == null && _tvMenuTree.Nodes.Count > 0)
            {
                node = _tvMenuTree.Nodes[0];
            }
            // False tells OnMenuItemsChanged that no AfterSelect came from this call.
            if (node == null || node == _tvMenuTree.SelectedNode)
            {
                return false;
            }
            _tvMenuTree.SelectedNode = node;
            return true;
        }

        private void OnMenuTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A selection made by the user ends the startup selection; SelectStartupMenu's own
            // selection comes with TreeViewAction.Unknown and keeps it pending.
            if (e.Action != TreeViewAction.Unknown)
            {
                _bStartupPending = false;
            }
            RaiseSelectedMenuItemChanged(e.Node == null ? null : e.Node.Tag as CMenuItemContext);
        }

        private void RaiseSelectedMenuItemChanged(CMenuItemContext menuItemContext)
        {
            // The delegate is read once, so a handler removed between the check and the call
            // cannot leave it null.
            SelectedMenuItemChangedEventHandler handler = _SelectedMenuItemChangedEvent;
            if (handler != null)
            {
                handler(this, new CSelectedMenuItemChangedEventArgs(menuItemContext));
            }
        }

        protected override void Release(bool disposing)
        {
            IModuleControl display = _ctrlDisplay as IModuleControl;
            if (display != null)
            {
                display.Release();
            }
            // Clearing the root after disposing it makes a second Release skip the tree.
            if (_RootMenuItemContext != null)
            {
                DisposeMenu(_RootMenuItemContext);
                _RootMenuItemContext = null;
            }
            base.Release(disposing);
        }
    }
}
