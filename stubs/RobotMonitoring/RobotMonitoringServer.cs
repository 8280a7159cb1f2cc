// Stand-in for the robot monitoring server (a device outside Process Simulate): it always refuses. It listens on this
// machine at the host and port it is given and resets every connection at once, unanswered.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RobotMonitoring
{
    /// <summary>The robot monitoring server stand-in: accepts each connection only to refuse it (a reset).</summary>
    public class RobotMonitoringServer : IDisposable
    {
        private readonly TcpListener m_listener;

        /// <summary>Starts listening on the host's IPv4 address (host must name this machine) and port.</summary>
        public RobotMonitoringServer(string host, int port)
        {
            IPAddress address = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork);
            m_listener = new TcpListener(address, port);
            m_listener.Start();
            Thread thread = new Thread(Refuse);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        private void Refuse()
        {
            try
            {
                while (true)
                {
                    Socket socket = m_listener.AcceptSocket();
                    socket.LingerState = new LingerOption(true, 0);
                    socket.Close();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }
    }
}
