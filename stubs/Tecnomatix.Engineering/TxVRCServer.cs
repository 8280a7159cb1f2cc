// Stand-in for the virtual robot controller (VRC, a device outside Process Simulate). It listens on this machine's
// loopback address at the port it is given (the robot's VRC_PORT_NUMBER setting) and keeps each connection open. It
// keeps the program files it is sent and answers plainly from them, a request a line, each answer closed by a line ".":
//   PUT NAME COUNT   the next COUNT lines are the lines of program NAME (kept in place of any before)
//   LIST             answers the names of the programs kept, a line each
//   GET NAME         answers the lines of program NAME (none when it isn't kept)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tecnomatix.Engineering
{
    /// <summary>The VRC stand-in: keeps the programs it is sent and gives them back.</summary>
    public class TxVRCServer : IDisposable
    {
        private readonly TcpListener m_listener;
        private readonly Dictionary<string, List<string>> m_programs = new Dictionary<string, List<string>>();

        /// <summary>Starts listening on the loopback address at the port.</summary>
        public TxVRCServer(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    Thread thread = new Thread(() => Serve(client));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII);
                writer.NewLine = "\n";
                string line;
                while ((line = ReadLine(reader)) != null)
                {
                    string[] words = line.Split(' ');
                    lock (m_programs)
                    {
                        if (words[0] == "PUT")
                        {
                            List<string> lines = new List<string>();
                            for (int i = int.Parse(words[2]); i > 0; i--)
                                lines.Add(reader.ReadLine());
                            m_programs[words[1]] = lines;
                        }
                        else if (words[0] == "LIST")
                        {
                            foreach (string name in m_programs.Keys)
                                writer.WriteLine(name);
                        }
                        else if (words[0] == "GET" && m_programs.ContainsKey(words[1]))
                        {
                            foreach (string programLine in m_programs[words[1]])
                                writer.WriteLine(programLine);
                        }
                    }
                    writer.WriteLine(".");
                    writer.Flush();
                }
            }
        }

        // The next request line; null once the client has gone (closed or reset the connection).
        private static string ReadLine(StreamReader reader)
        {
            try
            {
                return reader.ReadLine();
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
