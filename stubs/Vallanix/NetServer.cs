// Stand-in for NetServer, the vendor's LAN server utility (com.vallanix.utils; outside code, not available here).
// Nothing here starts the server, so the port stays at its held value; the IP is this machine's LAN address.
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace com.vallanix.utils
{
    public class NetServer
    {
        private static NetServer instance;

        public static NetServer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NetServer();
                }
                return instance;
            }
        }

        public static string IP
        {
            get
            {
                IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Select(a => a.Address)
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return (address ?? IPAddress.Loopback).ToString();
            }
        }

        public int Port { get; set; }
    }
}
