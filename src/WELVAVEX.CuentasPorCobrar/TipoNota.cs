/*
 * Declares two note kinds with explicit underlying values 3 and 4.
 */
namespace WELVAVEX.CuentasPorCobrar
{
    public enum TipoNota
    {
        /// <summary>
        /// Numbering starts at 3, so the default value 0 matches neither member.
        /// </summary>
        Credito = 3, 
        Debito = 4
    }
}
