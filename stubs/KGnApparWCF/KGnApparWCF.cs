// Stand-in for the application server that implements IKGnApparWCF (the real back-end server is
// not part of this library). Its results are computed from what each call receives, so the
// library's calls can be run and tested end to end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KGnApparBD.ServiceReference;

namespace KGnApparWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KGnApparService : IKGnApparWCF
    {
        public const string NotLoggedIn = "La sesion no ha ingresado: llame primero ProgramLogin";
        public const string EmptyLogin = "Datos de ingreso vacios";

        private object[] login;
        private readonly List<string> providers = new List<string>();

        public static ServiceHost Open(string address)
        {
            var host = new ServiceHost(typeof(KGnApparService));
            host.AddServiceEndpoint(typeof(IKGnApparWCF), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "net.tcp://localhost:8090/KGnApparWCF";
            Open(address);
            Console.WriteLine("Listening on " + address);
            Thread.Sleep(Timeout.Infinite);
        }

        // Prints the call and refuses it while the session has not logged in.
        private void Call(string name, string ProviderName, params object[] args)
        {
            Console.WriteLine(name + "(" + string.Join(", ", args.Select(Show)) + ")");
            if (login == null)
                throw new FaultException(NotLoggedIn);
            if (ProviderName != null && !providers.Contains(ProviderName))
                providers.Add(ProviderName);
        }

        private static string Show(object value)
        {
            if (value is byte[]) return "byte[" + ((byte[])value).Length + "]";
            if (value is object[]) return "[" + string.Join(",", (object[])value) + "]";
            return value == null ? "null" : value.ToString();
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin(" + Show(pDataIN) + ")");
            pDataOUT = pDataIN;
            if (pDataIN == null || pDataIN.Length == 0)
            {
                pStError = EmptyLogin;
                return 1;
            }
            login = pDataIN;
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Call("AS_ApplyUpdates", ProviderName, ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Call("AS_GetRecords", ProviderName, ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return string.Join(",", Params);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Call("AS_DataRequest", ProviderName, ProviderName, Data);
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames", null);
            return string.Join(",", providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Call("AS_GetParams", ProviderName, ProviderName, OwnerData);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Call("AS_RowRequest", ProviderName, ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Call("AS_Execute", ProviderName, ProviderName, CommandText, Params, OwnerData);
            OwnerData = CommandText;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Call("Generic", null, (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Call("BuscarFechaServidor", null);
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Call("ActualizarSalidas", null, pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", null, pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", null, (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", null, (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("EjecutarSQL", null, (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }
    }
}
