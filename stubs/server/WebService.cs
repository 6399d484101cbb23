// Stand-in for the case-file web service: the /wapi routes that Routines calls and the profile
// picture handler, answered from data.json beside it and from the files it has been sent.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace StandIn
{
    public class WebService
    {
        /// <summary>
        /// Routes that answer with a whole table of the data.
        /// </summary>
        private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            ["/wapi/casefileregion/get"] = "CaseFileRegions",
            ["/wapi/pnp/getsimple"] = "PNPs",
            ["/wapi/medicalfund/getmedicalfunds"] = "MedicalFunds",
            ["/wapi/hospital/get"] = "Hospitals",
            ["/wapi/country/get"] = "Countries",
            ["/wapi/salutation/get"] = "Salutations",
            ["/wapi/patientlocation/get"] = "PatientLocations",
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly JsonObject data;
        private readonly byte[] picture;

        public WebService(string url, string dataPath)
        {
            this.listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            this.data = JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
            this.picture = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(dataPath), "profile.png"));
        }

        /// <summary>
        /// The files sent to the SubmitStagingFile routes, each with its lines.
        /// </summary>
        public JsonArray StagingFiles { get; } = new JsonArray();

        public void Start()
        {
            this.listener.Start();
            Task.Run(async () =>
            {
                while (this.listener.IsListening)
                {
                    try
                    {
                        var context = await this.listener.GetContextAsync();
                        lock (this.data)
                        {
                            this.Answer(context);
                        }
                    }
                    catch (Exception)
                    {
                        // A request that fails leaves the others answered; Stop ends the loop.
                    }
                }
            });
        }

        public void Stop()
        {
            this.listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
            int status = 200;
            JsonNode answer = null;
            byte[] body = null;

            switch (path)
            {
                case "/wapi/user/login":
                    var login = Form(context.Request);
                    answer = WithoutPassword(this.Table("Users").FirstOrDefault(u => Is(u, "Username", login["Username"]) && Text(u, "Password") == login["Password"]));
                    break;
                case "/wapi/user/reloaduser":
                    answer = WithoutPassword(this.Table("Users").FirstOrDefault(u => Is(u, "UserID", query["UserID"])));
                    break;
                case "/wapi/user/getuserbymobile":
                    var userIDs = this.Table("PNPs").Where(p => Is(p, "MobileNo", query["mobileNumber"])).Select(p => Text(p, "UserID")).ToList();
                    answer = new JsonArray(this.Table("Users").Where(u => userIDs.Contains(Text(u, "UserID"))).Select(WithoutPassword).ToArray());
                    break;
                case "/wapi/user/getlatestdraneliaversion":
                    answer = JsonValue.Create(Text(this.data, "LatestVersion"));
                    break;
                case "/wapi/user/submitstagingfileisc":
                case "/wapi/user/submitstagingfileinvoice":
                case "/wapi/user/submitstagingfile":
                    status = this.Keep(context.Request, "Received");
                    break;
                case "/wapi/user/submitstagingfileerror":
                    status = this.Keep(context.Request, "Error");
                    break;
                case "/wapi/stagingfile/get":
                    answer = DateTime.TryParse(query["Date"], CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date)
                        ? Select(this.StagingFiles, f => Is(f, "FileType", query["fileType"]) && DateTime.Parse(Text(f, "DateCreated"), CultureInfo.InvariantCulture).Date == date.Date)
                        : new JsonArray();
                    break;
                case "/wapi/patients/searchpatients":
                    answer = Select(this.Table("Patients"), p => Is(p, "MedicalFundNo", query["medicalFundNo"]));
                    break;
                case "/wapi/patients/patientlookup":
                    bool anyDate = !DateTime.TryParse(query["patientDOB"], CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dateOfBirth);
                    answer = Select(this.Table("Patients"), p => Is(p, "SubscriberID", query["subscriberID"])
                        && (Text(p, "FirstName") + " " + Text(p, "LastName")).Contains((query["patientName"] ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
                        && (anyDate || DateTime.Parse(Text(p, "DateOfBirth"), CultureInfo.InvariantCulture).Date == dateOfBirth.Date));
                    break;
                case "/wapi/patients/getsingle":
                    answer = this.First("Patients", "PatientID", query["PatientID"]);
                    break;
                case "/wapi/casefile/getsingle":
                    answer = this.First("CaseFiles", "CaseFileID", query["CaseFileID"]);
                    break;
                case "/wapi/casefile/getsinglebymedicalfundnumber":
                    var patient = this.First("Patients", "MedicalFundNo", query["medicalFundNumber"]);
                    answer = patient == null ? null : this.First("CaseFiles", "PatientID", Text(patient, "PatientID"));
                    break;
                case "/wapi/casefileregion/getsinglebyterritorycode":
                    answer = this.First("CaseFileRegions", "TerritoryCode", query["territoryCode"]);
                    break;
                case "/wapi/stocklist/getsingle":
                    answer = this.First("StockList", "StockListID", query["stockListID"]);
                    break;
                case "/wapi/pnp/lookuppnp":
                    string search = query["search"] ?? "";
                    answer = Select(this.Table("PNPs"), p => new[] { "Name", "MobileNo", "CompanyName" }.Any(f => Text(p, f).Contains(search, StringComparison.OrdinalIgnoreCase)));
                    break;
                case "/wapi/medicalfund/getmedicalfundother":
                    // The "Other" fund first: the patient lookup shows its other-fund field for index 0.
                    answer = new JsonArray(this.Table("MedicalFunds").OrderBy(f => Text(f, "MedicalAccountName") != "Other").Select(f => f.DeepClone()).ToArray());
                    break;
                case "/handlers/getuserprofilethumbnail.ashx":
                    var owner = this.Table("Users").FirstOrDefault(u => Is(u, "ProfilePictureFileStoreID", query["userID"]) && Text(u, "HasProfilePicture") == "true");
                    body = owner == null ? null : this.picture;
                    break;
                default:
                    if (Tables.TryGetValue(path, out string table))
                    {
                        answer = this.Table(table).DeepClone();
                    }
                    else
                    {
                        status = 404;
                    }
                    break;
            }

            // Unknown IDs answer an empty body.
            body = body ?? (answer == null ? new byte[0] : Encoding.UTF8.GetBytes(answer.ToJsonString()));
            context.Response.StatusCode = status;
            context.Response.ContentType = path.EndsWith(".ashx") ? "image/png" : "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Keeps a file sent as the form fields UserID, FileName and FileBytes (base64 of the
        /// pipe-delimited lines in UTF-8). Its type is the first field of its lines.
        /// </summary>
        private int Keep(HttpListenerRequest request, string processStatus)
        {
            var fields = Form(request);
            if (fields["UserID"] == null || fields["FileName"] == null || fields["FileBytes"] == null)
            {
                return 400;
            }

            string lines = Encoding.UTF8.GetString(Convert.FromBase64String(fields["FileBytes"]));
            var sender = this.Table("Users").FirstOrDefault(u => Is(u, "UserID", fields["UserID"]));
            this.StagingFiles.Add(new JsonObject
            {
                ["StagingFileID"] = this.StagingFiles.Count + 1,
                ["DateCreated"] = DateTime.Now.ToString("s", CultureInfo.InvariantCulture),
                ["SenderAddress"] = sender == null ? null : Text(sender, "Username"),
                ["SenderAddressName"] = sender == null ? null : Text(sender, "FirstName") + " " + Text(sender, "LastName"),
                ["FileName"] = fields["FileName"],
                ["FileType"] = lines.Split('|')[0],
                ["ProcessStatus"] = processStatus,
                ["Lines"] = lines,
            });
            return 200;
        }

        /// <summary>
        /// The fields of a form posted in the request's body.
        /// </summary>
        private static NameValueCollection Form(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
        }

        private JsonArray Table(string name)
        {
            return this.data[name].AsArray();
        }

        private JsonNode First(string table, string field, string value)
        {
            return this.Table(table).FirstOrDefault(n => Is(n, field, value))?.DeepClone();
        }

        private static JsonArray Select(JsonArray table, Func<JsonNode, bool> match)
        {
            return new JsonArray(table.Where(match).Select(n => n.DeepClone()).ToArray());
        }

        private static JsonNode WithoutPassword(JsonNode user)
        {
            if (user == null)
            {
                return null;
            }
            var copy = user.DeepClone().AsObject();
            copy.Remove("Password");
            return copy;
        }

        private static string Text(JsonNode node, string field)
        {
            return node[field]?.ToString() ?? "";
        }

        /// <summary>
        /// IDs and names match whatever their case, as GUIDs are written either way.
        /// </summary>
        private static bool Is(JsonNode node, string field, string value)
        {
            return value != null && string.Equals(Text(node, field), value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
