/*
 * Starts the Python register script as a child process on a free loopback port and stops it on
 * Dispose. The assembly attribute turns off parallel test runs, so tests never overlap on the
 * working directory files, the fixed UDP ports or these processes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IntegrationCore.Tests
{
    /// <summary>
    /// Runs stubs/register/register.py on a free loopback port for one test.
    /// </summary>
    public sealed class StandInRegister : IDisposable
    {
        private readonly Process process;

        public int Port { get; }

        public StandInRegister()
        {
            // Binding port 0 lets the OS choose a free port. The listener is stopped at once so
            // the script can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            process = Process.Start(new ProcessStartInfo("python3", "\"" + FindRepoFile("stubs/register/register.py") + "\" " + Port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The first line is written once the port is open.
            process.StandardOutput.ReadLine();
            // Reading the rest of the output in the background keeps the script from blocking on a
            // full pipe.
            System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadToEnd());
        }

        public static string FindRepoFile(string relativePath)
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries' folder one parent at a time until the relative path
            // exists under it.
            while (!File.Exists(Path.Combine(dir.FullName, relativePath)))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, relativePath);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            // Waiting after Kill means the process is gone when Dispose returns, including when it
            // had already exited on its own.
            process.WaitForExit();
        }
    }
}
