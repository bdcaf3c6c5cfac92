using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rhino.UI;

namespace RhinoEmboss.UI.Controls
{
    /// <summary>
    /// The RhinoEmboss dock panel; it hosts one RhinoEmbossUserControl at Controls[0].
    /// </summary>
    [Guid("BA5E321E-4616-4a0d-A968-CD49D06D3B99")]
    public class RhinoEmbossControl : UserControl
    {
        private static RhinoEmbossControl _current;

        public RhinoEmbossControl()
        {
            _current = this;
        }

        public static Guid Id
        {
            get { return typeof(RhinoEmbossControl).GUID; }
        }

        /// <summary>
        /// The panel when it is open, else null.
        /// </summary>
        public static RhinoEmbossControl GetCurrentControl()
        {
            if (_current == null || _current.IsDisposed || !Panels.IsPanelVisible(Id))
                return null;
            return _current;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Controls.Count > 0)
                (Controls[0] as RhinoEmbossUserControl)?.OnResize();
        }
    }
}
