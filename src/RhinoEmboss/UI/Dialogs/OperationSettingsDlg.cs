using System;
using System.Drawing;
using System.Windows.Forms;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.Kernel.Libraries;
using RhinoEmboss.Kernel.Interfaces;
using RhinoEmboss.UI.Dialogs;
using RhinoEmboss.UI.Selectors;
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Commands;
using RhinoEmboss.Kernel;
using System.ComponentModel;
using Resources;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using QlmLicenseLib;
using Tao.OpenGl;

namespace RhinoEmboss.UI.Dialogs
{
    /// <summary>
    /// Borderless settings panel for one EmbossOperation. Every handler writes straight into the
    /// passed operation and signals the owner through OnSettingsDialogChange.
    /// </summary>
    public class OperationSettingsDlg : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        // Operation to modify
        private RhinoEmboss.Kernel.Operations.EmbossOperation _operation;

        // To not to raise events when UI values are assigned by programm
        private bool _IsEventEnabled = false;

        // Copy of the operation before changes
        private readonly RhinoEmboss.Kernel.Operations.EmbossOperation _objectOperation;

        // Event involked when needed to change Operation values
        public event EventHandler OnSettingsDialogChange;

        public System.Windows.Forms.ImageList imageListBrushes;
        private System.Windows.Forms.Button btnS5_ReliefColor;
        /// <summary>
        /// Step 0.5, since the fourth decimal int gives scale 1 over the value 5. The range is the
        /// default 0 to 100, and its handler floors the value at _ModelAbsTol.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numS6_Depth;
        /// <summary>
        /// The designer sets Minimum to -100 (100 with the sign bit in the decimal bits) and a step
        /// of 0.5. For smooth operations Load narrows this to integers from 1 to 10.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numS6_Strength;
        private System.Windows.Forms.Button btnS4_CloseButton;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picBrush;
        private DevComponents.DotNetBar.ButtonX buttonOK;
        private DevComponents.DotNetBar.ButtonX buttonMetadata;
        private DevComponents.DotNetBar.ButtonX buttonSettings;
        private System.Windows.Forms.CheckBox chkSelectCurvesInside;
        private DevComponents.DotNetBar.Controls.GroupPanel groupOperations;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbxS1_OperationType;
        private DevComponents.Editors.ComboItem comboItemAdd;
        private DevComponents.Editors.ComboItem comboItemHighestUnion;
        private DevComponents.DotNetBar.Controls.GroupPanel groupSide;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExSide;
        private DevComponents.Editors.ComboItem comboItemUp;
        private DevComponents.Editors.ComboItem comboItemDown;
        private System.Windows.Forms.PictureBox picIconSize;
        /// <summary>
        /// Step 0.05, since the decimal scale is 2 over the value 5.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numS2_Z0;
        private System.Windows.Forms.PictureBox iconAngle;
        private System.Windows.Forms.PictureBox picIconHeight;
        private DevComponents.Editors.ComboItem comboItemSubstract;
        private DevComponents.Editors.ComboItem comboItemLowestUnion;
        private DevComponents.Editors.ComboItem comboItemAbsolute;

