using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KGnApparWCF;
using Xunit;

// Mono's configuration reader, which every ServiceHost and ChannelFactory goes through, is not
// safe across threads, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

        /// <summary>Stops the host and opens a new one on the same address: every session is lost.</summary>
        public void Restart()
        {
            host.Abort();
            host = KGnApparService.Open(BaseAddress + "/" + Service);
        }

        /// <summary>A new KGnAppar joined to this server and logged in with the given data.</summary>
        public KGnAppar Connect(params object[] login)
        {
            return Login(new KGnAppar(), login);
        }

        /// <summary>Joins appar to this server again and logs in, as a user does after a lost session.</summary>
        public KGnAppar Login(KGnAppar appar, params object[] login)
        {
            appar.Set_Appserver(BaseAddress, Service);
            object dataOut;
            string error;
            appar.ProgramLogin(login, out dataOut, out error);
            return appar;
        }

        public void Dispose()
        {
            host.Abort();
        }

        /// <summary>
        /// Runs action with the stand-in's printed calls watched: the first call named call is run
        /// on the server, but its session is dropped before the reply. Returns how many such calls
        /// the server ran.
        /// </summary>
        public static int DropFirst(string call, Action action)
        {
            var watcher = new DroppingWriter(call + "(");
            var output = Console.Out;
            Console.SetOut(watcher);
            try { action(); }
            finally { Console.SetOut(output); }
            return watcher.Runs;
        }

        private sealed class DroppingWriter : StringWriter
        {
            private readonly string call;
            public int Runs;

            public DroppingWriter(string call) { this.call = call; }

            public override void WriteLine(string value)
            {
                if (value.StartsWith(call) && Runs++ == 0)
                    OperationContext.Current.Channel.Abort();
            }
        }
    }
}
