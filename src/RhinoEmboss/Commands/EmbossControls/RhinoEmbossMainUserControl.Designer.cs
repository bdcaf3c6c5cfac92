using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro.ColorTables;
using Resources;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Controls;

namespace RhinoEmboss.Commands.EmbossControls
{
  /// <summary>
  ///   Form to enable interactive creation an embossed version of surface or Brep.
  ///   This version encapsulates the main embossing options.
  /// </summary>
  public partial class RhinoEmbossMainUserControl : RhinoEmbossUserControl
  {
    #region private void InitializeComponent()

    /// <summary>
    ///   Create and lay out the controls of the panel.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(RhinoEmbossMainUserControl));
      this.VisibleToggleButton = new ButtonX();
      this.cancelButton = new ButtonX();
      this.AddButton = new ButtonX();
      this.operationPanel = new Panel();
      this.RecomputeButton = new ButtonX();
      this.HelpButton = new ButtonX();
      this.CloseButton = new ButtonX();
      this.OkButton = new ButtonX();
      this.progressBar = new ProgressBarX();
      this.ToolsMoreIcon = new PictureBox();
      this.ContextMenu = new ContextMenuStrip(this.components);
      this.FirstContextItem = new ToolStripMenuItem();
      this.SecondContextItem = new ToolStripMenuItem();
      this.ContextSeparator = new ToolStripSeparator();
      this.ThirdContextItem = new ToolStripMenuItem();
      this.ColorStyleManager = new StyleManager(this.components);
      this.ColorPicker = new ColorDialog();
      this.placeImageButton = new ButtonX();
      this.SettingsButton = new ButtonX();
      this.SaveHeightfieldItem = new ButtonItem();
      this.SaveProjectItem = new ButtonItem();
      ((ISupportInitialize)(this.ToolsMoreIcon)).BeginInit();
      this.ContextMenu.SuspendLayout();
      this.SuspendLayout();
      //
      // VisibleToggleButton
      //
      this.VisibleToggleButton.AccessibleRole = AccessibleRole.PushButton;
      this.VisibleToggleButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.VisibleToggleButton.FocusCuesEnabled = false;
      this.VisibleToggleButton.Image = ImageResources.ReliefVisibleOn;
      this.VisibleToggleButton.Location = new Point(94, 6);
      this.VisibleToggleButton.Name = StringTable2.GetString(12553);
      this.VisibleToggleButton.Size = new Size(25, 25);
      this.VisibleToggleButton.TabIndex = 51;
      this.VisibleToggleButton.Click += new EventHandler(this.ToggleRelief);
      //
      // cancelButton
      //
      this.cancelButton.AccessibleRole = AccessibleRole.PushButton;
      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.cancelButton.Image = ImageResources.ICO_REMOVE;
      this.cancelButton.Location = new Point(223, 416);
      this.cancelButton.Name = StringTable2.GetString(27591);
      this.cancelButton.Size = new Size(26, 32);
      this.cancelButton.Style = eDotNetBarStyle.StyleManagerControlled;
      this.cancelButton.TabIndex = 50;
      this.cancelButton.Visible = false;
      this.cancelButton.Click += new EventHandler(this.CancelCalculation);
      //
      // AddButton
      //
      this.AddButton.AccessibleRole = AccessibleRole.PushButton;
      this.AddButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.AddButton.FocusCuesEnabled = false;
      this.AddButton.Image = ImageResources.ReliefAdd;
      this.AddButton.Location = new Point(10, 6);
      this.AddButton.Name = StringTable2.GetString(27612);
      this.AddButton.Size = new Size(25, 25);
      this.AddButton.TabIndex = 2;
      this.AddButton.Click += new EventHandler(this.AddProfileOperation);
      //
      // operationPanel
      //
      this.operationPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.operationPanel.AutoScroll = true;
      this.operationPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.operationPanel.BackColor = Color.Transparent;
      this.operationPanel.BorderStyle = BorderStyle.FixedSingle;
      this.operationPanel.Location = new Point(3, 44);
      this.operationPanel.Name = StringTable2.GetString(27649);
      this.operationPanel.Size = new Size(248, 342);
      this.operationPanel.TabIndex = 49;
      this.operationPanel.MouseEnter += new EventHandler(this.DisableAllHighlights);
      //
      // RecomputeButton
      //
      this.RecomputeButton.AccessibleRole = AccessibleRole.PushButton;
      this.RecomputeButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.RecomputeButton.FocusCuesEnabled = false;
      this.RecomputeButton.Image = ImageResources.ReliefRecompute;
      this.RecomputeButton.Location = new Point(52, 6);
      this.RecomputeButton.Name = StringTable2.GetString(27680);
      this.RecomputeButton.Size = new Size(25, 25);
      this.RecomputeButton.TabIndex = 3;
      this.RecomputeButton.Click += new EventHandler(this.StartPreview);
      this.RecomputeButton.DoubleClick += new EventHandler(this.MarkAllOperationsDirty);
      //
      // HelpButton
      //
      this.HelpButton.AccessibleRole = AccessibleRole.PushButton;
      this.HelpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.HelpButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.HelpButton.Image = (Image)resources.GetObject(StringTable2.GetString(4581));
      this.HelpButton.Location = new Point(64, 416);
      this.HelpButton.Name = StringTable2.GetString(4614);
      this.HelpButton.Size = new Size(26, 32);
      this.HelpButton.Style = eDotNetBarStyle.StyleManagerControlled;
      this.HelpButton.TabIndex = 48;
      this.HelpButton.Click += new EventHandler(this.ShowHelp);
      //
      // CloseButton
      //
      this.CloseButton.AccessibleRole = AccessibleRole.PushButton;
      this.CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.CloseButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.CloseButton.Image = (Image)resources.GetObject(StringTable2.GetString(4635));
      this.CloseButton.Location = new Point(32, 416);
      this.CloseButton.Name = StringTable2.GetString(4674);
      this.CloseButton.Size = new Size(26, 32);
      this.CloseButton.Style = eDotNetBarStyle.StyleManagerControlled;
      this.CloseButton.TabIndex = 47;
      this.CloseButton.Click += new EventHandler(this.CloseControl);
      //
      // OkButton
      //
      this.OkButton.AccessibleRole = AccessibleRole.PushButton;
      this.OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.OkButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.OkButton.Image = (Image)resources.GetObject(StringTable2.GetString(4701));
      this.OkButton.Location = new Point(0, 416);
      this.OkButton.Name = StringTable2.GetString(4732);
      this.OkButton.Size = new Size(26, 32);
      this.OkButton.Style = eDotNetBarStyle.StyleManagerControlled;
      this.OkButton.TabIndex = 46;
      this.OkButton.Click += new EventHandler(this.RequestClose);
      //
      // progressBar
      //
      this.progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.progressBar.BackgroundStyle.CornerType = eCornerType.Square;
      this.progressBar.Location = new Point(2, 392);
      this.progressBar.Name = StringTable2.GetString(20604);
      this.progressBar.Size = new Size(249, 19);
      this.progressBar.TabIndex = 11;
      this.progressBar.TextVisible = true;
      this.progressBar.Click += new EventHandler(this.CancelPreview);
      //
      // ToolsMoreIcon
      //
      this.ToolsMoreIcon.BackColor = Color.Transparent;
      this.ToolsMoreIcon.Image = ImageResources.Relief_ToolsMore;
      this.ToolsMoreIcon.Location = new Point(233, 14);
      this.ToolsMoreIcon.Name = StringTable2.GetString(8946);
      this.ToolsMoreIcon.Size = new Size(19, 20);
      this.ToolsMoreIcon.TabIndex = 18;
      this.ToolsMoreIcon.TabStop = false;
      this.ToolsMoreIcon.Visible = false;
      this.ToolsMoreIcon.Click += new EventHandler(this.ShowMenuAtPicture);
      //
      // ContextMenu
      //
      this.ContextMenu.Items.AddRange(new ToolStripItem[]
        {
          this.FirstContextItem,
          this.SecondContextItem,
          this.ContextSeparator,
          this.ThirdContextItem
        });
      this.ContextMenu.Name = StringTable2.GetString(27711);
      this.ContextMenu.Size = new Size(113, 76);
      //
      // FirstContextItem
      //
      this.FirstContextItem.Name = StringTable2.GetString(27744);
      this.FirstContextItem.Size = new Size(112, 22);
      this.FirstContextItem.Text = StringTable2.GetString(27787);
      //
      // SecondContextItem
      //
      this.SecondContextItem.Name = StringTable2.GetString(27802);
      this.SecondContextItem.Size = new Size(112, 22);
      this.SecondContextItem.Text = StringTable2.GetString(27845);
      //
      // ContextSeparator
      //
      this.ContextSeparator.Name = StringTable2.GetString(27860);
      this.ContextSeparator.Size = new Size(109, 6);
      //
      // ThirdContextItem
      //
      this.ThirdContextItem.Name = StringTable2.GetString(27897);
      this.ThirdContextItem.Size = new Size(112, 22);
      this.ThirdContextItem.Text = StringTable2.GetString(27942);
      //
      // ColorStyleManager
      //
      this.ColorStyleManager.ManagerStyle = eStyle.Office2010Silver;
      this.ColorStyleManager.MetroColorParameters = new MetroColorGeneratorParameters(Color.White, Color.FromArgb(237, 142, 0));
      //
      // placeImageButton
      //
      this.placeImageButton.AccessibleRole = AccessibleRole.PushButton;
      this.placeImageButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.placeImageButton.FocusCuesEnabled = false;
      this.placeImageButton.Image = (Image)resources.GetObject(StringTable2.GetString(27953));
      this.placeImageButton.Location = new Point(136, 6);
      this.placeImageButton.Name = StringTable2.GetString(27998);
      this.placeImageButton.Size = new Size(25, 25);
      this.placeImageButton.TabIndex = 52;
      this.placeImageButton.Click += new EventHandler(this.TogglePlaceImage);
      //
      // SettingsButton
      //
      this.SettingsButton.AccessibleRole = AccessibleRole.PushButton;
      this.SettingsButton.ColorTable = eButtonColor.OrangeWithBackground;
      this.SettingsButton.FocusCuesEnabled = false;
      this.SettingsButton.Image = ImageResources.ReliefSettingsKey;
      this.SettingsButton.Location = new Point(178, 6);
      this.SettingsButton.Name = StringTable2.GetString(12503);
      this.SettingsButton.Size = new Size(38, 25);
      this.SettingsButton.SubItems.AddRange(new BaseItem[]
        {
          this.SaveHeightfieldItem,
          this.SaveProjectItem
        });
      this.SettingsButton.TabIndex = 6;
      this.SettingsButton.Click += new EventHandler(this.SettingsButton_Click);
      //
      // SaveHeightfieldItem
      //
      this.SaveHeightfieldItem.GlobalItem = false;
      this.SaveHeightfieldItem.Name = StringTable2.GetString(28031);
      this.SaveHeightfieldItem.Text = StringTable2.GetString(28070);
      this.SaveHeightfieldItem.Click += new EventHandler(this.ExportHeightfield);
      //
      // SaveProjectItem
      //
      this.SaveProjectItem.GlobalItem = false;
      this.SaveProjectItem.Name = StringTable2.GetString(28121);
      this.SaveProjectItem.Text = StringTable2.GetString(28164);
      this.SaveProjectItem.Click += new EventHandler(this.SaveProjectToRhino);
      //
      // RhinoEmbossMainUserControl
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.placeImageButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.HelpButton);
      this.Controls.Add(this.CloseButton);
      this.Controls.Add(this.operationPanel);
      this.Controls.Add(this.OkButton);
      this.Controls.Add(this.SettingsButton);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.VisibleToggleButton);
      this.Controls.Add(this.AddButton);
      this.Controls.Add(this.ToolsMoreIcon);
      this.Controls.Add(this.RecomputeButton);
      this.Name = StringTable2.GetString(28189);
      this.Size = new Size(255, 450);
      this.Load += new EventHandler(this.HandleLoad);
      ((ISupportInitialize)(this.ToolsMoreIcon)).EndInit();
      this.ContextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    /// Update the progress bar on the form
    #region private void OnProjectProgress(object sender, ProjectProgressEventArgs e)

    /// <summary>
    ///   Update the progress bar on the form.
    /// </summary>
    /// <param name="sender"> Project that initiated the event.</param>
    /// <param name="e">Event arguments (contains progress UI change information).</param>
    private void OnProjectProgress(object sender, ProjectProgressEventArgs e)
    {
      // An event that carries MaxValue starts a run: it shows the bar and sets its range, and any
      // CurrentValue in the same event is ignored.
      if (e.MaxValue != null)
      {
        progressBar.Visible = true;
        progressBar.Text = StringResources.sGenerating_Bitmap___;
        progressBar.Maximum = (int) e.MaxValue;
      }
      else if (e.CurrentValue != null)
      {
        // Only events without MaxValue move the bar, so the range must be sent before the first
        // step value.
        progressBar.Value = (int) e.CurrentValue;
      }
    }

    #endregion

    #region funcs

    private static OperationControl ReturnOperationControl(OperationControl control)
    {
      return control;
    }

    /// <summary>
    /// Key is the operation's Position; a control whose Operation is null throws here.
    /// </summary>
    private static int GetControlPosition(OperationControl control)
    {
      return control.Operation.Position;
    }

    private static OperationControl ReturnOperationControlForSort(OperationControl control)
    {
      return control;
    }

    private static int GetControlSortKey(OperationControl control)
    {
      return control.Operation.Position;
    }

    private static int GetOperationPosition(EmbossOperation operation)
    {
      return operation.Position;
    }

    #endregion
  }
}
