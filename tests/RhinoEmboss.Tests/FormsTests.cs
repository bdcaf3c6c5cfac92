/*
 * Opens the plug-in's WinForms dialogs and controls for real and drives them with clicks and mouse
 * calls. Private fields and protected handlers are reached by reflection, so renaming a designer
 * field breaks these tests. Modal windows raised along the way are closed by a timer that runs
 * while the modal loop pumps messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RhinoEmboss.Commands.Update;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.Kernel.Tools;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.UI.Dialogs;
using Xunit;
using static RhinoEmboss.Kernel.Tools.Geometry;

namespace RhinoEmboss.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null, and the
        /// call then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void UpdateDialogShowsTheNewVersionAndDontShowAgainTurnsTheReminderOff()
        {
            using (var dlg = new UpdateDlg("9.9", "http://localhost/download"))
            {
                dlg.Show();
                Assert.Contains("9.9", Field<LabelX>(dlg, "messageLabel").Text);

                // Ticking the box must take effect at once, storing "NO" under the update-check
                // key, which is read back here.
                Field<CheckBoxX>(dlg, "checkBoxX1").Checked = true;
                Assert.Equal("NO", Register.LoadOnCu("RegCheckForUpdate"));
            }
        }

        [Fact]
        public void LogDialogShowsAndCopiesAnEmptyLogBeforeAnyIsWritten()
        {
            RhinoEmbossPlugIn plugIn = RhinoEmbossPlugIn.ThePlugIn ?? new RhinoEmbossPlugIn();
            // Points the log at a file under HOME that no test writes, so the dialog starts with
            // nothing to load.
            plugIn.LogFilePath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "unwritten.log");
            // Each modal window is closed and counted: a load failure's error box and the copy's message.
            var modals = new List<Form>();
            using (var dlg = new LogDialog())
            using (var answer = new Timer { Interval = 20 })
            {
                // Every 20 ms the newest visible modal form is recorded and closed. The Single
                // assert below then requires exactly one modal over showing and copying.
                answer.Tick += (s, e) =>
                {
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (modal == null) return;
                    modals.Add(modal);
                    modal.Close();
                };
                answer.Start();
                dlg.Show();
                Assert.Equal("", Field<TextBox>(dlg, "LogTextBox").Text);
                Field<Button>(dlg, "CopyButton").PerformClick();
            }
            Assert.Single(modals);
        }

        [Fact]
        public void HideMeHidesTheOperationSettings()
        {
            EmbossOperation operation = new EmbossOperationExtrude();
            // The dialog takes the operation by ref, hence the local variable.
            using (var dlg = new OperationSettingsDlg(ref operation))
            {
                dlg.Show();
                dlg.HideMe();
                Assert.False(dlg.Visible);
            }
        }

        [Fact]
        public void AProfilePointDraggedPastItsNeighbourLeavesTheNeighbour()
        {
            using (var form = new Form())
            {
                var profile = new ProfileControl();
                form.Controls.Add(profile);
                form.Show();
                profile.Points = new List<ProfilePoint>
                {
                    new ProfilePoint(new System.Drawing.PointF(0, 1), false),
                    new ProfilePoint(new System.Drawing.PointF(0.25f, 0.5f), false),
                    new ProfilePoint(new System.Drawing.PointF(0.5f, 0.5f), false),
                    new ProfilePoint(new System.Drawing.PointF(1, 0), false)
                };
                // Invokes Control's protected mouse handler by name. x is a fraction of the
                // control's width, and the cursor is at half its height.
                Action<string, MouseButtons, float> mouse = (name, button, x) =>
                    typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(profile,
                        new object[] { new MouseEventArgs(button, 1, (int)(x * profile.Width), profile.Height / 2, 0) });

                // The point at x 0.25 is dragged to 0.625 and on to 0.75, past the point at 0.5.
                mouse("OnMouseMove", MouseButtons.None, 0.25f);
                mouse("OnMouseDown", MouseButtons.Left, 0.25f);
                mouse("OnMouseMove", MouseButtons.Left, 0.625f);
                mouse("OnMouseMove", MouseButtons.Left, 0.75f);

                // The dragged point ends at 0.75, the neighbour at 0.5 is still there, and the
                // order by X holds. Values are rounded to 2 places to absorb the pixel rounding of
                // the mouse positions.
                Assert.Equal(new[] { 0, 0.5, 0.75, 1 }, profile.Points.Select(p => Math.Round(p.Pt.X, 2)));
            }
        }
    }
}
