/*
 * Test harness that runs the app and its API as separate dotnet processes built under the
 * repository's stubs folder. RecipesApi picks a loopback port, starts the API over a private copy
 * of the data file, and collects each line the API prints as Requests. Edit rewrites that copy, so
 * later requests see the change. Phone.Run starts the host with its data folder and API address in
 * the environment, types the commands on standard input, and returns all the output. Screens and
 * Rows cut that output into per-command screens and list rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace Errezetak.Tests
{
    /// <summary>
    /// The recipes API stand-in of stubs/, started on a free loopback port over its own copy of the
    /// data file; Requests is what it has been asked.
    /// </summary>
    sealed class RecipesApi : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _requests = new StringBuilder();
        /// <summary>
        /// Each instance gets its own temp folder, so edits touch neither the source file nor other
        /// instances.
        /// </summary>
        public string DataFile { get; } = Path.Combine(Phone.TempFolder(), "data.json");
        public string Domain { get; }

        public RecipesApi()
        {
            File.Copy(Path.Combine(Phone.Root, "stubs", "RecipesApi", "data.json"), DataFile);
            // Port 0 lets the OS choose a free port; the listener is stopped so the API can bind
            // that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Domain = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _process = Phone.Start("dotnet", Phone.Program("RecipesApi", "RecipesApi.dll"), "--urls", "http://" + Domain, "--data", DataFile);
            // Output events arrive on another thread, so appends and reads of the request log
            // share a lock.
            _process.OutputDataReceived += (s, e) => { lock (_requests) _requests.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            // Polls GetConfig every 200 ms; at i = 100 the filter no longer catches, so the 101st
            // failure propagates.
            using (var client = new HttpClient())
                for (int i = 0; ; i++)
                    try { client.GetStringAsync("http://" + Domain + "/api/errezetak/GetConfig").Wait(); break; }
                    catch when (i < 100) { Thread.Sleep(200); }
            // Clears the log so the readiness probe is not counted as a request.
            lock (_requests) _requests.Clear();
        }

        public string Requests { get { lock (_requests) return _requests.ToString(); } }

        public void Edit(Action<JsonNode> edit)
        {
            var data = JsonNode.Parse(File.ReadAllText(DataFile));
            edit(data);
            File.WriteAllText(DataFile, data.ToJsonString());
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>
    /// A phone: the host stand-in of stubs/ running App with its own storage, fed typed commands.
    /// </summary>
    sealed class Phone
    {
        public static readonly string Root = FindRoot();
        public string DataHome { get; } = TempFolder();

        /// <summary>
        /// A storage key maps to a file, e.g. FAVOURITES becomes
        /// &lt;DataHome&gt;/Errezetak/FAVOURITES.json.
        /// </summary>
        public string Storage(string key) => Path.Combine(DataHome, "Errezetak", key + ".json");

        /// <summary>
        /// Starts the app, types the commands and returns all it printed.
        /// </summary>
        public string Run(RecipesApi api, string commands, bool offline = false)
        {
            var arguments = new List<string> { Program("Host", "Errezetak.Host.dll") };
            // Offline runs wrap dotnet in "unshare -n", which gives the host a new network
            // namespace with no outside network.
            var process = offline ? Start("unshare", new[] { "-n", "dotnet" }.Concat(arguments).ToArray()) : Start("dotnet", arguments.ToArray());
            var input = process.StandardInput;
            // Each "; " becomes a newline; closing stdin tells the host there are no more
            // commands.
            input.Write(commands.Replace("; ", "\n") + "\n");
            input.Close();
            // Stdout is read to the end before waiting, so the child cannot block on a full pipe.
            string output = process.StandardOutput.ReadToEndAsync().Result;
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, output + process.StandardError.ReadToEnd());
            return output;

            Process Start(string file, params string[] args)
            {
                var info = Info(file, args);
                info.Environment["XDG_DATA_HOME"] = DataHome;
                // Without an API, the host is pointed at loopback port 9, where no API answers.
                info.Environment["ERREZETAK_DOMAIN"] = api?.Domain ?? "127.0.0.1:9";
                return Process.Start(info);
            }
        }

        /// <summary>
        /// What the app printed at start (0) and after each command (1, 2, ...).
        /// </summary>
        public static List<string> Screens(string output)
        {
            // The leading "\n" lets the start text be element 0, with each "\n> " prompt beginning
            // the next screen; "A\n> B" gives ["\nA", "B"].
            return ("\n" + output).Split("\n> ").ToList();
        }

        /// <summary>
        /// The names in the shown list's rows, in order.
        /// </summary>
        public static List<string> Rows(string screen)
        {
            // A row is a line that starts with a digit and contains ". "; its second " | " field
            // is the name, so "1. [imagen …] | Tarta de queso | …" yields "Tarta de queso".
            return screen.Split('\n').Where(l => char.IsDigit(l.FirstOrDefault()) && l.Contains(". "))
                .Select(l => l.Split(" | ")[1]).ToList();
        }

        public static string Program(string project, string dll)
        {
            // Takes the build configuration from the test's own output path, e.g.
            // …/bin/Debug/net10.0/ gives Debug, so the stubs are loaded from the same
            // configuration.
            string configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
            return Path.Combine(Root, "stubs", project, "bin", configuration, "net10.0", dll);
        }

        public static Process Start(string file, params string[] args) => Process.Start(Info(file, args));

        static ProcessStartInfo Info(string file, string[] args)
        {
            var info = new ProcessStartInfo(file) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var a in args) info.ArgumentList.Add(a);
            return info;
        }

        public static string TempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "errezetak-tests", Guid.NewGuid().ToString("N"))).FullName;

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Errezetak.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }
    }
}
