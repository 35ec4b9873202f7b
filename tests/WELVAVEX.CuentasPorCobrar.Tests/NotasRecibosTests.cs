/*
 * Tests for credit and debit notes (TCXCNotaCredito) and receipts (TCXCRecibo), and how they move
 * invoice balances and the client's Saldo_Acreedor. ClienteConFacturas saves client 1 and its
 * invoices through FacturaTests.Factura, so the client's balance starts at the sum of the invoice
 * amounts. Invoice balances are read back by listing the invoice by number.
 */
using System;
using WELVAVEX.AccesoTablas;
using Xunit;

namespace WELVAVEX.CuentasPorCobrar.Tests
{
    public class NotasRecibosTests
    {
        /// <summary>
        /// Cliente 1 de la empresa con las facturas dadas por número y monto
        /// </summary>
        private static void ClienteConFacturas(int pEmpresa, params (string Numero, decimal Monto)[] pFacturas)
        {
            Base.NuevoCliente(pEmpresa, 1);
            foreach (var vFactura in pFacturas)
            {
                TCXCFactura vGuardar = FacturaTests.Factura(pEmpresa, vFactura.Numero, vFactura.Monto);
                Assert.True(vGuardar.Guardar(), vGuardar.MsgError);
            }
        }

        /// <summary>
        /// Every note refers to invoice F1 of client 1, with Estado 2 and Saldo equal to the
        /// amount; the TipoNota value is stored as an int.
        /// </summary>
        private static TCXCNotaCredito Nota(int pEmpresa, TipoNota pTipo, string pNumero, decimal pMonto, string pConsecutivo = null)
        {
            TCXCNotaCredito vNota = new TCXCNotaCredito(Base.Conexion());
            vNota.Cols.Empresa = pEmpresa;
            vNota.Cols.Tipo = (int)pTipo;
            vNota.Cols.Numero = pNumero;
            vNota.Cols.Factura = "F1";
            vNota.Cols.Cliente = 1;
            vNota.Cols.Fecha = new DateTime(2026, 12, 5);
            vNota.Cols.Monto = pMonto;
            vNota.Cols.Saldo = pMonto;
            vNota.Cols.Estado = 2;
            vNota.Cols.Moneda = 1;
            vNota.Cols.NumConsecutivo = pConsecutivo;
            return vNota;
        }

        private static decimal SaldoFactura(int pEmpresa, string pNumero)
        {
            // Indexing [0] throws if no invoice of that number exists.
            return new TCXCFactura(Base.Conexion()).Listar(new ParamFilter { Empresa = pEmpresa, Numero = pNumero })[0].Saldo;
        }

        [Fact]
        public void Nota_de_credito_se_aplica_a_su_factura()
        {
            ClienteConFacturas(601, ("F1", 100m));
            TCXCNotaCredito vNota = Nota(601, TipoNota.Credito, "N1", 30m);
            Assert.True(vNota.Guardar(), vNota.MsgError);

            // A credit of 30 lowers F1 from 100 to 70.
            Assert.Equal(70m, SaldoFactura(601, "F1"));
            // The client's balance drops by the same 30: 100 - 30 = 70.
            Assert.Equal(70, Base.SaldoAcreedor(601, 1));
            // The note is stored with Estado 2 and Saldo 0, not the 30 it was given.
            Assert.Equal(new object[] { 2, 0m }, Base.Fila("cxc_Notas", 601, "N1", "Estado", "Saldo"));
        }

        [Fact]
        public void Nota_de_debito_cambia_el_saldo_del_cliente_sin_aplicarse()
        {
            ClienteConFacturas(602, ("F1", 100m));
            TCXCNotaCredito vNota = Nota(602, TipoNota.Debito, "D1", 20m);
            Assert.True(vNota.Guardar(), vNota.MsgError);

            // A debit note leaves invoice F1 untouched at 100.
            Assert.Equal(100m, SaldoFactura(602, "F1"));
            // The client's balance is still expected to drop by 20: 100 - 20 = 80.
            Assert.Equal(80, Base.SaldoAcreedor(602, 1));
            // The debit note keeps its full Saldo of 20 and is stored with Estado 1.
            Assert.Equal(new object[] { 1, 20m }, Base.Fila("cxc_Notas", 602, "D1", "Estado", "Saldo"));
        }

