// Replaces the DevComponents DotNetBar controls (no registry serves them): thin WinForms subclasses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
        private const int ArrowWidth = 12;
        private bool _checked;
        private int _downX;
        private bool _inMouseUp;

        public ButtonX()
        {
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        }

        /// <summary>
        /// ColorTable and Style are only stored here, whereas in DotNetBar they set the button's
        /// colors and look.
        /// </summary>
        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool FocusCuesEnabled { get; set; }
        public string Tooltip { get; set; }
        public SubItemsCollection SubItems { get; } = new SubItemsCollection();

        public bool Checked
        {
            get => _checked;
            set { _checked = value; Invalidate(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _downX = e.X;
            base.OnMouseDown(e);
        }

        // Mono's Button also raises Click on mouse-up; the StandardClick/StandardDoubleClick handling
        // already gives one Click a click and one DoubleClick a double click, so that one is dropped.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            _inMouseUp = true;
            base.OnMouseUp(e);
            _inMouseUp = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (_inMouseUp)
                return;
            if (SubItems.Count == 0 || _downX < Width - ArrowWidth)
            {
                base.OnClick(e);
                return;
            }
            var menu = new ContextMenuStrip();
            foreach (var item in SubItems)
                menu.Items.Add(item.Text, null, (s, a) => item.RaiseClick());
            menu.Show(this, 0, Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_checked)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.Highlight, ButtonBorderStyle.Solid);
            if (SubItems.Count > 0)
            {
                int x = Width - ArrowWidth / 2, y = Height / 2;
                e.Graphics.FillPolygon(Brushes.Black, new[] { new Point(x - 3, y - 1), new Point(x + 3, y - 1), new Point(x, y + 2) });
            }
        }
    }

    public class LabelX : Label
    {
        private StringAlignment _textAlignment = StringAlignment.Near, _textLineAlignment = StringAlignment.Center;

        public LabelX() => Align();

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        /// <summary>
        /// WordWrap is only stored here, so the base Label's own wrapping applies, unlike
        /// DotNetBar, where it decides whether text wraps.
        /// </summary>
        public bool WordWrap { get; set; }

        public StringAlignment TextAlignment
        {
            get => _textAlignment;
            set { _textAlignment = value; Align(); }
        }

        public StringAlignment TextLineAlignment
        {
            get => _textLineAlignment;
            set { _textLineAlignment = value; Align(); }
        }

        private void Align() => TextAlign = (ContentAlignment)(1 << ((int)_textAlignment + 4 * (int)_textLineAlignment));
    }

    public class PanelEx : Panel
    {
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();
        /// <summary>
        /// WatermarkText is stored but never drawn in this stub, unlike DotNetBar, which shows it
        /// while the box is empty.
        /// </summary>
        public string WatermarkText { get; set; }
    }

    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }
        /// <summary>
        /// The watermark is stored but never drawn in this stub, unlike DotNetBar, which shows it
        /// when nothing is chosen.
        /// </summary>
        public string WatermarkText { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    public class CheckBoxX : CheckBox
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public eDotNetBarStyle Style { get; set; }
    }

    public class GroupPanel : Panel
    {
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ElementStyle Style { get; } = new ElementStyle();
        public ElementStyle StyleMouseDown { get; } = new ElementStyle();
        public ElementStyle StyleMouseOver { get; } = new ElementStyle();
    }

    public class ListViewEx : ListView
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    public class ProgressBarX : ProgressBar
    {
        public ProgressBarX() => SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public bool TextVisible { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (TextVisible)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
        }

        public eProgressItemType ProgressType
        {
            set => Style = value == eProgressItemType.Marquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
        }

        public new int Value
        {
            get => base.Value;
            set => base.Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }

    public class Slider : TrackBar
    {
        public Slider()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            AutoSize = false;
            TickStyle = TickStyle.None;
            Maximum = 100;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(0, Height - Font.Height), ForeColor);
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public eSliderLabelPosition LabelPosition { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public new int Value
        {
            get => base.Value;
            set => base.Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }
}
