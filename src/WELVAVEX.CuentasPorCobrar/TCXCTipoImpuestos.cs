/*
 * Looks up one tax-type record by company and id and maps it into a TRegCXCTipoImpuestos.
 * Consultar builds a top-1 query on CxC_TipoImpuestos filtered on both key columns, adds the
 * result table to the inherited _Data set and copies the ten selected columns of the first row.
 * Three outcomes reach the caller: a filled record, a default record when no row matches, or a
 * record whose MsgError holds the query's error when it fails to open. Only the failure path logs
 * through Metodos.Save_Msg.
 */
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using WELVAVEX.Mensajes;
using System;
using System.Collections.Generic;
using System.Data;

namespace WELVAVEX.CuentasPorCobrar
{
    public class TCXCTipoImpuestos : TManagerTable
    {
        public TRegCXCTipoImpuestos Cols { set; get; }
        public List<TRegCXCTipoImpuestos> ColsList { set; get; }

        public TCXCTipoImpuestos(Acceso_Generico pConexion) : base(pConexion)
        {
            this.Cols = new TRegCXCTipoImpuestos();
            this.ColsList = new List<TRegCXCTipoImpuestos>();
            MsgError = "";
        }

        public TRegCXCTipoImpuestos Consultar(int pEmpresa, int pId)
        {
            TRegCXCTipoImpuestos pReg = new TRegCXCTipoImpuestos();

            TQuery Qry = new TQuery(_Transaccion.Conexion);
            Qry.Top = 1;
            Qry.Selected(new TField("A", "Empresa"));
            Qry.Selected(new TField("A", "Id"));
            Qry.Selected(new TField("A", "Nombre"));
            Qry.Selected(new TField("A", "Tipo_Impuesto"));
            Qry.Selected(new TField("A", "Porcentaje"));
            Qry.Selected(new TField("A", "Cta_Contable"));
            Qry.Selected(new TField("A", "Centro_Costo"));
            Qry.Selected(new TField("A", "Fecha_Actualizacion"));
            Qry.Selected(new TField("A", "Usuario_Modifica"));
            Qry.Selected(new TField("A", "Usuario_Fecha_Actualiza"));
            Qry.From(new TFrom("CxC_TipoImpuestos", "A", true));
            Qry.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(pEmpresa));
            // Both filters apply together, so a row with the same Id under a different Empresa is
            // not returned.
            Qry.Where(new TField("A", "Id"), OperadoresFiltros.Igual, new TValue(pId));
            if (Qry.Open())
            {
                if (Qry.RowCount > 0)
                {
                    _Data.Tables.Add(Qry.Data);
                    DataRow Campos = _Data.Tables[0].Rows[0];
                    // Field<T> unboxes without conversion, so Porcentaje must come back as a
                    // decimal column and the int columns as int; a different stored type or a
                    // database NULL in any non-string column throws, and nothing here catches it.
                    pReg = new TRegCXCTipoImpuestos()
                    {
                        Empresa = Campos.Field<int>("Empresa"),
                        Id = Campos.Field<int>("Id"),
                        Nombre = Campos.Field<string>("Nombre"),
                        Tipo_Impuesto = Campos.Field<string>("Tipo_Impuesto"),
                        Porcentaje = Campos.Field<decimal>("Porcentaje"),
                        Cta_Contable = Campos.Field<int>("Cta_Contable"),
                        Centro_Costo = Campos.Field<int>("Centro_Costo"),
                        Fecha_Actualizacion = Campos.Field<DateTime>("Fecha_Actualizacion"),
                        Usuario_Modifica = Campos.Field<string>("Usuario_Modifica"),
                        Usuario_Fecha_Actualiza = Campos.Field<DateTime>("Usuario_Fecha_Actualiza"),
                    };
                }

            }
            else
            {
                Metodos.Save_Msg(this, Qry.MSG_Error, "Consultar");
                // An open failure returns a fresh record carrying only the error text, never the
                // partial result.
                pReg = new TRegCXCTipoImpuestos() { MsgError = Qry.MSG_Error };
            }
            Qry = null;
            return pReg;
        }

    }
}
