/*
 * Launches the web application under test through start.sh and gives xUnit test classes one shared
 * handle on it. The constructor finds the repository root, deletes the SQLite database and its
 * side files, then starts a main Server that polls /Default.aspx until it answers 200. A second
 * Server, started with a user variable and "--no-build" over the same database, is created the
 * first time NewBrowserAsKdoe is called. Sql runs the sqlite3 command on that database file so
 * tests can check rows directly, and Dispose stops the second server before the main one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>
    /// Every test class marked [Collection("app")] shares this single AppFixture, so the
    /// application is started once, and xUnit does not run tests of one collection in parallel
    /// against it.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    /// <summary>
    /// Starts the application once for the "app" collection, as the README does: start.sh
    /// (build, then nginx + fastcgi-mono-server4) on a free loopback port with a fresh database.
    /// START_ARGS (e.g. "--no-build") is passed on to start.sh; APP_DIR is inherited. A second
    /// server, signed in as another user (WELRIRIX_USER), starts on first use over the same database.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        /// <summary>
        /// This limit covers the whole polling loop in WaitUntilUp, including the main server's
        /// build; a slower start makes the constructor throw TimeoutException with the output
        /// gathered so far.
        /// </summary>
        private static readonly TimeSpan Startup = TimeSpan.FromSeconds(480); // build + first compile
        private readonly Server m_main;
        /// <summary>
        /// Stays null until NewBrowserAsKdoe first runs, which is why Dispose checks it.
        /// </summary>
        private Server m_other;

        public AppFixture()
        {
            RepoRoot = FindRepoRoot();
            string appDir = Environment.GetEnvironmentVariable("APP_DIR");
            if (string.IsNullOrEmpty(appDir)) appDir = Path.Combine(RepoRoot, "src");
            Database = Path.Combine(appDir, "App_Data", "TradeLicense.db");
            // The empty suffix is the database file itself; removing it together with its journal,
            // WAL and shared-memory files before start.sh runs gives every test run a fresh
            // database.
            foreach (string suffix in new[] { "", "-journal", "-wal", "-shm" })
                if (File.Exists(Database + suffix)) File.Delete(Database + suffix);
            m_main = new Server(RepoRoot, null, Environment.GetEnvironmentVariable("START_ARGS"));
        }

        public string RepoRoot { get; private set; }
        public string Database { get; private set; }
        public string BaseUrl { get { return m_main.BaseUrl; } }
        /// <summary>What start.sh printed so far (build output, server errors).</summary>
        public string Output { get { return m_main.Output; } }

        /// <summary>A browser with its own cookies (its own ASP.NET session).</summary>
        public Browser NewBrowser() { return new Browser(BaseUrl); }

        /// <summary>A browser on the server where the seeded user kdoe is signed in.</summary>
        public Browser NewBrowserAsKdoe()
        {
            // The lock keeps two concurrent callers from starting two servers; the check inside it
            // makes later calls reuse the first one.
            lock (this) if (m_other == null) m_other = new Server(RepoRoot, "kdoe", "--no-build");
            return new Browser(m_other.BaseUrl);
        }

        /// <summary>The rows of a query on the application's database, one line each, columns joined by '|'.</summary>
        public string[] Sql(string query)
        {
            // The path and the query are each wrapped in double quotes so each stays one argument,
            // with inner quotes backslash-escaped, e.g. WHERE x = "a" is passed as "WHERE x =
            // \"a\"".
            var psi = new ProcessStartInfo("sqlite3", "\"" + Database + "\" \"" + query.Replace("\"", "\\\"") + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // Reading all output before WaitForExit keeps sqlite3 from blocking on a full
                // redirected pipe while this thread waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // sqlite3 prints one row a line with columns joined by '|'; RemoveEmptyEntries
                // drops the empty piece after the last newline, so a query with no rows gives an
                // empty array.
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public void Dispose()
        {
            if (m_other != null) m_other.Dispose();
            m_main.Dispose();
        }

        /// <summary>One run of start.sh on free loopback ports.</summary>
        private sealed class Server : IDisposable
        {
            private readonly Process m_process;
            private readonly StringBuilder m_output = new StringBuilder();
            private readonly string m_runDir;

            public Server(string repoRoot, string user, string startArgs)
            {
                // FreePort releases each port before returning, so two calls can return the same
                // number; the loop draws again until the FastCGI port differs from the HTTP port.
                int port = FreePort(), fastcgiPort = FreePort();
                while (fastcgiPort == port) fastcgiPort = FreePort();
                BaseUrl = "http://127.0.0.1:" + port;
                // A run directory with a fresh GUID keeps the files of the two servers apart;
                // Dispose deletes it.
                m_runDir = Path.Combine(Path.GetTempPath(), "tradelicense-run-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(m_runDir);

                string args = "bash \"" + Path.Combine(repoRoot, "start.sh") + "\" " + (startArgs ?? "");
                // With setsid, start.sh leads its own process group, so Signal can reach it and
                // its children through one negative PID; without it, bash runs directly and
                // Substring(5) strips the five characters of "bash ".
                bool setsid = File.Exists("/usr/bin/setsid") || File.Exists("/bin/setsid");
                var psi = new ProcessStartInfo(setsid ? "setsid" : "bash", setsid ? args : args.Substring(5))
                {
                    WorkingDirectory = repoRoot,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                psi.EnvironmentVariables["PORT"] = port.ToString();
                psi.EnvironmentVariables["FASTCGI_PORT"] = fastcgiPort.ToString();
                psi.EnvironmentVariables["RUN_DIR"] = m_runDir;
                if (user != null) psi.EnvironmentVariables["WELRIRIX_USER"] = user;
                m_process = new Process { StartInfo = psi };
                // Both streams append to one buffer under a lock because the handlers run on other
                // threads; a null Data marks the end of a stream and is skipped.
                m_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_output) m_output.AppendLine(e.Data); };
                m_process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (m_output) m_output.AppendLine(e.Data); };
                m_process.Start();
                m_process.BeginOutputReadLine();
                m_process.BeginErrorReadLine();
                // If startup fails, the fixture never receives this Server to dispose, so it stops
                // the process and removes the run directory itself before rethrowing.
                try { WaitUntilUp(); }
                catch { Dispose(); throw; }
            }

            public string BaseUrl { get; private set; }
            public string Output { get { lock (m_output) return m_output.ToString(); } }

            private void WaitUntilUp()
            {
                DateTime deadline = DateTime.UtcNow + Startup;
                string last = "no answer";
                // Each request may take up to 180 seconds, which allows for a slow first page
                // compile; the overall deadline is only checked between attempts.
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(180) })
                    while (DateTime.UtcNow < deadline)
                    {
                        // Once start.sh has exited, the server can no longer come up, so the loop
                        // fails at once with the exit code and output instead of waiting out the
                        // deadline.
                        if (m_process.HasExited)
                            throw new InvalidOperationException("start.sh exited with " + m_process.ExitCode + ":\n" + Output);
                        try
                        {
                            using (HttpResponseMessage r = client.GetAsync(BaseUrl + "/Default.aspx").GetAwaiter().GetResult())
                            {
                                if (r.StatusCode == HttpStatusCode.OK) return;
                                last = (int)r.StatusCode + " " + r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                // 502, 503 and 504 are retried as "not up yet", while any other
                                // 5xx fails at once as an application error; 3xx and 4xx answers
                                // are kept in last and retried.
                                if ((int)r.StatusCode >= 500 && (int)r.StatusCode != 502 && (int)r.StatusCode != 503 && (int)r.StatusCode != 504)
                                    throw new InvalidOperationException("GET /Default.aspx answered " + last + "\n" + Output);
                            }
                        }
                        catch (HttpRequestException e) { last = e.Message; }
                        catch (System.Threading.Tasks.TaskCanceledException) { last = "timed out"; }
                        Thread.Sleep(1000);
                    }
                throw new TimeoutException("The application did not answer 200 at " + BaseUrl + "/Default.aspx (last: " + last + ")\n" + Output);
            }

            public void Dispose()
            {
                try
                {
                    if (!m_process.HasExited)
                    {
                        // TERM comes first so the group can shut down in order; if start.sh has
                        // not exited within 15 seconds, KILL follows, with 5 more seconds to wait.
                        Signal("TERM");
                        if (!m_process.WaitForExit(15000)) { Signal("KILL"); m_process.WaitForExit(5000); }
                    }
                    Signal("KILL"); // leftovers in the process group, if any
                }
                catch (Exception) { }
                // This is a fallback in case signalling threw; each cleanup step has its own catch
                // so that a failure in one does not skip the next.
                try { if (!m_process.HasExited) m_process.Kill(); } catch (Exception) { }
                try { Directory.Delete(m_runDir, true); } catch (Exception) { }
            }

            /// <summary>Signals start.sh's process group (setsid made start.sh its leader); start.sh's trap stops nginx and mono.</summary>
            private void Signal(string signal)
            {
                // "-SIG -- -PID PID" targets the process group whose id is start.sh's PID and
                // start.sh itself; "--" stops the negative PID from being read as an option, and
                // error output, e.g. for a group that does not exist, is read and discarded.
                using (Process kill = Process.Start(new ProcessStartInfo("kill", "-" + signal + " -- -" + m_process.Id + " " + m_process.Id)
                       { UseShellExecute = false, RedirectStandardError = true }))
                {
                    kill.StandardError.ReadToEnd();
                    kill.WaitForExit();
                }
            }
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the operating system choose a free port; the listener is
            // stopped at once so that start.sh can bind the same number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static string FindRepoRoot()
        {
            // xunit may shadow-copy the assembly to /tmp, so also try its original location (CodeBase),
            // the AppDomain's base directory and the current directory.
            var starts = new System.Collections.Generic.List<string>();
            try { starts.Add(Path.GetDirectoryName(new Uri(typeof(AppFixture).Assembly.CodeBase).LocalPath)); } catch (Exception) { }
            starts.Add(AppDomain.CurrentDomain.BaseDirectory);
            starts.Add(Directory.GetCurrentDirectory());
            starts.Add(Path.GetDirectoryName(typeof(AppFixture).Assembly.Location));
            // Each start directory is walked upward until Path.GetDirectoryName returns null at
            // the root; the first folder holding start.sh wins, with start directories tried in
            // the order they were added.
            foreach (string start in starts)
                for (string dir = start; !string.IsNullOrEmpty(dir); dir = Path.GetDirectoryName(dir))
                    if (File.Exists(Path.Combine(dir, "start.sh"))) return dir;
            throw new InvalidOperationException("No folder with start.sh above " + string.Join(", ", starts));
        }
    }
}
