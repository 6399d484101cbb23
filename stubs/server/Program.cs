// Starts the stand-ins for the case-file web service and the support mail server on this machine.
using System;
using System.IO;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the web service address (http://127.0.0.1:5080/), the mail port (2525) and
        /// the folder the mail receiver writes each message to (mail).
        /// </summary>
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            int mailPort = args.Length > 1 ? int.Parse(args[1]) : 2525;
            string mailFolder = args.Length > 2 ? args[2] : "mail";

            new WebService(url, Path.Combine(AppContext.BaseDirectory, "data.json")).Start();
            new MailReceiver(mailPort, mailFolder).Start();

            Console.WriteLine($"Web service stand-in on {url}, mail receiver on 127.0.0.1:{mailPort} writing to {Path.GetFullPath(mailFolder)}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
