using System.Runtime.InteropServices;
using KGnApparWCF;
using Xunit;

namespace KGnApparBD.Tests
{
    public class LoginTests : System.IDisposable
    {
        private readonly Server server = new Server();

        public void Dispose() { server.Dispose(); }

        [Fact]
        public void LoginReturnsZeroAndHandsTheItemsBack()
        {
            var appar = new KGnAppar();
            appar.Set_Appserver(server.BaseAddress, Server.Service);
            object dataOut;
            string error;

            Assert.Equal(0, appar.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana", "secreto" }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void LoginRefusesANonArrayAndEmptyData()
        {
            var appar = new KGnAppar();
            appar.Set_Appserver(server.BaseAddress, Server.Service);
            object dataOut;
            string error;

            Assert.Throws<COMException>(() => appar.ProgramLogin("ana", out dataOut, out error));
            Assert.Equal(1, appar.ProgramLogin(new object[0], out dataOut, out error));
            Assert.Equal(KGnApparService.EmptyLogin, error);
        }

        [Fact]
        public void LoginOnALostSessionReturnsZeroWithTheErrorText()
        {
            var appar = server.Connect("ana", "secreto");
            server.Restart();
            object dataOut;
            string error;

            Assert.Equal(0, appar.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
            Assert.NotEmpty(error);
            // The restart has dropped the session, yet ProgramLogin still returns 0; only the
            // non-empty error and a dataOut of 0 show the failure.
            Assert.Equal(0, dataOut);
        }

        [Fact]
        public void AServerFaultBeforeLoginArrivesAsCOMException()
        {
            var appar = new KGnAppar();
            appar.Set_Appserver(server.BaseAddress, Server.Service);

            var e = Assert.Throws<COMException>(() => appar.ActualizarSalidas("KNM"));
            Assert.Equal(KGnApparService.NotLoggedIn, e.Message);
        }
    }
}
