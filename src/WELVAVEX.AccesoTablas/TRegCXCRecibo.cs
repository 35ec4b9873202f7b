using System;
using System.Collections.Generic;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla cxc_Recibos, con las facturas que paga
    /// </summary>
    public class TRegCXCRecibo
    {
        public int Empresa { get; set; }
        public string Numero { get; set; }
        public int Cliente { get; set; }
        public int Cobrador { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Monto { get; set; }
        public string Concepto { get; set; }
        public decimal Saldo { get; set; }
        public int Moneda { get; set; }
        public int Sucursal { get; set; }
        public List<TRegCXCReciboFacturas> Facturas { get; set; } = new List<TRegCXCReciboFacturas>();
    }

    /// <summary>
    /// Factura que paga un recibo y el monto que se le aplica
    /// </summary>
    public class TRegCXCReciboFacturas
    {
        public string Numero { get; set; }
        public decimal Monto { get; set; }
    }
}
