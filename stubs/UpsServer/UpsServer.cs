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
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models;
using UPSClient_PCL.src.Models.Members;
using UPSClient_PCL.src.Models.Share;
using UPSClient_PCL.src.Models.Subprojects;
using UPSClient_PCL.Models.OnlineTemplates;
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
    public sealed class UpsServer
    {
        private const string ApiPath = "/ups/api/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Seed _seed;
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Team> _teams = new List<Team>();
        private int _lastDivisionId;
        private readonly Dictionary<string, GetSharedFileInfoResponse> _shares = new Dictionary<string, GetSharedFileInfoResponse>();
        private readonly Dictionary<string, List<SubprojectInfoResponse>> _subprojects = new Dictionary<string, List<SubprojectInfoResponse>>();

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
            const string search = "/onlinetemplatesservice/api/Search/";
            const string images = "/onlinetemplatesservice/images/";
            const string kits = "/kitmanagement/api/kits/";
            if (path == search)
            {
                var text = query["query"] ?? "";
                return Json(_seed.Templates
                    .Where(t => t.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || t.Category.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(t => new SearchResponseModel { Name = t.Name, Category = t.Category, ImageUrl = Prefix + images.TrimStart('/') + t.ImageUrl }));
            }

            if (path.StartsWith(images))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "images", Path.GetFileName(Uri.UnescapeDataString(path.Substring(images.Length))));
                return File.Exists(file) ? new Reply(200, File.ReadAllBytes(file), "image/png") : new Reply(404);
            }

            if (path.StartsWith(kits))
            {
                var kit = _seed.Kits.FirstOrDefault(k => k.AppCode == Uri.UnescapeDataString(path.Substring(kits.Length)));
                return kit != null ? Json(kit) : new Reply(204);
            }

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
                case "Share/SendEmail":
                    return ShareFile(account, json.ToObject<ShareRequest>());
                case "Share/IsFileSharedWith":
                    var asked = json.ToObject<IsFileSharedWithRequest>();
                    return Json(_shares.Values.Any(f => Same(f.FromEmail, account.Email) && f.Drive365FileId == asked.FileId && Same(f.ToEmail, asked.ToEmail)));
                case "Share/GetSharedFileInfo":
                    if (!_shares.TryGetValue((string)json["ExternalId"] ?? "", out var shared))
                    {
                        return new Reply(404);
                    }
                    return Same(shared.FromEmail, account.Email) || Same(shared.ToEmail, account.Email) ? Json(shared) : new Reply(403);
                case "Share/ShareView":
                    return ShareView(account, json.ToObject<ShareViewRequest>());
                case "MasterSubprojects/SaveSubprojectsInfo":
                    var saved = json.ToObject<SaveSubprojectsInfoRequest>();
                    _subprojects[saved.MasterProjectId ?? ""] = saved.SubprojectsInfo ?? new List<SubprojectInfoResponse>();
                    return new Reply(200);
                case "MasterSubprojects/GetSubprojectsInfo":
                    return Json(new GetSubprojectsInfoResponse { SubprojectsInfo = Subprojects((string)json["MasterProjectId"]) });
                case "MasterSubprojects/ShouldRefreshSubprojects":
                    var refresh = json.ToObject<SubprojectRefreshRequest>();
                    var stored = Subprojects(refresh.MasterProjectId);
                    return Json(new SubprojectsRefreshResponse
                    {
                        SubprojectsRefreshList = (refresh.SubprojectsInfo ?? new List<SubprojectInfoResponse>()).Select(sent => new SubprojectsRefresh
                        {
                            SubprojectId = sent.SubprojectId,
                            ShouldRefresh = stored.Any(p => p.SubprojectId == sent.SubprojectId && p.LastModified > sent.LastModified)
                        }).ToList()
                    });
            }

            if (team == null)
            {
                return new Reply(404);
            }

            switch (action)
            {
                case "Team/GetTeamMembersInfo":
                    return Json(new GetTeamMembersInfoResponse { TeamId = team.Id, TeamMembers = team.Members });
                case "Team/AddMember":
                    return AddMember(team, json.ToObject<AddMemberRequest>());
                case "Team/IsUserInAnotherTeam":
                    return Json(InAnotherTeam(team, (string)json["MemberEmail"]));
                case "Team/SendTeamInvitation":
                    var invited = (string)json["MemberEmail"];
                    if (InAnotherTeam(team, invited))
                    {
                        return Json(false);
                    }
                    Send(invited, $"{account.Name} ({account.Email}) invites you to join team {team.Id}.");
                    return Json(true);
                case "Members/GetOrganizationMembers":
                    return Json(new MembersResponse { MembersList = MembersList(team) });
                case "Members/AddOrganizationMembers":
                    var added = 0;
                    foreach (var member in json.ToObject<MembersRequest>().InsertList ?? new List<MembersResponse.MemberModel>())
                    {
                        if (!team.Holds(member.Email))
                        {
                            team.Members.Add(new TeamMemberInfo { Name = member.Name, Email = member.Email, Role = "Read Only" });
                            added++;
                        }
                    }
                    return Json(new MembersResponse { MembersList = MembersList(team), MessageKey = "MembersAdded", MessageParam = added.ToString() });
                case "Members/SetDivisions":
                    var setDivisions = json.ToObject<SetDivisionsRequest>();
                    foreach (var division in team.Divisions)
                    {
                        var others = division.Members.Where(m => !Same(m.Email, setDivisions.MemberEmail));
                        var chosen = (setDivisions.DivisionIds ?? new int[0]).Contains(division.Id);
                        division.Members = (chosen ? others.Append(DivisionMember(team, setDivisions.MemberEmail)) : others).ToArray();
                    }
                    return Json(new SetDivisionsResponse { Divisions = team.Divisions.ToArray() });
                case "Divisions/Create":
                    return CreateDivision(team, json.ToObject<CreateDivisionRequest>().Name);
                case "Divisions/GetDivisionsForTeam":
                    return Json(new GetDivisionsForTeamResponse { Errors = new List<string>(), Divisions = team.Divisions.ToArray() });
                case "Divisions/Remove":
                    var removed = team.Divisions.RemoveAll(d => d.Id == (int)json["DivisionId"]) > 0;
                    return Json(new RemoveDivisionResponse { Errors = removed ? new List<string>() : new List<string> { $"No division {json["DivisionId"]} in the team." } });
            }

            var target = team.Divisions.FirstOrDefault(d => d.Id == ((int?)json["DivisionId"] ?? 0));
            switch (action)
            {
                case "Divisions/SetMembers":
                    if (target == null)
                    {
                        return new Reply(404);
                    }
                    target.Members = (json.ToObject<SetMembersRequest>().MemberEmails ?? new string[0]).Select(e => DivisionMember(team, e)).ToArray();
                    return new Reply(200);
                case "Divisions/CreateDivisionFolder":
                    if (target == null)
                    {
                        return new Reply(404);
                    }
                    target.FolderId = NewId();
                    return Json(new CreateDivisionFolderResponse { FolderId = target.FolderId });
            }

            var memberEmail = (string)json["MemberEmail"];
            var teamMember = team.Members.FirstOrDefault(m => Same(m.Email, memberEmail));
            if (teamMember == null)
            {
                return Error(404, $"{memberEmail} is not a member of team {team.Id}.");
            }

            switch (action)
            {
                case "Team/UpdateMember":
                    teamMember.Role = (string)json["Role"];
                    return Json(new UpdateTeamMemberResponse { TeamMemberInfo = teamMember });
                case "Team/RemoveTeamMember":
                    team.Members.Remove(teamMember);
                    return new Reply(200);
                case "Team/ResetTeamMemberPassword":
                    var memberAccount = Find(memberEmail);
                    if (memberAccount == null)
                    {
                        memberAccount = new Account { Name = teamMember.Name, Email = teamMember.Email, Token = NewId() };
                        _accounts[memberAccount.Email] = memberAccount;
                    }
                    memberAccount.Password = NewId().Substring(0, 10);
                    Send(memberAccount.Email, $"Your password was reset by {account.Email}. Your new password: {memberAccount.Password}");
                    return Json(new ResetMemberPasswordResponse { TeamMemberInfo = teamMember });
            }

            return new Reply(404);
        }

        private Reply ShareFile(Account account, ShareRequest request)
        {
            if (string.IsNullOrEmpty(request.ToEmail))
            {
                return new Reply(400);
            }

            var externalId = NewId();
            _shares[externalId] = new GetSharedFileInfoResponse { FromEmail = account.Email, ToEmail = request.ToEmail, Drive365FileId = request.FileId };
            Send(request.ToEmail, $"{account.Name} ({account.Email}) shared a file with you: {Prefix}ups/Share/OpenShare?id={externalId}{Environment.NewLine}{request.Message}");
            return Json(true);
        }

        private Reply ShareView(Account account, ShareViewRequest request)
        {
            var addresses = (request.ToEmails ?? "").Split(',', ';').Select(a => a.Trim()).Where(a => a.Length > 0).ToList();
            foreach (var address in addresses)
            {
                Send(address, $"{account.Name} ({account.Email}) shared the {request.ViewType} view {request.ViewName} of project {request.ProjectName} (file {request.FileId}) with you.{Environment.NewLine}{request.Message}");
            }
            return Json(addresses.Count > 0);
        }

        private List<SubprojectInfoResponse> Subprojects(string masterProjectId)
        {
            return _subprojects.TryGetValue(masterProjectId ?? "", out var list) ? list : new List<SubprojectInfoResponse>();
        }

        private Reply AddMember(Team team, AddMemberRequest request)
        {
            if (_teams.Any(t => t.Holds(request.MemberEmail)))
            {
                return Error(400, $"{request.MemberEmail} is already a member of a team.");
            }

            var member = new TeamMemberInfo { Name = request.Name, Email = request.MemberEmail, Role = request.Role ?? "Read Only" };
            team.Members.Add(member);
            return Json(new AddMemberResponse { MemberInfo = member });
        }

        private Reply CreateDivision(Team team, string name)
        {
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(name))
            {
                errors.Add("The division needs a name.");
            }
            else if (team.Divisions.Any(d => Same(d.Name, name)))
            {
                errors.Add($"The team has a division named {name} already.");
            }

            if (errors.Count > 0)
            {
                return Json(new CreateDivisionResponse { Errors = errors });
            }

            var division = new DivisionInformation { Id = ++_lastDivisionId, Name = name };
            team.Divisions.Add(division);
            return Json(new CreateDivisionResponse { Errors = errors, Division = division });
        }

        private bool InAnotherTeam(Team team, string email)
        {
            return _teams.Any(t => t != team && t.Holds(email));
        }

        private static List<MembersResponse.MemberModel> MembersList(Team team)
        {
            return team.Members.Select(m => new MembersResponse.MemberModel { Name = m.Name, Email = m.Email }).ToList();
        }

        private static DivisionInformation.DivisionMemberInfo DivisionMember(Team team, string email)
        {
            return new DivisionInformation.DivisionMemberInfo { Email = email, Name = team.Members.FirstOrDefault(m => Same(m.Email, email))?.Name };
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

        private static bool Same(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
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

        private static Reply Error(int status, string message)
        {
            var error = new UpsApiErrorResponse { Message = message, ErrorDetails = new[] { message } };
            return new Reply(status, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(error)));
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
            public List<SearchResponseModel> Templates { get; set; }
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
            public List<DivisionInformation> Divisions { get; } = new List<DivisionInformation>();

            public bool Holds(string email)
            {
                return Members.Any(m => Same(m.Email, email));
            }
        }
    }
}
