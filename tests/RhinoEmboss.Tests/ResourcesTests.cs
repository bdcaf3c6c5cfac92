using System.Resources;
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
            var strings = new ResourceManager("RhinoEmboss.Resources", typeof(UpdateDlg).Assembly);
            Assert.Equal("comRhinoEmbossUpdate", strings.GetString("comRhinoEmbossUpdate"));
            using (var form = new Form())
            using (var dlg = new UpdateDlg("1.0.2.0", ""))
                Assert.NotSame(form.Icon, dlg.Icon);
        }
    }
}
