/*
 * Each test reopens ServidorSimulado on the same port, so the next call meets a new session with
 * no user, and then checks which proxy calls log in again and which fail.
 */
namespace AppServerBridge.Tests {
    using System;
    using System.Runtime.InteropServices;
    using Xunit;


    /// <summary>
    /// After the stand-in is closed and opened again, the calls that retry rebuild the channel and
    /// log in again with the last login's input; the others report the inactivity message.
    /// </summary>
    public class ReconexionTests : ConServidor {

        [Fact]
        public void Reintento_reconstruye_el_canal_e_ingresa_de_nuevo() {
            // The company lives only in the old session. After the reopen, EjecutarSQL returns
            // null in its place, because the new login restores the user but not the company.
            proxy.AsignaEmpresa(new object[] { "E01" });
            Reabrir();
            object salida;
            string error;
            Assert.Equal(0, proxy.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "ana", null, "SELECT 1" }, (object[])salida);

            Reabrir();
            object parametros = 7, owner = null;
            int recs;
            // A second reopen recovers again, and the lone value 7 is sent as {7}.
            Assert.Equal("{\"ana\", \"SELECT\", {7}}", proxy.AS_GetRecords("clientes", -1, out recs, 0, "SELECT", ref parametros, ref owner));
        }

        [Fact]
        public void Generic_sin_reintento_da_el_mensaje_de_inactividad() {
            Reabrir();
            object salida;
            COMException ex = Assert.Throws<COMException>(() => proxy.Generic(new object[] { "x" }, out salida));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
        }

        [Fact]
        public void Reintento_con_ingreso_fallido_da_el_error_del_servidor() {
            object salida;
            string error;
            // The old session keeps ana after this failed login, but the retry reuses the empty
            // input. The reopened server's Usuario requerido therefore arrives as the COMException
            // message.
            Assert.Equal(1, proxy.ProgramLogin(new object[] { "" }, out salida, out error));
            Reabrir();
            object parametros = DBNull.Value, owner = null;
            int recs;
            COMException ex = Assert.Throws<COMException>(() => proxy.AS_GetRecords("clientes", -1, out recs, 0, "SELECT", ref parametros, ref owner));
            Assert.Equal("Usuario requerido", ex.Message);
        }
    }
}
