// Stand-in for the application server, which is not part of this project: a console program that
// hosts IAppServerService over net.tcp on this machine so the bridge has a server to reach. It keeps
// no database; each operation answers from what the call sends, the server's clock, or what an
// earlier call of the same session stored. It prints one line per call it receives.
// Mono's WCF leaves out an operation's ServiceKnownType, so an array cannot travel in a part typed
// object: such answers are scalars, byte[] data packets or the text of the arrays received.
namespace AppServerSimulado {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using AppServerBridge.ServiceReference;


    // Mono sends a FaultException's text only with IncludeExceptionDetailInFaults.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorSimulado : IAppServerService {

        string usuario; // de ProgramLogin
        object empresa; // de AsignaEmpresa
        Dictionary<string, string> parametros = new Dictionary<string, string>(); // por proveedor

        /// <summary>
        /// Opens the stand-in at net.tcp://localhost:puerto/ with the binding of ServiceWrapper.
        /// </summary>
        public static ServiceHost Abrir(int puerto) {
            ServiceHost host = new ServiceHost(typeof(ServidorSimulado));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/");
            host.Open();
            return host;
        }

        static void Main(string[] args) {
            Abrir(int.Parse(args[0]));
            Console.WriteLine("Servidor simulado en net.tcp://localhost:" + args[0] + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        static string Texto(object valor) {
            object[] arreglo = valor as object[];
            if (arreglo != null) return "{" + string.Join(", ", arreglo.Select(Texto)) + "}";
            if (valor is string) return "\"" + valor + "\"";
            return (valor == null) ? "null" : valor.ToString();
        }

        /// <summary>
        /// Prints the call; every operation but ProgramLogin needs a logged-in session.
        /// </summary>
        void Registrar(string operacion, params object[] argumentos) {
            Console.WriteLine(operacion + "(" + string.Join(", ", argumentos.Select(Texto)) + ")");
            if (usuario == null && operacion != "ProgramLogin")
                throw new FaultException("Sesion sin ingreso: llame primero a ProgramLogin");
        }

        static object[] Requerido(object[] datos, string nombre) {
            if (datos == null || datos.Length == 0) throw new FaultException("Falta " + nombre);
            return datos;
        }

#region Metodos del Appserver
        // Sin base de datos no hay donde aplicar: todo Delta vuelve como un error.
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            Registrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = (Delta == null) ? 0 : 1;
            return Delta;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
            Registrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            parametros[ProviderName] = Texto(Params);
            RecsOut = Params.Length;
            return Texto(new object[] { usuario, CommandText, Params });
        }

        public object AS_DataRequest(string ProviderName, object[] Data) {
            Registrar("AS_DataRequest", ProviderName, Data);
            return Texto(Requerido(Data, "Data"));
        }

        public object AS_GetProviderNames() {
            Registrar("AS_GetProviderNames");
            return string.Join(",", parametros.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            Registrar("AS_GetParams", ProviderName, OwnerData);
            if (!parametros.ContainsKey(ProviderName)) throw new FaultException("Proveedor desconocido: " + ProviderName);
            return parametros[ProviderName];
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            Registrar("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            OwnerData = RequestType;
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            Registrar("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            parametros[ProviderName] = Texto(Params);
            OwnerData = CommandText;
        }
#endregion

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            Registrar("ProgramLogin", (object)pDataIN);
            string entrada = (pDataIN != null && pDataIN.Length > 0) ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(entrada)) {
                pDataOUT = null;
                pStError = "Usuario requerido";
                return 1;
            }
            usuario = entrada;
            pDataOUT = new object[] { usuario, OperationContext.Current.SessionId };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT) {
            Registrar("Generic", (object)pDataIN);
            pDataOUT = Requerido(pDataIN, "pDataIN");
            return pDataOUT.Length;
        }

        #region Methods

        public DateTime BuscarFechaServidor() {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg) {
            Registrar("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg)) throw new FaultException("Falta pStCodProg");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = Requerido(pArrPrograma, "pArrPrograma").Select(programa => (object)(programa + ".exe " + pStParams + " " + pStTipUsua + " " + pStCodUsua)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN) {
            Registrar("GenerarRMT", (object)pDataIN);
            return Requerido(pDataIN, "pDataIN").Length;
        }

        public void AsignaEmpresa(object[] pDataIN) {
            Registrar("AsignaEmpresa", (object)pDataIN);
            empresa = Requerido(pDataIN, "pDataIN")[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            Registrar("EjecutarSQL", (object)pDataIN);
            pDataOUT = new object[] { usuario, empresa, Requerido(pDataIN, "pDataIN")[0] };
            pStError = "";
            return 0;
        }
#endregion
    }
}
