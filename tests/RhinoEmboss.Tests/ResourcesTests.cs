/*
 * Checks the update command's English name, and that the update dialog shows an icon other than a
 * plain Form's default one.
 */
using System.Windows.Forms;
using RhinoEmboss.Commands.Update;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void StringsAndImagesComeBackFromThePlugInsResources()
        {
            Assert.Equal("comRhinoEmbossUpdate", new RhinoEmbossUpdate().EnglishName);
            using (var form = new Form())
            using (var dlg = new UpdateDlg("1.0.2.0", ""))
                Assert.NotSame(form.Icon, dlg.Icon);
        }
    }
}
