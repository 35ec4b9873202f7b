/*
 * Reads the cxc_parametros settings row for one company. Consultar selects at most one row by
 * Empresa and maps its columns into a new TRegCXCParametros. When no row is found, an empty record
 * is returned. When the query fails, the error is put in the returned record's own MsgError rather
 * than in this manager's MsgError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using WELVAVEX.Mensajes;

namespace WELVAVEX.CuentasPorCobrar
{
    public class TCXCParametros : WELVAVEX.AccesoTablas.TManagerTable
    {
        /// <summary>
        /// Propiedad
        /// <para>Objeto de tipo TRegCXCParametros</para>
        /// Determina la estructura de los campos de la tabla cxc_parametros
        /// </summary>
        public WELVAVEX.AccesoTablas.TRegCXCParametros Cols { get; set; }

        /// <summary>
        /// Propiedad
        /// <para>Lista de objetos de tipo TRegCXCParametros</para>
        /// </summary>
        public List<WELVAVEX.AccesoTablas.TRegCXCParametros> ColsList { get; set; }
        public TCXCParametros(Acceso_Generico pConexion) : base(pConexion)
        {
            this.Cols = new WELVAVEX.AccesoTablas.TRegCXCParametros();
            this.ColsList = new List<WELVAVEX.AccesoTablas.TRegCXCParametros>();
            MsgError = "";
        }

        #region Metodos
        /// <summary>
        /// Field&lt;Int32&gt; and Field&lt;Boolean&gt; throw when a column is null, while the
        /// string columns may come back null. Callers should check the returned record's MsgError
        /// to tell a failed query apart from a missing row.
        /// </summary>
        public WELVAVEX.AccesoTablas.TRegCXCParametros Consultar(int pEmpresa)
        {
            WELVAVEX.AccesoTablas.TRegCXCParametros vDatos = new WELVAVEX.AccesoTablas.TRegCXCParametros();
            TQuery vQuery = new TQuery(this._Transaccion.Conexion);
            // Top 1 returns a single row even if several rows exist for the company.
            vQuery.Top = 1;
            vQuery.Selected(new TField("A", "Empresa"));
            vQuery.Selected(new TField("A", "Usuario_Login_FE"));
            vQuery.Selected(new TField("A", "Usuario_Password_FE"));
            vQuery.Selected(new TField("A", "Suc_Id_FE"));
            vQuery.Selected(new TField("A", "Utiliza_FE"));
            vQuery.Selected(new TField("A", "URL_FE"));
            vQuery.Selected(new TField("A", "Tipo_CABYS"));
            vQuery.From(new TFrom("cxc_parametros", "A", true));
            vQuery.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(pEmpresa));
            if (vQuery.Open())
            {
                if (vQuery.RowCount > 0)
                {
                    // The result table is added to the inherited _Data, and the values are read
                    // from that DataSet's first table.
                    this._Data.Tables.Add(vQuery.Data);
                    DataRow vRow = this._Data.Tables[0].Rows[0];
                    vDatos = new TRegCXCParametros
                    {
                        Empresa = vRow.Field<Int32>("Empresa"),
                        Usuario_Login_FE = vRow.Field<String>("Usuario_Login_FE"),
                        Usuario_Password_FE = vRow.Field<String>("Usuario_Password_FE"),
                        Suc_Id_FE = vRow.Field<Int32>("Suc_Id_FE"),
                        Utiliza_FE = vRow.Field<Boolean>("Utiliza_FE"),
                        URL_FE = vRow.Field<String>("URL_FE"),
                        Tipo_CABYS = vRow.Field<Int32>("Tipo_CABYS"),
                    };
                }
            }
            else
            {
                Metodos.Save_Msg(this, vQuery.MSG_Error, nameof(Consultar));
                vDatos = new TRegCXCParametros
                {
                    MsgError = vQuery.MSG_Error
                };
            }
            return vDatos;
        }
        #endregion
    }
}
