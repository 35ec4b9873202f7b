using System;
using System.Data;
using Npgsql;

namespace WELVAVEX.AccesoDatos
{
    /// <summary>
    /// Conexión a la base de datos PostgreSQL, hecha a partir de una cadena de conexión
    /// </summary>
    public class Acceso_Generico
    {
        private readonly NpgsqlConnection _Conexion;

        public Acceso_Generico(String pCadenaConexion)
        {
            _Conexion = new NpgsqlConnection(pCadenaConexion);
        }

        /// <summary>
        /// Ejecuta una sentencia; con pDatos llena esa tabla con el resultado y devuelve sus filas,
        /// sin ella devuelve las filas afectadas
        /// </summary>
        internal Int32 Ejecutar(String pSql, DataTable pDatos)
        {
            _Conexion.Open();
            try
            {
                using NpgsqlCommand vComando = new NpgsqlCommand(pSql, _Conexion);
                if (pDatos == null)
                {
                    return vComando.ExecuteNonQuery();
                }
                using NpgsqlDataReader vLector = vComando.ExecuteReader();
                for (Int32 i = 0; i < vLector.FieldCount; i++)
                {
                    pDatos.Columns.Add(vLector.GetName(i), vLector.GetFieldType(i));
                }
                while (vLector.Read())
                {
                    Object[] vValores = new Object[vLector.FieldCount];
                    vLector.GetValues(vValores);
                    pDatos.Rows.Add(vValores);
                }
                return pDatos.Rows.Count;
            }
            finally
            {
                _Conexion.Close();
            }
        }
    }
}
