// Stand-in for the support mail server: a small SMTP receiver on 127.0.0.1 that accepts what
// System.Net.Mail.SmtpClient sends (no AUTH offered), prints each message and writes it to a folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    public class MailReceiver
    {
        private readonly TcpListener listener;
        private readonly string folder;
        private int count;

        public MailReceiver(int port, string folder)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.folder = folder;
        }

        public void Start()
        {
            Directory.CreateDirectory(this.folder);
            this.listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = await this.listener.AcceptTcpClientAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => this.Converse(client));
                }
            });
        }

        public void Stop()
        {
            this.listener.Stop();
        }

        private void Converse(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 127.0.0.1 mail stand-in ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = (line.Length < 4 ? line : line.Substring(0, 4)).ToUpperInvariant();
                    // Unlike an SMTP server as RFC 5321 has it, this stub takes DATA before any
                    // MAIL or RCPT and keeps no envelope, so only the message text is saved.
                    if (command == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        var message = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            // A leading dot was doubled by the sender.
                            message.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                        }
                        this.Keep(message.ToString());
                        writer.WriteLine("250 OK message kept");
                    }
                    else if (command == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else if (command == "EHLO" || command == "HELO" || command == "MAIL" || command == "RCPT" || command == "RSET" || command == "NOOP")
                    {
                        // EHLO gets a bare 250 OK with no extension lines, so no extension is
                        // offered.
                        writer.WriteLine("250 OK");
                    }
                    else
                    {
                        writer.WriteLine("502 Command not implemented");
                    }
                }
            }
        }

        private void Keep(string message)
        {
            Console.WriteLine(message);
            File.WriteAllText(Path.Combine(this.folder, $"{Interlocked.Increment(ref this.count)}.eml"), message);
        }
    }
}
