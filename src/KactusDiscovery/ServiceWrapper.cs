namespace KactusDiscovery {
    using System.ServiceModel;


    /// <summary>
    /// Builds the channel to the app server at net.tcp://host:puerto/.
    /// Mono has no Windows transport security, so the binding runs with security mode None.
    /// </summary>
    public class ServiceWrapper<T> {

        public T Channel { get; private set; }

        public ServiceWrapper(string host, string puerto) {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress direccion = new EndpointAddress("net.tcp://" + host + ":" + puerto + "/");
            Channel = new ChannelFactory<T>(binding, direccion).CreateChannel();
        }
    }
}
