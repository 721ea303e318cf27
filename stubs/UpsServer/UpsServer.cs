// A stand-in for the vendor's web service, not the service itself: it keeps its accounts, teams
// and the rest in memory and answers the library's calls from that state, so that the clients can
// run here. It sends no mail; the mails it would send are kept in Outbox.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UPSClient_PCL;
using UPSClient_PCL.Models;
using UPSClient_PCL.src.Models;
using UPSClient_PCL.src.Models.Members;
using UPSWebSite.Api.Models;
using TeamMemberInfo = UPSClient_PCL.src.Models.Members.GetTeamMembersInfoResponse.TeamMemberInfo;

namespace Stubs
{
    /// <summary>
    /// A mail the stand-in would have sent: its address and text.
    /// </summary>
    public record Mail(string To, string Text);

    /// <summary>
    /// The stand-in web service on an HttpListener; its state sits behind one lock.
    /// </summary>
    public sealed class UpsServer : IDisposable
    {
        private const string ApiPath = "/ups/api/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Seed _seed;
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Team> _teams = new List<Team>();

        public string Prefix { get; }
        public ConcurrentQueue<Mail> Outbox { get; } = new ConcurrentQueue<Mail>();
        public Action<Mail> MailSent { get; set; }

        private UpsServer(string prefix)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            _listener.Prefixes.Add(Prefix);
        }

