/*
 * Holds process-wide static state: a lazily created Session, a client URL whose setter defers to
 * that session's dev mode, a per-user data folder made on demand, and an event relaying exceptions
 * to subscribers.
 */
using System;
using System.IO;
using DraneLia.Models;

namespace DraneLia {
    public class ExceptionEventArgs : EventArgs {
        public ExceptionEventArgs(Exception error) {
            this.Error = error;
        }
        public Exception Error { get; set; }
    }

    public static class Globals {
        public static event EventHandler<ExceptionEventArgs> Exceptioned;
        public static bool AllowClose { get; set; }

        public static string _ClientURL = "https://cds.portal.example";

        public static string ClientURL {
            get {
                return _ClientURL;
            }
            set {
                // In dev mode the assigned value is ignored and the dev URL is stored instead;
                // reading Session here creates one if none exists.
                if (Session.DevMode) {
                    _ClientURL = "https://cds-dev.portal.example";
                } else {
                    _ClientURL = value;
                }
            }
        }

        public static string StuffFolder {
            get {
                string folderRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string companyFolder = @"\Fabrikam Labs";
                string softwareFolder = @"\DraneLia";
                // Runs on every read, creating the parent folder before the product folder so the
                // returned path exists.
                if (!Directory.Exists(folderRoot + companyFolder)) { Directory.CreateDirectory(folderRoot + companyFolder); }
                if (!Directory.Exists(folderRoot + companyFolder + softwareFolder)) { Directory.CreateDirectory(folderRoot + companyFolder + softwareFolder); }
                return folderRoot + companyFolder + softwareFolder;
            }
        }

        private static Session session;
        public static Session Session {
            get {
                // Assigning null makes the next read create a fresh Session.
                if (session == null) {
                    session = new Session();
                }
                return session;
            }
            set {
                session = value;
            }
        }


        public static void RaiseException(object sender, Exception err) {
            // The local copy keeps the check and call on one delegate; with no subscribers the
            // exception is dropped.
            EventHandler<ExceptionEventArgs> handler = Exceptioned;
            if (handler != null) {
                handler(sender, new ExceptionEventArgs(err));
            }
        }
    }
}
