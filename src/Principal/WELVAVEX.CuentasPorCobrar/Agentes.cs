/*
 * Data access for the cxc_Agentes table, built on the TManagerTable base that supplies the
 * connection transaction, the _Data DataSet, Clear and MsgError. Listar turns optional filters in
 * a ParamFilter into a TQuery, copies the rows into _Data and maps each row to a TRegCXCAgentes in
 * ColsList. Next_Identity proposes the next ID within the company held in Cols.Empresa, so Cols
 * must be filled before it is called. Failures come back as false or -1, with the reason in
 * MsgError and, for query or exception errors, logged through Metodos.Save_Msg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELVAVEX.AccesoTablas;
using WELVAVEX.AccesoDatos;
using System.Data;
using WELVAVEX.Mensajes;
namespace WELVAVEX.CuentasPorCobrar
{
    public class TCXCAgentes : TManagerTable
    {
        #region Atributos
        /// <summary>
        /// Current single record; Next_Identity reads its Empresa, and Record_Load writes into it.
        /// </summary>
        public TRegCXCAgentes Cols { get; set; }
        /// <summary>
        /// Replaced by a fresh list on each successful Listar, so entries from earlier calls never
        /// accumulate.
        /// </summary>
        public List<TRegCXCAgentes> ColsList { get; set; }
        #endregion
        #region Constructores
        /// <summary>
        /// Cols, ColsList and MsgError start non-null, so callers can read them before any query
        /// has run.
        /// </summary>
        public TCXCAgentes(Acceso_Generico pConexion) : base(pConexion) {
            Cols = new TRegCXCAgentes();
            ColsList = new List<TRegCXCAgentes>();
            this.MsgError = "";
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Returns true only when the query opens and yields at least one row; on an empty result
        /// MsgError gets a fixed text and nothing is logged, while query errors and exceptions are
        /// both logged and copied to MsgError.
        /// </summary>
        public bool Listar(ParamFilter pParam)
        {
            try
            {
                TQuery _Consulta = new TQuery(this._Transaccion.Conexion);
                _Consulta.Selected(new TField("A", "ID"));
                _Consulta.Selected(new TField("A", "Empresa"));
                _Consulta.Selected(new TField("A", "Tipo"));
                _Consulta.Selected(new TField("A", "Codigo"));
                _Consulta.Selected(new TField("A", "Nombre1"));
                _Consulta.Selected(new TField("A", "Nombre"));
                _Consulta.Selected(new TField("A", "Apellido1"));
                _Consulta.Selected(new TField("A", "Apellido2"));
                _Consulta.Selected(new TField("A", "Comision_Venta"));
                _Consulta.Selected(new TField("A", "Comision_Cobro"));
                _Consulta.Selected(new TField("A", "Moneda"));
                _Consulta.Selected(new TField("A", "Comentario"));
                _Consulta.Selected(new TField("A", "PasaFacturas"));
                _Consulta.Selected(new TField("A", "Fecha_Actualizacion"));
                _Consulta.Selected(new TField("A", "Usuario_Modifica"));
                _Consulta.Selected(new TField("A", "Usuario_Fecha_Actualiza"));
                _Consulta.Selected(new TField("A", "Tipo_Identificacion"));
                _Consulta.Selected(new TField("A", "Cedula"));

                _Consulta.From(new TFrom("cxc_Agentes", "A"));
                
                // Numeric filters use zero or less as "not given", so an Id of 0 adds no condition
                // on ID.
                if (pParam.Id > 0)
                    _Consulta.Where(new TField("A", "ID"), OperadoresFiltros.Igual, new TValue(pParam.Id));

                if (pParam.Empresa > 0)
                    _Consulta.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(pParam.Empresa));

                // Null and empty string both mean no name filter.
                if (pParam.Nombre != null && pParam.Nombre != "")
                {
                    // With UsarLike the name goes in as a TConjunto under the Like operator;
                    // otherwise it must match exactly.
                    if (pParam.UsarLike)
                        _Consulta.Where(new TField("A", "Nombre"), OperadoresFiltros.Like, new TConjunto(pParam.Nombre));
                    else
                        _Consulta.Where(new TField("A", "Nombre"), OperadoresFiltros.Igual, new TValue(pParam.Nombre));
                }

                // Only an exact match on Cedula is supported.
                if ((pParam.Cedula != null && pParam.Cedula != ""))
                    _Consulta.Where(new TField("A", "Cedula"), OperadoresFiltros.Igual, new TValue(pParam.Cedula));

                if (pParam.Moneda > 0)
                    _Consulta.Where(new TField("A", "Moneda"), OperadoresFiltros.Igual, new TValue(pParam.Moneda));


                if (_Consulta.Open())
                {
                    if (_Consulta.RowCount > 0)
                    {
                        _Eof = false;
                        // Clear runs before the new table is added, so the result sits at index 0,
                        // which is the table Record_Load_List reads.
                        this.Clear();                        
                        _Data.Tables.Add(_Consulta.Data);
                        this.Record_Load_List();
                        return true;
                    }
                    else
                    {
                        this.MsgError = "No hay datos por mostrar";
                        return false;
                    }
                }
                else
                {
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "Listar");
                    this.MsgError = _Consulta.MSG_Error;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Listar");
                this.MsgError = ex.Message;
                return false;
            }
        }

        #region Metodos Privados (helpers)
        /// <summary>
        /// Maps every row of _Data.Tables[0] into ColsList through Record_Col.
        /// </summary>
        private void Record_Load_List()
        {
            ColsList = new List<TRegCXCAgentes>();
            foreach (DataRow Item in _Data.Tables[0].Rows)
            {
                ColsList.Add(Record_Col(Item));
            }
        }

        /// <summary>
        /// Loads only the first row of _Data.Tables[0] into Cols.
        /// </summary>
        private void Record_Load()
        {
            this.Cols = Record_Col(_Data.Tables[0].Rows[0]);
        }

        /// <summary>
        /// Non-nullable Field&lt;int&gt;, Field&lt;bool&gt; and Field&lt;DateTime&gt; calls need
        /// those columns to hold values; a DBNull there throws, and Listar's catch turns that into
        /// a false result. String columns may be null.
        /// </summary>
        private TRegCXCAgentes Record_Col(DataRow pItem)
        {                       
            
            TRegCXCAgentes Cols = new TRegCXCAgentes();
            Cols.ID = pItem.Field<int>("ID");
            Cols.Empresa = pItem.Field<int>("Empresa");
            Cols.Tipo = pItem.Field<int>("Tipo");
            Cols.Codigo = pItem.Field<string>("Codigo");
            Cols.Nombre1 = pItem.Field<string>("Nombre1");
            Cols.Apellido1 = pItem.Field<string>("Apellido1");
            Cols.Apellido2 = pItem.Field<string>("Apellido2");
            Cols.Usuario_Modifica = pItem.Field<string>("Usuario_Modifica");
            Cols.Tipo_Identificacion = pItem.Field<string>("Tipo_Identificacion");
            Cols.Nombre = pItem.Field<string>("Nombre");
            Cols.Cedula = pItem.Field<string>("Cedula");
            Cols.Comision_Venta = pItem.Field<bool>("Comision_Venta");
            Cols.Comision_Cobro = pItem.Field<bool>("Comision_Cobro");
            Cols.Moneda = pItem.Field<int>("Moneda");
            Cols.Comentario = pItem.Field<string>("Comentario");
            Cols.PasaFacturas = pItem.Field<bool>("PasaFacturas");
            Cols.Fecha_Actualizacion = pItem.Field<DateTime>("Fecha_Actualizacion");
            Cols.Usuario_Fecha_Actualiza = pItem.Field<DateTime>("Usuario_Fecha_Actualiza");
            return Cols;
        }
        #endregion

        /// <summary>
        /// No try/catch here, so exceptions thrown by the query reach the caller instead of
        /// becoming -1.
        /// </summary>
        public long Next_Identity()
        {
            long pID = -1;

                TQuery _Consulta = new TQuery(this._Transaccion.Conexion);
                _Consulta.Selected(new TMax(new TField("A", "ID"), "Maximo"));
                _Consulta.From(new TFrom("cxc_Agentes", "A"));
                // Scopes the maximum to Cols.Empresa, so IDs are numbered per company; Empresa
                // must be set beforehand.
                _Consulta.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));

                // MAX over no matching rows comes back as a null "Maximo": a company with no
                // agents starts at 1.
                if (_Consulta.Open())
                {                    
                        if (_Consulta.Data.Rows[0].IsNull("Maximo"))
                        {
                            pID = 1;
                }
                        else
                        {
                            // For example, a stored maximum of 41 yields 42.
                            pID = Convert.ToInt64(_Consulta.Data.Rows[0]["Maximo"]) + 1;
                        }
                }
                else
                {
                    // When the query fails, pID stays -1 and the message is logged under the
                    // "List" label.
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "List");
                    this.MsgError = _Consulta.MSG_Error;
                }

            return pID;
        }
        #endregion
    }
}
