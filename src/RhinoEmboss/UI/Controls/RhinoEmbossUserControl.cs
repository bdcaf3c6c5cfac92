using System.Windows.Forms;

namespace RhinoEmboss.UI.Controls
{
    /// <summary>
    /// Base of every content shown in the RhinoEmboss panel.
    /// </summary>
    public class RhinoEmbossUserControl : UserControl
    {
        /// <summary>
        /// Takes the control out of its panel and disposes it; overrides call it last.
        /// </summary>
        public virtual void KillControl(bool add)
        {
            if (Parent != null)
                Parent.Controls.Remove(this);
            Dispose();
        }

        /// <summary>
        /// Called by the panel after it has resized.
        /// </summary>
        public virtual void OnResize()
        {
        }
    }
}
