using System;
using System.Net;

namespace RhinoEmboss.Kernel
{
  /// <summary>
  /// Allow to better control the time before deeming a web request timed out...
  /// https://stackoverflow.com/questions/1789627/how-to-change-the-timeout-on-a-net-webclient-object
  /// </summary>
  public class TimeoutWebClient : WebClient
  {
    /// <summary>
    /// Milliseconds. The parameterless constructor uses 60000, which is 60 s.
    /// </summary>
    private int _timeout;
    public TimeoutWebClient()
    {
      Timeout = 60000;
    }
    public TimeoutWebClient(int timeout)
    {
      Timeout = timeout;
    }

    public int Timeout
    {
      get
      {
        return _timeout;
      }
      set
      {
        _timeout = value;
      }
    }

    /// <summary>
    /// WebClient has no timeout setting of its own, so it is applied to each request as the request
    /// is created. A null request is passed through unchanged.
    /// </summary>
    protected override WebRequest GetWebRequest(Uri address)
    {
      var result = base.GetWebRequest(address);
      if (result != null)
      {
        result.Timeout = this.Timeout;
        return result;
      }
      return null;
    }
  }
}
