using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KGnApparBD.Tests
{
    public class JobTests : IDisposable
    {
        private readonly Server server = new Server();
        private readonly KGnAppar appar;

        public JobTests() { appar = server.Connect("ana", "secreto"); }

        public void Dispose() { server.Dispose(); }

        /// <summary>
        /// Returns the records, RecsOut and param as the call left them, so one Assert.Equal checks
        /// all three.
        /// </summary>
        private object[] GetRecords(object param, string commandText)
        {
            int recsOut;
            object ownerData = null;
            object records = appar.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, commandText, ref param, ref ownerData);
            return new object[] { records, recsOut, param };
        }

        [Fact]
        public void GetRecordsSendsParamsAsItemsAndResetsThem()
        {
            Assert.Equal(new object[] { "5", 1, "" }, GetRecords(5, null));
            Assert.Equal(new object[] { "a,2", 2, "" }, GetRecords(new object[] { "a", 2 }, "SELECT"));
            Assert.Equal(new object[] { "", 1, "" }, GetRecords(DBNull.Value, "SELECT"));
        }

        [Fact]
        public void ApplyUpdatesTurnsANullResultIntoDBNull()
        {
            int errorCount;
            object ownerData = null;

            Assert.Equal(DBNull.Value, appar.AS_ApplyUpdates("dspEmpleados", new byte[] { 1, 2, 3 }, -1, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
        }

        [Fact]
        public void ProviderCallsReturnWhatTheServerComputed()
        {
            object ownerData = "propio", param = null;

            Assert.Equal("x,2", appar.AS_DataRequest("dspA", new object[] { "x", 2 }));
            Assert.Equal("", appar.AS_DataRequest("dspA", DBNull.Value));
            Assert.Throws<InvalidCastException>(() => appar.AS_DataRequest("dspA", "x"));
            Assert.Equal("propio", appar.AS_GetParams("dspB", ref ownerData));
            Assert.Equal("fila", appar.AS_RowRequest("dspA", "fila", 0, ref ownerData));
            appar.AS_Execute("dspA", "UPDATE EMPLEADOS", ref param, ref ownerData);
            Assert.Equal("UPDATE EMPLEADOS", ownerData);
            Assert.Equal("dspA,dspB", appar.AS_GetProviderNames());
        }

        [Fact]
        public void OtherServerCallsHandArraysAndCountsBack()
        {
            object dataOut;
            string error;

            Assert.Equal(2, appar.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, (object[])dataOut);
            Assert.Equal(1, appar.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            Assert.Equal(1, appar.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            Assert.Equal("", error);
            Assert.Equal(3, appar.GenerarRMT(new object[] { "a", "b", "c" }));
            appar.BuscarPathProgramaArreglo(new object[] { "KNM", "KBD" }, "", "U", "ana", out dataOut);
            Assert.Equal(new object[] { "KNM", "KBD" }, (object[])dataOut);
            Assert.InRange(appar.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            appar.ActualizarSalidas("KNM");
            appar.AsignaEmpresa(new object[] { "420" });
        }

        [Fact]
        public void ACallAfterDisposeEndsInCOMException()
        {
            appar.Dispose();

            Assert.Throws<COMException>(() => appar.BuscarFechaServidor());
        }
    }
}
