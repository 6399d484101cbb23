/*
 * Starts a local web service and mail receiver for tests and points the program's config, data,
 * mail host and URLs at them, undoing it all in Dispose. The field initializers choose the folder
 * and web port before the constructor body runs.
 */
using DraneLia;
using DraneLia.Properties;
using StandIn;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace DraneLia.Tests
{
    /// <summary>
    /// Starts the web service and mail stand-ins on 127.0.0.1 and points the program at them. The
    /// settings and StuffFolder live in a folder of their own that is removed afterwards.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each instance gets its own
        /// folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "dranelia-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string Url = "http://127.0.0.1:" + FreePort();
        public readonly string MailFolder;
        public readonly WebService Service;
        private readonly MailReceiver mail;

        public StandIns()
        {
            // These are set before Settings.Default is touched below, so config and data paths
            // resolve inside Folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.Folder, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.Folder, "data"));
            this.MailFolder = Path.Combine(this.Folder, "mail");

            this.Service = new WebService(this.Url, Path.Combine(AppContext.BaseDirectory, "data.json"));
            this.Service.Start();
            int mailPort = FreePort();
            this.mail = new MailReceiver(mailPort, this.MailFolder);
            this.mail.Start();

            Settings.Default["EmailHost"] = "127.0.0.1";
            Settings.Default["EmailPort"] = mailPort;
            this.PointAt(this.Url);
        }

        public void PointAt(string url)
        {
            Globals.ClientURL = url;
            Settings.Default["ProfilePictureURL"] = url;
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose an unused port, and stopping the listener frees it
        /// for the caller to bind.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            this.Service.Stop();
            this.mail.Stop();
            Directory.Delete(this.Folder, true);
        }
    }
}
