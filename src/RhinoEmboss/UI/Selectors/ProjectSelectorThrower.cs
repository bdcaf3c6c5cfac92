/*
 * Shows a modal SelectorProjectDlg listing the given Rhino objects and returns its
 * SelectedRhinoObject after the dialog closes. It returns null without showing anything when
 * IsOpen is true or the list is empty.
 */
using Rhino;
using Rhino.DocObjects;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RhinoEmboss.UI.Selectors
{
    public static class ProjectSelectorThrower
    {
        public static bool IsOpen;

        public static RhinoObject OpenSelector(List<RhinoObject> rhinoObjects)
        {
            if (IsOpen)  return null;
            if (!rhinoObjects.Any()) return null;
            var selectorDlg = new SelectorProjectDlg(rhinoObjects);

            selectorDlg.ShowDialog(RhinoApp.MainApplicationWindow);
            selectorDlg.Dispose();

            return selectorDlg.SelectedRhinoObject;
        }
    }
}