        [Fact]
        public void Guardar_nota_rechaza_consecutivo_o_numero_del_mismo_tipo_repetido()
        {
            ClienteConFacturas(603, ("F1", 100m));
            Assert.True(Nota(603, TipoNota.Credito, "N1", 10m, "C1").Guardar());

            TCXCNotaCredito vMismoConsecutivo = Nota(603, TipoNota.Credito, "N2", 10m, "C1");
            Assert.False(vMismoConsecutivo.Guardar());
            Assert.Equal("El Consecutivo ya existe", vMismoConsecutivo.MsgError);
            TCXCNotaCredito vMismoNumero = Nota(603, TipoNota.Credito, "N1", 10m, "C2");
            Assert.False(vMismoNumero.Guardar());
            Assert.Equal("El número de nota ya existe", vMismoNumero.MsgError);
            // Only the first credit of 10 was applied: 100 - 10 = 90.
            Assert.Equal(90m, SaldoFactura(603, "F1"));

            // Number N1 is accepted again as a debit, so the repeat check only looks at notes of
            // the same type.
            Assert.True(Nota(603, TipoNota.Debito, "N1", 10m, "C3").Guardar());
            // The notes of company 603 are the credit N1 and the debit N1; the two rejected
            // credits were not saved.
            Assert.Equal(2, new TCXCNotaCredito(Base.Conexion()).Listar(new ParamFilter { Empresa = 603 }).Count);
        }

        [Fact]
        public void Listar_notas_filtra_por_numero_consecutivo_y_tipo()
        {
            ClienteConFacturas(604, ("F1", 100m));
            Assert.True(Nota(604, TipoNota.Credito, "N1", 10m, "C1").Guardar());
            Assert.True(Nota(604, TipoNota.Debito, "N2", 10m, "C2").Guardar());
            TCXCNotaCredito vNotas = new TCXCNotaCredito(Base.Conexion());

            Assert.Equal(2, vNotas.Listar(new ParamFilter { Empresa = 604 }).Count);
            // TipoDoc 4 selects only the debit note.
            Assert.Equal("N2", Assert.Single(vNotas.Listar(new ParamFilter { Empresa = 604, TipoDoc = 4 })).Numero);
            Assert.Equal("N1", Assert.Single(vNotas.Listar(new ParamFilter { Empresa = 604, NumConsecutivo = "C1" })).Numero);
            Assert.Single(vNotas.Listar(new ParamFilter { Empresa = 604, Numero = "N2" }));
            // TipoDoc 3 together with debit number N2 matches nothing.
            Assert.Empty(vNotas.Listar(new ParamFilter { Empresa = 604, Numero = "N2", TipoDoc = 3 }));
        }

        [Fact]
        public void Recibo_paga_dos_facturas_y_fija_su_estado()
        {
            // Client 1 starts with 100 + 50 = 150 in invoices.
            ClienteConFacturas(605, ("F1", 100m), ("F2", 50m));
            TCXCRecibo vRecibo = new TCXCRecibo(Base.Conexion());
            vRecibo.Cols.Empresa = 605;
            vRecibo.Cols.Numero = "R1";
            vRecibo.Cols.Cliente = 1;
            vRecibo.Cols.Fecha = new DateTime(2026, 12, 6);
            vRecibo.Cols.Monto = 130m;
            vRecibo.Cols.Saldo = 10m;
            vRecibo.Cols.Moneda = 1;
            vRecibo.Cols.Facturas.Add(new TRegCXCReciboFacturas { Numero = "F1", Monto = 100m });
            vRecibo.Cols.Facturas.Add(new TRegCXCReciboFacturas { Numero = "F2", Monto = 20m });
            // The receipt of 130 pays 100 to F1 and 20 to F2, with its own Saldo of 10.
            Assert.True(vRecibo.Guardar(), vRecibo.MsgError);

            Assert.Equal(0m, SaldoFactura(605, "F1"));
            Assert.Equal(30m, SaldoFactura(605, "F2"));
            // The expected balance is 150 + 130 = 280.
            Assert.Equal(280, Base.SaldoAcreedor(605, 1));
            // The receipt that keeps Saldo 10 is stored with Estado 1.
            Assert.Equal(new object[] { 1, 10m }, Base.Fila("cxc_Recibos", 605, "R1", "Estado", "Saldo"));

            // A fresh record has no date, currency 0 and Saldo 0; it pays the remaining 30 of F2.
            vRecibo.Cols = new TRegCXCRecibo { Empresa = 605, Numero = "R2", Cliente = 1, Monto = 30m };
            vRecibo.Cols.Facturas.Add(new TRegCXCReciboFacturas { Numero = "F2", Monto = 30m });
            Assert.True(vRecibo.Guardar(), vRecibo.MsgError);
            Assert.Equal(0m, SaldoFactura(605, "F2"));
            // This receipt, with Saldo 0, is stored with Estado 2.
            Assert.Equal(new object[] { 2, 0m }, Base.Fila("cxc_Recibos", 605, "R2", "Estado", "Saldo"));
        }
    }
}
