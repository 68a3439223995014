// Stand-in for the app's backend (the hosts in Meldabex.API's ApiSettings): a document store served over HTTP on 127.0.0.1.
using System.Globalization;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldabex.Server
{
    /// <summary>
    /// Keeps a JSON document store (path → array of items or one object) and answers every
    /// request from it: GET reads and filters, POST appends or merges, PUT merges, DELETE removes.
    /// </summary>
    public sealed class BackendServer : IAsyncDisposable
    {
        private readonly WebApplication _app;
        private readonly Dictionary<string, JToken> _store = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);

        private BackendServer(WebApplication app, JObject data)
        {
            _app = app;
            foreach (var property in data.Properties())
            {
                _store[NormalizePath(property.Name)] = property.Value;
            }
        }

        public Uri BaseAddress { get; private set; }

        public string Url => BaseAddress.ToString();

        public static Task<BackendServer> StartAsync(string dataFile, int port = 0)
        {
            return StartAsync(JObject.Parse(File.ReadAllText(dataFile)), port);
        }

        public static async Task<BackendServer> StartAsync(JObject data, int port = 0)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            var app = builder.Build();
            var server = new BackendServer(app, data);
            app.Run(server.Handle);
            await app.StartAsync();
            server.BaseAddress = new Uri(app.Urls.First().TrimEnd('/') + "/");
            return server;
        }

        internal Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }

        private async Task Handle(HttpContext context)
        {
            // A remote backend never answers before the app has sent its request and begun to
            // wait; over loopback an answer can, and the app's await then goes on at once.
            await Task.Delay(1);
            var request = context.Request;
            var path = NormalizePath(request.Path.Value);
            var query = request.Query.ToDictionary(q => q.Key, q => q.Value.ToString(), StringComparer.OrdinalIgnoreCase);
            if (path.Length == 0 && query.TryGetValue("action", out var action))
            {
                // The old debug style: /?action=name is the path action/name.
                path = "action/" + action;
                query.Remove("action");
            }

            JToken body = null;
            if (request.HasFormContentType)
            {
                var form = await request.ReadFormAsync();
                var fields = new JObject();
                foreach (var field in form)
                {
                    fields[field.Key] = field.Value.ToString();
                }
                foreach (var file in form.Files)
                {
                    fields[file.Name] = file.FileName;
                }
                body = fields;
            }
            else if (request.Method == "POST" || request.Method == "PUT")
            {
                var text = await new StreamReader(request.Body).ReadToEndAsync();
                try
                {
                    body = string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
                }
                catch (JsonReaderException)
                {
                    body = null;
                }
            }

            int status;
            JToken answer;
            lock (_store)
            {
                (status, answer) = request.Method switch
                {
                    "GET" => Get(path, query),
                    "POST" => Post(path, body, request.Headers.Authorization.ToString()),
                    "PUT" => Put(path, query, body),
                    "DELETE" => Delete(path, query),
                    _ => (405, null)
                };
                answer = answer?.DeepClone();
            }

            Console.WriteLine($"{request.Method} {request.Path}{request.QueryString} {status}");
            context.Response.StatusCode = status;
            if (answer != null)
            {
                context.Response.ContentType = "application/json; charset=utf-8";
                await context.Response.WriteAsync(answer.ToString(Formatting.None));
            }
        }

        private (int, JToken) Get(string path, Dictionary<string, string> query)
        {
            if (query.TryGetValue("id", out var owner) && _store.ContainsKey(path + "/" + owner))
            {
                // What belongs to one owner (the seasons of team 5) is stored at path/5.
                path = path + "/" + owner;
                query.Remove("id");
            }
            if (!_store.TryGetValue(path, out var stored))
            {
                return (404, null);
            }
            if (stored is JObject single)
            {
                // Only the fields the object has can rule it out.
                var matches = query.All(q => single.GetValue(q.Key, StringComparison.OrdinalIgnoreCase) is not JToken field
                                             || AsString(field) == q.Value);
                return matches ? (200, single) : (404, null);
            }
            if (stored is not JArray array)
            {
                return (200, stored);
            }

            IEnumerable<JToken> items = array;
            foreach (var q in query)
            {
                if (IsOneOf(q.Key, "id", "offset", "count")
                    || !array.OfType<JObject>().Any(item => item.GetValue(q.Key, StringComparison.OrdinalIgnoreCase) != null))
                {
                    continue;
                }
                var (name, value) = (q.Key, q.Value);
                items = items.Where(item => item is JObject o && o.GetValue(name, StringComparison.OrdinalIgnoreCase) is JToken field
                                            && AsString(field) == value);
            }
            if (query.TryGetValue("id", out var id))
            {
                var found = items.FirstOrDefault(item => IdOf(item) == id);
                return found != null ? (200, found) : (404, null);
            }
            if (query.TryGetValue("offset", out var offset) && int.TryParse(offset, out var skip))
            {
                items = items.Skip(skip);
            }
            if (query.TryGetValue("count", out var count) && int.TryParse(count, out var take))
            {
                items = items.Take(take);
            }
            return (200, new JArray(items.ToArray()));
        }

        private (int, JToken) Post(string path, JToken body, string authorization)
        {
            if (body == null)
            {
                return (400, null);
            }
            if (path.StartsWith("v2/comments/") && body is JObject comment && !SetAuthor(comment, authorization))
            {
                return (401, null);
            }
            _store.TryGetValue(path, out var stored);
            if (body is JArray list)
            {
                // A list sent whole replaces what the path holds.
                _store[path] = list;
                return (200, list);
            }
            if (body is not JObject item)
            {
                return (400, null);
            }
            if (stored is JObject target)
            {
                MergeInto(target, item);
                return (200, target);
            }
            if (stored is not JArray array)
            {
                array = new JArray();
                _store[path] = array;
            }
            if (IdOf(item) == null)
            {
                var next = array.Select(IdOf).Select(i => long.TryParse(i, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                item["id"] = next.ToString(CultureInfo.InvariantCulture);
            }
            array.Add(item);
            return (200, item);
        }

        private (int, JToken) Put(string path, Dictionary<string, string> query, JToken body)
        {
            if (body is not JObject changes)
            {
                return (400, null);
            }
            if (!_store.TryGetValue(path, out var stored))
            {
                return (404, null);
            }
            if (stored is JObject target)
            {
                MergeInto(target, changes);
                return (200, target);
            }
            var id = query.TryGetValue("id", out var queryId) ? queryId : IdOf(changes);
            var item = (stored as JArray)?.OfType<JObject>().FirstOrDefault(i => id != null && IdOf(i) == id);
            if (item == null)
            {
                return (404, null);
            }
            MergeInto(item, changes);
            return (200, item);
        }

        private (int, JToken) Delete(string path, Dictionary<string, string> query)
        {
            if (!_store.TryGetValue(path, out var stored))
            {
                return (404, null);
            }
            if (!query.TryGetValue("id", out var id))
            {
                _store.Remove(path);
                return (200, stored);
            }
            var item = (stored as JArray)?.FirstOrDefault(i => IdOf(i) == id);
            if (item == null)
            {
                return (404, null);
            }
            item.Remove();
            return (200, item);
        }

        /// <summary>
        /// A comment's author is the account whose token authorises the request (an access token the
        /// store hands out, for the account in user/data): its public profile's id, nickname and photo,
        /// under the names the comments carry. False when no account is authorised.
        /// </summary>
        private bool SetAuthor(JObject comment, string authorization)
        {
            var token = authorization?.Split(' ').Last();
            var issued = _store.Values.SelectMany(v => v.SelectTokens("$..access_token")).Select(AsString);
            if (string.IsNullOrEmpty(token) || !issued.Contains(token) || !_store.TryGetValue("user/data", out var account))
            {
                return false;
            }
            var nickname = AsString(account["Nickname"]);
            _store.TryGetValue("user/" + nickname, out var profile);
            comment["UserId"] = profile?["Id"];
            comment["Username"] = nickname;
            comment["UserAvatar"] = account["PhotoUrl"];
            return true;
        }

        /// <summary>Sets each field of changes on target, matching field names case-insensitively.</summary>
        private static void MergeInto(JObject target, JObject changes)
        {
            foreach (var change in changes.Properties())
            {
                var existing = target.Properties().FirstOrDefault(p => string.Equals(p.Name, change.Name, StringComparison.OrdinalIgnoreCase));
                if (existing != null)
                {
                    existing.Value = change.Value.DeepClone();
                }
                else
                {
                    target[change.Name] = change.Value.DeepClone();
                }
            }
        }

        private static string NormalizePath(string path) => (path ?? string.Empty).Trim('/').ToLowerInvariant();

        private static bool IsOneOf(string key, params string[] names) => names.Contains(key, StringComparer.OrdinalIgnoreCase);

        private static string IdOf(JToken item) =>
            item is JObject o && o.GetValue("id", StringComparison.OrdinalIgnoreCase) is JToken id ? AsString(id) : null;

        private static string AsString(JToken token) => token switch
        {
            JValue { Type: JTokenType.String } s => (string)s,
            JValue { Type: JTokenType.Boolean } b => (bool)b ? "true" : "false",
            JValue { Type: JTokenType.Null } => string.Empty,
            JValue v => Convert.ToString(v.Value, CultureInfo.InvariantCulture),
            _ => token.ToString(Formatting.None)
        };
    }
}
