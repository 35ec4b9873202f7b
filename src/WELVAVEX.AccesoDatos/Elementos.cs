using System;
using System.Globalization;

namespace WELVAVEX.AccesoDatos
{
    /// <summary>
    /// Campo de una tabla, con o sin el alias de la tabla
    /// </summary>
    public class TField
    {
        internal String Sql { get; }

        public TField(String pAlias, String pNombre)
        {
            Sql = pAlias + "." + pNombre;
        }

        public TField(String pNombre)
        {
            Sql = pNombre;
        }
    }

    /// <summary>
    /// Máximo de un campo, con su alias
    /// </summary>
    public class TMax : TField
    {
        public TMax(TField pCampo, String pAlias) : base("MAX(" + pCampo.Sql + ") AS " + pAlias)
        {
        }
    }

    /// <summary>
    /// Tabla de una consulta con su alias; pSinBloqueo pide una lectura sin bloqueos, como lo es toda lectura de PostgreSQL
    /// </summary>
    public class TFrom
    {
        internal String Sql { get; }

        public TFrom(String pTabla, String pAlias, Boolean pSinBloqueo = false)
        {
            Sql = pTabla + " " + pAlias;
        }
    }

    /// <summary>
    /// Valor escrito como literal de SQL
    /// </summary>
    public class TValue
    {
        internal String Sql { get; private protected set; }

        public TValue(Object pValor)
        {
            Sql = pValor switch
            {
                null => "NULL",
                String vTexto => "'" + vTexto.Replace("'", "''") + "'",
                Boolean vLogico => vLogico ? "TRUE" : "FALSE",
                DateTime vFecha => vFecha.ToString("\\'yyyy-MM-dd HH:mm:ss.ffffff\\'", CultureInfo.InvariantCulture),
                IFormattable vNumero => vNumero.ToString(null, CultureInfo.InvariantCulture),
                _ => throw new ArgumentException("Tipo de valor no soportado: " + pValor.GetType().Name)
            };
        }

        private protected TValue()
        {
        }
    }

    /// <summary>
    /// Fecha y hora actuales del servidor
    /// </summary>
    public class TGetDate : TValue
    {
        public TGetDate()
        {
            Sql = "LOCALTIMESTAMP";
        }
    }

    /// <summary>
    /// Texto que se busca contenido en un campo, con el operador Like
    /// </summary>
    public class TConjunto : TValue
    {
        public TConjunto(String pTexto) : base("%" + pTexto + "%")
        {
        }
    }
}
