using System.Drawing;
using System.Resources;
using RhinoEmboss.Kernel;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void StringsAndImagesComeBackFromThePlugInsResources()
        {
            var assembly = typeof(PointSort).Assembly;
            var strings = new ResourceManager("RhinoEmboss.Resources", assembly);
            Assert.Equal("comRhinoEmbossUpdate", strings.GetString("comRhinoEmbossUpdate"));
            Assert.IsType<Icon>(strings.GetObject("RhinoEmboss"));
            var form = new ResourceManager("RhinoEmboss.Commands.Update.UpdateDlg", assembly);
            Assert.IsType<Icon>(form.GetObject("$this.Icon"));
        }
    }
}
