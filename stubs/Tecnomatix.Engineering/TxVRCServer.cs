// Stand-in for the virtual robot controller (VRC, a device outside Process Simulate): it always refuses. It listens on
// a free loopback port of this machine (the robot's VRC_PORT_NUMBER setting points at it) and resets every connection
// at once, unanswered.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tecnomatix.Engineering
{
    /// <summary>The VRC stand-in: accepts each connection only to refuse it (a reset).</summary>
    public class TxVRCServer : IDisposable
    {
        private readonly TcpListener m_listener;

        /// <summary>Starts listening on a free loopback port.</summary>
        public TxVRCServer()
        {
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            Thread thread = new Thread(Refuse);
            thread.IsBackground = true;
            thread.Start();
        }

        public int Port { get; private set; }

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
