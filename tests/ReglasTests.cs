/*
 * Checks the DBNull and null conversions that AppServerProxy makes around the calls. Also checks
 * that ServidorSimulado's FaultException text reaches the caller unchanged as a COMException
 * message.
 */
namespace AppServerBridge.Tests {
    using System;
    using System.Runtime.InteropServices;
    using Xunit;


    /// <summary>
    /// The Null conversions the code documents, and server faults reaching the caller as COM errors.
    /// </summary>
    public class ReglasTests : ConServidor {
        object salida;
        string error;
        object owner;
        int cuenta;

        [Fact]
        public void AS_GetRecords_convierte_Null_y_envuelve_un_valor_solo() {
            object parametros = DBNull.Value;
            // A null CommandText arrives as "" and DBNull Params as {""}, as the echoed text
            // shows; afterwards the ref Params reads "".
            Assert.Equal("{\"ana\", \"\", {\"\"}}", proxy.AS_GetRecords("clientes", -1, out cuenta, 0, null, ref parametros, ref owner));
            Assert.Equal("", parametros);

            parametros = 5;
            // A lone value is wrapped, so 5 is sent as {5}, and the ref Params again comes back as
            // "".
            Assert.Equal("{\"ana\", \"SELECT\", {5}}", proxy.AS_GetRecords("clientes", -1, out cuenta, 0, "SELECT", ref parametros, ref owner));
            Assert.Equal("", parametros);
        }

        [Fact]
        public void Null_en_AS_ApplyUpdates_AS_DataRequest_y_Generic() {
            // A null Delta comes back to the caller as DBNull.Value.
            Assert.Equal(DBNull.Value, proxy.AS_ApplyUpdates("clientes", null, 0, out cuenta, ref owner));
            Assert.Equal("{\"\"}", proxy.AS_DataRequest("clientes", DBNull.Value));
            // DBNull.Value becomes {""} here too, and the server echoes it into salida.
            proxy.Generic(DBNull.Value, out salida);
            Assert.Equal(new object[] { "" }, (object[])salida);
        }

        [Fact]
        public void FaultException_llega_como_COMException_con_su_texto() {
            Assert.Equal("Proveedor desconocido: nadie", Assert.Throws<COMException>(() => proxy.AS_GetParams("nadie", ref owner)).Message);
            // A plain null, unlike DBNull.Value, is not replaced by {""}, so Requerido rejects it
            // with this text.
            Assert.Equal("Falta pDataIN", Assert.Throws<COMException>(() => proxy.Generic(null, out salida)).Message);
            Assert.Equal("Falta pDataIN", Assert.Throws<COMException>(() => proxy.EjecutarSQL(null, out salida, out error)).Message);
        }
    }
}
