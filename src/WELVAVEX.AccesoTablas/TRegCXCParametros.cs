/*
 * Holds one cxc_parametros record as plain properties; MsgError is an ordinary settable string
 * kept beside the table values.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla cxc_parametros
    /// </summary>
    public class TRegCXCParametros
    {
        public Int32 Empresa { get; set; }
        public String Usuario_Login_FE { get; set; }
        public String Usuario_Password_FE { get; set; }
        public Int32 Suc_Id_FE { get; set; }
        public Boolean Utiliza_FE { get; set; }
        public String URL_FE { get; set; }
        public Int32 Tipo_CABYS { get; set; }
        public String MsgError { get; set; }
    }
}
