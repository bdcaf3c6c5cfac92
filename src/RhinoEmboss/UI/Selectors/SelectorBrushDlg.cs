/*
 * Windows Forms dialog that shows the plug-in's brush library as 50x50 thumbnails in a list view
 * and lets the caller read back a choice after it closes. Double-clicking an item sets Brush and
 * closes. The mirrored-image button clears Brush and closes. The add-from-curve button sets
 * IsSelectingCurve and closes. The add, edit and delete buttons change
 * RhinoEmbossPlugIn.ThePlugIn.BrushLibrary in place and then call RefreshList, which rebuilds the
 * thumbnails and items from that library. SelectedIndex is recomputed from the current Brush
 * during that rebuild.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RhinoEmboss.Kernel;
using RhinoEmboss.UI.Dialogs;

namespace RhinoEmboss.UI.Selectors
{
  public class SelectorBrushDlg : System.Windows.Forms.Form
  {
    private IContainer components;
    private DevComponents.DotNetBar.PanelEx panelFontPathDisplay;
    private DevComponents.DotNetBar.StyleManager styleManager1;
    private DevComponents.DotNetBar.ButtonX buttonXAddFromCurve;
    private DevComponents.DotNetBar.ButtonX buttonXAdd;
    private DevComponents.DotNetBar.ButtonX buttonXEdit;
    private DevComponents.DotNetBar.ButtonX buttonXDelete;
    private DevComponents.DotNetBar.ButtonX buttonXMirrored;
    public System.Windows.Forms.ImageList imageListBrushes;
    private System.Windows.Forms.ListView listViewBrushes;

    /// <summary>
    /// Set to -1 on load. RefreshList sets it to the library index of the brush that is
    /// reference-equal to _brush, which can differ from its list view position when earlier brushes
    /// are skipped.
    /// </summary>
    int _selectedIndex;
    /// <summary>
    /// Starts as the constructor argument. A double-click replaces it, and the deselect handler
    /// sets it to null.
    /// </summary>
    BrushTemplate _brush;
    bool _isSelectingCurve;

    #region Operating system calls

    /// <summary>
    /// Raw Win32 message call, used by SetListViewIconSpacing to send a list view message that has
    /// no managed property.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint
       Msg, IntPtr wParam, IntPtr lParam);

    #endregion //Operating system calls

    #region Constructor and destructor

    public SelectorBrushDlg(BrushTemplate brush)
    {
        _brush = brush;
        InitializeComponent();
        AddToolTips();
        // Runs after InitializeComponent because it needs listViewBrushes. Reading its Handle
        // there creates the native control early so the spacing message has a target.
        SetListViewIconSpacing(listViewBrushes, 70, 95);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
	
    #endregion //Constructor and destructor

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectorBrushDlg));
            this.imageListBrushes = new System.Windows.Forms.ImageList(this.components);
            this.panelFontPathDisplay = new DevComponents.DotNetBar.PanelEx();
            this.buttonXMirrored = new DevComponents.DotNetBar.ButtonX();
            this.buttonXEdit = new DevComponents.DotNetBar.ButtonX();
            this.buttonXDelete = new DevComponents.DotNetBar.ButtonX();
            this.buttonXAddFromCurve = new DevComponents.DotNetBar.ButtonX();
            this.buttonXAdd = new DevComponents.DotNetBar.ButtonX();
            this.listViewBrushes = new System.Windows.Forms.ListView();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.panelFontPathDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListBrushes
            // 
            this.imageListBrushes.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListBrushes.ImageSize = new System.Drawing.Size(50, 50);
            this.imageListBrushes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelFontPathDisplay
            // 
            this.panelFontPathDisplay.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelFontPathDisplay.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelFontPathDisplay.Controls.Add(this.buttonXMirrored);
            this.panelFontPathDisplay.Controls.Add(this.buttonXEdit);
            this.panelFontPathDisplay.Controls.Add(this.buttonXDelete);
            this.panelFontPathDisplay.Controls.Add(this.buttonXAddFromCurve);
            this.panelFontPathDisplay.Controls.Add(this.buttonXAdd);
            this.panelFontPathDisplay.Controls.Add(this.listViewBrushes);
            this.panelFontPathDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFontPathDisplay.Location = new System.Drawing.Point(0, 0);
            this.panelFontPathDisplay.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelFontPathDisplay.Name = "panelFontPathDisplay";
            this.panelFontPathDisplay.Size = new System.Drawing.Size(330, 271);
            this.panelFontPathDisplay.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelFontPathDisplay.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelFontPathDisplay.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelFontPathDisplay.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelFontPathDisplay.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelFontPathDisplay.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelFontPathDisplay.Style.GradientAngle = 90;
            this.panelFontPathDisplay.TabIndex = 0;
            this.panelFontPathDisplay.Text = "panelFontPathDisplay";
            // 
            // buttonXMirrored
            // 
            this.buttonXMirrored.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXMirrored.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonXMirrored.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXMirrored.Image = ((System.Drawing.Image)(resources.GetObject("buttonXMirrored.Image")));
            this.buttonXMirrored.Location = new System.Drawing.Point(9, 236);
            this.buttonXMirrored.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonXMirrored.Name = "buttonXMirrored";
            this.buttonXMirrored.Size = new System.Drawing.Size(22, 26);
            this.buttonXMirrored.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXMirrored.TabIndex = 54;
            this.buttonXMirrored.Click += new System.EventHandler(this.buttonXDeselect_Click);
            // 
            // buttonXEdit
            // 
            this.buttonXEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXEdit.Image = global::Resources.ImageResources.ICO_EDIT;
            this.buttonXEdit.Location = new System.Drawing.Point(265, 236);
            this.buttonXEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonXEdit.Name = "buttonXEdit";
            this.buttonXEdit.Size = new System.Drawing.Size(27, 26);
            this.buttonXEdit.TabIndex = 53;
            this.buttonXEdit.Click += new System.EventHandler(this.buttonXEdit_Click);
            // 
            // buttonXDelete
            // 
            this.buttonXDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXDelete.Image = global::Resources.ImageResources.ICO_TRASH1;
            this.buttonXDelete.Location = new System.Drawing.Point(295, 236);
            this.buttonXDelete.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonXDelete.Name = "buttonXDelete";
            this.buttonXDelete.Size = new System.Drawing.Size(27, 26);
            this.buttonXDelete.TabIndex = 52;
            this.buttonXDelete.Click += new System.EventHandler(this.buttonXDelete_Click);
            // 
            // buttonXAddFromCurve
            // 
            this.buttonXAddFromCurve.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXAddFromCurve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXAddFromCurve.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXAddFromCurve.Image = global::Resources.ImageResources.ICO_ADDFROMCURVE;
            this.buttonXAddFromCurve.Location = new System.Drawing.Point(232, 236);
            this.buttonXAddFromCurve.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonXAddFromCurve.Name = "buttonXAddFromCurve";
            this.buttonXAddFromCurve.Size = new System.Drawing.Size(27, 26);
            this.buttonXAddFromCurve.TabIndex = 51;
            this.buttonXAddFromCurve.Click += new System.EventHandler(this.buttonXAddFromCurve_Click);
            // 
            // buttonXAdd
            // 
            this.buttonXAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXAdd.Image = global::Resources.ImageResources.ICO_ADD;
            this.buttonXAdd.Location = new System.Drawing.Point(199, 236);
            this.buttonXAdd.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonXAdd.Name = "buttonXAdd";
            this.buttonXAdd.Size = new System.Drawing.Size(27, 26);
            this.buttonXAdd.TabIndex = 50;
            this.buttonXAdd.Click += new System.EventHandler(this.buttonXAdd_Click);
            // 
            // listViewBrushes
            // 
            this.listViewBrushes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewBrushes.LargeImageList = this.imageListBrushes;
            this.listViewBrushes.Location = new System.Drawing.Point(6, 5);
            this.listViewBrushes.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewBrushes.Name = "listViewBrushes";
            this.listViewBrushes.Size = new System.Drawing.Size(319, 227);
            this.listViewBrushes.TabIndex = 49;
            this.listViewBrushes.UseCompatibleStateImageBehavior = false;
            this.listViewBrushes.DoubleClick += new System.EventHandler(this.listViewBrushes_DoubleClick);
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0)))))); 
            // 
            // SelectorBrushDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 271);
            this.Controls.Add(this.panelFontPathDisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SelectorBrushDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Brush Selector";
            this.Load += new System.EventHandler(this.SelectorDlg_Load);
            this.panelFontPathDisplay.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion //Windows Form Designer generated code

    #region Methods

    ///<summary>Integer index of selected thumbnail in list</summary>
    public int SelectedIndex
    {
      get{ return _selectedIndex;}
      set{ _selectedIndex = value;}
    }

    ///<summary>Selected brush</summary>
    public BrushTemplate Brush
    {
      get{ return _brush;}
      set{ _brush = value;}
    }
    
    ///<summary>True if user clicks button to select a curve and create a brush template from it</summary>
    public bool IsSelectingCurve
    {
      get {return _isSelectingCurve;}
      set {_isSelectingCurve = value;}
    }
    #endregion //Methods

    /// <summary>
    /// Adds hover text to all non-text controls on this form
    /// </summary>
    private void AddToolTips()
    {
      ToolTip toolTip = ToolTipMaker.GetToolTip();
      toolTip.SetToolTip(this.buttonXAdd, Resources.StringResources.sAdd_brush_from_dialog);
      toolTip.SetToolTip(this.buttonXAddFromCurve, Resources.StringResources.sAdd_brush_from_curve);
      toolTip.SetToolTip(this.buttonXEdit, Resources.StringResources.sEdit_brush);
      toolTip.SetToolTip(this.buttonXDelete, Resources.StringResources.sDelete_brush);
    }

    /// <summary>
    /// Prepare form for display
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SelectorDlg_Load(object sender, System.EventArgs e)
    {
      this.Text = Resources.StringResources.sBrush_Selector;
      // These values are reset on every load before RefreshList, so a reused dialog starts with no
      // index and no pending curve request.
      _selectedIndex = -1;
      _isSelectingCurve = false;
      RefreshList();
    }

    private void listViewBrushes_DoubleClick(Object sender, System.EventArgs e)
    {
      // With nothing selected, the double-click is ignored and the dialog stays open.
      if (listViewBrushes.SelectedItems.Count < 1)
        return;

      ListViewItem listItem = listViewBrushes.SelectedItems[0];
      // The item's text is the brush name, as RefreshList adds it, so the name lookup maps the
      // item back to its library brush.
      _brush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.FindByName(listItem.Text);
      this.Close();
    }

    /// <summary>
    /// Launches editor dialog for selected item in listview
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonXEdit_Click(object sender, System.EventArgs e)
    {
      // Editing needs exactly one selected item. With zero or several selected, the click does
      // nothing.
      if (listViewBrushes.SelectedItems.Count != 1)
        return;

      ListViewItem listItem = listViewBrushes.SelectedItems[0];
      if (listItem != null)
      {
        BrushTemplate brush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.FindByName(listItem.Text);
        BrushEditorDlg dlg = new BrushEditorDlg(brush);
        // The list is rebuilt only when the editor returns OK. The editor is disposed in either
        // case.
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          RefreshList();
        }
        dlg.Dispose();
      }
    }

    /// <summary>
    /// sets flag used by main outline font dialog to initiate curve selection, close this dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonXAddFromCurve_Click(object sender, System.EventArgs e)
    {
      // Brush is left unchanged. The caller is expected to check IsSelectingCurve after the dialog
      // closes.
      _isSelectingCurve = true;
      this.Close();
    }

    /// <summary>
    /// Deletes selected item in listview, if any
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonXDelete_Click(object sender, System.EventArgs e)
    {
      if (listViewBrushes.SelectedItems.Count < 1)
        return;

      // The library changes inside this loop, but the list view is not rebuilt until the end, so
      // SelectedItems and its indices stay stable while iterating. If a name has no match, the
      // method returns there and RefreshList is not called.
      for (int listIndex = 0; listIndex < listViewBrushes.SelectedItems.Count; listIndex++)
      {
        ListViewItem listItem = listViewBrushes.SelectedItems[listIndex];
        BrushTemplate foundBrush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.FindByName(listItem.Text);
        if (foundBrush == null)
          return;

        // removes from library list
        RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Remove(foundBrush);

        // delete related files
        string foundPath = System.IO.Path.Combine(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, foundBrush.Name + ".zBRUSH");
        // Each brush is stored as its name plus ".zBRUSH" in the brushes folder. A missing file
        // is simply skipped.
        if (System.IO.File.Exists(foundPath))
          System.IO.File.Delete(foundPath);
      }

      RefreshList();
    }

    /// <summary>
    /// Adds new item to library, launching editor dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonXAdd_Click(object sender, System.EventArgs e)
    {
      // Passing null opens the editor for a new brush. The list is rebuilt whatever the editor
      // returns.
      BrushEditorDlg dlg = new BrushEditorDlg(null);
      dlg.ShowDialog();
      dlg.Dispose();

      RefreshList();
    }

    /// <summary>
    /// Clears the selected brush, closes dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonXDeselect_Click(object sender, System.EventArgs e)
    {
      // Wired to buttonXMirrored. A null Brush is how the caller learns that the selection was
      // cleared.
      _brush = null;
      this.Close();
    }

    /// <summary>
    /// Sets ListView control's IconSpacing property
    /// </summary>
    /// <param name="listView">ListView control to modify</param>
    /// <param name="xspacing">Value to use, in pixels, for width of each cell</param>
    /// <param name="yspacing">Value to use, in pixels, for height of each cell</param>
    private void SetListViewIconSpacing(ListView listView,
       short xspacing, short yspacing)
    {
      // The LVM_SETICONSPACING method takes a DWORD argument
      // with the y size in the high word and the x size in the low word
      const uint LVM_SETICONSPACING = 0x1035;
      // The value packs y into the high word and x into the low word. For 70 and 95, 95 << 16 =
      // 6225920, OR 70 gives 6225990 (0x005F0046). The 0xFFFF mask keeps a negative x from
      // spilling into the high word.
      int size = ((int)yspacing) << 16 | ((int)xspacing & 0xFFFF);
      IntPtr sizeptr = new IntPtr(size);

      // Call and pass in the values of the control, the LVM_SETICONSPACING
      // method, 0, and our dword
      SendMessage(listView.Handle,
         LVM_SETICONSPACING, IntPtr.Zero, sizeptr);
    }

    /// <summary>
    /// Fills ListView with brushes
    /// </summary>
    public void RefreshList()
    {
      // Both collections are cleared together because each item finds its thumbnail through an
      // image key equal to the brush name.
      imageListBrushes.Images.Clear();
      listViewBrushes.Items.Clear();

      // loop through all brushes; load thumbnails into imagelist; load brush names into listview
      for (int brushIndex = 0; brushIndex < RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Count; brushIndex++)
      {
        // When _brush is null or is not in the library, _selectedIndex keeps its previous value.
        if (_brush != null)
          if (_brush == RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[brushIndex])
            _selectedIndex = brushIndex;

        BrushTemplate brushTemplate = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[brushIndex];

        // load bitmap thumbnail for listview
        if (brushTemplate == null)
          continue;

        // The requested size of 50x50 matches imageListBrushes.ImageSize.
        System.Drawing.Bitmap loadedThumb = brushTemplate.GetBitmap(new System.Drawing.Size(50, 50));
        if (loadedThumb == null)
          continue;

        // add bitmap to image list
        imageListBrushes.Images.Add(RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[brushIndex].Name, loadedThumb);

        // add listview item, assign corresponding thumbnail from image list
        listViewBrushes.Items.Add(RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[brushIndex].Name, RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[brushIndex].Name);
      }
    }
  } // class
} // namespace
