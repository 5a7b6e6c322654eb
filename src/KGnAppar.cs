/*
 * Exposes a WCF application-server client to COM callers. Set_Appserver builds the session channel
 * `com` and ProgramLogin logs in over it; every other member forwards its arguments to the
 * matching operation on that channel. Failures reach COM callers as COMException. Some provider
 * calls and EjecutarSQL rebuild the session through InicializaServer, which reuses the address
 * values and login data stored earlier, so Set_Appserver and then ProgramLogin must run before
 * anything else.
 */
using System;




using System.Runtime.InteropServices;

using Midas;
using System.ServiceModel;
namespace KGnApparBD
{
    /// <summary>
    /// COM contract for the login, utility and SQL operations; the class's AS_ provider methods are
    /// not declared here and reach COM through the class's other interface and its dual class
    /// interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("ADA5324E-D5A0-4C07-9E63-13283AE7C489")]
    public interface IKGnAppar
    {
        /// <summary>
        /// Must be called before any other member, since it creates the channel they all use.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);

        /// <summary>
        /// InicializaServer treats a result of 1 as a failed login.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }

    /// <summary>
    /// AutoDual gives COM clients a dual class interface over all public members, and the ProgId
    /// allows late-bound creation by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("1522C55C-0E10-4158-B90D-C630FBD202B9")]
    [ProgId("KGnApparBD.KGnAppar")]
    public class KGnAppar : IKGnAppar, IAppServer, IDisposable
    {
        /// <summary>
        /// Session-expired text appended to the exception type name when a communication failure or
        /// timeout is reported.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Session channel to the service; null until Set_Appserver runs, and replaced on every
        /// reconnection.
        /// </summary>
        private ServiceReference.IKGnApparWCF com;
        /// <summary>
        /// Login input kept by ProgramLogin so InicializaServer can log in again with the same
        /// data; g_data_out only receives that re-login's output.
        /// </summary>
        private object g_data_in, g_data_out;
        /// <summary>
        /// Error text from the re-login, used as the message when InicializaServer throws.
        /// </summary>
        private string g_Txterror;

        /// <summary>
        /// Arguments of the last Set_Appserver call, reused by InicializaServer to build a new
        /// channel.
        /// </summary>
        private string g_valueA;
        private string g_valueB;

        /// <summary>
        /// Leaves `com` null, so a call made before Set_Appserver fails with a
        /// NullReferenceException, which most members catch as a general exception and rethrow as
        /// COMException.
        /// </summary>
        public KGnAppar()
        {
        }

