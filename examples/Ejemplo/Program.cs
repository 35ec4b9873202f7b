/*
 * Sets up a small receivables case on one connection: makes sure client 1 of company 1 exists,
 * saves a 1000 invoice, then saves a receipt that applies 400 to it. It then prints the invoice
 * and client balances. The first failure prints that object's MsgError through Fallo and returns
 * 1; a full run returns 0.
 */
using System;
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using WELVAVEX.CuentasPorCobrar;

namespace Ejemplo
{
    /// <summary>
    /// Ejemplo: un cliente, una factura para él y un recibo que paga parte de ella
    /// </summary>
    public static class Program
    {
        public static Int32 Main()
        {
            // The connection string comes from the CXC_CONEXION environment variable, and the
            // local default is used only when it is unset.
            Acceso_Generico vConexion = new Acceso_Generico(Environment.GetEnvironmentVariable("CXC_CONEXION")
                ?? "Host=localhost;Username=cxc;Password=cxc;Database=cxc");

            TCXCClientes vCliente = new TCXCClientes(vConexion);
            vCliente.Cols.Empresa = 1;
            vCliente.Cols.ID = 1;
            // ListKey is called with only Empresa and ID set. A false result is treated as a
            // missing client, which is then created with just those keys, a name and Moneda 1.
            if (!vCliente.ListKey())
            {
                vCliente.Cols = new TRegCXCClientes { Empresa = 1, ID = 1, Nombre = "Cliente de ejemplo", Moneda = 1 };
                if (!vCliente.Guardar())
                {
                    return Fallo(vCliente.MsgError);
                }
            }

            TCXCFactura vFactura = new TCXCFactura(vConexion);
            vFactura.Cols = new TRegCXCFactura { Empresa = 1, Cliente = 1, Fecha = DateTime.Today, FechaVencimiento = DateTime.Today.AddDays(30),
                Moneda = 1, Subtotal = 1000m, Monto = 1000m, Saldo = 1000m };
            if (!vFactura.Guardar())
            {
                return Fallo(vFactura.MsgError);
            }

            TCXCRecibo vRecibo = new TCXCRecibo(vConexion);
            // Numero is never set on the invoice here, so the receipt number, its concept and the
            // applied line all use whatever vFactura.Cols.Numero holds after Guardar.
            vRecibo.Cols = new TRegCXCRecibo { Empresa = 1, Numero = "R" + vFactura.Cols.Numero, Cliente = 1, Fecha = DateTime.Today,
                Moneda = 1, Monto = 400m, Concepto = "Abono a la factura " + vFactura.Cols.Numero };
            vRecibo.Cols.Facturas.Add(new TRegCXCReciboFacturas { Numero = vFactura.Cols.Numero, Monto = 400m });
            if (!vRecibo.Guardar())
            {
                return Fallo(vRecibo.MsgError);
            }

            TRegCXCFactura vLeida = vFactura.Listar(new ParamFilter { Empresa = 1, Numero = vFactura.Cols.Numero, intTipo = 1 })[0];
            Console.WriteLine("Factura {0}: saldo {1:N2}", vLeida.Numero, vLeida.Saldo);
            if (!vCliente.ListKey())
            {
                return Fallo(vCliente.MsgError);
            }
            Console.WriteLine("Cliente {0}: saldo acreedor {1:N2}", vCliente.Cols.Nombre, vCliente.Cols.Saldo_Acreedor);
            return 0;
        }

        private static Int32 Fallo(String pMsgError)
        {
            Console.WriteLine("Error: " + pMsgError);
            return 1;
        }
    }
}
