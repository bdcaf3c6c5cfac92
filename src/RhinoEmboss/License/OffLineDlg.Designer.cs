namespace RhinoEmboss.License {
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.Editors;
    partial class OffLineDlg : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxRhinoCID;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxHostName;
        private DevComponents.DotNetBar.LabelX labelRhinoCID;
        private DevComponents.DotNetBar.LabelX labelHostname;
        private System.Windows.Forms.LinkLabel linkLabelNgLicense;
    }
}
