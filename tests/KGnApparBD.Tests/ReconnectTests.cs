/*
 * Checks what KGnAppar does when its session is lost, either through Server.Restart, which aborts
 * every session, or through Server.DropFirst, which cuts one call after the server ran it. Records
 * are fetched again after a fresh login, and updates and SQL are not sent again. Other calls fail
 * with the Expired text, and a login refused on reconnect is thrown as that refusal.
 */
using System;
using System.Runtime.InteropServices;
using KGnApparWCF;
using Xunit;

namespace KGnApparBD.Tests
{
    // Under Mono the first call on a lost session raises TimeoutException (later ones IOException),
    // so each restart is followed by one call only.
    public class ReconnectTests : IDisposable
    {
        private const string Expired = "El tiempo de inactividad ha sido superado";
        private readonly Server server = new Server();

        public void Dispose() { server.Dispose(); }

        [Fact]
        public void RecordsReconnectAndRetry()
        {
            var appar = server.Connect("ana", "secreto");
            int count;
            object param = 5, ownerData = null;

            server.Restart();
            Assert.Equal("5", appar.AS_GetRecords("dspEmpleados", -1, out count, 0, "", ref param, ref ownerData));
        }

        [Fact]
        public void UpdatesAndSqlCutOffAfterTheServerRanThemReconnectWithoutSendingThemAgain()
        {
            var appar = server.Connect("ana", "secreto");
            int count;
            object ownerData = null, dataOut;
            string error;

            Assert.Equal(1, Server.DropFirst("AS_ApplyUpdates", () => Assert.Contains(Expired,
                Assert.Throws<COMException>(() => appar.AS_ApplyUpdates("dspEmpleados", new byte[] { 1 }, -1, out count, ref ownerData)).Message)));
            Assert.Equal(1, Server.DropFirst("EjecutarSQL", () => Assert.Contains(Expired,
                Assert.Throws<COMException>(() => appar.EjecutarSQL(new object[] { "UPDATE" }, out dataOut, out error)).Message)));
            Assert.Equal(1, appar.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
        }

        [Fact]
        public void OtherCallsReportTheExpiredSession()
        {
            var appar = server.Connect("ana", "secreto");
            object param = null, ownerData = null, dataOut;

            server.Restart();
            Assert.Contains(Expired, Assert.Throws<COMException>(() => appar.AS_Execute("dspA", "UPDATE", ref param, ref ownerData)).Message);
            // Login joins and logs in again, so the next Restart again cuts a logged-in session.
            server.Login(appar, "ana", "secreto");
            server.Restart();
            Assert.Contains(Expired, Assert.Throws<COMException>(() => appar.Generic(new object[] { "a" }, out dataOut)).Message);
            server.Login(appar, "ana", "secreto");
            server.Restart();
            Assert.Contains(Expired, Assert.Throws<COMException>(() => appar.BuscarFechaServidor()).Message);
            server.Login(appar, "ana", "secreto");
            server.Restart();
            Assert.Contains(Expired, Assert.Throws<COMException>(() => appar.AS_DataRequest("dspA", new object[] { "x" })).Message);
        }

        [Fact]
        public void AReconnectWhoseLoginIsRefusedThrowsTheRefusal()
        {
            var appar = server.Connect();
            int count;
            object param = 5, ownerData = null;

            server.Restart();
            var e = Assert.Throws<COMException>(() => appar.AS_GetRecords("dspEmpleados", -1, out count, 0, "", ref param, ref ownerData));
            // Connect() logged in with no items, so the login repeated on reconnect is refused the
            // same way, and its text becomes the exception message.
            Assert.Equal(KGnApparService.EmptyLogin, e.Message);
        }
    }
}
