/*
 * Finds network printers by broadcasting a UDP search packet from each local IPv4 address and
 * collecting the addresses that answer with a known marker. The packet text and broadcast address
 * come from application settings; replies are read until a receive times out.
 */
using DallaTix.PrinterOperator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DallaTix.Task
{
    class SearchNetworkPrintersTask : CommonTask
    {
        /// <summary>
        /// Local port bound for sending and receiving on each interface.
        /// </summary>
        const int SOCKET_PORT = 5000;
        /// <summary>
        /// Milliseconds a single ReceiveFrom waits; each reply restarts the wait, so listening ends
        /// only after 3 seconds pass with no reply.
        /// </summary>
        const int RESPONSE_TIMEOUT = 3000;

        private byte[] _searchPackage;
        private EndPoint _broadcastEndPoint;

        public List<IPAddress> Printers { get; private set; }

        public SearchNetworkPrintersTask()
        {
            _searchPackage = Encoding.UTF8.GetBytes(DallaTix.Properties.Settings.Default.SEARCH_PACKAGE_CONTENT);
            _broadcastEndPoint = new IPEndPoint(IPAddress.Parse(Properties.Settings.Default.SEARCH_PACKAGE_ADDRESS), Properties.Settings.Default.SEARCH_PACKAGE_PORT);
        }

        public override void Work()
        {
            // A new list is made each run, so results from an earlier search are dropped.
            Printers = new List<IPAddress>();
            IPAddress[] localAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress address in localAddresses)
            {
                // IPv6 addresses are skipped because the socket is InterNetwork only.
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    SearchNetworkPrinters(address, Printers);
                }
            }
        }

        private void SearchNetworkPrinters(IPAddress localIPAddress, List<IPAddress> printers)
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Binding to this particular address makes replies come back to this interface and
                // port.
                socket.Bind(new IPEndPoint(localIPAddress, SOCKET_PORT));
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, RESPONSE_TIMEOUT);
                socket.SendTo(_searchPackage, _broadcastEndPoint);
                byte[] data = new byte[128];
                EndPoint receiveEndPoint = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    while (true)
                    {
                        int received = socket.ReceiveFrom(data, ref receiveEndPoint);
                        // Only this reply's bytes are decoded, not those left from a longer one.
                        String content = Encoding.UTF8.GetString(data, 0, received);
                        // Only replies containing this marker string are counted; other broadcast
                        // traffic on the port is ignored. Duplicates are not removed.
                        if (content.IndexOf("USR-C216") != -1)
                        {
                            printers.Add(((IPEndPoint)receiveEndPoint).Address);
                        }
                    }

                }
                catch (SocketException receiveEx)
                {
                    // A timeout is the normal end of the search; any other socket error goes to
                    // the caller.
                    if (receiveEx.SocketErrorCode != SocketError.TimedOut)
                    {
                        throw receiveEx;
                    }
                }
            }
        }
    }
}
