/*
 * Provides a flat, non-wrapping toolbar with three buttons: two toggles for tree and header
 * visibility, and a help button. Only the header toggle does anything when clicked; the
 * constructor disables the other two. A header toggle click raises OnHeaderVisible with the
 * button's new pushed state, so subscribers receive true when the header should show.
 */
namespace ZenbeFen.HARTIPCommDTM.GUI.Controls
{
  using System.Windows.Forms;

  using CWGuiControls;
  using CWGuiControls.GenericControl;

  /// <summary>
  /// Zusammenfassung für BaseMenu.
  /// </summary>
  public class ctrlMenuBar : BaseControl
  {
    #region Designer Inits

    private ImageList _ImageList;
    private ToolBarButton _tbTreeViewVisibility;
    private ToolBarButton _tbHeaderVisibility;
    private ToolBarButton _tbShowHelp;
    private ToolBar _ToolBar;

    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion

    /// <summary>
    /// The bool tells subscribers whether the controlled part should now be visible.
    /// </summary>
    public delegate void DelegateOnControlVisible(object sender, bool visible);
    public event DelegateOnControlVisible OnHeaderVisible;

    public ctrlMenuBar()
    {
      //
      // Erforderlich für die Windows Form-Designerunterstützung
      //
      InitializeComponent();

      SetStyle( ControlStyles.Selectable, false);

      // The tree toggle and help button stay visible but disabled. Their clicks are not handled in
      // ToolBar_ButtonClick.
      _tbTreeViewVisibility.Enabled = false;
      _tbShowHelp.Enabled = false;
    }

    /// <summary>
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor ge?ndert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctrlMenuBar));
      this._ToolBar = new System.Windows.Forms.ToolBar();
      this._tbTreeViewVisibility = new System.Windows.Forms.ToolBarButton();
      this._tbHeaderVisibility = new System.Windows.Forms.ToolBarButton();
      this._tbShowHelp = new System.Windows.Forms.ToolBarButton();
      this._ImageList = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // _ToolBar
      // 
      this._ToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
      this._ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                 this._tbTreeViewVisibility,
                                                                                 this._tbHeaderVisibility,
                                                                                 this._tbShowHelp});
      this._ToolBar.ButtonSize = new System.Drawing.Size(24, 24);
      this._ToolBar.DropDownArrows = true;
      this._ToolBar.ImageList = this._ImageList;
      this._ToolBar.Location = new System.Drawing.Point(0, 0);
      this._ToolBar.Name = "_ToolBar";
      this._ToolBar.ShowToolTips = true;
      this._ToolBar.Size = new System.Drawing.Size(400, 28);
      this._ToolBar.TabIndex = 0;
      this._ToolBar.Wrappable = false;
      this._ToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
      // 
      // _tbTreeViewVisibility
      // 
      this._tbTreeViewVisibility.ImageIndex = 0;
      this._tbTreeViewVisibility.Pushed = true;
      this._tbTreeViewVisibility.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this._tbTreeViewVisibility.ToolTipText = "Toggle Menu Tree visibility";
      // 
      // _tbHeaderVisibility
      // 
      this._tbHeaderVisibility.ImageIndex = 1;
      this._tbHeaderVisibility.Pushed = true;
      this._tbHeaderVisibility.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this._tbHeaderVisibility.ToolTipText = "Toggle Header visibility";
      // 
      // _tbShowHelp
      // 
      this._tbShowHelp.ImageIndex = 2;
      this._tbShowHelp.ToolTipText = "Help";
      // 
      // _ImageList
      // 
      this._ImageList.ImageSize = new System.Drawing.Size(16, 16);
      this._ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ImageList.ImageStream")));
      this._ImageList.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // ctrlMenuBar
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this._ToolBar);
      this.Name = "ctrlMenuBar";
      this.Size = new System.Drawing.Size(400, 28);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// The event fires only for the header toggle and only when a handler is attached. Pushed has
    /// already flipped by the time the click arrives, and both toggles start pushed, so the first
    /// click reports false.
    /// </summary>
    private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs eventArgs)
    {
      if (eventArgs.Button == this._tbHeaderVisibility && OnHeaderVisible != null)
        OnHeaderVisible(this, eventArgs.Button.Pushed);
    }

  }
}
