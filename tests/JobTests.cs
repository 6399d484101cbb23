/*
 * xUnit tests that drive Routines, EmailRoutines and Globals against the local web service and
 * mail receiver given by the StandIns class fixture. There is one test per job the application
 * does: logging in, uploading case-file, invoice and manual files, listing process status, patient
 * and PNP lookups, reloading the profile, sending support mail, switching the server address, and
 * failing when no server answers. Tests that move the service address point it back at the
 * fixture's address in a finally block, so the tests after them still reach it.
 */
using DraneLia.Models;
using DraneLia.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace DraneLia.Tests
{
    /// <summary>
    /// One test a job, through the code the job runs. They share Globals and the settings, so they
    /// stay in this one class and never run at once.
    /// </summary>
    public class JobTests : IClassFixture<StandIns>
    {
        private readonly StandIns standIns;

        public JobTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        /// <summary>
        /// Login only returns the user, and SetUser puts it into Globals.Session. The tests then
        /// read the session, for example SubscriberID for the patient lookup.
        /// </summary>
        private static User LogIn(string username, string password)
        {
            var user = Routines.Login(username, password);
            Routines.SetUser(user);
            return user;
        }

        /// <summary>
        /// Builds one captured line. The test service takes the first field of the sent lines as
        /// the file's type, so fileType decides under which type the upload is listed.
        /// </summary>
        private static List<ExcelFile> Lines(string fileType)
        {
            return new List<ExcelFile>
            {
                new ExcelFile { FileType = fileType, RowID = 4, SheetName = "Assessment", DataGroup = "Header", Label = "PatientSurname", Value = "DLAMINI", Location = "E5" },
            };
        }

        [Fact]
        public void LogIn_GivesTheUserAndShowsItInTheSession()
        {
            // A wrong password gives null rather than throwing, because the test service finds no
            // user whose username and password both match.
            Assert.Null(Routines.Login("anna.botha@clinic.example", "wrong"));

            var user = LogIn("anna.botha@clinic.example", "anna-pass");

            // UserID 1 and the display name come from the test service's data file.
            Assert.Equal(1, user.UserID);
            Assert.True(Globals.Session.HasUser);
            Assert.Equal("anna.botha@clinic.example", Globals.Session.Username);
            Assert.Equal("Anna Botha", Globals.Session.UsernameDisplayName);

            // No user, or one with UserID 0, leaves the signed-in user as it is.
            Routines.SetUser(null);
            Routines.SetUser(new User { UserID = 0, Username = "nobody" });
            Assert.Equal("anna.botha@clinic.example", Globals.Session.Username);
        }

        [Fact]
        public void IscUpload_IsListedInProcessStatusAndItsErrorsAreKept()
        {
            LogIn("anna.botha@clinic.example", "anna-pass");
            // A fresh GUID in the name keeps this upload apart from files that earlier tests left
            // in the service's in-memory list, which would otherwise trip Assert.Single.
            string name = "000123N_V2_AssGP1_" + Guid.NewGuid().ToString("N");

            Assert.True(Routines.ImportISCFile(Lines("CaseFile"), name));
            // The error report is sent under the workbook's name with .xlsm, so it is listed as a
            // separate file from the upload.
            Assert.True(Routines.ImportExceptions(new List<ErrorFile> { new ErrorFile { SheetName = "Main", DataGroup = "File", Label = "Row Count", Value = "0", Location = "File Corrupt" } }, name + ".xlsm"));

            var files = Routines.GetProcessStatus(DateTime.Today, "CaseFile");
            // Uploads are listed under the given name plus .fenbedex. Single also proves the name
            // appears only once.
            var upload = Assert.Single(files, f => f.FileName == name + ".fenbedex");
            Assert.Equal("Received", upload.ProcessStatus);
            Assert.Equal("Anna Botha", upload.SenderAddressName);
            // Both files are listed under CaseFile. The error report is kept with status Error,
            // the upload with Received.
            Assert.Equal("Error", Assert.Single(files, f => f.FileName == name + ".xlsm.fenbedex").ProcessStatus);
        }

        [Fact]
        public void InvoiceUpload_IsListedUnderInvoicesOnly()
        {
            LogIn("anna.botha@clinic.example", "anna-pass");
            string name = "000000_V1_Inv_" + Guid.NewGuid().ToString("N");

            Assert.True(Routines.ImportInvoiceFile(Lines("Otherinvoice"), name));
            // A CaseFile upload on the same day checks that the list filters by type and not just
            // by date.
            Assert.True(Routines.ImportISCFile(Lines("CaseFile"), name + "_isc"));

            var invoices = Routines.GetProcessStatus(DateTime.Today, "Otherinvoice");
            Assert.Contains(invoices, f => f.FileName == name + ".fenbedex");
            Assert.DoesNotContain(invoices, f => f.FileName == name + "_isc.fenbedex");
        }

        [Fact]
        public void ManualCapture_FindsThePatientAndKeepsTheCapturedLines()
        {
            LogIn("anna.botha@clinic.example", "anna-pass");

            var patient = Assert.Single(Routines.PatientLookup("Maria Dlamini", new DateTime(1980, 1, 15), Globals.Session.SubscriberID));
            // The same name with a date of birth one day later finds nobody, so the date is
            // matched and not ignored.
            Assert.Empty(Routines.PatientLookup("Maria Dlamini", new DateTime(1980, 1, 16), Globals.Session.SubscriberID));
            Assert.Equal("Dlamini", Routines.GetPatient(patient.PatientID).LastName);

            string name = "000000N_Manual_AssGPN_" + Guid.NewGuid().ToString("N");
            var lines = new List<ManualFile>
            {
                new ManualFile { RowID = 4, SheetName = "Header", DataGroup = "Assessment", Label = "PatientSurname", Value = "DLAMINI" },
                new ManualFile { RowID = 3, SheetName = "Header", DataGroup = "Assessment", Label = "PatientName", Value = "MARÍA JOSÉ" },
            };
            Assert.True(Routines.ImportManualFile(lines, name));

            // Reads the kept file straight from the test service, which decodes the sent base64 as
            // UTF-8, to see the lines as they were sent.
            var kept = this.standIns.Service.StagingFiles.Single(f => f["FileName"].ToString() == name + ".fenbedex");
            Assert.StartsWith("CaseFile|", kept["Lines"].ToString());
            // Each line reads FileType|RowID|SheetName|DataGroup|Label|Value with an empty field
            // after Value. The lines were given out of order (4 then 3), so they are checked by
            // content, not position.
            Assert.Contains("|4|Header|Assessment|PatientSurname|DLAMINI||", kept["Lines"].ToString());
            // Accented letters arrive as they were typed.
            Assert.Contains("|3|Header|Assessment|PatientName|MARÍA JOSÉ||", kept["Lines"].ToString());
        }

        [Fact]
        public void PnpLookup_FindsByPartOfANameAndItsUserByMobile()
        {
            // "nkos" matches part of a name whatever its case. The service also matches mobile
            // number and company, so the text must occur in only one PNP.
            var pnp = Assert.Single(Routines.LookupPNP("nkos"));
            Assert.Equal("0837654321", pnp.MobileNo);

            // The user is found through the PNP with that mobile number and then by the PNP's
            // UserID. An unknown number gives an empty list, not null.
            Assert.Equal(2, Assert.Single(Routines.GetUserByMobile(pnp.MobileNo)).UserID);
            Assert.Empty(Routines.GetUserByMobile("0000000000"));
        }

        [Fact]
        public void UserProfile_ReloadsTheUserAndDownloadsThePicture()
        {
            // Signing in as one user and reloading another shows that ReloadUser replaces the
            // session's user.
            LogIn("ben.nkosi@clinic.example", "ben-pass");

            Routines.ReloadUser(1);
            Assert.Equal("Anna Botha", Globals.Session.UsernameDisplayName);
            Assert.True(Globals.Session.HasProfilePicture);

            // An unknown user leaves the session as it was.
            Assert.Null(Routines.ReloadUser(99));
            Assert.Equal("Anna Botha", Globals.Session.UsernameDisplayName);

            // The picture is fetched by the settings' file-store ID and saved under the session's
            // file name in StuffFolder. Its bytes must equal the profile.png the service sends.
            Assert.True(Routines.DownloadProfilePicture(Settings.Default.ProfilePictureFileStoreID, Globals.Session.UserProfileFileName));
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "profile.png")), File.ReadAllBytes(Globals.StuffFolder + "\\" + Globals.Session.UserProfileFileName));
        }

        [Fact]
        public void Support_SendsTheRequestToTheMailServer()
        {
            LogIn("anna.botha@clinic.example", "anna-pass");

            EmailRoutines.SendEmailSupport("Anna Botha", "anna.botha@clinic.example", "0821234567", "Upload fails", "The ISC upload says File Process Failed.");

            // The headers, a blank line, then the body in base64.
            string[] message = File.ReadAllLines(Directory.GetFiles(this.standIns.MailFolder).Single());
            // SkipWhile keeps the blank separator and the body lines. The blank line adds nothing
            // when joined, and joining removes the base64 line breaks.
            string body = Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(message.SkipWhile(line => line != ""))));
            Assert.Contains("Subject: Upload fails", message);
            Assert.Contains("The ISC upload says File Process Failed.", body);
            // Support can tell who asked and how to reach them.
            Assert.Contains("Name: Anna Botha", body);
            Assert.Contains("anna.botha@clinic.example", body);
            Assert.Contains("0821234567", body);
        }

        [Fact]
        public void SwitchConnection_DevModeStoresTheDevelopmentAddress()
        {
            try
            {
                // With DevMode on, the ClientURL setter ignores the given value and stores the
                // development address. With DevMode off, the given address is kept.
                Settings.Default.DevMode = true;
                Globals.ClientURL = this.standIns.Url;
                Assert.Equal("https://cds-dev.portal.example", Globals.ClientURL);

                Settings.Default.DevMode = false;
                Globals.ClientURL = this.standIns.Url;
                Assert.Equal(this.standIns.Url, Globals.ClientURL);
            }
            finally
            {
                Settings.Default.DevMode = false;
                // Resets DevMode and the address even when an assert fails, as later tests share
                // the settings and Globals.
                this.standIns.PointAt(this.standIns.Url);
            }
        }

        [Fact]
        public void CheckForUpdates_GivesTheLatestVersionWithoutQuotes()
        {
            // The service answers the version as a JSON string with its quotes, so this checks
            // that the result comes back without them.
            Assert.Equal("1.0.0", Routines.GetLatestVersion());
        }

        [Fact]
        public void NoServer_UploadFailsAndThePictureDownloadRaisesTheError()
        {
            Exception raised = null;
            EventHandler<ExceptionEventArgs> handler = (sender, e) => raised = e.Error;
            Globals.Exceptioned += handler;
            try
            {
                // The port from StandIns.FreePort has no service listening on it, so every request
                // fails to connect.
                this.standIns.PointAt("http://127.0.0.1:" + StandIns.FreePort());

                // Each upload reports the failure as false rather than throwing.
                Assert.False(Routines.ImportISCFile(Lines("CaseFile"), "000000N_unsent"));
                Assert.False(Routines.ImportManualFile(new List<ManualFile> { new ManualFile { RowID = 4, Value = "DLAMINI" } }, "000000N_unsent"));
                Assert.False(Routines.ImportExceptions(new List<ErrorFile> { new ErrorFile { Value = "0", Location = "File Corrupt" } }, "000000N_unsent.xlsm"));
                Assert.False(Routines.DownloadProfilePicture(Guid.NewGuid(), "unsent.png"));
                // The handler keeps the last error raised through Globals.Exceptioned, which must
                // be a WebException.
                Assert.IsType<WebException>(raised);
            }
            finally
            {
                // Unsubscribing stops the handler from outliving this test on the shared static
                // event.
                Globals.Exceptioned -= handler;
                this.standIns.PointAt(this.standIns.Url);
            }
        }
    }
}
