namespace WELVAVEX.AccesoTablas.Varios
{
    /// <summary>
    /// Tipos varios de las tablas
    /// </summary>
    public static class Tipos
    {
    }
}