        public static UpsServer Start(string prefix)
        {
            var server = new UpsServer(prefix);
            server._listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        public void Stop()
        {
            _listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                var request = context.Request;
                var body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (_lock)
                {
                    reply = request.HttpMethod == "GET"
                        ? Get(request.Url.AbsolutePath, request.QueryString)
                        : Post(request.Url.AbsolutePath, request.QueryString, body);
                }
            }
            catch (Exception e)
            {
                reply = new Reply(500, Encoding.UTF8.GetBytes(e.Message), "text/plain");
            }

            context.Response.StatusCode = reply.Status;
            if (reply.Body != null)
            {
                context.Response.ContentType = reply.ContentType;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            context.Response.Close();
        }

        private Reply Get(string path, NameValueCollection query)
        {
            return new Reply(404);
        }

        private Reply Post(string path, NameValueCollection query, string body)
        {
            if (!path.StartsWith(ApiPath, StringComparison.OrdinalIgnoreCase))
            {
                return new Reply(404);
            }

            var action = path.Substring(ApiPath.Length);
            var json = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            switch (action)
            {
                case "Account/SignUp":
                    return SignUp(json.ToObject<SignUpRequest>());
                case "Account/SignIn":
                    var signIn = json.ToObject<SignInRequest>();
                    var known = Find(signIn.Email);
                    return known != null && known.Password == signIn.Password ? Json(new SignInResponse { Token = known.Token }) : new Reply(401);
                case "Account/GetTrialDays":
                    return Json(_seed.TrialDays);
                case "Global/Migrate":
                    return Migrate(json.ToObject<MigrateRequest>());
            }

            var account = Find((string)json["Email"]);
            if (account == null || account.Token != (string)json["Token"])
            {
                return new Reply(401);
            }

            var team = _teams.FirstOrDefault(t => t.Holds(account.Email));
            switch (action)
            {
                case "Account/StartTrial":
                    return StartTrial(account, json.ToObject<StartTrialRequest>().Product);
                case "Account/SetMoreDetails":
                    account.Details = json.ToObject<AccountDetails>();
                    return new Reply(200);
                case "Account/StartBusinessTrial":
                    return StartBusinessTrial(account, account.InBusinessTrial ? 0 : _seed.TrialDays);
                case "Account/StartBusinessTrialWithDays":
                    return StartBusinessTrial(account, int.TryParse(query["trialDays"], out var days) ? days : 0);
                case "Account/StartBusinessTrialFromStandardTrial":
                    return StartBusinessTrial(account, account.Trials.Count > 0 ? _seed.TrialDays : 0);
                case "Account/CancelBusinessTrial":
                    if (!account.InBusinessTrial)
                    {
                        return new Reply(400);
                    }
                    account.BusinessTrialEnds = null;
                    return new Reply(200);
                case "Account/CreateAndAssignDrive365OrganizationFolder":
                    return CreateOrganizationFolder(json.ToObject<CreateDrive365FolderRequest>().OrganizationID);
                case "Global/GetSettings":
                    return Json(new SettingsResponse { Settings = account.Settings });
                case "Global/SetSettings":
                    foreach (var setting in json.ToObject<SettingsSetRequest>().Settings ?? new Dictionary<string, string>())
                    {
                        account.Settings[setting.Key] = setting.Value;
                    }
                    return Json(new SettingsSetResponse { Settings = account.Settings });
                case "Survey/GetSurveyDetails":
                    return Json(new GetSurveyDetailsResponse { ShouldShowSurvey = account.Details == null, AccountDetails = account.Details });
            }

            if (team == null)
            {
                return new Reply(404);
            }

            switch (action)
            {
                case "Team/GetTeamMembersInfo":
                    return Json(new GetTeamMembersInfoResponse { TeamId = team.Id, TeamMembers = team.Members });
            }

            return new Reply(404);
        }

        private Reply SignUp(SignUpRequest request)
        {
            if (string.IsNullOrEmpty(request.Email) || string.IsNullOrEmpty(request.Password) || Find(request.Email) != null)
            {
                return new Reply(400);
            }

            var account = new Account { Name = request.Name, Email = request.Email, Password = request.Password, Token = NewId() };
            _accounts[account.Email] = account;
            if (!_teams.Any(t => t.Holds(account.Email)))
            {
                var team = new Team { Id = _teams.Count + 1 };
                team.Members.Add(new TeamMemberInfo { Name = account.Name, Email = account.Email, Role = "Editor" });
                _teams.Add(team);
            }
            return Json(new SignUpResponse { Token = account.Token });
        }

        private Reply StartTrial(Account account, string product)
        {
            if (!account.Trials.Add(product ?? ""))
            {
                return Json(new StartTrialResponse { Status = StartTrialStatus.AlreadyStarted, Message = $"The {product} trial has already started." });
            }
            return Json(new StartTrialResponse { Status = StartTrialStatus.Started, Message = $"The {product} trial has started for {_seed.TrialDays} days." });
        }

        private Reply StartBusinessTrial(Account account, int days)
        {
            if (days < 1)
            {
                return new Reply(400);
            }
            account.BusinessTrialEnds = DateTime.UtcNow.AddDays(days);
            return new Reply(200);
        }

        private Reply CreateOrganizationFolder(int teamId)
        {
            var team = _teams.FirstOrDefault(t => t.Id == teamId);
            if (team == null)
            {
                return new Reply(404);
            }

            var status = team.FolderId == null ? CreateDrive365FolderStatus.Created : CreateDrive365FolderStatus.AlreadyExists;
            team.FolderId = team.FolderId ?? NewId();
            return Json(new CreateDrive365FolderResponse { Status = status, Message = $"Folder of team {team.Id}: {status}.", Drive365FolderId = team.FolderId });
        }

        private Reply Migrate(MigrateRequest request)
        {
            if (request.AppSecret != _seed.AppSecret)
            {
                return new Reply(401);
            }

            var team = _teams.FirstOrDefault(t => t.Id == request.TeamId);
            if (team == null)
            {
                return new Reply(404);
            }

            if (team.Migrated)
            {
                return Json(new MigrateResponse { Success = false, Message = $"Team {team.Id} was already migrated." });
            }
            team.Migrated = true;
            return Json(new MigrateResponse { Success = true, Message = $"Team {team.Id} migrated." });
        }

        private Account Find(string email)
        {
            return email != null && _accounts.TryGetValue(email, out var account) ? account : null;
        }

        private void Send(string to, string text)
        {
            var mail = new Mail(to, text);
            Outbox.Enqueue(mail);
            MailSent?.Invoke(mail);
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static Reply Json(object value)
        {
            return new Reply(200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        private sealed record Reply(int Status, byte[] Body = null, string ContentType = "application/json");

        private sealed class Seed
        {
            public int TrialDays { get; set; }
            public string AppSecret { get; set; }
            public List<KitModel> Kits { get; set; }
            public List<UPSClient_PCL.Models.OnlineTemplates.SearchResponseModel> Templates { get; set; }
        }

        private sealed class Account
        {
            public string Name { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public string Token { get; set; }
            public HashSet<string> Trials { get; } = new HashSet<string>();
            public DateTime? BusinessTrialEnds { get; set; }
            public bool InBusinessTrial => BusinessTrialEnds > DateTime.UtcNow;
            public AccountDetails Details { get; set; }
            public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();
        }

        private sealed class Team
        {
            public int Id { get; set; }
            public List<TeamMemberInfo> Members { get; } = new List<TeamMemberInfo>();
            public string FolderId { get; set; }
            public bool Migrated { get; set; }

            public bool Holds(string email)
            {
                return Members.Any(m => string.Equals(m.Email, email, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