        private readonly double _ModelAbsTol;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationSettingsDlg));
            imageListBrushes = new System.Windows.Forms.ImageList(components);
            this.numS6_Depth = new System.Windows.Forms.NumericUpDown();
            this.numS6_Strength = new System.Windows.Forms.NumericUpDown();
            this.btnS4_CloseButton = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupOperations = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.cbxS1_OperationType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItemAdd = new DevComponents.Editors.ComboItem();
            this.comboItemSubstract = new DevComponents.Editors.ComboItem();
            this.comboItemHighestUnion = new DevComponents.Editors.ComboItem();
            this.comboItemLowestUnion = new DevComponents.Editors.ComboItem();
            this.comboItemAbsolute = new DevComponents.Editors.ComboItem();
            this.groupSide = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.comboBoxExSide = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItemUp = new DevComponents.Editors.ComboItem();
            this.comboItemDown = new DevComponents.Editors.ComboItem();
            this.picIconSize = new System.Windows.Forms.PictureBox();
            this.numS2_Z0 = new System.Windows.Forms.NumericUpDown();
            this.iconAngle = new System.Windows.Forms.PictureBox();
            this.picIconHeight = new System.Windows.Forms.PictureBox();
            this.picBrush = new System.Windows.Forms.PictureBox();
            this.chkSelectCurvesInside = new System.Windows.Forms.CheckBox();
            this.buttonSettings = new DevComponents.DotNetBar.ButtonX();
            this.buttonMetadata = new DevComponents.DotNetBar.ButtonX();
            this.buttonOK = new DevComponents.DotNetBar.ButtonX();
            this.btnS5_ReliefColor = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numS6_Depth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS6_Strength)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupOperations.SuspendLayout();
            this.groupSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIconSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS2_Z0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBrush)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListBrushes
            // 
            this.imageListBrushes.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListBrushes.ImageSize = new System.Drawing.Size(50, 50);
            this.imageListBrushes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // numS6_Depth
            // 
            this.numS6_Depth.DecimalPlaces = 2;
            this.numS6_Depth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numS6_Depth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(66)))), ((int)(((byte)(100)))));
            this.numS6_Depth.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numS6_Depth.Location = new System.Drawing.Point(122, 40);
            this.numS6_Depth.Name = "numS6_Depth";
            this.numS6_Depth.Size = new System.Drawing.Size(65, 21);
            this.numS6_Depth.TabIndex = 13;
            this.numS6_Depth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numS6_Depth.ValueChanged += new System.EventHandler(this.numS6_Depth_ValueChanged);
            // 
            // numS6_Strength
            // 
            this.numS6_Strength.DecimalPlaces = 2;
            this.numS6_Strength.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numS6_Strength.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(66)))), ((int)(((byte)(100)))));
            this.numS6_Strength.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numS6_Strength.Location = new System.Drawing.Point(122, 12);
            this.numS6_Strength.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numS6_Strength.Name = "numS6_Strength";
            this.numS6_Strength.Size = new System.Drawing.Size(65, 21);
            this.numS6_Strength.TabIndex = 12;
            this.numS6_Strength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numS6_Strength.ValueChanged += new System.EventHandler(this.numS6_Strength_ValueChanged);
            // 
            // btnS4_CloseButton
            // 
            this.btnS4_CloseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnS4_CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnS4_CloseButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(146)))), ((int)(((byte)(196)))));
            this.btnS4_CloseButton.Location = new System.Drawing.Point(235, 136);
            this.btnS4_CloseButton.Name = "btnS4_CloseButton";
            this.btnS4_CloseButton.Size = new System.Drawing.Size(20, 20);
            this.btnS4_CloseButton.TabIndex = 33;
            this.btnS4_CloseButton.UseVisualStyleBackColor = false;
            this.btnS4_CloseButton.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(146)))), ((int)(((byte)(196)))));
            this.button2.Location = new System.Drawing.Point(213, 136);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(20, 20);
            this.button2.TabIndex = 34;
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(146)))), ((int)(((byte)(196)))));
            this.button3.Location = new System.Drawing.Point(191, 136);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(20, 20);
            this.button3.TabIndex = 35;
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(146)))), ((int)(((byte)(196)))));
            this.button4.Location = new System.Drawing.Point(169, 136);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(20, 20);
            this.button4.TabIndex = 36;
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // button5
            // 
            this.button5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(146)))), ((int)(((byte)(196)))));
            this.button5.Location = new System.Drawing.Point(147, 136);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(20, 20);
            this.button5.TabIndex = 37;
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.button6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(146)))), ((int)(((byte)(196)))));
            this.button6.Location = new System.Drawing.Point(257, 136);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(20, 20);
            this.button6.TabIndex = 39;
            this.button6.UseVisualStyleBackColor = false;
            this.button6.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.groupOperations);
            this.panel1.Controls.Add(this.groupSide);
            this.panel1.Controls.Add(this.picIconSize);
            this.panel1.Controls.Add(this.numS2_Z0);
            this.panel1.Controls.Add(this.iconAngle);
            this.panel1.Controls.Add(this.picIconHeight);
            this.panel1.Controls.Add(this.picBrush);
            this.panel1.Controls.Add(this.numS6_Strength);
            this.panel1.Controls.Add(this.numS6_Depth);
            this.panel1.Location = new System.Drawing.Point(7, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(298, 124);
            this.panel1.TabIndex = 42;
            // 
            // groupOperations
            // 
            this.groupOperations.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupOperations.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupOperations.Controls.Add(this.cbxS1_OperationType);
            this.groupOperations.Location = new System.Drawing.Point(199, 68);
            this.groupOperations.Name = "groupOperations";
            this.groupOperations.Size = new System.Drawing.Size(95, 45);
            this.groupOperations.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupOperations.Style.BackColorGradientAngle = 90;
            this.groupOperations.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupOperations.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupOperations.Style.BorderBottomWidth = 1;
            this.groupOperations.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupOperations.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupOperations.Style.BorderLeftWidth = 1;
            this.groupOperations.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupOperations.Style.BorderRightWidth = 1;
            this.groupOperations.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupOperations.Style.BorderTopWidth = 1;
            this.groupOperations.Style.CornerDiameter = 4;
            this.groupOperations.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupOperations.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupOperations.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupOperations.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupOperations.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupOperations.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupOperations.TabIndex = 53;
            this.groupOperations.Text = "_Style_";
            // 
            // cbxS1_OperationType
            // 
            this.cbxS1_OperationType.DisplayMember = "Text";
            this.cbxS1_OperationType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxS1_OperationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxS1_OperationType.FormattingEnabled = true;
            this.cbxS1_OperationType.ItemHeight = 14;
            this.cbxS1_OperationType.Items.AddRange(new object[] {
            this.comboItemAdd,
            this.comboItemSubstract,
            this.comboItemHighestUnion,
            this.comboItemLowestUnion,
            this.comboItemAbsolute});
            this.cbxS1_OperationType.Location = new System.Drawing.Point(4, 2);
            this.cbxS1_OperationType.Name = "cbxS1_OperationType";
            this.cbxS1_OperationType.Size = new System.Drawing.Size(82, 20);
            this.cbxS1_OperationType.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbxS1_OperationType.TabIndex = 50;
            this.cbxS1_OperationType.SelectedIndexChanged += new System.EventHandler(this.cbxS1_OperationType_SelectedIndexChanged);
            // 
            // comboItemAdd
            // 
            this.comboItemAdd.Text = "Add";
            // 
            // comboItemSubstract
            // 
            this.comboItemSubstract.Text = "Substract";
            // 
            // comboItemHighestUnion
            // 
            this.comboItemHighestUnion.Text = "Highest union";
            // 
            // comboItemLowestUnion
            // 
            this.comboItemLowestUnion.Text = "Lowest union";
            // 
            // comboItemAbsolute
            // 
            this.comboItemAbsolute.Text = "Absolute";
            // 
            // groupSide
            // 
            this.groupSide.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupSide.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupSide.Controls.Add(this.comboBoxExSide);
            this.groupSide.Location = new System.Drawing.Point(99, 68);
            this.groupSide.Name = "groupSide";
            this.groupSide.Size = new System.Drawing.Size(95, 45);
            this.groupSide.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupSide.Style.BackColorGradientAngle = 90;
            this.groupSide.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupSide.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupSide.Style.BorderBottomWidth = 1;
            this.groupSide.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupSide.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupSide.Style.BorderLeftWidth = 1;
            this.groupSide.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupSide.Style.BorderRightWidth = 1;
            this.groupSide.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupSide.Style.BorderTopWidth = 1;
            this.groupSide.Style.CornerDiameter = 4;
            this.groupSide.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupSide.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupSide.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupSide.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupSide.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupSide.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupSide.TabIndex = 52;
            this.groupSide.Text = "_Side_";
            // 
            // comboBoxExSide
            // 
            this.comboBoxExSide.DisplayMember = "Text";
            this.comboBoxExSide.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxExSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExSide.FormattingEnabled = true;
            this.comboBoxExSide.ItemHeight = 14;
            this.comboBoxExSide.Items.AddRange(new object[] {
            this.comboItemUp,
            this.comboItemDown});
            this.comboBoxExSide.Location = new System.Drawing.Point(3, 2);
            this.comboBoxExSide.Name = "comboBoxExSide";
            this.comboBoxExSide.Size = new System.Drawing.Size(82, 20);
            this.comboBoxExSide.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxExSide.TabIndex = 51;
            this.comboBoxExSide.SelectedIndexChanged += new System.EventHandler(this.comboBoxExSide_SelectedIndexChanged);
            // 
            // comboItemUp
            // 
            this.comboItemUp.Text = "_Up_";
            // 
            // comboItemDown
            // 
            this.comboItemDown.Text = "_Down_";
            // 
            // picIconSize
            // 
            this.picIconSize.Image = ((System.Drawing.Image)(resources.GetObject("picIconSize.Image")));
            this.picIconSize.Location = new System.Drawing.Point(206, 12);
            this.picIconSize.Name = "picIconSize";
            this.picIconSize.Size = new System.Drawing.Size(20, 18);
            this.picIconSize.TabIndex = 49;
            this.picIconSize.TabStop = false;
            // 
            // numS2_Z0
            // 
            this.numS2_Z0.DecimalPlaces = 2;
            this.numS2_Z0.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numS2_Z0.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(66)))), ((int)(((byte)(100)))));
            this.numS2_Z0.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.numS2_Z0.Location = new System.Drawing.Point(228, 12);
            this.numS2_Z0.Name = "numS2_Z0";
            this.numS2_Z0.Size = new System.Drawing.Size(65, 21);
            this.numS2_Z0.TabIndex = 48;
            this.numS2_Z0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numS2_Z0.ValueChanged += new System.EventHandler(this.numS2_Z0_ValueChanged);
            // 
            // iconAngle
            // 
            this.iconAngle.Image = ((System.Drawing.Image)(resources.GetObject("iconAngle.Image")));
            this.iconAngle.Location = new System.Drawing.Point(96, 41);
            this.iconAngle.Name = "iconAngle";
            this.iconAngle.Size = new System.Drawing.Size(20, 18);
            this.iconAngle.TabIndex = 47;
            this.iconAngle.TabStop = false;
            // 
            // picIconHeight
            // 
            this.picIconHeight.Image = ((System.Drawing.Image)(resources.GetObject("picIconHeight.Image")));
            this.picIconHeight.Location = new System.Drawing.Point(96, 14);
            this.picIconHeight.Name = "picIconHeight";
            this.picIconHeight.Size = new System.Drawing.Size(20, 18);
            this.picIconHeight.TabIndex = 46;
            this.picIconHeight.TabStop = false;
            // 
            // picBrush
            // 
            this.picBrush.BackColor = System.Drawing.Color.White;
            this.picBrush.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picBrush.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBrush.Location = new System.Drawing.Point(8, 12);
            this.picBrush.Name = "picBrush";
            this.picBrush.Size = new System.Drawing.Size(78, 77);
            this.picBrush.TabIndex = 45;
            this.picBrush.TabStop = false;
            this.picBrush.Click += new System.EventHandler(this.picBrush_Click);
            // 
            // chkSelectCurvesInside
            // 
            this.chkSelectCurvesInside.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkSelectCurvesInside.AutoSize = true;
            this.chkSelectCurvesInside.Image = ImageResources.DeleteInsideON;
            this.chkSelectCurvesInside.Location = new System.Drawing.Point(113, 133);
            this.chkSelectCurvesInside.Name = "chkSelectCurvesInside";
            this.chkSelectCurvesInside.Size = new System.Drawing.Size(26, 26);
            this.chkSelectCurvesInside.TabIndex = 50;
            this.chkSelectCurvesInside.UseVisualStyleBackColor = true;
            this.chkSelectCurvesInside.CheckedChanged += new System.EventHandler(this.chkSelectCurvesInside_CheckedChanged);
            // 
            // buttonSettings
            // 
            this.buttonSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonSettings.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonSettings.Image = ((System.Drawing.Image)(resources.GetObject("buttonSettings.Image")));
            this.buttonSettings.Location = new System.Drawing.Point(71, 133);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Size = new System.Drawing.Size(26, 32);
            this.buttonSettings.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonSettings.TabIndex = 45;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // buttonMetadata
            // 
            this.buttonMetadata.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonMetadata.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonMetadata.Image = ((System.Drawing.Image)(resources.GetObject("buttonMetadata.Image")));
            this.buttonMetadata.Location = new System.Drawing.Point(39, 133);
            this.buttonMetadata.Name = "buttonMetadata";
            this.buttonMetadata.Size = new System.Drawing.Size(26, 32);
            this.buttonMetadata.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonMetadata.TabIndex = 44;
            this.buttonMetadata.Click += new System.EventHandler(this.buttonMetadata_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
            this.buttonOK.Location = new System.Drawing.Point(7, 133);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(26, 32);
            this.buttonOK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonOK.TabIndex = 43;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // btnS5_ReliefColor
            // 
            this.btnS5_ReliefColor.FlatAppearance.BorderSize = 0;
            this.btnS5_ReliefColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnS5_ReliefColor.Image = ImageResources.ReliefColor;
            this.btnS5_ReliefColor.Location = new System.Drawing.Point(278, 131);
            this.btnS5_ReliefColor.Name = "btnS5_ReliefColor";
            this.btnS5_ReliefColor.Size = new System.Drawing.Size(27, 28);
            this.btnS5_ReliefColor.TabIndex = 29;
            this.btnS5_ReliefColor.UseVisualStyleBackColor = true;
            this.btnS5_ReliefColor.Click += new System.EventHandler(this.btnS5_ReliefColor_Click);
            // 
            // OperationSettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(313, 166);
            this.Controls.Add(this.chkSelectCurvesInside);
            this.Controls.Add(this.buttonSettings);
            this.Controls.Add(this.buttonMetadata);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnS4_CloseButton);
            this.Controls.Add(this.btnS5_ReliefColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "OperationSettingsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SettingsDlg";
            this.Load += new System.EventHandler(this.OperationSettingsDlg_Load);
            this.VisibleChanged += new System.EventHandler(this.OperationSettingsDlg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.numS6_Depth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS6_Strength)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupOperations.ResumeLayout(false);
            this.groupSide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picIconSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numS2_Z0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBrush)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Costructor
        /// </summary>
        /// <param name="operation">Operation to modify</param>
        public OperationSettingsDlg(ref RhinoEmboss.Kernel.Operations.EmbossOperation operation)
        {
            // Keeps the handlers inert while InitializeComponent wires and sets the controls. Load
            // enables them.
            _IsEventEnabled = false;
            InitializeComponent();
            _operation = operation;
            // Snapshot taken before any edit. Every handler edits the live operation in place, and
            // buttonMetadata_Click copies the snapshot's values back.
            _objectOperation = operation.Duplicate();
            this._ModelAbsTol = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            // Floor for numS6_Depth. Example: a tolerance of 0.001 becomes 0.01.
            if (_ModelAbsTol < 0.01) _ModelAbsTol = 0.01;
        }

        private void OperationSettingsDlg_Load(object sender, EventArgs e)
        {
            this.displayStrings();
            if (_operation is EmbossOperationMouse)
            {
                this.iconAngle.Image = ImageResources.IcoOffset_Image;
                this.picIconSize.Visible = false;
                this.numS2_Z0.Visible = false;
                this.groupSide.Visible = false;
                this.chkSelectCurvesInside.Visible = false;
                // Removing from the end drops the last three items and leaves Add and Substract at
                // indices 0 and 1, so the index-to-OperationType cast in
                // cbxS1_OperationType_SelectedIndexChanged still holds.
                this.cbxS1_OperationType.Items.RemoveAt(this.cbxS1_OperationType.Items.Count - 1);
                this.cbxS1_OperationType.Items.RemoveAt(this.cbxS1_OperationType.Items.Count - 1);
                this.cbxS1_OperationType.Items.RemoveAt(this.cbxS1_OperationType.Items.Count - 1);
            }

            if (_operation is EmbossOperationSmooth)
            {
                this.groupOperations.Visible = false;
                this.numS6_Strength.Minimum = 1;
                this.numS6_Strength.Maximum = 10;
                this.numS6_Strength.DecimalPlaces = 0;
                this.numS6_Strength.Increment = 1;
            }

            // This chain runs after the two checks above and may override the visibility they set.
            if (_operation is EmbossOperationByProfile)
            {
                this.numS6_Strength.Visible = true;
                this.numS6_Depth.Visible = true;
                this.picIconHeight.Visible = true;
                this.iconAngle.Visible = true;
                this.iconAngle.Image = ImageResources.IcoOffset_Image;
                this.chkSelectCurvesInside.Visible = true;
                this.groupSide.Visible = false;
            }
            else if (_operation is EmbossOperationExtrude)
            {
                this.numS6_Strength.Visible = true;
                this.numS6_Depth.Visible = false;
                this.picIconHeight.Visible = true;
                this.iconAngle.Visible = false;
                this.chkSelectCurvesInside.Visible = true;
                this.groupSide.Visible = false;
            }
            else if (_operation is EmbossOperationHeightField)
            {
                this.numS6_Strength.Visible = true;
                this.numS6_Depth.Visible = true;
                this.picIconHeight.Visible = true;
                this.iconAngle.Visible = true;
                this.iconAngle.Image = ImageResources.IcoRoation;
                this.chkSelectCurvesInside.Visible = false;
                this.groupSide.Visible = false;
            }
            else if (_operation is IGeometricBased)
            {
                this.numS6_Strength.Visible = false;
                this.numS6_Depth.Visible = false;
                this.picIconHeight.Visible = false;
                this.iconAngle.Visible = false;
                this.chkSelectCurvesInside.Visible = false;
                this.groupSide.Visible = true;
                this.groupOperations.Visible = false;
                this.picIconSize.Visible = false;
                this.numS2_Z0.Visible = false;
            }
            else if (_operation is EmbossOperationBasic)
            {
                this.numS6_Depth.Visible = false;
                this.iconAngle.Visible = false;
                this.numS6_Strength.Visible = true;
                this.picIconHeight.Visible = true;
                this.chkSelectCurvesInside.Visible = false;
                this.groupSide.Visible = false;
            }

            // Enabled before SetValuesUI, which turns the flag off while filling the controls and
            // back on at the end.
            _IsEventEnabled = true;
            this.SetValuesUI();
        }

        private void btnS5_ReliefColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.AllowFullOpen = true;
            colorDialog.Color = _operation.Color;
            // The change event is raised and the dialog closes even when the color dialog is
            // cancelled.
            if (colorDialog.ShowDialog() == DialogResult.OK)
                _operation.Color = colorDialog.Color;
            if (OnSettingsDialogChange != null)
                OnSettingsDialogChange(this, null);
            this.Close();
        }

        /// <summary>
        /// Every swatch button is wired here, btnS4_CloseButton included, and each applies its own
        /// BackColor. The dialog closes whether or not the sender was a Button.
        /// </summary>
        private void ColorButton_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                _operation.Color = btn.BackColor;
                if (OnSettingsDialogChange != null)
                    OnSettingsDialogChange(this, null);
            }
            this.Close();
        }

        private void chkSelectCurvesInside_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the other handlers this one has no _IsEventEnabled guard. It also runs when
            // SetValuesUI assigns Checked with a different value, marking the operation for
            // recalculation, and it raises no change event.
            _operation.DeleteInsideNestedCurves = chkSelectCurvesInside.Checked;
            chkSelectCurvesInside.Image = _operation.DeleteInsideNestedCurves ? ImageResources.DeleteInsideON : ImageResources.DeleteInsideOFF;
            _operation.NeedToBeCalculate = true;
        }

        /// <summary>
        /// Setting Height parameter from UI To class AND raise event OnSettingsDialogChange
        /// </summary>
        private void numS6_Strength_ValueChanged(object sender, EventArgs e)
        {
            if (!_IsEventEnabled) return;
            if (_operation is IHeightProvider)
            {
                IHeightProvider singleHeight = _operation as IHeightProvider;
                singleHeight.Height = (double)this.numS6_Strength.Value;
            }
            // This is not an else-if: an operation that is both IHeightProvider and smooth
            // receives both values.
            if (_operation is EmbossOperationSmooth)
            {
                EmbossOperationSmooth op = _operation as EmbossOperationSmooth;
                op.Strength = Convert.ToInt32(this.numS6_Strength.Value);
            }

            // Raise event of value changed
            if (this.OnSettingsDialogChange != null) this.OnSettingsDialogChange(this, null);
        }

        /// <summary>
        /// Setting Offset parameter from UI To class AND raise event OnSettingsDialogChange
        /// </summary>
        private void numS6_Depth_ValueChanged(object sender, EventArgs e)
        {
            if (!_IsEventEnabled) return;
            // Assigning Value here re-enters this handler, which passes the check, stores the
            // value and raises the change event; the outer call then stores it again and raises a
            // second event. Example: with a model tolerance of 0.001 the floor is 0.01, so typing
            // 0 yields 0.01 and two events.
            if ((double)this.numS6_Depth.Value < _ModelAbsTol) this.numS6_Depth.Value = (decimal)this._ModelAbsTol;
            
            // Setting parameter from UI
            if (_operation is EmbossOperationByProfile)
            {
                (_operation as EmbossOperationByProfile).Offset = (double)this.numS6_Depth.Value;
            }
            if (_operation is EmbossOperationMouse)
            {
                (_operation as EmbossOperationMouse).Size = (double)this.numS6_Depth.Value;
            }
            // For height fields this control carries the angle, so the angle is floored at
            // _ModelAbsTol as well.
            if (_operation is EmbossOperationHeightField)
            {
                (_operation as EmbossOperationHeightField).Angle = (double)this.numS6_Depth.Value;
            }

            // Raise event of value changed
            if (this._IsEventEnabled && this.OnSettingsDialogChange != null) this.OnSettingsDialogChange(this, null);
        }

        /// <summary>
        /// Setting Z0 parameter from UI To class AND raise event OnSettingsDialogChange
        /// </summary>
        private void numS2_Z0_ValueChanged(object sender, EventArgs e)
        {
            if (!_IsEventEnabled) return;
            _operation.ZStart = Convert.ToDouble(numS2_Z0.Value);
            _operation.NeedToBeCalculate = true;
            if (this.OnSettingsDialogChange != null) this.OnSettingsDialogChange(this, null);
        }

        /// <summary>
        /// Refresh UI values when shown
        /// </summary>
        private void OperationSettingsDlg_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible) this.SetValuesUI();
        }

        #region Button events

        /// <summary>
        /// Select operation type
        /// </summary>
        private void cbxS1_OperationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_IsEventEnabled) return;
            // The index is cast straight to OperationType, so the combo's item order must match
            // that enum's numbering. SetValuesUI maps the other way case by case.
            _operation.OperationType = (RhinoEmboss.Kernel.Operations.OperationType)this.cbxS1_OperationType.SelectedIndex;
            _operation.NeedToBeCalculate = true;
            if (OnSettingsDialogChange != null) OnSettingsDialogChange(this, null);
        }

        private void comboBoxExSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_IsEventEnabled) return;
            // Side is stored only for geometric operations. The index cast assumes item 0 is Up
            // and item 1 is Down.
            if (!(_operation is RhinoEmboss.Kernel.Interfaces.IGeometricBased)) return;
            RhinoEmboss.Kernel.Interfaces.IGeometricBased geometricBased = _operation as RhinoEmboss.Kernel.Interfaces.IGeometricBased;
            geometricBased.Side = (RhinoEmboss.Kernel.Interfaces.Side)this.comboBoxExSide.SelectedIndex;
            _operation.NeedToBeCalculate = true;
            if (OnSettingsDialogChange != null) OnSettingsDialogChange(this, null);
        }
        #endregion

        /// <summary>
        /// Gives the operation back the values of its copy and closes
        /// </summary>
        private void buttonMetadata_Click(object sender, EventArgs e)
        {
            // The caller holds the operation itself, so the copy's values are written back into it.
            if (_objectOperation != null)
            {
                // Each type-specific field is restored only when the live operation has that type.
                // The snapshot is cast to that same type.
                _operation.Color = _objectOperation.Color;
                _operation.ZStart = _objectOperation.ZStart;
                _operation.OperationType = _objectOperation.OperationType;
                _operation.DeleteInsideNestedCurves = _objectOperation.DeleteInsideNestedCurves;
                if (_operation is IHeightProvider) (_operation as IHeightProvider).Height = (_objectOperation as IHeightProvider).Height;
                if (_operation is EmbossOperationByProfile) (_operation as EmbossOperationByProfile).Offset = (_objectOperation as EmbossOperationByProfile).Offset;
                if (_operation is EmbossOperationMouse) (_operation as EmbossOperationMouse).Size = (_objectOperation as EmbossOperationMouse).Size;
                if (_operation is EmbossOperationHeightField) (_operation as EmbossOperationHeightField).Angle = (_objectOperation as EmbossOperationHeightField).Angle;
                if (_operation is IGeometricBased) (_operation as IGeometricBased).Side = (_objectOperation as IGeometricBased).Side;
                _operation.NeedToBeCalculate = true;
                if (OnSettingsDialogChange != null) OnSettingsDialogChange(this, null);
            }
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region UI locale functions

        /// <summary>
        /// Set UI value for class Operation
        /// </summary>
        public void SetValuesUI()
        {
            // Events stay off while controls are filled, so programmatic assignments neither write
            // back into the operation nor raise OnSettingsDialogChange. The flag is restored at
            // the end.
            this._IsEventEnabled = false;
            decimal val;

            // Z0
            val = (decimal)_operation.ZStart;
            // The checks are strict: a value equal to Minimum or Maximum is not assigned, and the
            // control keeps what it showed before. Example: ZStart 0 against the default Minimum
            // of 0 leaves the control unchanged.
            if (val > numS2_Z0.Minimum) if (val < numS2_Z0.Maximum) numS2_Z0.Value = val;
            
            // Operation type
            switch (_operation.OperationType)
            {
                case RhinoEmboss.Kernel.Operations.OperationType.Add:
                    cbxS1_OperationType.SelectedIndex = 0;
                    break;

                case RhinoEmboss.Kernel.Operations.OperationType.Substract:
                    cbxS1_OperationType.SelectedIndex = 1;
                    break;
                
                case RhinoEmboss.Kernel.Operations.OperationType.UnionHighest:
                    cbxS1_OperationType.SelectedIndex = 2;
                    break;
                
                case RhinoEmboss.Kernel.Operations.OperationType.UnionLowest:
                    cbxS1_OperationType.SelectedIndex = 3;
                    break;

                case RhinoEmboss.Kernel.Operations.OperationType.Absolute:
                    cbxS1_OperationType.SelectedIndex = 4;
                    break;

                default:
                    break;
            }

            // Select Curves inside
            chkSelectCurvesInside.Checked = _operation.DeleteInsideNestedCurves;
            chkSelectCurvesInside.Image = _operation.DeleteInsideNestedCurves ? ImageResources.DeleteInsideON : ImageResources.DeleteInsideOFF;

            if (_operation is EmbossOperationByProfile)
            {            
                // Height
                val = (decimal)(_operation as EmbossOperationByProfile).Offset;
                if (val > numS6_Depth.Minimum) if (val < numS6_Depth.Maximum) numS6_Depth.Value = val;

                // Reassign picture directly
                if ((_operation as EmbossOperationByProfile).Brush != null) this.picBrush.Image = (_operation as EmbossOperationByProfile).Brush.GetBitmap(this.picBrush.Size);
            }
            else if (_operation is EmbossOperationMouse)
            {
                // Height
                val = (decimal)(_operation as EmbossOperationMouse).Size;
                if (val > numS6_Depth.Minimum) if (val < numS6_Depth.Maximum) numS6_Depth.Value = val;

                // Smooth strength is read only inside the mouse branch, so it is shown only when
                // the operation is also an EmbossOperationMouse.
                if (_operation is EmbossOperationSmooth)
                {
                    EmbossOperationSmooth op = _operation as EmbossOperationSmooth;
                    numS6_Strength.Value = op.Strength;
                }
            }
            else if (_operation is EmbossOperationHeightField)
            {
                EmbossOperationHeightField op = _operation as EmbossOperationHeightField;
                if (op.BitmapInput != null)
                {
                    this.picBrush.Image = new System.Drawing.Bitmap(op.BitmapInput, this.picBrush.Size);
                }
                // Depth doubles as the angle for height fields, so its maximum is raised to 360
                // before the angle is written.
                numS6_Depth.Maximum = 360;
                numS6_Depth.Value = (decimal)op.Angle;
            }
            else
                this.picBrush.Image = ImageResources.ReliefSettingsKey;

            // Geometric based
            if (_operation is IGeometricBased)
            {
                RhinoEmboss.Kernel.Interfaces.IGeometricBased geometricBased = _operation as RhinoEmboss.Kernel.Interfaces.IGeometricBased;
                // Any side other than Up is shown as Down.
                if (geometricBased.Side == RhinoEmboss.Kernel.Interfaces.Side.Up)
                    comboBoxExSide.SelectedIndex = 0;
                else // Down
                    comboBoxExSide.SelectedIndex = 1;
            }

            // Custom operations
            if (_operation is IHeightProvider)
            {
                val = (decimal)(_operation as IHeightProvider).Height;
                if (val > this.numS6_Strength.Minimum) if (val < this.numS6_Strength.Maximum) this.numS6_Strength.Value = val;
            }

            this._IsEventEnabled = true;
        }
        #endregion

        /// <summary>
        /// Hides rather than closes, so the instance can be shown again. VisibleChanged then
        /// reloads the values from the operation.
        /// </summary>
        public void HideMe()
        {
            this.Visible = false;
        }

        /// <summary>
        /// Assign localized texts to UI
        /// </summary>
        private void displayStrings()
        {
            this.groupOperations.Text = StringResources.sStyle;
            this.groupSide.Text = StringResources.sSide;
            this.comboItemAdd.Text = StringResources.sAdd;
            this.comboItemSubstract.Text = StringResources.sSubstract;
            this.comboItemHighestUnion.Text = StringResources.sHighest_Union;
            this.comboItemLowestUnion.Text = StringResources.sLowest_Union;
            this.comboItemAbsolute.Text = StringResources.sAbsolute;
            this.comboItemUp.Text = StringResources.sUp;
            this.comboItemDown.Text = StringResources.sDown;
        }

        private void picBrush_Click(object sender, EventArgs e)
        {
            // These operation types have no brush or texture to choose.
            if (_operation is IGeometricBased || _operation is EmbossOperationExtrude || _operation is EmbossOperationMouse) return;

            if (_operation is EmbossOperationHeightField)
            {
                EmbossOperationHeightField op = _operation as EmbossOperationHeightField;
                TextureSelectorDlg selectorTextureDlg = new TextureSelectorDlg();
                selectorTextureDlg.ShowDialog(this);
                string texFileName = selectorTextureDlg.TextureFileName;
                if (string.IsNullOrEmpty(texFileName)) return;
                Kernel.Libraries.Texture tex = RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.Textures.Find(delegate(Kernel.Libraries.Texture _texture) { return _texture.Name == texFileName; });
                op.BitmapInput = new System.Drawing.Bitmap(tex.Bitmap);
                // Execution continues into the common refresh below, which raises the change event
                // again.
                if (_IsEventEnabled && OnSettingsDialogChange != null) OnSettingsDialogChange(this, null);
            }

            SelectorBrushDlg dialogBrush = null;
            if (_operation is EmbossOperationByProfile || _operation is EmbossOperationMouse)
            {
                if (_operation is EmbossOperationByProfile)
                {
                    EmbossOperationByProfile eobp = _operation as EmbossOperationByProfile;
                    dialogBrush = new SelectorBrushDlg(eobp.Brush);
                }

                // The brush dialog reopens after each curve pick and stops once it closes without
                // IsSelectingCurve set. RefreshList makes a newly added brush appear when it
                // reopens.
                while (true)
                {
                    dialogBrush.ShowDialog();
                    if (!dialogBrush.IsSelectingCurve) break;

                    ObjRef retObjReference;
                    RhinoGet.GetOneObject(StringResources.sSelect_a_Curve, false, ObjectType.Curve, out retObjReference);
                    if (retObjReference != null)
                    {
                        Curve crv = retObjReference.Geometry() as Curve;
                        if (crv != null)
                        {
                            crv = crv.ToNurbsCurve();
                            // Only open curves become brush templates. A closed curve is ignored
                            // and the loop resumes.
                            if (!crv.IsClosed)
                            {
                                RhinoEmboss.Kernel.BrushTemplate b = new RhinoEmboss.Kernel.BrushTemplate(crv, RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.GetNewBrushName());
                                InputBoxDlg inputBoxDlg = new InputBoxDlg();
                                inputBoxDlg.TopicText = StringResources.sPlease_type_a_name;
                                inputBoxDlg.Title = StringResources.sBrush_Selector;
                                inputBoxDlg.InputText = b.Name;
                                // Cancelling the name prompt discards the template, so it never
                                // reaches the library.
                                if (inputBoxDlg.ShowDialog() == DialogResult.OK)
                                {
                                    b.Name = inputBoxDlg.InputText;
                                    // Add brush to library
                                    RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Add(b);
                                    dialogBrush.RefreshList();
                                }
                            }
                        }
                    }
                    // Reset so the loop continues only if the user asks to pick another curve.
                    dialogBrush.IsSelectingCurve = false;
                }

                // Once we get brush from external dialog assign to operation
                if ((dialogBrush.Brush != null) && (_operation is EmbossOperationByProfile))
                {
                    EmbossOperationByProfile eobp = _operation as EmbossOperationByProfile;
                    eobp.Brush = dialogBrush.Brush;
                }
            }
            // The controls are refreshed first so the picture shows the newly chosen brush or
            // texture.
            this.SetValuesUI();
            _operation.NeedToBeCalculate = true;
            if (this.OnSettingsDialogChange != null) this.OnSettingsDialogChange(this, null);
            if (dialogBrush != null) { dialogBrush.Dispose(); }

        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            LocalizedScriptRunner.RunLocalizedScript("Setting to apply");
        }
    }
}
