/*
 * Makes one HttpClient act like a single browser session. Its own cookie container keeps the
 * cookie that signing in sets, and every later GET or POST sends it. Each call blocks on .Result,
 * so tests stay synchronous. The text, JSON and workbook helpers are all built on Get and Post,
 * and relative paths resolve against BaseUrl.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;

namespace NORROFEN.Tests
{
    /// <summary>
    /// A browser-like client of the started program (http://127.0.0.1:8080/): keeps the session
    /// cookie, posts forms and reads pages.
    /// </summary>
    public class WebSession : IDisposable
    {
        /// <summary>
        /// The NORROFEN_URL environment variable wins when it is set. The address must end in '/'
        /// so that relative paths are appended to it rather than replacing its last segment.
        /// </summary>
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("NORROFEN_URL") ?? "http://127.0.0.1:8080/";
        /// <summary>
        /// The default credentials SignedIn uses; the unlock-and-reset test restores the
        /// administrator to exactly these.
        /// </summary>
        public const string AdminName = "admin@example.com";
        public const string AdminPassword = "Admin@123";

        private readonly HttpClient _client;

        /// <summary>
        /// Passing false makes a caller receive the redirect response itself instead of the page it
        /// points to.
        /// </summary>
        public WebSession(bool followRedirects = true)
        {
            // Each session gets its own cookie container, so sign-ins never leak between sessions.
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = followRedirects };
            // The five-minute timeout leaves room for slow reports and exports.
            _client = new HttpClient(handler) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(5) };
        }

        /// <summary>
        /// The login reply is not checked. A failed sign-in only shows up later, when pages don't
        /// hold what a test expects.
        /// </summary>
        public static WebSession SignedIn(string userName = AdminName, string password = AdminPassword)
        {
            var session = new WebSession();
            session.Post("Account/Login", new Dictionary<string, string> { { "UserName", userName }, { "Password", password } });
            return session;
        }

        public HttpResponseMessage Get(string path)
        {
            // Error statuses don't throw here; their body is returned like any other.
            return _client.GetAsync(path).Result;
        }

        public string GetText(string path)
        {
            return Get(path).Content.ReadAsStringAsync().Result;
        }

        public HttpResponseMessage Post(string path, IDictionary<string, string> form)
        {
            return _client.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        }

        public string PostText(string path, IDictionary<string, string> form)
        {
            return Post(path, form).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Lets a caller post content it has built itself rather than a plain form.
        /// </summary>
        public string PostText(string path, HttpContent content)
        {
            return _client.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result;
        }

        public JObject PostJson(string path, IDictionary<string, string> form)
        {
            return JObject.Parse(PostText(path, form));
        }

        // The workbook an export wrote, downloaded from the path the export answered.
        public XLWorkbook Workbook(string download)
        {
            // An export replies with a download path. Trimming its leading '/' makes the path
            // resolve under BaseUrl instead of the host root. The whole file is read into memory,
            // and the caller disposes the returned workbook.
            return new XLWorkbook(new System.IO.MemoryStream(Get(download.TrimStart('/')).Content.ReadAsByteArrayAsync().Result));
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
