/*
 * Tests for the Consultar lookups of TCXCParametros, TCXCTipoCabys and TCXCTipoImpuestos. Each
 * test inserts one row, reads it back field by field, then looks up a key that has no row. For the
 * missing key it expects an empty record: zero key, null text and a null MsgError, so a missing
 * row is not reported as an error.
 */
using System;
using WELVAVEX.AccesoDatos;
using Xunit;

namespace WELVAVEX.CuentasPorCobrar.Tests
{
    /// <summary>
    /// Parámetros, CABYS y tipos de impuesto: ninguna clase los escribe, las pruebas guardan sus filas con TInsert
    /// </summary>
    public class ConsultasTests
    {
        /// <summary>
        /// One fixed timestamp is used for both writing and expecting, so the values compare
        /// exactly.
        /// </summary>
        private static readonly DateTime Fecha = new DateTime(2026, 6, 1, 8, 30, 0);

        /// <summary>
        /// Each (column, value) pair becomes one Into with a TValue literal, so values must be
        /// types TValue accepts.
        /// </summary>
        private static void Insertar(string pTabla, params (string Campo, object Valor)[] pValores)
        {
            TInsert vQuery = new TInsert(Base.Conexion());
            vQuery.Table = pTabla;
            foreach (var vValor in pValores)
            {
                vQuery.Into(vValor.Campo, new TValue(vValor.Valor));
            }
            Assert.True(vQuery.Execute(), vQuery.MSG_Error);
        }

        [Fact]
        public void Parametros_Consultar_devuelve_la_fila_o_un_registro_vacio()
        {
            // Parameters are keyed by company; 401 is used only here.
            Insertar("cxc_parametros", ("Empresa", 401), ("Usuario_Login_FE", "fe"), ("Usuario_Password_FE", "clave"),
                ("Suc_Id_FE", 3), ("Utiliza_FE", true), ("URL_FE", "http://localhost/fe"), ("Tipo_CABYS", 2));
            var vReg = new TCXCParametros(Base.Conexion()).Consultar(401);
            Assert.Equal((401, "fe", "clave", 3, true, "http://localhost/fe", 2),
                (vReg.Empresa, vReg.Usuario_Login_FE, vReg.Usuario_Password_FE, vReg.Suc_Id_FE, vReg.Utiliza_FE, vReg.URL_FE, vReg.Tipo_CABYS));

            var vVacio = new TCXCParametros(Base.Conexion()).Consultar(402);
            // Company 402 has no parameters: the record comes back empty with no error message.
            Assert.Equal((0, null, null), (vVacio.Empresa, vVacio.Usuario_Login_FE, vVacio.MsgError));
        }

        [Fact]
        public void TipoCabys_Consultar_devuelve_la_fila_o_un_registro_vacio()
        {
            // Consultar for CABYS takes only the CABYS id, with no company.
            Insertar("CXC_TipoCABYS", ("Cabys_id", 4011), ("Cabys_Nombre", "Servicios"), ("Cabys_Impuesto_id", 13),
                ("Usuario_Modifica", "ANA"), ("Usuario_Fecha_Actualiza", Fecha));
            var vReg = new TCXCTipoCabys(Base.Conexion()).Consultar(4011);
            Assert.Equal((4011, "Servicios", 13, "ANA", Fecha),
                (vReg.Cabys_id, vReg.Cabys_Nombre, vReg.Cabys_Impuesto_id, vReg.Usuario_Modifica, vReg.Usuario_Fecha_Actualiza));

            var vVacio = new TCXCTipoCabys(Base.Conexion()).Consultar(4012);
            // Id 4012 was never inserted, so the expected record is empty with a null MsgError.
            Assert.Equal((0, null, null), (vVacio.Cabys_id, vVacio.Cabys_Nombre, vVacio.MsgError));
        }

        [Fact]
        public void TipoImpuestos_Consultar_devuelve_la_fila_o_un_registro_vacio()
        {
            // The decimal 13.5 is written as 13.5 through the invariant culture, and Tipo_Impuesto
            // stays the text "01".
            Insertar("CxC_TipoImpuestos", ("Empresa", 403), ("Id", 1), ("Nombre", "IVA"), ("Tipo_Impuesto", "01"),
                ("Porcentaje", 13.5m), ("Cta_Contable", 2100), ("Centro_Costo", 7), ("Fecha_Actualizacion", Fecha),
                ("Usuario_Modifica", "ANA"), ("Usuario_Fecha_Actualiza", Fecha));
            // Tax types are looked up by company and Id together.
            var vReg = new TCXCTipoImpuestos(Base.Conexion()).Consultar(403, 1);
            Assert.Equal((403, 1, "IVA", "01", 13.5m, 2100, 7, Fecha, "ANA", Fecha),
                (vReg.Empresa, vReg.Id, vReg.Nombre, vReg.Tipo_Impuesto, vReg.Porcentaje, vReg.Cta_Contable,
                 vReg.Centro_Costo, vReg.Fecha_Actualizacion, vReg.Usuario_Modifica, vReg.Usuario_Fecha_Actualiza));

            // Same company but Id 2, which was never inserted.
            var vVacio = new TCXCTipoImpuestos(Base.Conexion()).Consultar(403, 2);
            Assert.Equal((0, null, null), (vVacio.Empresa, vVacio.Nombre, vVacio.MsgError));
        }
    }
}
