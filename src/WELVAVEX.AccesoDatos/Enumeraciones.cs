/*
 * Names the filter comparisons and two parameter kinds for queries.
 */
namespace WELVAVEX.AccesoDatos
{
    public enum OperadoresFiltros
    {
        Igual,
        Like
    }

    public enum TTipoParamSP
    {
        tpDatos,
        tpOutPut
    }
}
