namespace KactusDiscovery {
    using System.ServiceModel;


    /// <summary>
    /// Builds the channel to the app server: valueA is its host name and valueB its port.
    /// Mono has no Windows transport security, so the binding runs with security mode None.
    /// </summary>
    public class ServiceWrapper<T> {

        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB) {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress direccion = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
            Channel = new ChannelFactory<T>(binding, direccion).CreateChannel();
        }
    }
}
