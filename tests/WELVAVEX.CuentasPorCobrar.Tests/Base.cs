using System;
using WELVAVEX.AccesoDatos;
using Xunit;

namespace WELVAVEX.CuentasPorCobrar.Tests
{
    /// <summary>
    /// Conexión y datos comunes de las pruebas; cada prueba trabaja en una empresa propia
    /// </summary>
    internal static class Base
    {
        public static Acceso_Generico Conexion()
        {
            // Each call opens a new Acceso_Generico. CXC_CONEXION, when set, replaces the local
            // default.
            return new Acceso_Generico(Environment.GetEnvironmentVariable("CXC_CONEXION")
                ?? "Host=localhost;Username=cxc;Password=cxc;Database=cxc");
        }

        /// <summary>
        /// Guarda el cliente pId de la empresa, con saldo acreedor 0
        /// </summary>
        public static TCXCClientes NuevoCliente(int pEmpresa, int pId, string pNombre = "Cliente")
        {
            TCXCClientes vClientes = new TCXCClientes(Conexion());
            vClientes.Cols.Empresa = pEmpresa;
            vClientes.Cols.ID = pId;
            vClientes.Cols.Nombre = pNombre;
            vClientes.Cols.Moneda = 1;
            // A failed setup throws with MsgError, so the test stops and shows the cause.
            if (!vClientes.Guardar())
            {
                throw new Exception(vClientes.MsgError);
            }
            return vClientes;
        }

        /// <summary>
        /// Saldo acreedor del cliente, leído con ListKey
        /// </summary>
        public static double SaldoAcreedor(int pEmpresa, int pId)
        {
            TCXCClientes vClientes = new TCXCClientes(Conexion());
            vClientes.Cols.Empresa = pEmpresa;
            vClientes.Cols.ID = pId;
            Assert.True(vClientes.ListKey(), vClientes.MsgError);
            // Saldo_Acreedor is a double, so callers compare it with whole numbers such as 175.
            return vClientes.Cols.Saldo_Acreedor;
        }

        /// <summary>
        /// Campos del documento pNumero de la empresa en la tabla
        /// </summary>
        public static object[] Fila(string pTabla, int pEmpresa, string pNumero, params string[] pCampos)
        {
            TQuery vQuery = new TQuery(Conexion());
            // Values come back in the order of pCampos, because ItemArray follows the order of
            // Selected.
            foreach (string vCampo in pCampos)
            {
                vQuery.Selected(new TField(vCampo));
            }
            vQuery.From(new TFrom(pTabla, "A"));
            vQuery.Where(new TField("Empresa"), OperadoresFiltros.Igual, new TValue(pEmpresa));
            vQuery.Where(new TField("Numero"), OperadoresFiltros.Igual, new TValue(pNumero));
            Assert.True(vQuery.Open(), vQuery.MSG_Error);
            // Takes the first matching row and throws if there is none.
            return vQuery.Data.Rows[0].ItemArray;
        }
    }
}
