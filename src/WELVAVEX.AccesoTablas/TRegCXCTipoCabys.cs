/*
 * Holds one CXC_TipoCABYS record as plain properties; Cabys_Impuesto_id is an int and MsgError an
 * ordinary settable string.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla CXC_TipoCABYS
    /// </summary>
    public class TRegCXCTipoCabys
    {
        public int Cabys_id { get; set; }
        public string Cabys_Nombre { get; set; }
        public int Cabys_Impuesto_id { get; set; }
        public string Usuario_Modifica { get; set; }
        public DateTime Usuario_Fecha_Actualiza { get; set; }
        public string MsgError { get; set; }
    }
}
