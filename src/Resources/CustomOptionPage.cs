/*
 * Two Rhino options-dialog pages, one hosting a SettingsControl and one a BrushManagerControl.
 * Each page creates its control once and hands it to Rhino through PageControl. Rhino sizes the
 * control through OnSizeParent, which stretches it to fill the given width and height. Both pages
 * show the Defaults button, and activation, apply, defaults and help otherwise go to the base
 * page. The brush page is the only one that adds work: it reloads its brush list each time it is
 * activated.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Rhino.UI;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.UI.Settings;
#region customPage
namespace Resources
{
    class SettingsPage : OptionsDialogPage
    {
        private readonly SettingsControl _control =
            new SettingsControl();

        /// <summary>
        /// The page title is looked up from StringTable2 by its numeric id rather than written
        /// inline.
        /// </summary>
        public SettingsPage()
            : base(StringTable2.GetString(3365))
        {
        }

        public override Control PageControl
        {
            get { return _control; }
        }

        public override bool ShowDefaultsButton
        {
            get { return true; }
        }

        public override bool OnActivate(bool active)
        {
            return base.OnActivate(active);
        }

        public override void OnCreateParent(IntPtr hwndParent)
        {
        }

        public override void OnSizeParent(int cx, int cy)
        {
            // Width and height are copied straight from the parent's size, so the control fills
            // the page after each resize.
            _control.Width = cx;
            _control.Height = cy;
        }

        public override bool OnApply()
        {
            return base.OnApply();
        }

        public override void OnDefaults()
        {
            base.OnDefaults();
        }

        public override void OnHelp()
        {
            base.OnHelp();
        }
    }
}
#endregion

#region customBrushPage
namespace Resources
{
    class BrushManagerPage : OptionsDialogPage
    {
        private readonly BrushManagerControl _control =
            new BrushManagerControl();

        public BrushManagerPage()
            : base(StringTable2.GetString(5201))
        {
        }

        public override Control PageControl
        {
            get { return _control; }
        }

        public override bool ShowDefaultsButton
        {
            get { return true; }
        }

        public override bool OnActivate(bool active)
        {
            // Refreshing before the base call makes brushes added or changed elsewhere show up
            // whenever the page is shown. The call runs on both activation and deactivation, since
            // active is not checked.
            _control.RefreshBrushes();
            return base.OnActivate(active);
        }

        public override void OnCreateParent(IntPtr hwndParent)
        {
        }

        public override void OnSizeParent(int cx, int cy)
        {
            _control.Width = cx;
            _control.Height = cy;
        }

        public override bool OnApply()
        {
            return base.OnApply();
        }

        public override void OnDefaults()
        {
            base.OnDefaults();
        }

        public override void OnHelp()
        {
            base.OnHelp();
        }
    }
}
#endregion
