using System.Reflection;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RhinoEmboss.Commands.Update;
using RhinoEmboss.Kernel.Tools;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class FormsTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void UpdateDialogShowsTheNewVersionAndDontShowAgainTurnsTheReminderOff()
        {
            using (var dlg = new UpdateDlg("9.9", "http://localhost/download"))
            {
                dlg.Show();
                Assert.Contains("9.9", Field<LabelX>(dlg, "messageLabel").Text);

                Field<CheckBoxX>(dlg, "checkBoxX1").Checked = true;
                Assert.Equal("NO", Register.LoadOnCu("RegCheckForUpdate"));
            }
        }
    }
}
