// Mono's System.Configuration is not safe when WCF reads it from several threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AppServerBridge.Tests {
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;
    using AppServerSimulado;
    using Xunit;


    /// <summary>
    /// Hosts the stand-in app server on a free loopback port and logs a new AppServerProxy in as
    /// "ana", as a client program would.
    /// </summary>
    public abstract class ConServidor : IDisposable {
        protected readonly int puerto;
        protected ServiceHost host;
        protected readonly AppServerProxy proxy = new AppServerProxy();

        protected ConServidor() {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = ServidorSimulado.Abrir(puerto);
            proxy.Set_Appserver("localhost", puerto.ToString());
            object salida;
            string error;
            Assert.Equal(0, proxy.ProgramLogin(new object[] { "ana" }, out salida, out error));
        }

        /// <summary>Closes the stand-in, dropping its sessions, and opens a new one on the same port.</summary>
        protected void Reabrir() {
            host.Abort();
            host = ServidorSimulado.Abrir(puerto);
        }

        public void Dispose() {
            proxy.Dispose();
            host.Abort();
        }
    }
}
