// Plays a client program that would create the bridge through COM (ProgId KFdParbpBD.KFdParbp).
// Arguments: host port user.
namespace Ejemplo {
    using System;
    using AppServerBridge;


    class Program {

        static void Main(string[] args) {
            AppServerProxy proxy = new AppServerProxy();
            // args[0] is the host and args[1] the port, both passed as strings.
            proxy.Set_Appserver(args[0], args[1]);

            object salida;
            string error;
            // A result of 0 means success, and salida then holds an object array; any other value
            // leaves the reason in error, so the next line prints one or the other.
            int login = proxy.ProgramLogin(new object[] { args[2] }, out salida, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + (login == 0 ? string.Join(", ", (object[])salida) : error));
            if (login == 0) {
                Console.WriteLine("BuscarFechaServidor: " + proxy.BuscarFechaServidor());
                // This runs only after a successful login, because the server faults every call
                // made on a session without one.
                int resultado = proxy.Generic(new object[] { "consulta", args[2] }, out salida);
                Console.WriteLine("Generic: " + resultado + " " + string.Join(", ", (object[])salida));
            }
            proxy.Dispose();
        }
    }
}
