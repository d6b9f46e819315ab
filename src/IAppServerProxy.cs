/*
 * Declares the COM-visible methods of AppServerProxy other than the AS_* ones: channel setup
 * through Set_Appserver, login, and the service calls made after it. Arrays cross COM as object
 * and the implementation casts them to object[], and out parameters carry the results back.
 */
namespace AppServerBridge {
    
    
    [System.Runtime.InteropServices.Guid("5A3C4D14-0921-4795-8213-44498FA63B8B")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IAppServerProxy {

        void Set_Appserver(string valueA, string valueB);
    
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        
        int Generic(object pDataIN, out object pDataOUT);
        
        System.DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
