using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KGnApparWCF;

namespace KGnApparBD.Tests
{
    /// <summary>The stand-in application server, hosted in the test process on a free loopback port.</summary>
    public sealed class Server : IDisposable
    {
        public const string Service = "KGnApparWCF";
        public readonly string BaseAddress;
        private ServiceHost host;

        public Server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            BaseAddress = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = KGnApparService.Open(BaseAddress + "/" + Service);
        }

        public void Dispose()
        {
            host.Abort();
        }
    }
}
