// Stand-in for the robot monitoring server (a device outside Process Simulate). It listens on this machine at the
// host and port it is given, keeps each connection open and answers each message it receives by sending it back;
// it closes a connection when the client closes it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RobotMonitoring
{
    /// <summary>The robot monitoring server stand-in: answers each message of a connection with the same message.</summary>
    public class RobotMonitoringServer : IDisposable
    {
        private readonly TcpListener m_listener;

        /// <summary>Starts listening on the host's IPv4 address (host must name this machine) and port.</summary>
        public RobotMonitoringServer(string host, int port)
        {
            IPAddress address = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork);
            m_listener = new TcpListener(address, port);
            m_listener.Start();
            Thread thread = new Thread(Answer);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        private void Answer()
        {
            try
            {
                while (true)
                {
                    using (Socket socket = m_listener.AcceptSocket())
                    {
                        byte[] data = new byte[4096];
                        int iBytes;
                        while ((iBytes = socket.Receive(data)) > 0)
                            socket.Send(data, iBytes, SocketFlags.None);
                    }
                }
            }
            catch (Exception)
            {
                // the listener was stopped (or a client reset its connection)
            }
        }
    }
}
