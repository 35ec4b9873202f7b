/*
 * Tests for TCXCFactura: numbering on save, rejection of repeated numbers or consecutives, the
 * filters in Listar, and ActualizarFacturaFE. Each test first saves client 1 of its own company
 * and checks that client's Saldo_Acreedor after the invoices. Stored columns that TCXCFactura
 * derives itself are read back through Base.Fila.
 */
using System;
using WELVAVEX.AccesoTablas;
using Xunit;

namespace WELVAVEX.CuentasPorCobrar.Tests
{
    public class FacturaTests
    {
        /// <summary>
        /// Builds an unsaved invoice for client 1, dated December 1, with Saldo equal to the
        /// amount, Subtotal equal to amount minus sales tax, and Descuento fixed at 5;
        /// NotasRecibosTests uses it too.
        /// </summary>
        internal static TCXCFactura Factura(int pEmpresa, string pNumero, decimal pMonto, string pConsecutivo = null, decimal pImpVentas = 0)
        {
            TCXCFactura vFactura = new TCXCFactura(Base.Conexion());
            vFactura.Cols.Empresa = pEmpresa;
            vFactura.Cols.Numero = pNumero;
            vFactura.Cols.Cliente = 1;
            vFactura.Cols.Fecha = new DateTime(2026, 12, 1);
            vFactura.Cols.Monto = pMonto;
            vFactura.Cols.Saldo = pMonto;
            vFactura.Cols.Subtotal = pMonto - pImpVentas;
            vFactura.Cols.Descuento = 5;
            vFactura.Cols.ImpVentas = pImpVentas;
            vFactura.Cols.Moneda = 1;
            vFactura.Cols.NumConsecutivo = pConsecutivo;
            return vFactura;
        }

        /// <summary>
        /// Derived columns read back with Base.Fila, in the order of the expected arrays below.
        /// </summary>
        private static readonly string[] Campos =
            { "Tipo", "Estado", "Concepto", "Subtotal_Gravado", "Subtotal_Exento", "Descuento_Exento", "Clave_Numerica" };

        [Fact]
        public void Guardar_numera_guarda_y_sube_el_saldo_acreedor()
        {
            Base.NuevoCliente(501, 1);
            // A null number lets Guardar assign one; the expected numbers are "1" and then "2".
            TCXCFactura vPrimera = Factura(501, null, 100m);
            Assert.True(vPrimera.Guardar(), vPrimera.MsgError);
            TCXCFactura vSegunda = Factura(501, null, 50m, null, 6.5m);
            Assert.True(vSegunda.Guardar(), vSegunda.MsgError);
            TCXCFactura vPropia = Factura(501, "F-9", 25m);
            Assert.True(vPropia.Guardar(), vPropia.MsgError);

            Assert.Equal("1", vPrimera.Cols.Numero);
            Assert.Equal("2", vSegunda.Cols.Numero);
            // No tax: the whole 100 goes to Subtotal_Exento, the discount of 5 to
            // Descuento_Exento, Subtotal_Gravado is 0, with Tipo 1, Estado 3 and no numeric key.
            Assert.Equal(new object[] { 1, 3, "Factura ingresada a través de API", 0m, 100m, 5m, DBNull.Value },
                Base.Fila("cxc_facturas", 501, "1", Campos));
            // With 6.5 tax, Subtotal 50 - 6.5 = 43.5 goes to Subtotal_Gravado, and both the exempt
            // subtotal and exempt discount are 0.
            Assert.Equal(new object[] { 1, 3, "Factura ingresada a través de API", 43.5m, 0m, 0m, DBNull.Value },
                Base.Fila("cxc_facturas", 501, "2", Campos));
            Assert.Single(vPropia.Listar(new ParamFilter { Empresa = 501, Numero = "F-9" }));
            // The client's balance rises by every saved invoice: 100 + 50 + 25 = 175.
            Assert.Equal(175, Base.SaldoAcreedor(501, 1));
        }

        [Fact]
        public void Guardar_rechaza_consecutivo_o_numero_repetido_sin_guardar()
        {
            Base.NuevoCliente(502, 1);
            Assert.True(Factura(502, "A", 10m, "0010001").Guardar());

            TCXCFactura vMismoConsecutivo = Factura(502, "B", 10m, "0010001");
            Assert.False(vMismoConsecutivo.Guardar());
            Assert.Equal("El Consecutivo ya existe", vMismoConsecutivo.MsgError);
            // A new consecutive with an existing number, so the number check is what rejects it.
            TCXCFactura vMismoNumero = Factura(502, "A", 10m, "0010002");
            Assert.False(vMismoNumero.Guardar());
            Assert.Equal("El número de factura ya existe", vMismoNumero.MsgError);

            Assert.Single(new TCXCFactura(Base.Conexion()).Listar(new ParamFilter { Empresa = 502 }));
            // Only the first invoice counts; neither rejected save changed the balance of 10.
            Assert.Equal(10, Base.SaldoAcreedor(502, 1));
        }

        [Fact]
        public void Listar_filtra_por_numero_consecutivo_y_tipo()
        {
            Base.NuevoCliente(503, 1);
            Assert.True(Factura(503, "A", 10m, "C1").Guardar());
            Assert.True(Factura(503, "B", 20m, "C2").Guardar());
            TCXCFactura vFacturas = new TCXCFactura(Base.Conexion());

            // Both invoices are expected to be of type 1; type 2 finds none.
            Assert.Equal(2, vFacturas.Listar(new ParamFilter { Empresa = 503, intTipo = 1 }).Count);
            TRegCXCFactura vPorConsecutivo = Assert.Single(vFacturas.Listar(new ParamFilter { Empresa = 503, NumConsecutivo = "C2" }));
            Assert.Equal(("B", 1, 20m, 503), (vPorConsecutivo.Numero, vPorConsecutivo.Cliente, vPorConsecutivo.Saldo, vPorConsecutivo.Empresa));
            Assert.Single(vFacturas.Listar(new ParamFilter { Empresa = 503, Numero = "A" }));
            Assert.Empty(vFacturas.Listar(new ParamFilter { Empresa = 503, intTipo = 2 }));
        }

        [Fact]
        public void ActualizarFacturaFE_escribe_consecutivo_y_clave_o_falla_sin_factura()
        {
            Base.NuevoCliente(504, 1);
            Assert.True(Factura(504, "A", 10m).Guardar());

            TCXCFactura vFE = new TCXCFactura(Base.Conexion());
            vFE.Cols.Empresa = 504;
            vFE.Cols.Numero = "A";
            vFE.Cols.NumConsecutivo = "00100001010000000001";
            vFE.Cols.ClaveNumerica = "50601122600310123456700100001010000000001100000001";
            // Writes the consecutive and numeric key into the existing invoice found by company
            // and number.
            Assert.True(vFE.ActualizarFacturaFE(), vFE.MsgError);
            Assert.Single(vFE.Listar(new ParamFilter { Empresa = 504, NumConsecutivo = "00100001010000000001" }));
            Assert.Equal("50601122600310123456700100001010000000001100000001", Base.Fila("cxc_facturas", 504, "A", "Clave_Numerica")[0]);

            vFE.Cols.Numero = "NO-EXISTE";
            // No invoice has this number, so the update fails with the FE error message.
            Assert.False(vFE.ActualizarFacturaFE());
            Assert.Equal("Error al actualizar datos de FE en Factura de CxC.", vFE.MsgError);
        }
    }
}
