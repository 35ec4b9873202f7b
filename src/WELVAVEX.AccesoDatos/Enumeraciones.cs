namespace WELVAVEX.AccesoDatos
{
    public enum OperadoresFiltros
    {
        Igual,
        Like,
        IGUALR = Igual,
        _igual = Igual
    }

    public enum TTipoParamSP
    {
        tpDatos,
        tpOutPut,
        _salida = tpOutPut
    }
}
