/*
 * Runs each AppServerProxy operation once against ServidorSimulado. Its answers are built from the
 * inputs and from what the session stored, so every assertion can predict an exact value. Each
 * test starts logged in as ana.
 */
namespace AppServerBridge.Tests {
    using System;
    using System.Runtime.InteropServices;
    using Xunit;


    /// <summary>
    /// One test a job of AppServerProxy, through the stand-in app server.
    /// </summary>
    public class TrabajosTests : ConServidor {
        object salida;
        string error;
        object owner;
        int cuenta;

        [Fact]
        public void ProgramLogin_da_0_y_la_salida_o_1_y_el_error() {
            Assert.Equal(0, proxy.ProgramLogin(new object[] { "luis" }, out salida, out error));
            Assert.Equal("luis", ((object[])salida)[0]);
            // A failed login returns 1 and the error text. The server keeps the previous user,
            // because it stores one only on success.
            Assert.Equal(1, proxy.ProgramLogin(new object[] { "" }, out salida, out error));
            Assert.Equal("Usuario requerido", error);
        }

#region Metodos del Appserver
        [Fact]
        public void AS_GetRecords() {
            object parametros = new object[] { 1, "a" };
            // The answer is the server's text of {user, CommandText, Params}, and cuenta is the
            // number of Params items, here 2.
            Assert.Equal("{\"ana\", \"SELECT\", {1, \"a\"}}", proxy.AS_GetRecords("clientes", -1, out cuenta, 0, "SELECT", ref parametros, ref owner));
            Assert.Equal(2, cuenta);
        }

        [Fact]
        public void AS_ApplyUpdates() {
            byte[] delta = { 1, 2, 3 };
            // The server returns Delta unchanged and counts one error for any non-null Delta.
            Assert.Equal(delta, proxy.AS_ApplyUpdates("clientes", delta, 0, out cuenta, ref owner));
            Assert.Equal(1, cuenta);
        }

        [Fact]
        public void AS_DataRequest() {
            // Texto quotes strings and prints other values with ToString.
            Assert.Equal("{\"x\", 2}", proxy.AS_DataRequest("clientes", new object[] { "x", 2 }));
        }

        [Fact]
        public void AS_GetProviderNames() {
            object parametros = DBNull.Value;
            // Provider names come only from calls that stored parameters in this session, so
            // AS_GetRecords has to run first.
            proxy.AS_GetRecords("clientes", -1, out cuenta, 0, "SELECT", ref parametros, ref owner);
            Assert.Equal("clientes", proxy.AS_GetProviderNames());
        }

        [Fact]
        public void AS_GetParams() {
            object parametros = 5;
            proxy.AS_GetRecords("clientes", -1, out cuenta, 0, "SELECT", ref parametros, ref owner);
            // Returns the text stored by the last AS_GetRecords for that provider; the lone 5 was
            // wrapped, so it reads {5}.
            Assert.Equal("{5}", proxy.AS_GetParams("clientes", ref owner));
        }

        [Fact]
        public void AS_RowRequest() {
            Assert.Equal("fila", proxy.AS_RowRequest("clientes", "fila", 3, ref owner));
            // The server sets OwnerData to RequestType, and the ref argument carries it back.
            Assert.Equal(3, owner);
        }

        [Fact]
        public void AS_Execute() {
            object parametros = 9;
            proxy.AS_Execute("nomina", "UPDATE", ref parametros, ref owner);
            Assert.Equal("UPDATE", owner);
            // Unlike AS_GetRecords, AS_Execute's Params is not wrapped, so 9 is stored and read
            // back as "9", not {9}.
            Assert.Equal("9", proxy.AS_GetParams("nomina", ref owner));
        }
#endregion

        [Fact]
        public void Generic() {
            // Generic echoes pDataIN into salida and returns its length.
            Assert.Equal(2, proxy.Generic(new object[] { "consulta", 7 }, out salida));
            Assert.Equal(new object[] { "consulta", 7 }, (object[])salida);
        }

        [Fact]
        public void BuscarFechaServidor() {
            // The server reports its own DateTime.Now, and the one-minute window on each side
            // absorbs the time the call takes.
            Assert.InRange(proxy.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas() {
            proxy.ActualizarSalidas("NOM001");
            Assert.Equal("Falta pStCodProg", Assert.Throws<COMException>(() => proxy.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void BuscarPathProgramaArreglo() {
            proxy.BuscarPathProgramaArreglo(new object[] { "NOM001" }, "/p", "A", "ana", out salida);
            // Each program name becomes name.exe followed by pStParams, pStTipUsua and pStCodUsua,
            // separated by spaces.
            Assert.Equal(new object[] { "NOM001.exe /p A ana" }, (object[])salida);
        }

        [Fact]
        public void GenerarRMT() {
            Assert.Equal(3, proxy.GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void AsignaEmpresa() {
            proxy.AsignaEmpresa(new object[] { "E01" });
            proxy.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error);
            // EjecutarSQL returns {user, company, first input item}, so index 1 holds the company
            // set earlier in the same session.
            Assert.Equal("E01", ((object[])salida)[1]);
        }

        [Fact]
        public void EjecutarSQL() {
            Assert.Equal(0, proxy.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "ana", null, "SELECT 1" }, (object[])salida);
            Assert.Equal("", error);
        }

        [Fact]
        public void Dispose_cierra_el_canal() {
            proxy.Dispose();
            // After Dispose, the proxy reports a call as a COMException.
            Assert.Throws<COMException>(() => proxy.Generic(new object[] { "x" }, out salida));
        }
    }
}
