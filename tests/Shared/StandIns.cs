using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace TestSupport
{
    /// <summary>
    /// A program of this repository run as a child process: its output lines are collected, and
    /// lines can be typed on its input.
    /// </summary>
    public class ChildProcess : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly Process Process;
        readonly List<string> m_lines = new List<string>();

        static string FindRoot()
        {
            string dir = Path.GetDirectoryName(typeof(ChildProcess).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "OutlookPresence.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <param name="program">the executable, relative to the repository</param>
        public ChildProcess(string program, string arguments, IDictionary<string, string> environment = null)
        {
            var info = new ProcessStartInfo(Path.Combine(Root, program), arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Root
            };
            if (environment != null)
                foreach (var pair in environment)
                    info.EnvironmentVariables[pair.Key] = pair.Value;
            Process = Process.Start(info);
            Process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (m_lines) m_lines.Add(e.Data); };
            Process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (m_lines) m_lines.Add(e.Data); };
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
        }

        public List<string> Lines
        {
            get { lock (m_lines) return m_lines.ToList(); }
        }

        public void Type(string line)
        {
            Process.StandardInput.WriteLine(line);
            Process.StandardInput.Flush();
        }

        /// <summary>The first output line, from the index 'from' on, that contains every part.</summary>
        public string WaitFor(int from, params string[] parts)
        {
            for (int i = 0; i < 300; i++)
            {
                string line = Lines.Skip(from).FirstOrDefault(l => parts.All(p => l.Contains(p)));
                if (line != null)
                    return line;
                Thread.Sleep(100);
            }
            throw new TimeoutException("No line with '" + string.Join("', '", parts) + "' in:\n" + string.Join("\n", Lines));
        }

        public string WaitFor(params string[] parts)
        {
            return WaitFor(0, parts);
        }

        public void Dispose()
        {
            if (!Process.HasExited)
                Process.Kill();
            Process.WaitForExit(5000);
        }
    }

    /// <summary>
    /// The Communicator stand-in (stubs/Communicator) run from its copy of mono named Communicator,
    /// so that the wrapper finds it as a running Communicator, with the given data file.
    /// </summary>
    public class CommunicatorStandIn : ChildProcess
    {
        public CommunicatorStandIn() : this("stubs/Communicator/contacts.sample.txt") { }

        public CommunicatorStandIn(string dataFile)
            : base("stubs/Communicator/bin/Debug/net48/Communicator",
                   "stubs/Communicator/bin/Debug/net48/Communicator.exe " + dataFile)
        {
            WaitFor("5506");
        }
    }
}
