/*
 * Looks up a single CABYS type record by Cabys_id and maps it into a TRegCXCTipoCabys. Consultar
 * builds a top-1 query on CXC_TipoCABYS, adds the result table to the inherited _Data set and
 * copies the five selected columns of the first row. The caller gets a filled record, a default
 * record when no row matches, or a record carrying MsgError when the query fails to open.
 */
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using WELVAVEX.Mensajes;
using System;
using System.Collections.Generic;
using System.Data;

namespace WELVAVEX.CuentasPorCobrar
{
    public class TCXCTipoCabys : TManagerTable
    {
        public TRegCXCTipoCabys Cols { set; get; }
        public List<TRegCXCTipoCabys> ColsList { set; get; }

        public TCXCTipoCabys(Acceso_Generico pConexion) : base(pConexion)
        {
            this.Cols = new TRegCXCTipoCabys();
            this.ColsList = new List<TRegCXCTipoCabys>();
            MsgError = "";
        }

        public TRegCXCTipoCabys Consultar(int pCabys_id)
        {
            TRegCXCTipoCabys pReg = new TRegCXCTipoCabys();

            TQuery Qry = new TQuery(_Transaccion.Conexion);
            Qry.Top = 1;
            Qry.Selected(new TField("A", "Cabys_id"));
            Qry.Selected(new TField("A", "Cabys_Nombre"));
            Qry.Selected(new TField("A", "Cabys_Impuesto_id"));
            Qry.Selected(new TField("A", "Usuario_Modifica"));
            Qry.Selected(new TField("A", "Usuario_Fecha_Actualiza"));
            Qry.From(new TFrom("CXC_TipoCABYS", "A", true));
            Qry.Where(new TField("A", "Cabys_id"), OperadoresFiltros.Igual, new TValue(pCabys_id));
            if (Qry.Open())
            {
                // When no row matches, pReg stays a default record with no MsgError set.
                if (Qry.RowCount > 0)
                {
                    _Data.Tables.Add(Qry.Data);
                    DataRow Campos = _Data.Tables[0].Rows[0];
                    // Field<int> and Field<DateTime> throw InvalidCastException on a database
                    // NULL, and nothing here catches it; the string columns come back as null
                    // instead.
                    pReg = new TRegCXCTipoCabys()
                    {
                        Cabys_id = Campos.Field<int>("Cabys_id"),
                        Cabys_Nombre = Campos.Field<string>("Cabys_Nombre"),
                        Cabys_Impuesto_id = Campos.Field<int>("Cabys_Impuesto_id"),
                        Usuario_Modifica = Campos.Field<string>("Usuario_Modifica"),
                        Usuario_Fecha_Actualiza = Campos.Field<DateTime>("Usuario_Fecha_Actualiza"),
                    };
                }

            }
            else
            {
                Metodos.Save_Msg(this, Qry.MSG_Error, "Consultar");
                // Only this path sets MsgError on the returned record, which is how a caller can
                // tell an open failure from a missing row.
                pReg = new TRegCXCTipoCabys() { MsgError = Qry.MSG_Error };
            }
            Qry = null;
            return pReg;
        }

    }
}
