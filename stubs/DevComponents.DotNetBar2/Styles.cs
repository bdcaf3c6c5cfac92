// Replaces the DevComponents DotNetBar controls (no registry serves them): style objects, enums, menu items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public enum eBorderType { SingleLine }
    public enum eButtonColor { BlueOrb, Flat, Office2007WithBackground, Office2010WithBackground, OrangeWithBackground }
    public enum eColorSchemePart { ItemText, PanelBackground, PanelBackground2, PanelBorder, PanelText }
    public enum eCornerType { Rounded, Square }
    public enum eDotNetBarStyle { Metro, Office2007, StyleManagerControlled, Windows7 }
    public enum eProgressItemType { Marquee, Standard }
    public enum eSliderLabelPosition { Top }
    public enum eStyle { Metro, Office2010Silver }
    public enum eStyleBorderType { Solid }
    public enum eStyleTextAlignment { Center, Near }

    public class ElementStyle
    {
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public string Class { get; set; }
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
    }

    public class ColorEx
    {
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public int GradientAngle { get; set; }
    }

    public class BaseItem : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool GlobalItem { get; set; }
        public event EventHandler Click;

        public void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class ButtonItem : BaseItem
    {
    }

    public class SubItemsCollection : List<BaseItem>
    {
    }

    public class StyleManager : Component
    {
        public StyleManager(IContainer container) => container?.Add(this);

        /// <summary>
        /// Setting ManagerStyle changes nothing here, whereas in DotNetBar it restyles the controls
        /// it manages.
        /// </summary>
        public eStyle ManagerStyle { get; set; }
        public Metro.ColorTables.MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    public struct MetroColorGeneratorParameters
    {
        /// <summary>
        /// Both colors are ignored in this stub, unlike DotNetBar, which keeps them to generate the
        /// Metro color scheme.
        /// </summary>
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor) { }
    }
}

namespace DevComponents.Editors
{
    public class ComboItem
    {
        public string Text { get; set; }
        public object Tag { get; set; }
        public override string ToString() => Text;
    }
}

namespace DevComponents.DotNetBar.Validator
{
    public enum eHighlightColor { Red }

    public abstract class ValidatorBase : Component
    {
        public string ErrorMessage { get; set; }
        public eHighlightColor HighlightColor { get; set; }
    }

    public class RegularExpressionValidator : ValidatorBase
    {
    }

    public class Highlighter : Component
    {
        public System.Windows.Forms.Control ContainerControl { get; set; }
        public string LicenseKey { get; set; }
    }

    public class SuperValidator : Component
    {
        public System.Windows.Forms.Control ContainerControl { get; set; }
        public System.Windows.Forms.ErrorProvider ErrorProvider { get; set; }
        public Highlighter Highlighter { get; set; }
        public string LicenseKey { get; set; }
        /// <summary>
        /// This does nothing in this stub, unlike DotNetBar, where it attaches the validator to the
        /// control so its input is checked.
        /// </summary>
        public void SetValidator1(System.Windows.Forms.Control control, ValidatorBase validator) { }
    }
}
