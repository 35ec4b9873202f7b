/*
 * Holds one CXC_Cierres record as plain properties with no logic; the lowercase activo is a bool
 * that reads false until set, and the three dates default to DateTime.MinValue.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla CXC_Cierres
    /// </summary>
    public class TRegCXCCierres
    {
        public int Empresa { get; set; }
        public DateTime Fecha { get; set; }
        public string Tipo { get; set; }
        public string Usuario { get; set; }
        public bool activo { get; set; }
        public DateTime Fecha_Actualizacion { get; set; }
        public string Usuario_Modifica { get; set; }
        public DateTime Usuario_Fecha_Actualiza { get; set; }
    }
}
