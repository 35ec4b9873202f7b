using System;
using System.Data;
using WELVAVEX.AccesoDatos;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Transacción de una tabla: la conexión sobre la que trabaja
    /// </summary>
    public class TTransaccion
    {
        public Acceso_Generico Conexion { get; }

        public TTransaccion(Acceso_Generico pConexion)
        {
            Conexion = pConexion;
        }
    }

    /// <summary>
    /// Base de las clases de tablas: conexión, datos leídos y mensaje de error
    /// </summary>
    public class TManagerTable
    {
        public String MsgError { get; set; }
        protected TTransaccion _Transaccion;
        protected DataSet _Data = new DataSet();
        protected Boolean _Eof = true;

        public TManagerTable(Acceso_Generico pConexion)
        {
            _Transaccion = new TTransaccion(pConexion);
        }

        /// <summary>
        /// Deja _Data sin tablas
        /// </summary>
        protected void Clear()
        {
            _Data.Tables.Clear();
        }
    }
}
