/*
 * Holds one cxc_Agentes record as plain settable properties with no logic; unset numbers read 0,
 * flags false and strings null.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla cxc_Agentes
    /// </summary>
    public class TRegCXCAgentes
    {
        public int ID { get; set; }
        public int Empresa { get; set; }
        public int Tipo { get; set; }
        public string Codigo { get; set; }
        public string Nombre1 { get; set; }
        public string Apellido1 { get; set; }
        public string Apellido2 { get; set; }
        public string Usuario_Modifica { get; set; }
        public string Tipo_Identificacion { get; set; }
        public string Nombre { get; set; }
        public string Cedula { get; set; }
        public bool Comision_Venta { get; set; }
        public bool Comision_Cobro { get; set; }
        public int Moneda { get; set; }
        public string Comentario { get; set; }
        public bool PasaFacturas { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime, so an unset one reads DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime Fecha_Actualizacion { get; set; }
        public DateTime Usuario_Fecha_Actualiza { get; set; }
    }
}
