namespace AppServerBridge.ServiceReference {
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKFdParbpWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IAppServerService {
        /// <summary>
        /// METODOS DEL APPSERVER(Midas.IAppServer)
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKFdParbpWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_GetRecords", ReplyAction="http://kactus/IKFdParbpWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_DataRequest", ReplyAction="http://kactus/IKFdParbpWCF/AS_DataRequestResponse")]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKFdParbpWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
                [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_GetParams", ReplyAction="http://kactus/IKFdParbpWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
       
       [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_RowRequest", ReplyAction="http://kactus/IKFdParbpWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
      
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AS_Execute", ReplyAction="http://kactus/IKFdParbpWCF/AS_ExecuteResponse")]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// Fin de los metodos del Appserver
        /// </summary>


        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/ProgramLogin", ReplyAction="http://kactus/IKFdParbpWCF/ProgramLoginResponse")]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/Generic", ReplyAction="http://kactus/IKFdParbpWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKFdParbpWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/ActualizarSalidas", ReplyAction="http://kactus/IKFdParbpWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKFdParbpWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/GenerarRMT", ReplyAction="http://kactus/IKFdParbpWCF/GenerarRMTResponse")]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/AsignaEmpresa", ReplyAction="http://kactus/IKFdParbpWCF/AsignaEmpresaResponse")]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKFdParbpWCF/EjecutarSQL", ReplyAction="http://kactus/IKFdParbpWCF/EjecutarSQLResponse")]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
