/*
 * Holds one CXC_Clientes record as plain properties with no logic. The example sets Empresa and ID
 * before ListKey, then reads Nombre and Saldo_Acreedor. A client it creates gets only Empresa, ID,
 * Nombre and Moneda, so every other property keeps its default: 0, false, null or
 * DateTime.MinValue.
 */
using System;

namespace WELVAVEX.AccesoTablas
{
    /// <summary>
    /// Registro de la tabla CXC_Clientes
    /// </summary>
    public class TRegCXCClientes
    {
        /// <summary>
        /// ID and Empresa are the two values the example sets before calling ListKey.
        /// </summary>
        public int ID { get; set; }
        public int Empresa { get; set; }
        public string Numero { get; set; }
        public string Nombre { get; set; }
        public string Cedula { get; set; }
        public DateTime Fecha_Ingreso { get; set; }
        public string Contacto { get; set; }
        public bool Juridico { get; set; }
        public bool Nacional { get; set; }
        public string Telefono1 { get; set; }
        public string Fax { get; set; }
        public string Direccion { get; set; }
        public string Pais { get; set; }
        public string DirEstado { get; set; }
        public string Ciudad { get; set; }
        public string Apartado { get; set; }
        public int Zona { get; set; }
        public int Categoria { get; set; }
        public int Vendedor { get; set; }
        public int Cobrador { get; set; }
        public bool SoloEfectivo { get; set; }
        /// <summary>
        /// Dia_Tramite is int?, like Cuenta_Contado and Cancela_EnOficinas, so it can hold null
        /// apart from 0; the other numbers cannot express a missing value.
        /// </summary>
        public int? Dia_Tramite { get; set; }
        public int Dia_Cobro { get; set; }
        /// <summary>
        /// TipoPlazo is short, as are Dias_ProntoPago and both TipoRebajoPlanilla properties, so
        /// assigning an int to them needs an explicit cast.
        /// </summary>
        public short TipoPlazo { get; set; }
        public int Plazo { get; set; }
        public decimal Interes_Mora { get; set; }
        public int Dias_Gracia { get; set; }
        public decimal Limite_Credito { get; set; }
        /// <summary>
        /// These dates are non-nullable, so an unset one reads DateTime.MinValue.
        /// </summary>
        public DateTime Fecha_UltMovi { get; set; }
        public DateTime Fecha_UltPago { get; set; }
        /// <summary>
        /// Saldo_Acreedor, Porc_capital and Porc_Dsc are double, while money amounts such as
        /// Limite_Credito are decimal, so mixing them needs an explicit conversion. The example
        /// prints Saldo_Acreedor with N2, rounded to two decimals in the current culture's format.
        /// </summary>
        public double Saldo_Acreedor { get; set; }
        public Double Porc_capital { get; set; }
        public int Cuenta_Capital { get; set; }
        public int Cuenta_Credito { get; set; }
        public int Cuenta_Dsc { get; set; }
        public double Porc_Dsc { get; set; }
        public int Cadena { get; set; }
        public int Tipo_Precio { get; set; }
        public decimal Descuento_Ventas { get; set; }
        public bool Exento { get; set; }
        public int Moneda { get; set; }
        public string Telefono2 { get; set; }
        public string TelCelular { get; set; }
        public string Beeper { get; set; }
        public string Email { get; set; }
        public string Rep_Legal { get; set; }
        public DateTime Letra_Fecha { get; set; }
        public DateTime Letra_Fecha_Venc { get; set; }
        public decimal Letra_Monto { get; set; }
        public string Letra_Observacion { get; set; }
        public string TelResidencia { get; set; }
        public string Letra_Tomo { get; set; }
        public string Letra_Folio { get; set; }
        public string Letra_Asiento { get; set; }
        public int Estado_Civil { get; set; }
        public string Profesion { get; set; }
        public string Nombre_Comercial { get; set; }
        public String Cedula_RepLegal { get; set; }
        /// <summary>
        /// Spellings such as Int32, String and Boolean name the same types as the int, string and
        /// bool used elsewhere in this class.
        /// </summary>
        public Int32 Tipo_Cobro { get; set; }
        public int Estado { get; set; }
        public bool AplicaDiaPrimero { get; set; }
        public int Proveedor { get; set; }
        public string Telefono { get; set; }
        public int? Cuenta_Contado { get; set; }
        public bool empleado { get; set; }
        public String Nombre_Corto { get; set; }
        /// <summary>
        /// solo_contado is an int, unlike the bool SoloEfectivo, so it is read as a number rather
        /// than a flag.
        /// </summary>
        public int solo_contado { get; set; }
        public string Provincia { get; set; }
        public string Canton { get; set; }
        public string Distrito { get; set; }
        public Int32 Dias_registro { get; set; }
        public Boolean Cliente_registro { get; set; }
        public string Tipo_Cliente { get; set; }
        public int InicioDiaPrimero { get; set; }
        public bool Vencidas { get; set; }
        public Int32 SubCliente { get; set; }
        public string Suplencia_Univa { get; set; }
        public string Suplencia_Unica { get; set; }
        public DateTime Fecha_Actualizacion { get; set; }
        public int? Cancela_EnOficinas { get; set; }
        public short Dias_ProntoPago { get; set; }
        public int NumEmpleado { get; set; }
        public short TipoRebajoPlanilla { get; set; }
        /// <summary>
        /// MontoRebajoPlanilla and MontoRebajoPlanillaND are decimal, each next to its short
        /// TipoRebajoPlanilla counterpart.
        /// </summary>
        public decimal MontoRebajoPlanilla { get; set; }
        public short TipoRebajoPlanillaND { get; set; }
        public decimal MontoRebajoPlanillaND { get; set; }
        public int DiasGraciaMora { get; set; }
        public int Cuenta_Mora { get; set; }
        public int Centro_Costo_Credito { get; set; }
        public int Centro_Costo_Dsc { get; set; }
        public int Centro_Costo_Mora { get; set; }
        public int Tipo_Precio_Credito { get; set; }
        public string Codigo_Interfaz { get; set; }
        public bool espera_pago { get; set; }
        public bool CobroEmpleado_XPlanilla { get; set; }
        public string Tipo_Pago { get; set; }
        public string Usuario_Modifica { get; set; }
        public DateTime Usuario_Fecha_Actualiza { get; set; }
        public string Tipo_Identificacion { get; set; }
        public string Email_Tributacion { get; set; }
        public int Cuenta_Dsc_Ventas_Gravado { get; set; }
        public int Centro_Dsc_Ventas_Gravado { get; set; }
        public int Cuenta_Dsc_Ventas_Exento { get; set; }
        public int Centro_Dsc_Ventas_Exento { get; set; }
        /// <summary>
        /// Fecha_Nacimiento is non-nullable and reads DateTime.MinValue when no date is set.
        /// </summary>
        public DateTime Fecha_Nacimiento { get; set; }
    }
}
