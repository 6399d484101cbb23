/*
 * Wraps this client's calls to its web API; most are RestSharp requests to Globals.ClientURL that
 * carry the X-Token-Key header. The four Import methods flatten row lists into pipe-delimited text
 * and Base64-encode its UTF-8 bytes. They POST it with the stored user ID and report success only
 * on HTTP 200, turning exceptions into false. Most lookup methods parse the response body with
 * Json.NET without checking the status code. On any exception they pass it to
 * Globals.RaiseException and return null, so callers must null-check. SetUser saves a fetched User
 * into application settings, and later calls read the saved UserID from there.
 */
using Newtonsoft.Json;
using RestSharp;
using DraneLia.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;


namespace DraneLia
{
    public static class Routines
    {
        /// <summary>
        /// Uploads rows as one text file, one line per row in the form
        /// FileType|timestamp|RowID|SheetName|DataGroup|Label|Value|Location|. For example, type
        /// ISC, RowID 3, sheet S1, group G, label L, value 10 and location B4 give
        /// ISC|&lt;now&gt;|3|S1|G|L|10|B4|. An empty list still posts an empty file.
        /// </summary>
        public static bool ImportISCFile(List<ExcelFile> lines, string fileName)
        {
            try
            {
                StringBuilder file_string = new StringBuilder();

                foreach (ExcelFile item in lines)
                {
                    // The timestamp is taken per row in the current culture's format, so rows in
                    // one upload can carry different times. Null properties format as empty
                    // fields.
                    file_string.AppendLine(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", item.FileType, DateTime.Now.ToString(), item.RowID, item.SheetName, item.DataGroup, item.Label, item.Value, item.Location));
                }

                var plainTextBytes = Encoding.UTF8.GetBytes(file_string.ToString());
                // Base64 turns every 3 bytes into 4 characters, so a 30-byte text is sent as 40
                // characters.
                string fileBytes = Convert.ToBase64String(plainTextBytes, 0, plainTextBytes.Length);

                // Client and request are built fresh on each call; only settings values are shared
                // between calls.
                var client = new RestClient($"{Globals.ClientURL}/wapi/User/SubmitStagingFileISC");
                var request = new RestRequest(Method.POST);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");
                // UserID is read from the settings that SetUser writes, so it reflects whichever
                // user was last stored.
                request.AddParameter("UserID", Properties.Settings.Default.UserID);

                // A fixed extension is appended to the caller's name, so pass the name without
                // one.
                request.AddParameter("FileName", fileName + ".fenbedex");
                request.AddParameter("FileBytes", fileBytes);

                var result = client.Execute(request);

                // Only a 200 counts as success; any other status returns false without saying why.
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Any exception, including one from a null list, becomes false without being
                // reported, unlike the lookup methods below.
                return false;
            }
        }

        /// <summary>
        /// Identical to ImportISCFile apart from the endpoint, so a change to the line format must
        /// be made in both.
        /// </summary>
        public static bool ImportInvoiceFile(List<ExcelFile> lines, string fileName)
        {
            try
            {
                StringBuilder file_string = new StringBuilder();

                foreach (ExcelFile item in lines)
                {
                    file_string.AppendLine(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", item.FileType, DateTime.Now.ToString(), item.RowID, item.SheetName, item.DataGroup, item.Label, item.Value, item.Location));
                }

                var plainTextBytes = Encoding.UTF8.GetBytes(file_string.ToString());
                string fileBytes = Convert.ToBase64String(plainTextBytes, 0, plainTextBytes.Length);

                var client = new RestClient($"{Globals.ClientURL}/wapi/User/SubmitStagingFileInvoice");
                var request = new RestRequest(Method.POST);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");
                request.AddParameter("UserID", Properties.Settings.Default.UserID);

                request.AddParameter("FileName", fileName + ".fenbedex");
                request.AddParameter("FileBytes", fileBytes);

                var result = client.Execute(request);

                if (result.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ManualFile has no type or location, so every line gets the fixed type CaseFile and an
        /// empty last field. For example, RowID 5 gives CaseFile|&lt;now&gt;|5|S1|G|L|10||.
        /// </summary>
        public static bool ImportManualFile(List<ManualFile> lines, string fileName)
        {
            try
            {
                StringBuilder file_string = new StringBuilder();

                foreach (ManualFile item in lines)
                {
                    file_string.AppendLine(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", "CaseFile", DateTime.Now.ToString(), item.RowID, item.SheetName, item.DataGroup, item.Label, item.Value, ""));
                }

                var plainTextBytes = Encoding.UTF8.GetBytes(file_string.ToString());
                string fileBytes = Convert.ToBase64String(plainTextBytes, 0, plainTextBytes.Length);

                var client = new RestClient($"{Globals.ClientURL}/wapi/User/SubmitStagingFile");
                var request = new RestRequest(Method.POST);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");
                request.AddParameter("UserID", Properties.Settings.Default.UserID);

                request.AddParameter("FileName", fileName + ".fenbedex");
                request.AddParameter("FileBytes", fileBytes);

                var result = client.Execute(request);

                // Same outcome as the if/return pairs in the two imports above.
                return result.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the fixed type CaseFile but keeps each row's Location. fileTitle plays the same
        /// role as fileName in the other imports.
        /// </summary>
        public static bool ImportExceptions(List<ErrorFile> lines, string fileTitle)
        {
            try
            {
                StringBuilder file_string = new StringBuilder();

                foreach (ErrorFile item in lines)
                {
                    file_string.AppendLine(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", "CaseFile", DateTime.Now.ToString(), item.RowID, item.SheetName, item.DataGroup, item.Label, item.Value, item.Location));
                }

                var plainTextBytes = Encoding.UTF8.GetBytes(file_string.ToString());
                string fileBytes = Convert.ToBase64String(plainTextBytes, 0, plainTextBytes.Length);

                var client = new RestClient($"{Globals.ClientURL}/wapi/User/SubmitStagingFileError");
                var request = new RestRequest(Method.POST);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");
                request.AddParameter("UserID", Properties.Settings.Default.UserID);

                request.AddParameter("FileName", fileTitle + ".fenbedex");
                request.AddParameter("FileBytes", fileBytes);

                var result = client.Execute(request);

                return result.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the parsed user list, or null after an exception. The body is parsed whatever
        /// the status, so a body that is not a JSON array throws, is reported and also yields null.
        /// </summary>
        public static List<User> GetUserByMobile(string mobileNumber)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/User/GetUserByMobile?mobileNumber={mobileNumber}");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<User>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// The GUID is written into the query in its standard hyphenated 32-digit form.
        /// </summary>
        public static StockListResult CheckActiveStock(Guid stockListID)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/StockList/GetSingle?stockListID={stockListID}");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");                

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<StockListResult>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the same result type as GetCaseFileByMedicalFund below, which keys the lookup by
        /// fund number instead of ID.
        /// </summary>
        public static CaseFileResult GetCaseFile(Guid caseFileID)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/CaseFile/GetSingle?CaseFileID={caseFileID}");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<CaseFileResult>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        public static CaseFileResult GetCaseFileByMedicalFund(string medicalFundNumber)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/CaseFile/GetSingleByMedicalFundNumber?medicalFundNumber={medicalFundNumber}");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<CaseFileResult>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the patient list the server matches for the given fund number.
        /// </summary>
        public static List<PatientResult> SearchPatient(string medicalFundNo)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/Patients/SearchPatients?medicalFundNo={medicalFundNo}");

                var request = new RestRequest(Method.GET);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                IRestResponse response = client.Execute(request);
                var content = response.Content;
                return JsonConvert.DeserializeObject<List<PatientResult>>(content);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// The name is escaped with Uri.EscapeDataString, so a null name throws there and the
        /// method returns null. A null birth date leaves patientDOB empty. A set one is written in
        /// the current culture's date-and-time format, time included.
        /// </summary>
        public static List<PatientResult> PatientLookup(string PatientName, DateTime? PatientDOB, int SubscriberID)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/Patients/PatientLookup?patientName={Uri.EscapeDataString(PatientName)}&patientDOB={PatientDOB}&subscriberID={SubscriberID}");

                var request = new RestRequest(Method.GET);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                IRestResponse response = client.Execute(request);
                var content = response.Content;
                return JsonConvert.DeserializeObject<List<PatientResult>>(content);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }        

        /// <summary>
        /// This method and the next four take no arguments and fetch a whole reference list,
        /// differing only in route and result type.
        /// </summary>
        public static List<PatientLocationResult> GetPatientLocations()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/PatientLocation/Get");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<PatientLocationResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetPatientLocations, on the Salutation route.
        /// </summary>
        public static List<SalutationResult> GetSalutation()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/Salutation/Get");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<SalutationResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetPatientLocations, on the Hospital route.
        /// </summary>
        public static List<HospitalResult> GetHospital()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/Hospital/Get");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<HospitalResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetPatientLocations, on the Country route.
        /// </summary>
        public static List<CountryResult> GetCountry()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/Country/Get");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<CountryResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns every CaseFileRegion entry; the next method fetches one of them by code.
        /// </summary>
        public static List<CaseFileRegionResult> GetFenbedexTerritory()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/CaseFileRegion/Get");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<CaseFileRegionResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// The territory code is placed in the query exactly as given, and a single region object
        /// is parsed from the body.
        /// </summary>
        public static CaseFileRegionResult GetFenbedexTerritoryName(string territoryCode)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/CaseFileRegion/GetSingleByTerritoryCode?territoryCode={territoryCode}");

                var request = new RestRequest(Method.GET);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                IRestResponse response = client.Execute(request);
                var content = response.Content;
                return JsonConvert.DeserializeObject<CaseFileRegionResult>(content);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the raw body rather than parsed JSON.
        /// </summary>
        public static string GetLatestVersion()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/User/GetLatestDraneLiaVersion");
                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                // Every double quote is removed, so a JSON string body such as "abc" (with its
                // quotes) comes back as abc.
                return result.Content.Replace("\"", "");
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Posts the credentials and returns the parsed User. Unlike ReloadUser it does not call
        /// SetUser, so nothing is saved to settings here.
        /// </summary>
        public static User Login(string username, string password)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/User/Login");
                var request = new RestRequest(Method.POST);

                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");
                request.AddParameter("Username", username);
                request.AddParameter("Password", password);

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<User>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Fetches the user again by numeric ID and passes the result through SetUser before
        /// returning it.
        /// </summary>
        public static User ReloadUser(int UserID)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/User/ReloadUser?UserID={UserID}");
                var request = new RestRequest(Method.POST);

                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                var user = JsonConvert.DeserializeObject<User>(json);

                // SetUser ignores a null or zero-ID user, so the returned object may not be what
                // ends up in settings.
                SetUser(user);
                return user;
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Saves user fields to application settings only for a non-null user with a non-zero
        /// UserID; otherwise the earlier values stay. The stored UserID feeds the import uploads
        /// and GetPatient, and DisplayName becomes the sender name in support e-mails.
        /// </summary>
        public static void SetUser(User user)
        {
            try
            {
                if (user != null)
                {
                    if (user.UserID != 0)
                    {
                        Properties.Settings.Default.HasProfilePicture = user.HasProfilePicture;
                        Properties.Settings.Default.ProfilePictureFileStoreID = user.ProfilePictureFileStoreID;
                        Properties.Settings.Default.UserProfileFileName = user.UserProfileFileName;
                        Properties.Settings.Default.UserID = user.UserID;
                        Properties.Settings.Default.Username = user.Username;
                        // First and last name are joined by one space, so X and Y give "X Y". A
                        // null part formats as empty, leaving a stray space.
                        Properties.Settings.Default.DisplayName = user.FirstName + " " + user.LastName;
                        Properties.Settings.Default.SubscriberName = user.SubscriberName;
                        Properties.Settings.Default.SubscriberID = user.SubscriberID;
                        Properties.Settings.Default.Enable2FA = user.Enable2FA;
                        Properties.Settings.Default.FenbedexVersion = user.FenbedexVersion;

                        // Save persists the user-scoped settings so the values survive a restart.
                        Properties.Settings.Default.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
            }
        }

        /// <summary>
        /// Downloads the thumbnail from the ProfilePictureURL setting into Globals.StuffFolder
        /// under fileName. Returns true only when DownloadFile completes, and false after reporting
        /// any exception, such as a network error or missing folder.
        /// </summary>
        public static bool DownloadProfilePicture(Guid userID, string fileName)
        {
            try
            {
                string RemoteFileName = $"{Properties.Settings.Default.ProfilePictureURL}/Handlers/GetUserProfileThumbnail.ashx?userID={userID}";

                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(new Uri(RemoteFileName), Globals.StuffFolder + "\\" + fileName);
                }

                return true;
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return false;
            }
        }

        /// <summary>
        /// Opens a URL with the system's default handler. The using declaration disposes only the
        /// Process object, not the launched program.
        /// </summary>
        public static void OpenUrl(string url)
        {
            using Process process = new Process();

            try
            {
                // UseShellExecute must be true for a URL to be accepted as FileName; without it
                // the start fails and is reported.
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = url;
                process.Start();
            }
            catch (Exception ex)
            {                
                Globals.RaiseException(null, ex);
            }
        }

        /// <summary>
        /// Sends the stored UserID together with the patient GUID, so the query carries whichever
        /// user SetUser last saved.
        /// </summary>
        public static PatientResult GetPatient(Guid patientID)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/Patients/GetSingle?UserID={Properties.Settings.Default.UserID}&PatientID={patientID}");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<PatientResult>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                    return null;
            }
        }

        /// <summary>
        /// Fetches the short PNP list from the GetSimple route.
        /// </summary>
        public static List<PNPResult> GetPNP()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/PNP/GetSimple");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<PNPResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the search text escaped in the query string even though the request is a POST. A
        /// null search throws in EscapeDataString and yields null.
        /// </summary>
        public static List<PNPResult> LookupPNP(string search)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/PNP/LookupPNP?search={Uri.EscapeDataString(search)}");

                var request = new RestRequest(Method.POST);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<PNPResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// The date is sent as the current culture's short date, so the same day is written
        /// differently on machines with different cultures.
        /// </summary>
        public static List<StagingFileResult> GetProcessStatus(DateTime date, string fileType)
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/StagingFile/Get?Date={date.ToShortDateString()}&fileType={fileType}");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<StagingFileResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }        

        /// <summary>
        /// Shares its result type with GetMedicalFundOther and differs from it only in route.
        /// </summary>
        public static List<MedicalFundResult> GetMedicalFunds()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/MedicalFund/GetMedicalFunds");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");
                
                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<MedicalFundResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Same request as GetMedicalFunds on the GetMedicalFundOther route.
        /// </summary>
        public static List<MedicalFundResult> GetMedicalFundOther()
        {
            try
            {
                var client = new RestClient($"{Globals.ClientURL}/wapi/MedicalFund/GetMedicalFundOther");

                var request = new RestRequest(Method.GET);
                request.AddHeader("X-Token-Key", "YOUR_API_TOKEN");

                var result = client.Execute(request);
                string json = result.Content;

                return JsonConvert.DeserializeObject<List<MedicalFundResult>>(json);
            }
            catch (Exception ex)
            {
                Globals.RaiseException(null, ex);
                return null;
            }
        }

    }
}
