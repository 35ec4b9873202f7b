/*
 * Data access for the CXC_Cierres table, whose rows are identified by the Empresa, Fecha and Tipo
 * triple. Guardar, Modificar, Eliminar and ListKey all take their values and that key from the
 * shared Cols record, so the caller fills Cols first and then calls one of them. Listar and
 * ListKey copy query results into _Data after Clear and map them through Record_Col into ColsList
 * or Cols. ObtenerUltimaFechaCierre and Ultima_Fecha_Cierre both find the latest Fecha for a
 * company and type: the first stores it in Cols, the second returns it, using a year-1900 date for
 * "none". Errors come back as false, -1 or that default date, with the text in MsgError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELVAVEX.AccesoTablas;
using WELVAVEX.AccesoDatos;
using System.Data;
using WELVAVEX.Mensajes;
using static WELVAVEX.AccesoTablas.Varios.Tipos;

namespace WELVAVEX.CuentasPorCobrar
{
    public class TCXCCierres : TManagerTable
    {
        #region Atributos
        /// <summary>
        /// Holds both the input (key and values) for write and key-lookup calls and the record
        /// loaded by ListKey or ObtenerUltimaFechaCierre.
        /// </summary>
        public TRegCXCCierres Cols { get; set; }
        /// <summary>
        /// Rebuilt from scratch by each successful Listar.
        /// </summary>
        public List<TRegCXCCierres> ColsList { get; set; }
        #endregion
        #region Constructores
        public TCXCCierres(Acceso_Generico pConexion) : base(pConexion) {
            Cols = new TRegCXCCierres();
            ColsList = new List<TRegCXCCierres>();
            this.MsgError = "";
        }
        #endregion
        #region Métodos

        /// <summary>
        /// Updates the row matching Cols' Empresa, Fecha and Tipo; the key columns themselves are
        /// never changed here.
        /// </summary>
        public bool Modificar()
        {
            try
            {
                bool re = true;

                TUpdate _Consulta = new TUpdate(this._Transaccion.Conexion);
                _Consulta.Table = "CXC_Cierres";
                _Consulta.SetValue("Usuario", new TValue(Cols.Usuario));
                _Consulta.SetValue("activo", new TValue(Cols.activo));
                _Consulta.SetValue("Fecha_Actualizacion", new TValue(Cols.Fecha_Actualizacion));
                _Consulta.SetValue("Usuario_Modifica", new TValue(Cols.Usuario_Modifica));
                // This timestamp comes from TGetDate rather than Cols, so a value placed in
                // Cols.Usuario_Fecha_Actualiza is not written.
                _Consulta.SetValue("Usuario_Fecha_Actualiza", new TGetDate());
                _Consulta.Where(new TField("Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));
                _Consulta.Where(new TField("Fecha"), OperadoresFiltros.Igual, new TValue(Cols.Fecha));
                _Consulta.Where(new TField("Tipo"), OperadoresFiltros.Igual, new TValue(Cols.Tipo));

                if (!_Consulta.Execute())
                {
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "Modificar");
                    this.MsgError = _Consulta.MSG_Error;
                    re = false;
                }
                
                // re stays true unless Execute reports failure, so true only means the statement
                // ran.
                return re;
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Modificar");
                this.MsgError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Deletes by the same three-column key as Modificar and ListKey, so all three must be set
        /// in Cols.
        /// </summary>
        public bool Eliminar()
        {
            try
            {
                bool re = true;

                TDelete _Consulta = new TDelete(this._Transaccion.Conexion);
                _Consulta.Table = "CXC_Cierres";                
                _Consulta.Where(new TField("Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));
                _Consulta.Where(new TField("Fecha"), OperadoresFiltros.Igual, new TValue(Cols.Fecha));
                _Consulta.Where(new TField("Tipo"), OperadoresFiltros.Igual, new TValue(Cols.Tipo));

                if (!_Consulta.Execute())
                {
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "Eliminar");
                    this.MsgError = _Consulta.MSG_Error;
                    re = false;
                }
                
                return re;
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Eliminar");
                this.MsgError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Replaces Cols with the stored row for the key currently in Cols; on a not-found result
        /// Cols is left untouched and the miss is both logged and set as MsgError.
        /// </summary>
        public bool ListKey()
        {
            try
            {
                TQuery _Consulta = new TQuery(this._Transaccion.Conexion);
                _Consulta.Selected(new TField("A", "Empresa"));
                _Consulta.Selected(new TField("A", "Fecha"));
                _Consulta.Selected(new TField("A", "Tipo"));
                _Consulta.Selected(new TField("A", "Usuario"));
                _Consulta.Selected(new TField("A", "activo"));
                _Consulta.Selected(new TField("A", "Fecha_Actualizacion"));
                _Consulta.Selected(new TField("A", "Usuario_Modifica"));
                _Consulta.Selected(new TField("A", "Usuario_Fecha_Actualiza"));

                _Consulta.From(new TFrom("CXC_Cierres", "A"));

                _Consulta.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));
                _Consulta.Where(new TField("A", "Fecha"), OperadoresFiltros.Igual, new TValue(Cols.Fecha));
                _Consulta.Where(new TField("A", "Tipo"), OperadoresFiltros.Igual, new TValue(Cols.Tipo));

                if (_Consulta.Open())
                {
                    if (_Consulta.RowCount > 0)
                    {
                        // When several rows match the key, Record_Load keeps only the first.
                        _Eof = false;
                        this.Clear();
                        _Data.Tables.Add(_Consulta.Data);
                        this.Record_Load();
                        return true;
                    }
                    else
                    {
                        Metodos.Save_Msg(this, "No se encontró el registro", "ListKey");
                        this.MsgError = "No se encontró el registro";
                        return false;
                    }
                }
                else
                {
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "ListKey");
                    this.MsgError = _Consulta.MSG_Error;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "ListKey");
                this.MsgError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Inserts every Cols field plus a TGetDate timestamp; Usuario_Fecha_Actualiza in Cols is
        /// ignored here as in Modificar.
        /// </summary>
        public bool Guardar()
        {
            try
            {
                bool re = true;

                TInsert _Consulta = new TInsert(this._Transaccion.Conexion);
                _Consulta.Table = "CXC_Cierres";
                _Consulta.Into("Empresa", new TValue(Cols.Empresa));
                _Consulta.Into("Fecha", new TValue(Cols.Fecha));
                _Consulta.Into("Tipo", new TValue(Cols.Tipo));
                _Consulta.Into("Usuario", new TValue(Cols.Usuario));
                _Consulta.Into("activo", new TValue(Cols.activo));
                _Consulta.Into("Fecha_Actualizacion", new TValue(Cols.Fecha_Actualizacion));
                _Consulta.Into("Usuario_Modifica", new TValue(Cols.Usuario_Modifica));
                _Consulta.Into("Usuario_Fecha_Actualiza", new TGetDate());

                if (!_Consulta.Execute())
                {
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "Guardar");
                    this.MsgError = _Consulta.MSG_Error;
                    re = false;
                }
                
                return re;
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Guardar");
                this.MsgError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds an optional-filter query from ParamFilter; with no usable filter it returns every
        /// closure row.
        /// </summary>
        public bool Listar(ParamFilter pParam)
        {
            try
            {
               
                TQuery _Consulta = new TQuery(this._Transaccion.Conexion);
                _Consulta.Selected(new TField("A", "Empresa"));
                _Consulta.Selected(new TField("A", "Fecha"));
                _Consulta.Selected(new TField("A", "Tipo"));
                _Consulta.Selected(new TField("A", "Usuario"));
                _Consulta.Selected(new TField("A", "activo"));
                _Consulta.Selected(new TField("A", "Fecha_Actualizacion"));
                _Consulta.Selected(new TField("A", "Usuario_Modifica"));
                _Consulta.Selected(new TField("A", "Usuario_Fecha_Actualiza"));

                _Consulta.From(new TFrom("CXC_Cierres", "A"));
                if (pParam.Empresa > 0)
                    _Consulta.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(pParam.Empresa));

                // The year-1900 date means "no date filter". Any other date is sent as an
                // eight-digit yyyyMMdd string, year first with no separators, rather than as a
                // DateTime.
                if (pParam.Fecha != new DateTime(1900, 1, 1))
                    _Consulta.Where(new TField("A", "Fecha"), OperadoresFiltros.Igual, new TValue(string.Format("{0:yyyyMMdd}", pParam.Fecha)));

                // Tipo is a string here, so null or empty means no type filter.
                if (pParam.Tipo != null && pParam.Tipo != "")
                    _Consulta.Where(new TField("A", "Tipo"), OperadoresFiltros.Igual, new TValue(pParam.Tipo));


                if (_Consulta.Open())
                {
                    if (_Consulta.RowCount > 0)
                    {
                        _Eof = false;
                        this.Clear();
                        
                        _Data.Tables.Add(_Consulta.Data);
                        // ColsList is filled from _Data.Tables[0], which holds this result because
                        // Clear ran just before.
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

        /// <summary>
        /// The MAX column is aliased "fecha"; DataColumnCollection lookups ignore case, so
        /// Record_Col's check for "Fecha" finds it. Every other column is absent from this result,
        /// so Record_Load resets Cols' Empresa and Tipo to 0 and an empty string, and callers
        /// reading them afterwards must set them again.
        /// </summary>
        public bool ObtenerUltimaFechaCierre()
        {
            try
            {
                TQuery _Consulta = new TQuery(this._Transaccion.Conexion);
                // Groups by nothing, so the query returns a single maximum over all closures for
                // Cols.Empresa and Cols.Tipo.
                _Consulta.Selected(
                    new TMax(new TField("A","fecha"),"fecha")
                    );

                _Consulta.From(new TFrom("CXC_Cierres", "A"));
                _Consulta.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));
                _Consulta.Where(new TField("A", "Tipo"), OperadoresFiltros.Igual, new TValue(Cols.Tipo));

                if (_Consulta.Open())
                {
                    if (_Consulta.RowCount > 0)
                    {
                        _Eof = false;
                        this.Clear();
                        _Data.Tables.Add(_Consulta.Data);
                        // If no closure exists the maximum is DBNull, and the Field<DateTime> read
                        // inside Record_Col throws; the catch below then returns false.
                        this.Record_Load();
                        return true;
                    }
                    else
                    {
                        Metodos.Save_Msg(this, "No se encontró el registro", "ObtenerUltimaFechaCierre");
                        // Logs a fixed not-found text, but copies the query's own error text into
                        // MsgError.
                        this.MsgError = _Consulta.MSG_Error;
                        return false;
                    }
                }
                else
                {
                    Metodos.Save_Msg(this, _Consulta.MSG_Error, "ObtenerUltimaFechaCierre");
                    this.MsgError = _Consulta.MSG_Error;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "ObtenerUltimaFechaCierre");
                this.MsgError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Unlike ObtenerUltimaFechaCierre, takes company and type as arguments and leaves Cols and
        /// _Data as they were.
        /// </summary>
        public DateTime Ultima_Fecha_Cierre(int pEmpresa, string pTipo)
        {
            DateTime Result;
            
            try
            {
                TQuery _Consulta = new TQuery(this._Transaccion.Conexion);
                _Consulta.Selected(
                    new TMax(new TField("A", "Fecha"), "Max_Fecha")
                    );
                _Consulta.From(new TFrom("cxc_Cierres", "A"));
                
                _Consulta.Where(new TField("A","Empresa"), OperadoresFiltros.Igual, new TValue(pEmpresa));
                _Consulta.Where(new TField("A", "Tipo"), OperadoresFiltros.Igual, new TValue(pTipo));

                if (_Consulta.Open())
                {                    
                    // Null maximum means no closure for that pair yet, reported with the same
                    // year-1900 default used throughout this class.
                    if (_Consulta.Data.Rows[0].IsNull("Max_Fecha"))
                        Result = new DateTime(1900, 1, 1);
                    else                    
                        Result = _Consulta.Data.Rows[0].Field<DateTime>("Max_Fecha");
                    
                }
                else
                {
                    // A failed query is turned into an exception so the catch below both logs it
                    // and sets the default.
                    throw new Exception(_Consulta.MSG_Error);
                }
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Ultima_Fecha_Cierre");
                this.MsgError = ex.Message;
                // Callers cannot tell a failure from "no closures" by the return value; only
                // MsgError differs.
                Result = new DateTime(1900, 1, 1);
            }

            return Result;
        }
        #region Metodos Privados (helpers)
        /// <summary>
        /// Same mapping as Agentes' helper: one TRegCXCCierres per row of the first table.
        /// </summary>
        private void Record_Load_List()
        {
            ColsList = new List<TRegCXCCierres>();
            foreach (DataRow Item in _Data.Tables[0].Rows)
            {
                ColsList.Add(Record_Col(Item));
            }
        }

        private void Record_Load()
        {
            this.Cols = Record_Col(_Data.Tables[0].Rows[0]);
        }

        /// <summary>
        /// Each column is read only if present in the row's table, so partial projections such as
        /// the MAX query still map. Missing columns get 0, an empty string, false or the year-1900
        /// date.
        /// </summary>
        private TRegCXCCierres Record_Col(DataRow pItem)
        {            
            TRegCXCCierres Cols = new TRegCXCCierres();
            Cols.Empresa = pItem.Table.Columns.Contains("Empresa") ? pItem.Field<int>("Empresa") : 0;
            Cols.Fecha = pItem.Table.Columns.Contains("Fecha") ? pItem.Field<DateTime>("Fecha") : new DateTime(1900, 1, 1);
            Cols.Tipo = pItem.Table.Columns.Contains("Tipo") ? pItem.Field<string>("Tipo") : "";
            Cols.Usuario = pItem.Table.Columns.Contains("Usuario") ? pItem.Field<string>("Usuario") : "";
            Cols.activo = pItem.Table.Columns.Contains("activo") ? pItem.Field<bool>("activo") : false;
            Cols.Fecha_Actualizacion = pItem.Table.Columns.Contains("Fecha_Actualizacion") ? pItem.Field<DateTime>("Fecha_Actualizacion") : new DateTime(1900, 1, 1);
            Cols.Usuario_Modifica = pItem.Table.Columns.Contains("Usuario_Modifica") ? pItem.Field<string>("Usuario_Modifica") : "";
            Cols.Usuario_Fecha_Actualiza = pItem.Table.Columns.Contains("Usuario_Fecha_Actualiza") ? pItem.Field<DateTime>("Usuario_Fecha_Actualiza") : new DateTime(1900, 1, 1);                        
            return Cols;
        }
        #endregion

        /// <summary>
        /// Numbers come from the PL_Consecutivo stored procedure, not from this table, and the
        /// procedure receives no company or type.
        /// </summary>
        public int Next_Identity()
        {
            try
            {
                int ID = -1;
                TStoreProcedure _SP = new TStoreProcedure(this._Transaccion.Conexion);
                // ResultData makes Execute return the procedure's result set in _SP.Data.
                _SP.ResultData = true;
                _SP.SpName = "PL_Consecutivo";
                if (_SP.Execute())
                {
                    _SP.Data.TableName = "Consecutivo";
                    // Clear runs before the result is stored, so any rows loaded earlier by Listar
                    // or ListKey are dropped from _Data, though Cols and ColsList keep their
                    // values.
                    this.Clear();
                    this._Data.Tables.Add(_SP.Data);
                    // Takes the first column of the first row as an int, whatever that column is
                    // named.
                    ID = _SP.Data.Rows[0].Field<int>(0);
                }
                else
                {
                    this.MsgError = _SP.MSG_Error;
                    // On a procedure failure only MsgError is set; Save_Msg logging happens just
                    // in the exception path.
                    ID = -1;
                }
                return ID;
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Next_Identity");
                this.MsgError = ex.Message;
                return -1;
            }
        }

        


        #endregion
    }
}
