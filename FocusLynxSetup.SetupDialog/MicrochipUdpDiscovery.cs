using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FocusLynxSetup.SetupDialog
{
    /// <summary>
    /// Finds hubs the way Microchip's TCP/IP Discoverer does: one request to UDP port 30303, and
    /// each device that hears it answers with its name on the first line of the reply.
    /// </summary>
    public static class MicrochipUdpDiscovery
    {
        public const int Port = 30303;

        /// <summary>
        /// The variable that sets Address; an empty or unreadable value leaves the broadcast.
        /// </summary>
        public const string AddressVariable = "FOCUSLYNX_DISCOVERY_ADDRESS";

        static readonly byte[] request = Encoding.ASCII.GetBytes("Discovery: Who is out there?\0\n");

        /// <summary>
        /// Where the request is sent: the broadcast address unless the environment variable names
        /// another, such as 127.0.0.1 for a hub on this machine.
        /// </summary>
        public static IPAddress Address { get; set; } = ReadAddress(Environment.GetEnvironmentVariable(AddressVariable));

        /// <summary>
        /// How long Search listens for replies.
        /// </summary>
        public static int WaitMilliseconds { get; set; } = 1000;

        /// <summary>
        /// The devices found by the last Search: address and device name, each pair once.
        /// </summary>
        public static List<Tuple<IPAddress, string>> DetectedIPs { get; private set; } = new List<Tuple<IPAddress, string>>();

        internal static IPAddress ReadAddress(string text)
        {
            IPAddress address;
            return IPAddress.TryParse(text ?? string.Empty, out address) ? address : IPAddress.Broadcast;
        }

        /// <summary>
        /// Sends the request and collects the replies for WaitMilliseconds. Only devices whose name
        /// contains nameFilter are kept; an empty filter keeps them all.
        /// </summary>
        public static void Search(string nameFilter)
        {
            List<Tuple<IPAddress, string>> found = new List<Tuple<IPAddress, string>>();
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                udp.EnableBroadcast = Address.Equals(IPAddress.Broadcast);
                udp.Send(request, request.Length, new IPEndPoint(Address, Port));
                DateTime end = DateTime.Now.AddMilliseconds(WaitMilliseconds);
                for (int left = WaitMilliseconds; left > 0; left = (int)(end - DateTime.Now).TotalMilliseconds)
                {
                    udp.Client.ReceiveTimeout = left;
                    IPEndPoint sender = null;
                    byte[] reply;
                    try
                    {
                        reply = udp.Receive(ref sender);
                    }
                    catch (SocketException)
                    {
                        // The wait ran out (or the address cannot be reached): no more replies.
                        break;
                    }

                    Tuple<IPAddress, string> device = ParseReply(sender.Address, reply);
                    if (device != null && device.Item2.Contains(nameFilter ?? string.Empty) && !found.Exists(d => d.Item1.Equals(device.Item1) && d.Item2 == device.Item2))
                    {
                        found.Add(device);
                    }
                }
            }
            DetectedIPs = found;
        }

        /// <summary>
        /// A reply holds the device name (padded with spaces) on its first line, then the MAC
        /// address and other lines. Returns null for an empty reply or a copy of a request.
        /// </summary>
        internal static Tuple<IPAddress, string> ParseReply(IPAddress sender, byte[] reply)
        {
            string text = Encoding.ASCII.GetString(reply);
            if (text.StartsWith("Discovery:", StringComparison.Ordinal))
            {
                return null;
            }

            string name = text.Split(new[] { '\r', '\n' }, 2)[0].Trim(' ', '\0');
            return name.Length == 0 ? null : Tuple.Create(sender, name);
        }
    }
}
