/*
 * Database tests for TCXCClientes covering Guardar, ListKey, Modificar, Listar, Eliminar and
 * Next_Identity, with each test on its own company (101 to 105). Clients are built in Cols and
 * saved. They are then read back through a second TCXCClientes given only Empresa and ID, so each
 * assertion checks what reached the table rather than what stayed in memory.
 */
using System;
using System.Data;
using WELVAVEX.AccesoDatos;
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
            // The apostrophe checks that quoting keeps the name intact through save and read.
            vClientes.Cols.Nombre = "O'Brien Ltda";
            // Seconds are included so the read-back checks that the full time is kept, not just
            // the date.
            vClientes.Cols.Fecha_Ingreso = new DateTime(2026, 3, 4, 10, 20, 30);
            vClientes.Cols.Juridico = true;
            vClientes.Cols.Dia_Tramite = 15;
            vClientes.Cols.TipoPlazo = 2;
            vClientes.Cols.Limite_Credito = 1500.75m;
            // Porc_Dsc is a double while Limite_Credito is a decimal; both must come back exactly.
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
            // Nacional is never set, so it is expected to be stored as false.
            Assert.False(vLeido.Cols.Nacional);
            Assert.Equal(15, vLeido.Cols.Dia_Tramite);
            // Cuenta_Contado is never set and must read back as null, not an empty value.
            Assert.Null(vLeido.Cols.Cuenta_Contado);
            // TipoPlazo comes back as a short, so the expected value is cast to match.
            Assert.Equal((short)2, vLeido.Cols.TipoPlazo);
            Assert.Equal(1500.75m, vLeido.Cols.Limite_Credito);
            Assert.Equal(2.5, vLeido.Cols.Porc_Dsc);
            Assert.Equal(1, vLeido.Cols.Moneda);
        }

        [Fact]
        public void Modificar_cambia_el_cliente()
        {
            // NuevoCliente saves the client named "Cliente" with currency 1 and returns the object
            // still holding its key, so Modificar updates that same row.
            TCXCClientes vClientes = Base.NuevoCliente(102, 1);
            vClientes.Cols.Nombre = "Nuevo nombre";
            vClientes.Cols.Limite_Credito = 250m;
            Assert.True(vClientes.Modificar(), vClientes.MsgError);

            TCXCClientes vLeido = new TCXCClientes(Base.Conexion());
            vLeido.Cols.Empresa = 102;
            vLeido.Cols.ID = 1;
            Assert.True(vLeido.ListKey(), vLeido.MsgError);
            Assert.Equal("Nuevo nombre", vLeido.Cols.Nombre);
            Assert.Equal(250m, vLeido.Cols.Limite_Credito);
        }

        [Fact]
        public void Listar_filtra_y_avisa_cuando_no_hay_datos()
        {
            TCXCClientes vAna = Base.NuevoCliente(103, 1, "Ana");
            TCXCClientes vBeto = Base.NuevoCliente(103, 2, "Beto");
            // These fields are set on Beto only, so each filter below matches him alone.
            vBeto.Cols.Cedula = "1-111";
            vBeto.Cols.Numero = "N2";
            vBeto.Cols.Moneda = 2;
            Assert.True(vBeto.Modificar(), vBeto.MsgError);

            TCXCClientes vClientes = new TCXCClientes(Base.Conexion());
            // With only the company as filter, both clients are listed.
            Assert.True(vClientes.Listar(new ParamFilter { Empresa = 103 }), vClientes.MsgError);
            Assert.Equal(2, vClientes.ColsList.Count);
            foreach (ParamFilter vFiltro in new[]
            {
                new ParamFilter { Empresa = 103, Id = 2 },
                new ParamFilter { Empresa = 103, Nombre = "Beto" },
                new ParamFilter { Empresa = 103, Cedula = "1-111" },
                new ParamFilter { Empresa = 103, Numero = "N2" },
                new ParamFilter { Empresa = 103, Moneda = 2 },
            })
            {
                Assert.True(vClientes.Listar(vFiltro), vClientes.MsgError);
                Assert.Equal("Beto", Assert.Single(vClientes.ColsList).Nombre);
            }

            // Listar no cambia el registro en edición
            Assert.True(vAna.Listar(new ParamFilter { Empresa = 103, Id = 2 }), vAna.MsgError);
            Assert.Equal("Ana", vAna.Cols.Nombre);
            // No client is named "Carla", so Listar returns false with the no-data message.
            Assert.False(vClientes.Listar(new ParamFilter { Empresa = 103, Nombre = "Carla" }));
            Assert.Equal("No hay datos por mostrar", vClientes.MsgError);
        }

        [Fact]
        public void Eliminar_borra_el_cliente()
        {
            TCXCClientes vClientes = Base.NuevoCliente(104, 1);
            Assert.True(vClientes.Eliminar(), vClientes.MsgError);
            // After Eliminar, ListKey with the same key finds nothing.
            Assert.False(vClientes.ListKey());
        }

        [Fact]
        public void Next_Identity_da_la_mayor_identidad_de_la_empresa_mas_uno()
        {
            Base.NuevoCliente(105, 1);
            Base.NuevoCliente(105, 2);
            TQuery vQuery = new TQuery(Base.Conexion());
            // The highest Identidad of company 105 is read directly so the expected value doesn't
            // depend on how identities are numbered.
            vQuery.Selected(new TMax(new TField("Identidad"), "Maximo"));
            vQuery.From(new TFrom("CXC_Clientes", "A"));
            vQuery.Where(new TField("Empresa"), OperadoresFiltros.Igual, new TValue(105));
            Assert.True(vQuery.Open(), vQuery.MSG_Error);

            // Cliente nuevo, aún sin guardar
            TCXCClientes vClientes = new TCXCClientes(Base.Conexion());
            vClientes.Cols.Empresa = 105;
            vClientes.Cols.ID = 3;
            // Field<long> reads the MAX as a bigint; the next identity must be that maximum plus
            // one, whatever ID the unsaved client has.
            Assert.Equal(vQuery.Data.Rows[0].Field<long>("Maximo") + 1, vClientes.Next_Identity());
        }
    }
}
