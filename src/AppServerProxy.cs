/*
 * Bridges COM callers to a session-based WCF service: each public method forwards its arguments to
 * the channel held in com, reshaping DBNull and variant values into the object[] forms the service
 * contract expects, and turns WCF failures into COMException. Set_Appserver must run first; it
 * saves the two connection values and builds the channel through ServiceWrapper. ProgramLogin
 * saves its input so that, after a communication failure or timeout, some methods can rebuild the
 * channel, replay the login through InicializaServer and retry the call once. Dispose closes or
 * aborts the current channel.
 */
namespace AppServerBridge {
    using System;
    using System.ServiceModel;
    using KactusDiscovery;


    /// <summary>
    /// The AutoDual class interface exposes the class's public methods, including the AS_* methods
    /// that IAppServerProxy does not declare, to both early-bound and late-bound COM clients under
    /// this ProgId.
    /// </summary>
    [System.Runtime.InteropServices.Guid("F996B1E2-F698-4D7F-8AED-8024992F76CC")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ProgId("KFdParbpBD.KFdParbp")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class AppServerProxy : AppServerBridge.IAppServerProxy, Midas.IAppServer, IDisposable {
        
        /// <summary>
        /// Appended after the exception type name in the COMException text that several methods
        /// raise for timeouts, and some also for communication failures.
        /// </summary>
        string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// The WCF channel that every call goes through. It is null until Set_Appserver runs, so a
        /// call made earlier fails with a NullReferenceException that the catch blocks wrap in a
        /// COMException.
        /// </summary>
        ServiceReference.IAppServerService com;
        /// <summary>
        /// Kept so that InicializaServer can replay the last login after rebuilding the channel; it
        /// is set even when that login attempt then fails.
        /// </summary>
        object g_data_in; // value of P_DATA_IN;
        object g_data_out; // value of p_data_out;
        /// <summary>
        /// Filled by the replayed login; only InicializaServer reads g_Txterror, as the exception
        /// message when the replay returns 1.
        /// </summary>
        string g_Txterror; // value of p_txtError;

        /// <summary>
        /// Connection values saved by Set_Appserver, so that InicializaServer can rebuild a channel
        /// from the same arguments.
        /// </summary>
        string g_valueA; // value of valueA;
        string g_valueB; // value of valueB;

        /// <summary>
        /// Creates no channel, because COM activation needs a public parameterless constructor;
        /// Set_Appserver must follow before any other call.
        /// </summary>
        public AppServerProxy() {
        }
        /// <summary>
        /// Reconnects after a transport failure: Set_Appserver builds a fresh channel from the
        /// saved values and aborts the old one, and then the saved login input is replayed, because
        /// the service contract requires a session and a new channel starts a new one. Any
        /// exception raised here reaches the COM caller straight from the calling catch block, so
        /// the retry after it never runs.
        /// </summary>
        void InicializaServer() {
            Set_Appserver(g_valueA, g_valueB);//Inicializamos el Appserver

            // Only a result of 1 raises the server's error text; ProgramLogin turns a transport
            // failure or timeout into a result of 0, which passes this check.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1) {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }
        
#region Metodos del Appserver
        /// <summary>
        /// On a communication failure or timeout it reconnects and retries exactly once. An
        /// exception from the reconnection or from the retry propagates without the COMException
        /// wrapping that the last catch applies.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            try {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which COM interop marshals as a Null
                // variant rather than an Empty one.
                return (result == null) ? System.DBNull.Value : result;
            }
            catch (FaultException ex) {
                // FaultException derives from CommunicationException and is caught first, so a
                // server-side fault is reported with its message and does not trigger a reconnect
                // and retry.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (result == null) ? System.DBNull.Value : result;
            }
            catch (TimeoutException) {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (result == null) ? System.DBNull.Value : result;
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Normalises the COM arguments before forwarding: a null CommandText becomes an empty
        /// string, and Params is always sent as an object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) {
            if (CommandText == null) CommandText = "";
            // A DBNull Params becomes "" and is then wrapped, so the service receives { "" }; a
            // Params of 5 is sent as { 5 }, and an object[] is passed through as it is.
            if (Params is DBNull) Params = "";

            // Aqui valida que el parametro que recibe la función no sea un arreglo
            object[] temp;
            if (Params is object[] && !(Params is DBNull)) {
                temp = (object[])Params;
            }
            else {
                temp = new object[1];
                temp[0] = Params;
            }
            try {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref temp, ref OwnerData);
                // After each successful call the caller's Params is set to "", so values the
                // service writes back into temp are not returned to COM.
                Params = "";
                return result;
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref temp, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException) {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref temp, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Any Data that is not DBNull must already be an object[]. The cast runs before the try,
        /// so any other type raises an unwrapped InvalidCastException. DBNull is sent as { "" }.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data) {
            object[] Temp;
            if (!(Data is DBNull)) {
                Temp = (object[])Data;
            }
            else {
                Temp = new object[1];
                Temp[0] = "";
            }
            try {
                return com.AS_DataRequest(ProviderName, Temp);
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) {
                // A communication failure causes one reconnect and retry, but a timeout is
                // reported at once with the inactivity message, unlike in AS_ApplyUpdates and
                // AS_GetRecords.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Temp);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest rule: one reconnect and retry on a communication failure, and
        /// an immediate COMException on a timeout. AS_GetParams and AS_RowRequest below do the
        /// same.
        /// </summary>
        public object AS_GetProviderNames() {
            try {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            try {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            try {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Never retries: every failure, including a dropped connection, reaches the caller as a
        /// COMException. The channel is replaced only by a later retrying method or by an explicit
        /// Set_Appserver call.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
#endregion

        /// <summary>
        /// Sends the login array to the service and returns its result code. InicializaServer also
        /// calls this with the saved input and treats a result of 1 as failure.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) {
            try {
                // Saved before the cast and the call, so a later reconnection replays this input
                // even if this attempt fails.
                g_data_in = p_data_in;
                // An input that is not an array throws InvalidCastException. The last catch wraps
                // it with only its message, without the type name that the other methods add.
                object[] P_IN = (object[])p_data_in;

                object[] P_OUT;
                int result = com.ProgramLogin(P_IN, out P_OUT, out p_txtError);
                p_data_out = P_OUT;

                return result;
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex) {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
        }

        /// <summary>
        /// A DBNull input is sent as { "" }; any other value must be an object[]. The cast sits
        /// before the try, so a wrong type escapes unwrapped. Failures are never retried.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT) {
            object[] P_IN;
            if (pDataIN is DBNull) {
                P_IN = new object[1];
                P_IN[0] = "";
            }
            else {
                P_IN = (object[])pDataIN;
            }

            try {
                Object[] P_OUT;
                int result = com.Generic(P_IN, out P_OUT);
                pDataOUT = P_OUT;
                return result;
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        #region Methods

        //Metodo para buscar la fecha en el servidor y evitar manipulacion de fecha de los puestos
        public System.DateTime BuscarFechaServidor() {
            // The methods from here through AsignaEmpresa never reconnect. Communication failures
            // and timeouts both become a COMException whose text is the type name, two spaces and
            // the inactivity message.
            try {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Metodo que actualiza el xls de salida y envia correo en el Comando del Scheduler
        public void ActualizarSalidas(string pStCodProg) {
            try {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Funcion para retornar el path del programa a ejecutar
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) {
            try {
                // The cast is inside the try, so a wrong argument type comes back as a
                // COMException that names InvalidCastException. GenerarRMT and AsignaEmpresa
                // behave the same way.
                object[] P_IN = (object[])pArrPrograma;
                object[] P_OUT;
                com.BuscarPathProgramaArreglo(P_IN, pStParams, pStTipUsua, pStCodUsua, out P_OUT);
                // The service's output array goes back to COM as an object, which interop marshals
                // as a variant holding an array.
                pDataOUT = P_OUT;
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int GenerarRMT(object pDataIN) {
            try {
                object[] P_IN = (object[])pDataIN;
                return com.GenerarRMT(P_IN);
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN) {
            try {
                object[] P_IN = (object[])pDataIN;
                com.AsignaEmpresa(P_IN);
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Unlike the methods around it, this one reconnects and retries once on a communication
        /// failure or timeout. The retry repeats the cast and the call outside the try, so any
        /// failure in it propagates unwrapped.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError) {
            try {
                object[] P_IN = (object[])pDataIN;
                Object[] P_OUT;
                int result = com.EjecutarSQL(P_IN, out P_OUT, out pStError);
                pDataOUT = P_OUT;
                return result;
            }
            catch (FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ) {
                InicializaServer();
                object[] P_IN = (object[])pDataIN;
                Object[] P_OUT;
                int result = com.EjecutarSQL(P_IN, out P_OUT, out pStError);
                pDataOUT = P_OUT;
                return result;
            }
            catch (TimeoutException ) {
                InicializaServer();
                object[] P_IN = (object[])pDataIN;
                Object[] P_OUT;
                int result = com.EjecutarSQL(P_IN, out P_OUT, out pStError);
                pDataOUT = P_OUT;
                return result;
            }
            catch (Exception e) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "+ e.Message);
            }
        }
#endregion  
        //Llama al wrapper para obtener la url
        public void Set_Appserver(string valueA, string valueB) {
            // Saved first so that InicializaServer can later rebuild a channel from the same
            // values.
            g_valueA = valueA;
            g_valueB = valueB;
            // The old channel is kept until the new one exists, so if ServiceWrapper throws, com
            // still holds the previous channel.
            ServiceReference.IAppServerService anterior = com;
            com = (new KactusDiscovery.ServiceWrapper<AppServerBridge.ServiceReference.IAppServerService>(valueA, valueB)).Channel;
            // The previous channel is aborted, not closed, as a transport failure may have faulted it.
            if (anterior != null) ((System.ServiceModel.IClientChannel)(anterior)).Abort();
        }

        private void OnChannelFaulted(object sender, EventArgs e) {
        }
        
        /// <summary>
        /// Closes a healthy channel gracefully and aborts a faulted one, because WCF's Close throws
        /// on a faulted channel. Does nothing if Set_Appserver never ran.
        /// </summary>
        public void Dispose() {
            if (com != null) {
                if (((System.ServiceModel.IClientChannel)(com)).State == CommunicationState.Faulted)
                    ((System.ServiceModel.IClientChannel)(com)).Abort();
                else
                    ((System.ServiceModel.ICommunicationObject)(com)).Close();
            }
        }
    }
}
