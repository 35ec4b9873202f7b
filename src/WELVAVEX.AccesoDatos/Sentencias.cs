/*
 * Builds SQL text by concatenation and runs it through a shared Acceso_Generico, which opens and
 * closes the connection on every call, so each Execute or Open stands alone. TValue renders values
 * as SQL literals and TField renders fields. Filters, fields and assignments pile up in lists that
 * are never cleared, so reusing an object repeats them. Any exception becomes a false return with
 * its message in MSG_Error.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WELVAVEX.AccesoDatos
{
    /// <summary>
    /// Base de las sentencias: arma una sentencia de SQL y la ejecuta sobre la conexión;
    /// si falla devuelve false y MSG_Error guarda el mensaje de la base de datos
    /// </summary>
    public abstract class TSentencia
    {
        private readonly Acceso_Generico _Conexion;
        public String MSG_Error { get; private set; } = "";

        protected TSentencia(Acceso_Generico pConexion)
        {
            _Conexion = pConexion;
        }

        /// <summary>
        /// Catches every exception from the connection, sets pFilas to 0 and keeps the message.
        /// Success clears MSG_Error, so it always describes the last call.
        /// </summary>
        protected Boolean Ejecutar(String pSql, DataTable pDatos, out Int32 pFilas)
        {
            try
            {
                pFilas = _Conexion.Ejecutar(pSql, pDatos);
                MSG_Error = "";
                return true;
            }
            catch (Exception ex)
            {
                pFilas = 0;
                MSG_Error = ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Sentencia con filtros; varios Where se unen con AND
    /// </summary>
    public abstract class TSentenciaFiltrada : TSentencia
    {
        private readonly List<String> _Filtros = new List<String>();

        protected TSentenciaFiltrada(Acceso_Generico pConexion) : base(pConexion)
        {
        }

        public void Where(TField pCampo, OperadoresFiltros pOperador, TValue pValor)
        {
            // Like gives LIKE and any other operator gives =, so a filter on c.Numero with
            // TValue("A1") adds c.Numero = 'A1'.
            _Filtros.Add(pCampo.Sql + (pOperador == OperadoresFiltros.Like ? " LIKE " : " = ") + pValor.Sql);
        }

        /// <summary>
        /// With no Where calls this is empty and the statement has no WHERE clause; two filters
        /// give, for example, WHERE a = 1 AND b = 2.
        /// </summary>
        protected String Filtros => _Filtros.Count == 0 ? "" : " WHERE " + String.Join(" AND ", _Filtros);
    }

    public class TQuery : TSentenciaFiltrada
    {
        private readonly List<String> _Campos = new List<String>();
        private String _Tabla;
        public Int32 Top { get; set; }
        public DataTable Data { get; private set; }
        public Int32 RowCount { get; private set; }

        public TQuery(Acceso_Generico pConexion) : base(pConexion)
        {
        }

        public void Selected(TField pCampo)
        {
            _Campos.Add(pCampo.Sql);
        }

        public void From(TFrom pTabla)
        {
            _Tabla = pTabla.Sql;
        }

        /// <summary>
        /// Data is replaced on each Open. Field c.Saldo, table cxc_Facturas c, one filter and Top 1
        /// give SELECT c.Saldo FROM cxc_Facturas c WHERE c.Numero = 'A1' LIMIT 1. RowCount is the
        /// number of rows read, or 0 on failure.
        /// </summary>
        public Boolean Open()
        {
            Data = new DataTable();
            Boolean vOk = Ejecutar("SELECT " + String.Join(", ", _Campos) + " FROM " + _Tabla + Filtros
                + (Top > 0 ? " LIMIT " + Top : ""), Data, out Int32 vFilas);
            RowCount = vFilas;
            return vOk;
        }
    }

    public class TInsert : TSentencia
    {
        private readonly List<String> _Campos = new List<String>();
        private readonly List<String> _Valores = new List<String>();
        public String Table { get; set; }

        public TInsert(Acceso_Generico pConexion) : base(pConexion)
        {
        }

        /// <summary>
        /// Column and value go into parallel lists, so the INSERT pairs them in the order of the
        /// Into calls.
        /// </summary>
        public void Into(String pCampo, TValue pValor)
        {
            _Campos.Add(pCampo);
            _Valores.Add(pValor.Sql);
        }

        public Boolean Execute()
        {
            return Ejecutar("INSERT INTO " + Table + " (" + String.Join(", ", _Campos) + ") VALUES ("
                + String.Join(", ", _Valores) + ")", null, out _);
        }
    }

    public class TUpdate : TSentenciaFiltrada
    {
        private readonly List<String> _Asignaciones = new List<String>();
        public String Table { get; set; }
        public Int32 RowAfected { get; private set; }

        public TUpdate(Acceso_Generico pConexion) : base(pConexion)
        {
        }

        public void SetValue(String pCampo, TValue pValor)
        {
            _Asignaciones.Add(pCampo + " = " + pValor.Sql);
        }

        /// <summary>
        /// RowAfected takes the affected-row count from the connection, or 0 when the statement
        /// fails.
        /// </summary>
        public Boolean Execute()
        {
            Boolean vOk = Ejecutar("UPDATE " + Table + " SET " + String.Join(", ", _Asignaciones) + Filtros, null, out Int32 vFilas);
            RowAfected = vFilas;
            return vOk;
        }
    }

    public class TDelete : TSentenciaFiltrada
    {
        public String Table { get; set; }

        public TDelete(Acceso_Generico pConexion) : base(pConexion)
        {
        }

        public Boolean Execute()
        {
            return Ejecutar("DELETE FROM " + Table + Filtros, null, out _);
        }
    }

    /// <summary>
    /// Ejecuta SELECT * FROM SpName(parámetros en orden, los de salida incluidos)
    /// </summary>
    public class TStoreProcedure : TSentencia
    {
        private readonly List<String> _Parametros = new List<String>();
        public String SpName { get; set; }
        public Boolean ResultData { get; set; }
        public DataTable Data { get; private set; }

        public TStoreProcedure(Acceso_Generico pConexion) : base(pConexion)
        {
        }

        /// <summary>
        /// pTipo is ignored and parameters are written in call order, so Param(new TValue(1)) then
        /// Param(new TValue("x")) with SpName fn gives SELECT * FROM fn(1, 'x').
        /// </summary>
        public void Param(TValue pValor, TTipoParamSP pTipo = TTipoParamSP.tpDatos)
        {
            _Parametros.Add(pValor.Sql);
        }

        public Boolean Execute()
        {
            // Without ResultData, Data is null and the connection runs the text as a non-query
            // instead of filling a table.
            Data = ResultData ? new DataTable() : null;
            return Ejecutar("SELECT * FROM " + SpName + "(" + String.Join(", ", _Parametros) + ")", Data, out _);
        }
    }
}
