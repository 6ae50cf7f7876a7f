/*
 * Tests the receipt-date parsing and the receipt verification calls of iTunesHelper without
 * reaching Apple. FakeAppleEndpoint runs an HttpListener on a free loopback port. It replies to
 * each path with the body the test maps to it, or with "{}" and 404 for any other path, and it
 * queues every request it sees. GetiTunesVerifiedReceipt is then called with the fake's sandbox
 * and production base URLs, and the tests check the replies and the recorded paths, methods,
 * content types and JSON bodies. The last test points production at a port with no listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrideTor.HelperClasses;
using RestSharp;
using Xunit;

namespace JaltaRix.Tests.PrideTor
{
    public class iTunesHelperTests
    {
        /// <summary>
        /// Answers POST {base}/verifyReceipt on 127.0.0.1 as Apple's endpoint would: the reply for
        /// each path is given by the test, every request is recorded.
        /// </summary>
        sealed class FakeAppleEndpoint : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            readonly Dictionary<string, string> _replies;
            /// <summary>
            /// Filled by the Serve loop on a pool thread and read by the test thread, so the queue
            /// is a concurrent one.
            /// </summary>
            public readonly ConcurrentQueue<(string Method, string Path, string ContentType, string Body)> Requests =
                new ConcurrentQueue<(string, string, string, string)>();
            public string BaseUrl { get; }

            public FakeAppleEndpoint(Dictionary<string, string> replies)
            {
                _replies = replies;
                BaseUrl = $"http://127.0.0.1:{FreePort()}";
                // HttpListener prefixes must end with a slash; this one covers every path under
                // the base URL.
                _listener.Prefixes.Add(BaseUrl + "/");
                _listener.Start();
                // Serve runs in the background; the constructor returns once the listener has
                // started, so requests made right after it are accepted.
                Task.Run(Serve);
            }

            public static int FreePort()
            {
                // Binding to port 0 lets the OS choose a free port; the listener is stopped again
                // so the number can be used by someone else.
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                return port;
            }

            async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContextAsync throws once Dispose closes the listener, and the catch ends
                    // the loop.
                    try { ctx = await _listener.GetContextAsync(); } catch { return; }
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    string path = ctx.Request.Url.AbsolutePath;
                    Requests.Enqueue((ctx.Request.HttpMethod, path, ctx.Request.ContentType, body));
                    // An unmapped path gets "{}" with status 404, so an unexpected call still
                    // shows up in Requests.
                    byte[] reply = Encoding.UTF8.GetBytes(_replies.TryGetValue(path, out var r) ? r : "{}");
                    ctx.Response.StatusCode = _replies.ContainsKey(path) ? 200 : 404;
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    // Closing the response sends it to the client.
                    ctx.Response.Close();
                }
            }

            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// Status 0 in this reply is the final result, so no further retry follows it.
        /// </summary>
        const string SandboxReply = "{\"status\":0,\"environment\":\"Sandbox\",\"receipt\":{\"bundle_id\":\"com.dranevel.iphone\"}}";

        [Fact]
        public void ParseAppleDateTime_ReadsEtcGmtAsUtc()
        {
            // The "Etc/GMT" zone is read as UTC, and the result carries DateTimeKind.Utc.
            var parsed = iTunesHelper.ParseAppleDateTime("2015-09-12 13:10:32 Etc/GMT");

            Assert.Equal(new DateTime(2015, 9, 12, 13, 10, 32), parsed);
            Assert.Equal(DateTimeKind.Utc, parsed.Value.Kind);
        }

        [Fact]
        public void ParseAppleDateTime_EmptyIsNull_OtherZoneThrows()
        {
            Assert.Null(iTunesHelper.ParseAppleDateTime(null));
            Assert.Null(iTunesHelper.ParseAppleDateTime(""));
            // Only the Etc/GMT zone is accepted; a named zone throws FormatException.
            Assert.Throws<FormatException>(() => iTunesHelper.ParseAppleDateTime("2015-09-12 13:10:32 America/Los_Angeles"));
        }

        [Fact]
        public void VerifiedReceipt_PostsToProduction_RetriesSandboxOn21007()
        {
            using (var apple = new FakeAppleEndpoint(new Dictionary<string, string>
            {
                ["/prod/verifyReceipt"] = "{\"status\":21007}",
                ["/sandbox/verifyReceipt"] = SandboxReply,
            }))
            {
                // The sandbox URL comes first and production second, yet the call tries production
                // first.
                IRestResponse response = iTunesHelper.GetiTunesVerifiedReceipt(
                    apple.BaseUrl + "/sandbox", apple.BaseUrl + "/prod", "shared-secret", "UkVDRUlQVA==", exclude: true);

                Assert.Equal(ResponseStatus.Completed, response.ResponseStatus);
                Assert.Equal(SandboxReply, response.Content);
                // The final reply has status 0, so it asks for no further sandbox check.
                Assert.False(iTunesHelper.NeedSandboxVerification(response));

                var requests = apple.Requests.ToArray();
                // Production is called first; its status 21007 makes the helper repeat the same
                // request against the sandbox.
                Assert.Equal(new[] { "/prod/verifyReceipt", "/sandbox/verifyReceipt" }, Array.ConvertAll(requests, r => r.Path));
                var expected = new Dictionary<string, string>
                {
                    ["receipt-data"] = "UkVDRUlQVA==", ["password"] = "shared-secret", ["exclude-old-transactions"] = "true",
                };
                foreach (var r in requests)
                {
                    Assert.Equal("POST", r.Method);
                    Assert.StartsWith("application/json", r.ContentType);
                    // Both requests send the same body, and with exclude: true the
                    // exclude-old-transactions key is present.
                    Assert.Equal(expected, JsonConvert.DeserializeObject<Dictionary<string, string>>(r.Body));
                }
            }
        }

        [Fact]
        public void VerifiedReceipt_OtherStatusStaysWithProduction_BodyWithoutExclude()
        {
            using (var apple = new FakeAppleEndpoint(new Dictionary<string, string>
            {
                ["/prod/verifyReceipt"] = "{\"status\":21003}",
                ["/sandbox/verifyReceipt"] = SandboxReply,
            }))
            {
                // Without the exclude argument, the body has no exclude-old-transactions key.
                var response = iTunesHelper.GetiTunesVerifiedReceipt(apple.BaseUrl + "/sandbox", apple.BaseUrl + "/prod", "s", "r");

                // A status other than 21007 is returned as it is, with no sandbox call.
                Assert.Equal("{\"status\":21003}", response.Content);
                var only = Assert.Single(apple.Requests);
                Assert.Equal("/prod/verifyReceipt", only.Path);
                Assert.Equal(new Dictionary<string, string> { ["receipt-data"] = "r", ["password"] = "s" },
                    JsonConvert.DeserializeObject<Dictionary<string, string>>(only.Body));
            }
        }

        [Fact]
        public void VerifiedReceipt_UnreachableProduction_ReportsErrorWithoutSandboxCall()
        {
            using (var sandbox = new FakeAppleEndpoint(new Dictionary<string, string> { ["/verifyReceipt"] = SandboxReply }))
            {
                // This port was free a moment ago and nothing listens on it, so the connection to
                // production fails.
                string deadProduction = $"http://127.0.0.1:{FakeAppleEndpoint.FreePort()}";

                var response = iTunesHelper.GetiTunesVerifiedReceipt(sandbox.BaseUrl, deadProduction, "s", "r");

                Assert.Equal(ResponseStatus.Error, response.ResponseStatus);
                // A failed transport call reports ResponseStatus.Error and does not fall back to
                // the sandbox.
                Assert.Empty(sandbox.Requests);
            }
        }
    }
}
