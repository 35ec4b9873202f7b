using System;
using System.IO;

namespace WELVAVEX.Mensajes
{
    /// <summary>
    /// Bitácora de mensajes del programa
    /// </summary>
    public static class Metodos
    {
        private static readonly Object _Bloqueo = new Object();

        /// <summary>
        /// Agrega una línea (fecha y hora, clase del objeto, método y mensaje) a la bitácora en la carpeta del programa
        /// </summary>
        public static void Save_Msg(Object pObjeto, String pMensaje, String pMetodo)
        {
            String vLinea = String.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}{4}",
                DateTime.Now, pObjeto.GetType().FullName, pMetodo, pMensaje, Environment.NewLine);
            lock (_Bloqueo)
            {
                File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "WELVAVEX.Mensajes.log"), vLinea);
            }
        }
    }
}
