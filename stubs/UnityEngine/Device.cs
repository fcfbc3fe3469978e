// Stand-in for the Unity engine's device information (SystemInfo, Network.player): this machine stands for the device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // Unity's identifier is a hash that stays the same for one device: here, one machine.
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }
}
