using System;
using WELVAVEX.AccesoTablas;
using Xunit;

namespace WELVAVEX.CuentasPorCobrar.Tests
{
    public class ClientesTests
    {
        [Fact]
        public void Guardar_y_ListKey_devuelven_los_valores_guardados()
        {
            TCXCClientes vClientes = new TCXCClientes(Base.Conexion());
            vClientes.Cols.Empresa = 101;
            vClientes.Cols.ID = 7;
            vClientes.Cols.Numero = "C-7";
            vClientes.Cols.Nombre = "O'Brien Ltda";
            vClientes.Cols.Fecha_Ingreso = new DateTime(2026, 3, 4, 10, 20, 30);
            vClientes.Cols.Juridico = true;
            vClientes.Cols.Dia_Tramite = 15;
            vClientes.Cols.TipoPlazo = 2;
            vClientes.Cols.Limite_Credito = 1500.75m;
            vClientes.Cols.Porc_Dsc = 2.5;
            vClientes.Cols.Moneda = 1;
            Assert.True(vClientes.Guardar(), vClientes.MsgError);

            TCXCClientes vLeido = new TCXCClientes(Base.Conexion());
            vLeido.Cols.Empresa = 101;
            vLeido.Cols.ID = 7;
            Assert.True(vLeido.ListKey(), vLeido.MsgError);
            Assert.Equal("C-7", vLeido.Cols.Numero);
            Assert.Equal("O'Brien Ltda", vLeido.Cols.Nombre);
            Assert.Equal(new DateTime(2026, 3, 4, 10, 20, 30), vLeido.Cols.Fecha_Ingreso);
            Assert.True(vLeido.Cols.Juridico);
            Assert.False(vLeido.Cols.Nacional);
            Assert.Equal(15, vLeido.Cols.Dia_Tramite);
            Assert.Null(vLeido.Cols.Cuenta_Contado);
            Assert.Equal((short)2, vLeido.Cols.TipoPlazo);
            Assert.Equal(1500.75m, vLeido.Cols.Limite_Credito);
            Assert.Equal(2.5, vLeido.Cols.Porc_Dsc);
            Assert.Equal(1, vLeido.Cols.Moneda);
        }
    }
}