        /// <summary>
        /// Order matters: the contract requires a session, so the new channel opens a new session
        /// and must be logged into before the retried call uses it.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(g_valueA, g_valueB);
            // Only a result of 1 raises. The 0 that ProgramLogin returns after catching a
            // communication failure or timeout does not.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException and CommunicationObjectFaultedException both derive from
            // CommunicationException, so their handlers must stay above it here and in the other
            // members, or they would never be reached.
            try
            {
                object x_ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is turned into DBNull.Value, which COM interop marshals as a Null
                // variant rather than an empty one.
                return x_ret == null ? System.DBNull.Value : x_ret;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationObjectFaultedException)
            {
                // The session channel was already faulted, so the delta was never sent: a new
                // channel and login are needed before the single retry. If the retry fails too, its
                // exception reaches the caller without being wrapped.
                InicializaServer();
                object x_ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                return x_ret == null ? System.DBNull.Value : x_ret;
            }
            catch (CommunicationException e)
            {
                // The delta may have been applied before the connection failed, so it is not sent
                // again: the session is rebuilt for the next call and the caller is told.
                InicializaServer();
                // The type name and message are joined with no separator, e.g.
                // "System.ServiceModel.CommunicationException" followed directly by the message
                // text.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                InicializaServer();
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                // Covers any other error, including the NullReferenceException raised when
                // Set_Appserver was never called.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service always gets a non-null command text and an array of parameters.
            if (CommandText == null) CommandText = "";
            if (Params is System.DBNull) Params = "";
            object[] x_Params;
            // A non-array value is wrapped: Params = 5 becomes {5}, and DBNull becomes {""}
            // through the line above.
            if (Params is object[])
                x_Params = (object[])Params;
            else
            {
                x_Params = new object[1];
                x_Params[0] = Params;
            }

            try
            {
                // x_Params goes by reference, but any array the service returns in it is not
                // copied back into Params.
                object x_ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref x_Params, ref OwnerData);
                Params = "";//siempre debe estar con un valor
                return x_ret;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Any communication failure, faulted channel included, and any timeout is retried
                // once on a rebuilt session. An exception from the retry propagates unwrapped.
                InicializaServer();
                object x_ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref x_Params, ref OwnerData);
                Params = "";//siempre debe estar con un valor
                return x_ret;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object x_ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref x_Params, ref OwnerData);
                Params = "";//siempre debe estar con un valor
                return x_ret;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }


        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] x_Data;
            // The cast runs outside the try block, so a non-array, non-DBNull argument raises
            // InvalidCastException to the caller without the COMException wrapping.
            if (!(Data is System.DBNull))
                x_Data = (object[])Data;
            else
            {
                x_Data = new object[1];
                x_Data[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, x_Data);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Retried once after reconnection; a second failure is not wrapped.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, x_Data);
            }
            catch (TimeoutException e)
            {
                // Unlike GetRecords, a timeout is not retried here. The caller gets the
                // session-expired message.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Read-only request, retried once on a rebuilt session after a communication
                // failure.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Same single retry after reconnection as the other read requests.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Same single retry after reconnection as the other read requests.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Unlike the other provider calls, a communication failure is neither retried nor
                // followed by a rebuilt session; only the message is passed on.
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void Set_Appserver(string valueA, string valueB)
        {
            // Stored before the channel is built so that InicializaServer can recreate the same
            // connection later.
            this.g_valueA = valueA;
            this.g_valueB = valueB;

            #region LLamado desde KactusDiscovey

            // The channel being replaced is aborted, not closed: after a lost connection it can no
            // longer close its session.
            if (this.com != null)
                ((System.ServiceModel.IClientChannel)this.com).Abort();

            // Every later call uses this channel; the previous channel's login does not carry over
            // to it.
            this.com = new KactusDiscovery.ServiceWrapper<KGnApparBD.ServiceReference.IKGnApparWCF>(valueA, valueB).Channel;

            #endregion
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        #region IDisposable Members

        /// <summary>
        /// Only the current channel is closed. Channels replaced by earlier Set_Appserver calls were
        /// aborted there.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead.
                if (((System.ServiceModel.IClientChannel)com).State == CommunicationState.Faulted)
                    ((System.ServiceModel.IClientChannel)com).Abort();
                else
                    ((System.ServiceModel.IClientChannel)com).Close();
            }
        }

        #endregion








        #region Implementacion de interface
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast so a later re-login replays exactly what the caller
                // passed.
                g_data_in = p_data_in;
                // A non-array argument fails here inside the try block and is rethrown as
                // COMException by the general handler.
                object[] x_dataIN = (object[])p_data_in;
                object[] x_dataOUT;
                int x_auxRETU = com.ProgramLogin(x_dataIN, out x_dataOUT, out p_txtError);
                p_data_out = x_dataOUT;
                return x_auxRETU;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Communication failures and timeouts are reported through the return value and
                // error text instead of an exception. p_data_out becomes a boxed 0 rather than an
                // array.
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] x_dataIN;
            // DBNull becomes the one-element array {""}; any other non-array value fails the cast
            // outside the try block and is not wrapped.
            if (pDataIN is System.DBNull)
            {
                x_dataIN = new object[1];
                x_dataIN[0] = "";
            }
            else
                x_dataIN = (object[])pDataIN;
            try
            {
                object[] x_dataOUT;
                int x_auxRETU = com.Generic(x_dataIN, out x_dataOUT);
                pDataOUT = x_dataOUT;
                return x_auxRETU;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // No retry and no rebuilt session here; the caller only gets the session-expired
                // text.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                // Like the members that follow, this only forwards the call and wraps errors; it
                // never rebuilds the session, and its messages put two spaces between the type
                // name and the text.
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] x_Prog = (object[])pArrPrograma;
                object[] x_dataOUT;
                com.BuscarPathProgramaArreglo(x_Prog, pStParams, pStTipUsua, pStCodUsua, out x_dataOUT);
                pDataOUT = x_dataOUT;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] x_dataIN = (object[])pDataIN;
                return com.GenerarRMT(x_dataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] x_dataIN = (object[])pDataIN;
                com.AsignaEmpresa(x_dataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // An invalid input cast is caught by the general handler and reported with its
                // exception type name.
                object[] x_dataIN = (object[])pDataIN;
                object[] x_dataOUT;
                int x_auxRETU = com.EjecutarSQL(x_dataIN, out x_dataOUT, out pStError);
                pDataOUT = x_dataOUT;
                return x_auxRETU;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationObjectFaultedException)
            {
                // The input is cast again because the cast in the try block is out of scope in
                // this handler. The session channel was already faulted, so the statement was
                // never sent and is run once on the new channel.
                InicializaServer();
                object[] x_dataIN = (object[])pDataIN;
                object[] x_dataOUT;
                int x_auxRETU = com.EjecutarSQL(x_dataIN, out x_dataOUT, out pStError);
                pDataOUT = x_dataOUT;
                return x_auxRETU;
            }
            catch (CommunicationException e)
            {
                // The statement may have run before the connection failed, so it is not run
                // again: the session is rebuilt for the next call and the caller is told.
                InicializaServer();
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException e)
            {
                // After a timeout the statement's outcome is unknown, so it is not repeated. Only
                // the session is rebuilt before the caller is told.
                InicializaServer();
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }

    }
    #endregion
}
