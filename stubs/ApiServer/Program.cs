// Stand-in for the app's backend API. The real backend is not in this repository and can't be had here,
// so this small ASP.NET Core program (the SDK's own Kestrel, bound to 127.0.0.1) answers the routes that
// 003's Services/Api/*ApiService call through BaseApiService and ApiRequestClient, using the request and
// result types of ALRITRA.Core (005) and PrideTor (002), on in-memory state.
// Start: dotnet run --project stubs/ApiServer -- <port>
// Billing (subscriptions, purchases, minutes) answers unpaid; only a test's own call to /_test/* sets otherwise.
// Phone and video calls: session/room records only, no media.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out var p) ? p : 5080;   // 0: any free port
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = 512L * 1024 * 1024);   // whole-file blob uploads
            var app = builder.Build();
            app.Urls.Clear();
            app.Urls.Add($"http://127.0.0.1:{port}");
            // The app joins its base URL and "/StaticFiles/..." by hand, so a doubled slash can arrive.
            app.Use((ctx, next) =>
            {
                var path = ctx.Request.Path.Value ?? "";
                while (path.Contains("//")) path = path.Replace("//", "/");
                ctx.Request.Path = path;
                return next();
            });
            app.UseRouting();

            var store = Store.Seed();
            var r = new Routes(app, store);
            TokenRoutes.Map(r);
            AccountRoutes.Map(r);
            MessagingRoutes.Map(r);
            CalendarRoutes.Map(r);
            JournalRoutes.Map(r);
            InfoLibraryRoutes.Map(r);
            VaultRoutes.Map(r);
            CallingRoutes.Map(r);
            MoneyTransferRoutes.Map(r);
            if (Environment.GetEnvironmentVariable(TestRoutes.Switch) == "1") TestRoutes.Map(r);

            app.Start();
            // Port 0 lets the system choose a free port; the address actually bound is printed.
            var bound = app.Services.GetRequiredService<Microsoft.AspNetCore.Hosting.Server.IServer>()
                           .Features.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>()?.Addresses.FirstOrDefault()
                        ?? $"http://127.0.0.1:{port}";
            Console.WriteLine($"ApiServer (stand-in for the app's backend) listening on {bound}/");
            foreach (var u in store.Users.Values)
                Console.WriteLine($"  account: {u.UserName} / {u.Password}  ({u.FirstName} {u.LastName}, case {u.CaseId}{(u.MfaSmsEnabled ? ", MFA by SMS on" : "")})");
            app.WaitForShutdown();
        }
    }

    /// <summary>One request as a handler sees it: the user its AuthToken names, query, headers, body.</summary>
    public class Req
    {
        public HttpContext Ctx;
        public User User;
        public string BodyText;
        public string FileName;
        public byte[] FileBytes;
        public Store S;

        public T Body<T>() where T : new() =>
            string.IsNullOrWhiteSpace(BodyText) ? new T() : (JsonConvert.DeserializeObject<T>(BodyText) ?? new T());
        public string Q(string name) { var v = Ctx.Request.Query[name]; return v.Count == 0 ? null : v.ToString(); }
        public int QInt(string name, int def = 0) => int.TryParse(Q(name), out var i) ? i : def;
        public int? QIntN(string name) => int.TryParse(Q(name), out var i) ? i : null;
        public long? QLong(string name) => long.TryParse(Q(name), out var i) ? i : null;
        public bool QBool(string name, bool def = false) => bool.TryParse(Q(name), out var b) ? b : def;
        public DateTime? QDate(string name) => DateTime.TryParse(Q(name), System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var d) ? d : null;
        public string H(string name) { var v = Ctx.Request.Headers[name]; return v.Count == 0 ? null : v.ToString(); }
        public int Version => int.TryParse(H("api-version"), out var v) ? v : 1;
        /// <summary>Query values the app builds from a dto (BaseApiService serializes it to JSON and back).</summary>
        public T Query<T>() where T : new()
        {
            var d = Ctx.Request.Query.ToDictionary(k => k.Key, k => (object)k.Value.ToString(), StringComparer.OrdinalIgnoreCase);
            var o = new T();
            foreach (var prop in typeof(T).GetProperties().Where(x => x.CanWrite))
            {
                if (!d.TryGetValue(prop.Name, out var raw)) continue;
                try
                {
                    var t = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    var s = (string)raw;
                    object val = t == typeof(string) ? s
                        : t.IsEnum ? (int.TryParse(s, out var e) ? Enum.ToObject(t, e) : Enum.Parse(t, s, true))
                        : t == typeof(DateTime) ? DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind)
                        : t == typeof(DateTimeOffset) ? DateTimeOffset.Parse(s, System.Globalization.CultureInfo.InvariantCulture)
                        : t.IsPrimitive || t == typeof(decimal) ? Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture)
                        : JsonConvert.DeserializeObject(s, t);
                    prop.SetValue(o, val);
                }
                catch { }
            }
            return o;
        }
        public string BaseUrl => $"{Ctx.Request.Scheme}://{Ctx.Request.Host}";
    }

    /// <summary>Registers routes. Every handler runs under the store's lock; its return value goes out as
    /// Newtonsoft JSON (the app reads with Newtonsoft), an IResult goes out as it is.</summary>
    public class Routes
    {
        public readonly WebApplication App;
        public readonly Store S;
        public Routes(WebApplication app, Store s) { App = app; S = s; }

        public void Get(string route, Func<Req, object> h, bool anon = false) => Map("GET", route, h, anon);
        public void Post(string route, Func<Req, object> h, bool anon = false) => Map("POST", route, h, anon);
        public void Put(string route, Func<Req, object> h, bool anon = false) => Map("PUT", route, h, anon);
        public void Delete(string route, Func<Req, object> h, bool anon = false) => Map("DELETE", route, h, anon);

        public void Map(string verb, string route, Func<Req, object> h, bool anon)
        {
            App.MapMethods(route, new[] { verb }, async (HttpContext ctx) =>
            {
                var req = new Req { Ctx = ctx, S = S };
                if (ctx.Request.HasFormContentType)
                {
                    var form = await ctx.Request.ReadFormAsync();
                    var f = form.Files.FirstOrDefault();
                    if (f != null)
                    {
                        using var ms = new MemoryStream();
                        await f.CopyToAsync(ms);
                        req.FileBytes = ms.ToArray();
                        req.FileName = f.FileName;
                    }
                }
                else
                {
                    using var sr = new StreamReader(ctx.Request.Body);
                    req.BodyText = await sr.ReadToEndAsync();
                }
                object result;
                lock (S)
                {
                    req.User = S.UserByAuthToken(req.H("AuthToken"));
                    if (req.User == null && !anon)
                        return Results.StatusCode(401);
                    try { result = h(req); }
                    catch (ApiError e) { return Results.Text(e.Message, "text/plain", statusCode: e.Status); }
                    catch (Exception e)
                    {
                        Console.WriteLine($"[error] {ctx.Request.Method} {ctx.Request.Path}: {e}");
                        return Results.Text(e.Message, "text/plain", statusCode: 500);
                    }
                }
                if (result is IResult ir) return ir;
                return Results.Text(JsonConvert.SerializeObject(result), "application/json");
            });
        }
    }

    public class ApiError : Exception
    {
        public int Status;
        public ApiError(int status, string message) : base(message) { Status = status; }
        public static ApiError NotFound(string what) => new ApiError(404, what + " not found");
        public static ApiError Bad(string what) => new ApiError(400, what);
    }

    /// <summary>Result shapes the app's ApiRequestClient reads.</summary>
    public static class Res
    {
        /// <summary>RequestAsync (no type): ApiRequestResult.</summary>
        public static ALRITRA.Core.DTOs.ApiRequestResult Done(bool ok = true, string error = null) =>
            new ALRITRA.Core.DTOs.ApiRequestResult(ok, ok ? 0 : 400, error);
        /// <summary>RequestAsync&lt;T, TE&gt;: ApiRequestResult&lt;T, TE&gt;.</summary>
        public static ALRITRA.Core.DTOs.ApiRequestResult<T, E> Ok<T, E>(T value) where E : struct =>
            new ALRITRA.Core.DTOs.ApiRequestResult<T, E>(value, true);
        public static ALRITRA.Core.DTOs.ApiRequestResult<T, E> Fail<T, E>(E code, string message) where E : struct =>
            new ALRITRA.Core.DTOs.ApiRequestResult<T, E>(default(T), false, code, message);
        /// <summary>A V2 result type: Success set, fields filled by the caller.</summary>
        public static T V2<T>(Action<T> fill = null) where T : ALRITRA.Core.DTOs.ISuccessResult, new()
        {
            var t = new T { Success = true };
            fill?.Invoke(t);
            return t;
        }
        public static T V2Fail<T, E>(E code, string message) where T : ALRITRA.Core.DTOs.BaseApiRequestResult<E>, new() where E : struct =>
            new T { Success = false, ErrorCode = code, ErrorMessage = message };
    }
}
