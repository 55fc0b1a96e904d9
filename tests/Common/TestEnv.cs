using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace Tests.Common
{
    /// <summary>
    /// What the tests share: the repository's root, free loopback ports and stand-in processes.
    /// </summary>
    public static class TestEnv
    {
        public static string RepoRoot
        {
            get
            {
                return typeof(TestEnv).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                    .First(a => a.Key == "RepoRoot").Value;
            }
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Starts a program and waits until it accepts connections on the port.
        /// </summary>
        public static Process StartAndWait(string fileName, string arguments, int port)
        {
            var p = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });
            for (int i = 0; i < 150; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return p;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            Stop(p);
            throw new Exception(fileName + " " + arguments + " did not listen on " + port);
        }

        public static void Stop(Process p)
        {
            try { if (!p.HasExited) p.Kill(); } catch { }
            p.WaitForExit(5000);
        }
    }
}
