/*
 * Holds one CxC_TipoImpuestos record as plain properties with no logic; MsgError sits beside the
 * table values as a settable string.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla CxC_TipoImpuestos
    /// </summary>
    public class TRegCXCTipoImpuestos
    {
        public int Empresa { get; set; }
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Tipo_Impuesto { get; set; }
        /// <summary>
        /// Porcentaje is decimal and reads 0 until set, like the int Empresa and Id.
        /// </summary>
        public decimal Porcentaje { get; set; }
        public int Cta_Contable { get; set; }
        public int Centro_Costo { get; set; }
        public DateTime Fecha_Actualizacion { get; set; }
        public string Usuario_Modifica { get; set; }
        public DateTime Usuario_Fecha_Actualiza { get; set; }
        public string MsgError { get; set; }
    }
}
