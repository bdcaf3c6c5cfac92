/*
 * Drives the plug-in through the host's load and shutdown hooks and its update check, capturing
 * console output to check the messages it prints. The first test starts with updates on and an
 * unreachable server, then checks the user folders, the brush and texture libraries and the log.
 * It then adds a brush, stops, and restarts with updates off to see the brush reloaded. The second
 * test runs a small HTTP server that answers every request with one "version;url" line. It checks
 * which server versions count as newer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Rhino.Geometry;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Tools;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The plug-in started and stopped as the host does, through its own OnLoad and OnShutdown.
    /// </summary>
    public class StartupTests
    {
        private static RhinoEmbossPlugIn Start()
        {
            var plugIn = new RhinoEmbossPlugIn();
            // OnLoad is not public, so reflection calls it as the host would, passing an empty
            // string.
            typeof(RhinoEmbossPlugIn).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugIn, new object[] { "" });
            return plugIn;
        }

        private static void Stop(RhinoEmbossPlugIn plugIn) =>
            typeof(RhinoEmbossPlugIn).GetMethod("OnShutdown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugIn, null);

        private static string Printed(Action action)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            action();
            // Console output goes back to a fresh auto-flushing writer on standard output, so
            // later prints are not caught in this StringWriter.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            return output.ToString();
        }

        [Fact]
        public void StartUpFillsTheUserFolderAndABrushAddedSurvivesARestart()
        {
            // Nothing listens on port 1 of the loopback address, so starting with the check
            // enabled should print that it cannot connect.
            Register.SaveOnCu("UpdateUrl", "http://127.0.0.1:1/");
            Register.SaveOnCu("RegCheckForUpdate", "YES");
            RhinoEmbossPlugIn plugIn = null;
            string printed = Printed(() => plugIn = Start());
            Assert.Contains("Welcome to RhinoEmboss", printed);
            Assert.Contains("Can not connect to server", printed);
            Assert.True(Directory.Exists(plugIn.TempFolder) && Directory.Exists(plugIn.MaterialsFolder));
            Assert.True(Directory.GetFiles(plugIn.BrushesFolder, "*.zBRUSH").Length >= 27);
            Assert.True(plugIn.BrushLibrary.Brushes.Count(b => b.Curve != null) >= 27);
            Assert.NotEmpty(plugIn.TextureLibrary.Textures);
            Assert.Contains("Starting RhinoEmboss", File.ReadAllText(plugIn.LogFilePath));

            var curve = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(0.5, 0.9, 0), new Point3d(1, 1, 0) });
            plugIn.BrushLibrary.Brushes.Add(new BrushTemplate(curve, "Mine"));
            Stop(plugIn);
            Assert.Contains("Stopped RhinoEmboss", File.ReadAllText(plugIn.LogFilePath));

            // With the check turned off, the second start must print no connection failure even
            // though the URL is unchanged.
            Register.SaveOnCu("RegCheckForUpdate", "NO");
            Assert.DoesNotContain("Can not connect", Printed(() => plugIn = Start()));
            Assert.NotNull(plugIn.BrushLibrary.FindByName("Mine")?.Curve);
        }

        /// <summary>
        /// Serves the text on a free port of this machine, as the update server does, and points the plug-in's setting at it.
        /// </summary>
        private static void Serve(string text)
        {
            // Binding to port 0 lets the system pick a free port. Its number is read, the
            // TcpListener is stopped, and the HttpListener then takes that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            byte[] body = Encoding.ASCII.GetBytes(text);
            // A background thread answers each request with the same body in an endless loop.
            // Because it is a background thread, it does not keep the test process alive.
            new Thread(() =>
            {
                while (true)
                {
                    var context = server.GetContext();
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            Register.SaveOnCu("UpdateUrl", url);
        }

        [Fact]
        public void UpdateCheckFindsOnlyANewerVersionOnTheServer()
        {
            var plugIn = new RhinoEmbossPlugIn { LogFilePath = Path.GetTempFileName() };
            Serve("1.0.2.0;http://127.0.0.1/download");
            plugIn.ConnectIXVANORServer();
            Assert.True(plugIn.IsNewVersionAvailable);
            Assert.Equal("1.0.2.0", plugIn.UpdaterNewVersion);

            // When the server offers the plug-in's own version, the check must report it as not
            // newer and print a message containing "latest version".
            Serve(plugIn.Version + ";http://127.0.0.1/download");
            Assert.Contains("latest version", Printed(plugIn.ConnectIXVANORServer));
            Assert.False(plugIn.IsNewVersionAvailable);

            // Versions are compared part by part, whatever their digit counts.
            Serve("1.0.2;http://127.0.0.1/download");
            plugIn.ConnectIXVANORServer();
            Assert.True(plugIn.IsNewVersionAvailable);
            Serve("1.0.0.15;http://127.0.0.1/download");
            plugIn.ConnectIXVANORServer();
            Assert.False(plugIn.IsNewVersionAvailable);
        }
    }
}
