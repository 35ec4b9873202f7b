/*
 * Holds one cxc_Notas record as plain properties with no logic, laid out much like TRegCXCFactura.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla cxc_Notas
    /// </summary>
    public class TRegCXCNota
    {
        public Int32 Empresa { get; set; }
        public Int32 Tipo { get; set; }
        public String Numero { get; set; }
        /// <summary>
        /// Factura is a String, the same type as TRegCXCFactura.Numero.
        /// </summary>
        public String Factura { get; set; }
        public Int32 Cliente { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaVencimiento { get; set; }
        public Decimal Monto { get; set; }
        public Decimal Saldo { get; set; }
        public Int32 Estado { get; set; }
        public Int32 Moneda { get; set; }
        public Int32 Sucursal { get; set; }
        /// <summary>
        /// Spellings differ from the invoice record, with IDTipoDoc against TipoDoc and SubTotal
        /// against Subtotal, so code copying between the two must name each property.
        /// </summary>
        public Int32 IDTipoDoc { get; set; }
        public Decimal SubTotal { get; set; }
        public Decimal Descuento { get; set; }
        public Decimal ImpVentas { get; set; }
        public String NumConsecutivo { get; set; }
        public String ClaveNumerica { get; set; }
        public Int32 Serie { get; set; }
        public Int32 Resolucion { get; set; }
    }
}
