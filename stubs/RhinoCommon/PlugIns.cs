// Stand-in for the Rhino host's library (RhinoCommon): the plug-in base class, which the host
// creates, loads and shuts down.
using System.Collections.Generic;
using Rhino.FileIO;
using Rhino.UI;

namespace Rhino.PlugIns
{
  public enum LoadReturnCode { Success, ErrorShowDialog, ErrorNoDialog }
  public enum PlugInLoadTime { Disabled, AtStartup, WhenNeeded }

  public abstract class PlugIn
  {
    public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;
    public string Version => GetType().Assembly.GetName().Version.ToString();
    protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;
    protected virtual void OnShutdown() { }
    protected virtual void OptionsDialogPages(List<OptionsDialogPage> pages) { }
    protected virtual bool ShouldCallWriteDocument(FileWriteOptions options) => false;
    internal LoadReturnCode Load(ref string errorMessage) => OnLoad(ref errorMessage);
    internal void Shutdown() => OnShutdown();
    internal List<OptionsDialogPage> GetOptionsPages()
    {
      var pages = new List<OptionsDialogPage>();
      OptionsDialogPages(pages);
      return pages;
    }
  }
}
