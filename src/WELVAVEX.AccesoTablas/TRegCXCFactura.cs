/*
 * Holds one cxc_Facturas record as plain properties. The example fills company, client, dates,
 * Moneda and the 1000 amounts and leaves Numero unset before saving; it later reads Numero and
 * Saldo from a Listar result.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla cxc_Facturas
    /// </summary>
    public class TRegCXCFactura
    {
        public Int32 Empresa { get; set; }
        public String Numero { get; set; }
        public Int32 Cliente { get; set; }
        public Int32 Vendedor { get; set; }
        public Int32 Cobrador { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaVencimiento { get; set; }
        public Decimal Monto { get; set; }
        /// <summary>
        /// Amounts are decimal; the example saves Saldo equal to Monto, 1000, before any receipt is
        /// applied.
        /// </summary>
        public Decimal Saldo { get; set; }
        public Int32 Moneda { get; set; }
        public String Concepto { get; set; }
        public Int32 Sucursal { get; set; }
        public Int32 TipoDoc { get; set; }
        public Decimal Subtotal { get; set; }
        public Decimal Descuento { get; set; }
        public Decimal ImpVentas { get; set; }
        public String NumConsecutivo { get; set; }
        public String ClaveNumerica { get; set; }
        public Int32 Serie { get; set; }
        public Int32 Resolucion { get; set; }
        public String Factura_Numero { get; set; }
    }
}
