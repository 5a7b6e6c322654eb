// Does the host's part: creates KGnAppar as the Midas client would, logs in and reads records.
// Arguments: base address, service name, user, password.
using System;
using KGnApparBD;

class Program
{
    static void Main(string[] args)
    {
        var appar = new KGnAppar();
        appar.Set_Appserver(args[0], args[1]);

        object dataOut;
        string error;
        int result = appar.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
        Console.WriteLine("ProgramLogin: " + result + " " + error);
        if (result == 0)
        {
            int recsOut;
            object param = 5, ownerData = null;
            object records = appar.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, null, ref param, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + records + " (RecsOut " + recsOut + ")");
            Console.WriteLine("BuscarFechaServidor: " + appar.BuscarFechaServidor());
        }
        appar.Dispose();
    }
}
