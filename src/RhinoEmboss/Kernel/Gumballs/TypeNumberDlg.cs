/*
 * Shows a borderless form holding a single numeric box, filled from the constructor's value when
 * the form loads. Enter, Escape or a click away from the form all close it. On every close, the
 * box's value is copied back into num for the caller to read.
 */
using System;
using System.Windows.Forms;

namespace RhinoEmboss.Kernel.Gumballs
{
  public class TypeNumberDlg : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private NumericUpDown textbox_NumericUpDown;
    public double num;

    public TypeNumberDlg(double defaultDouble)
    {
      num = defaultDouble;
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.textbox_NumericUpDown = new System.Windows.Forms.NumericUpDown();
      ((System.ComponentModel.ISupportInitialize)(this.textbox_NumericUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // textbox_NumericUpDown
      // 
      this.textbox_NumericUpDown.DecimalPlaces = 2;
      this.textbox_NumericUpDown.Location = new System.Drawing.Point(0, 1);
      this.textbox_NumericUpDown.Name = "NumericTextBox";
      this.textbox_NumericUpDown.Size = new System.Drawing.Size(76, 20);
      this.textbox_NumericUpDown.TabIndex = 0;
      this.textbox_NumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.textbox_NumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Pressed_Enter_or_Escape);
      // 
      // TypeNumberDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Red;
      this.ClientSize = new System.Drawing.Size(83, 25);
      this.Controls.Add(this.textbox_NumericUpDown);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "TypeNumberDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "TypeNumberDlg";
      this.TransparencyKey = System.Drawing.Color.Red;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TypeDlg_FormClosed);
      this.Load += new System.EventHandler(this.TextNumDlg_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Pressed_Enter_or_Escape);
      this.Deactivate += new System.EventHandler(this.ClickedAway);
      ((System.ComponentModel.ISupportInitialize)(this.textbox_NumericUpDown)).EndInit();
      this.ResumeLayout(false);
    }

    private void TextNumDlg_Load(object sender, EventArgs e)
    {
      // The box takes any value, not only the default 0 to 100, so num is shown as it is.
      textbox_NumericUpDown.Minimum = decimal.MinValue;
      textbox_NumericUpDown.Maximum = decimal.MaxValue;
      // Casting to decimal throws if num is NaN, infinite or beyond the decimal range.
      textbox_NumericUpDown.Value = (decimal)num;
      // Selects the shown text so that typing replaces it.
      textbox_NumericUpDown.Select(0, textbox_NumericUpDown.Value.ToString().Length + 3);
    }

    private void Pressed_Enter_or_Escape(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
        this.Close();
      if (e.KeyCode == Keys.Escape)
        this.Close();
    }

    private void ClickedAway(object sender, EventArgs e)
    {
      this.Close();
    }

    private void TypeDlg_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Runs on every close, including Escape, so num always ends as the box's value.
      num = (double)textbox_NumericUpDown.Value;
    }
  }
}
