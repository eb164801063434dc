using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;
using Xunit.Sdk;
using ZALVAVIA.PhonoWriter.Shared.Database;

namespace ZALVAVIA.Tests
{
    /// <summary>
    /// The built Mac app started as its users start it, with a HOME of its own, driven through the
    /// stand-in's console.
    /// </summary>
    internal sealed class MacApp : IDisposable
    {
        private readonly List<string> _lines = new List<string>();
        private Process _process;
        private int _cursor;

        /// <summary>
        /// The settings given are written to config.xml before the start.
        /// </summary>
        public MacApp(string settings = null)
        {
            // A HOME of its own gives each instance an empty config.xml and database, never shared
            // with another run.
            Home = Path.Combine(Path.GetTempPath(), "PhonoWriterHome-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UserFolder);
            if (settings != null)
            {
                // The settings are raw XML elements placed inside the root, for example
                // "<Reading>true</Reading>".
                File.WriteAllText(Path.Combine(UserFolder, "config.xml"), "<Configuration>" + settings + "</Configuration>");
            }
        }

        public string Home { get; }
        public string UserFolder => Path.Combine(Home, ".local", "share", "PhonoWriter");

        public string Output
        {
            get
            {
                lock (_lines)
                {
                    return string.Join(Environment.NewLine, _lines);
                }
            }
        }

        public static string Root
        {
            get
            {
                DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory);
                // Walks up from the test binaries to the folder that holds PhonoWriter.sln.
                while (!File.Exists(Path.Combine(folder.FullName, "PhonoWriter.sln")))
                {
                    folder = folder.Parent;
                }

                return folder.FullName;
            }
        }

        public MacApp Start()
        {
            // The parent of the test binaries' folder names the build configuration; the app built
            // with that same configuration is started.
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Root, "ZALVAVIA.PhonoWriter.Mac", "bin", configuration, "net10.0", "PhonoWriter"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["HOME"] = Home;
            // Without XDG_DATA_HOME the data folder falls back to HOME/.local/share, which is
            // where UserFolder points.
            start.Environment.Remove("XDG_DATA_HOME");

            _process = Process.Start(start);
            // The handler is attached before BeginOutputReadLine, so no line is read before it can
            // be kept.
            _process.OutputDataReceived += (sender, e) =>
            {
                lock (_lines)
                {
                    // Null data marks the end of the output. The pulse still wakes Expect, so it
                    // can notice the exit.
                    if (e.Data != null)
                    {
                        _lines.Add(e.Data);
                    }
                    Monitor.PulseAll(_lines);
                }
            };
            _process.BeginOutputReadLine();

            return this;
        }

        /// <summary>
        /// Starts behind the licence window's Demo button and waits for the predictions window.
        /// </summary>
        public MacApp StartInDemo()
        {
            Start().Expect("[window] shown LicenseWindow");
            Send("click LicenseWindow DemoButton_Clicked");
            Expect("[window] shown PredictionsWindow");

            return this;
        }

        public void Send(params string[] commands)
        {
            foreach (string command in commands)
            {
                _process.StandardInput.WriteLine(command);
            }
            // Flushing makes the app see the commands now rather than when the buffer fills.
            _process.StandardInput.Flush();
        }

        /// <summary>
        /// The next line, after those already expected, that holds the text.
        /// </summary>
        public string Expect(string text, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            lock (_lines)
            {
                while (true)
                {
                    // _cursor only moves forward, so each line can match one Expect at most and
                    // earlier lines are not searched again.
                    for (; _cursor < _lines.Count; _cursor++)
                    {
                        if (_lines[_cursor].Contains(text))
                        {
                            return _lines[_cursor++];
                        }
                    }

                    double left = (end - DateTime.Now).TotalMilliseconds;
                    // Waits in slices of at most 500 ms. It fails before the deadline only when a
                    // slice passes with no new line and the process has exited.
                    if (left <= 0 || (!Monitor.Wait(_lines, (int)Math.Min(left, 500)) && _process.HasExited))
                    {
                        throw new XunitException("No line holds '" + text + "' in:" + Environment.NewLine + string.Join(Environment.NewLine, _lines));
                    }
                }
            }
        }

        /// <summary>
        /// Dumps the window until one of its lines holds the text. Each dump is followed by a
        /// command the console doesn't know, whose line marks the dump's end.
        /// </summary>
        public string ExpectInDump(string window, string text)
        {
            // Up to 40 dumps are tried, 200 ms apart, so a window that updates late is still
            // caught.
            for (int tries = 0; tries < 40; tries++)
            {
                string mark = "mark-" + Guid.NewGuid().ToString("N");
                int start;
                lock (_lines)
                {
                    start = _lines.Count;
                }

                Send("dump " + window, mark);
                Expect("unknown command: " + mark);
                lock (_lines)
                {
                    // Searches from the count taken before sending up to the line before the mark,
                    // since Expect left _cursor one past the mark's line.
                    int found = _lines.FindIndex(start, _cursor - 1 - start, (l) => l.Contains(text));
                    if (found >= 0)
                    {
                        return _lines[found];
                    }
                }
                Thread.Sleep(200);
            }

            throw new XunitException("No dump of " + window + " holds '" + text + "' in:" + Environment.NewLine + Output);
        }

        /// <summary>
        /// Ends the input, which terminates the application, and returns its exit code.
        /// </summary>
        public int Quit()
        {
            _process.StandardInput.Close();
            return WaitForExit();
        }

        public int WaitForExit()
        {
            if (!_process.WaitForExit(30000))
            {
                throw new XunitException("The application did not end:" + Environment.NewLine + Output);
            }

            // After the timed wait succeeds, this wait without a timeout also lets the redirected
            // output be read to its end.
            _process.WaitForExit();
            return _process.ExitCode;
        }

        public string Setting(string name)
        {
            return XDocument.Load(Path.Combine(UserFolder, "config.xml")).Root.Element(name)?.Value;
        }

        public List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] values)
        {
            // The connection is closed even when the query throws.
            DatabaseService database = new DatabaseService(Path.Combine(UserFolder, "dictionaries.db"));
            try
            {
                return database.Query(sql, read, values);
            }
            finally
            {
                database.CloseConnection();
            }
        }

        public void Dispose()
        {
            // A running app is killed and awaited before its Home folder is deleted.
            if (_process != null && !_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }

            // A folder that cannot be deleted is left behind rather than failing the test.
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
