using System.Runtime.InteropServices;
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
    }
}
