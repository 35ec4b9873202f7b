/*
 * Carries the optional filters passed to Listar. Unset numbers are 0, strings null and UsarLike
 * false; the example fills only Empresa, Numero and intTipo, and each Listar decides which
 * properties it applies.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Filtros de las consultas Listar
    /// </summary>
    public class ParamFilter
    {
        public Int32 Empresa { get; set; }
        public Int32 Id { get; set; }
        public String Numero { get; set; }
        public String NumConsecutivo { get; set; }
        public Int32 intTipo { get; set; }
        public Int32 TipoDoc { get; set; }
        public String Nombre { get; set; }
        public Boolean UsarLike { get; set; }
        public String Cedula { get; set; }
        public Int32 Moneda { get; set; }
        /// <summary>
        /// 1900-01-01 es "sin fecha"
        /// </summary>
        public DateTime Fecha { get; set; } = new DateTime(1900, 1, 1);
        public String Tipo { get; set; }
    }
}
