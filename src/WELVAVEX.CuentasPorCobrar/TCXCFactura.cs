/*
 * Inserts accounts-receivable invoices into cxc_facturas, and the same statement that stores a row
 * also triggers a creditor-balance update through a stored procedure. Guardar drives the work: it
 * calls Listar to reject a repeated consecutive number or invoice number, fills a missing Numero
 * from SiguienteNumero, builds the insert, and then calls ActualizaSaldoAcredor. All SQL runs on
 * the connection of the inherited _Transaccion. Errors travel through the inherited MsgError
 * field. Listar sets it when its query fails, and Guardar reads it after each lookup, so it has to
 * be cleared at the start of every save. ActualizarFacturaFE separately rewrites
 * Numero_Consecutivo and Clave_Numerica of an existing row with Tipo 1.
 */
using WELVAVEX.Mensajes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WELVAVEX.AccesoTablas;
using WELVAVEX.AccesoDatos;

namespace WELVAVEX.CuentasPorCobrar
{
    /// <summary>
    /// Cols holds the single record that Guardar and ActualizarFacturaFE write. ColsList holds the
    /// rows from the last Listar call that found any.
    /// </summary>
    public class TCXCFactura : WELVAVEX.AccesoTablas.TManagerTable
    {
        /// <summary>
        /// Propiedad
        /// <para>Objeto de tipo TRegCXCFactura</para>
        /// Determina la estructura de los campos de la tabla cxc_Facturas
        /// </summary>
        public WELVAVEX.AccesoTablas.TRegCXCFactura Cols { get; set; }

        /// <summary>
        /// Propiedad
        /// <para>Lista de objetos de tipo TRegCXCFactura</para>
        /// </summary>
        public List<WELVAVEX.AccesoTablas.TRegCXCFactura> ColsList { get; set; }
        /// <summary>
        /// Both Cols and ColsList start non-null, so callers can fill fields straight away. An
        /// empty MsgError means no error is pending.
        /// </summary>
        public TCXCFactura(Acceso_Generico pConexion) : base(pConexion)
        {
            this.Cols = new WELVAVEX.AccesoTablas.TRegCXCFactura();
            this.ColsList = new List<WELVAVEX.AccesoTablas.TRegCXCFactura>();
            MsgError = "";
        }

        #region Metodos
        /// <summary>
        /// Returns true only when the insert and the balance update both succeed. On any false
        /// result, MsgError holds the reason. An exception rethrown by SiguienteNumero is caught
        /// below and also becomes false.
        /// </summary>
        public Boolean Guardar()
        {
            try
            {
                Boolean vOk = true;
                // Cleared first because the lookups below report failure only through MsgError. A
                // message left over from an earlier call would make Guardar return false before
                // doing anything.
                MsgError = "";
                #region Validaciones
                //Validar que el Numero de Consecutivo no esté repetido
                if (!string.IsNullOrEmpty(this.Cols.NumConsecutivo))
                {
                    // Runs only when a consecutive number is given. The filter uses Tipo 1, the
                    // same fixed Tipo this method inserts, so only rows of that kind count as
                    // duplicates.
                    var vExiste = this.Listar(new WELVAVEX.AccesoTablas.ParamFilter
                    {
                        NumConsecutivo = this.Cols.NumConsecutivo,
                        Empresa = this.Cols.Empresa,
                        intTipo = 1
                    }).Any();
                    // Listar returns an empty list when its query fails. This check tells "no
                    // duplicate" apart from "lookup failed", which would otherwise look identical.
                    if (!string.IsNullOrEmpty(MsgError))
                        return false;
                    if (vExiste)
                    {
                        Metodos.Save_Msg(this, "El NumConsecutivo ya existe", nameof(Guardar));
                        MsgError = "El Consecutivo ya existe";
                        return false;
                    }
                }


                // Obtener el correlativo de la factura
                if (string.IsNullOrEmpty(this.Cols.Numero))
                {
                    // A Numero is generated only when the caller left it empty, and any value the
                    // caller supplied is kept. If the procedure fails, SiguienteNumero rethrows,
                    // and the catch at the end of this method turns that into false with the
                    // message.
                    this.Cols.Numero = SiguienteNumero(this.Cols.Empresa, "TIPODOCU0001");
                }

                // The check also runs after a number has been generated. A counter value that
                // already exists for this company with Tipo 1 is therefore rejected instead of
                // inserted a second time.
                var vExisteFactura = this.Listar(new WELVAVEX.AccesoTablas.ParamFilter
                {
                    Numero = this.Cols.Numero,
                    Empresa = this.Cols.Empresa,
                    intTipo = 1
                }).Any();
                if (!string.IsNullOrEmpty(MsgError))
                    return false;
                if (vExisteFactura)
                {
                    Metodos.Save_Msg(this, "El número de factura ya existe", nameof(Guardar));
                    MsgError = "El número de factura ya existe";
                    return false;
                }

                if (string.IsNullOrEmpty(this.Cols.Concepto))
                {
                    // The default text is used only when Concepto is null or empty.
                    this.Cols.Concepto = "Factura ingresada a través de API";
                }
                #endregion

                // The columns are filled from Cols, except that Tipo, Estado, Contado,
                // CreacionLocal, State, DiaPrimero, comision and Redondeo get fixed values.
                // Usuario_Modifica is always "API".
                TInsert vQuery = new TInsert(this._Transaccion.Conexion);
                vQuery.Table = "cxc_facturas";
                vQuery.Into("Empresa", new TValue(this.Cols.Empresa));
                vQuery.Into("Tipo", new TValue(1));
                vQuery.Into("Numero", new TValue(this.Cols.Numero));
                vQuery.Into("Cliente", new TValue(this.Cols.Cliente));
                vQuery.Into("Vendedor", new TValue(this.Cols.Vendedor));
                vQuery.Into("Cobrador", new TValue(this.Cols.Cobrador));
                vQuery.Into("Fecha", new TValue(this.Cols.Fecha));
                vQuery.Into("Vencimiento", new TValue(this.Cols.FechaVencimiento));
                vQuery.Into("Monto", new TValue(this.Cols.Monto));
                vQuery.Into("Saldo", new TValue(this.Cols.Saldo));
                vQuery.Into("Estado", new TValue(3));
                vQuery.Into("Moneda", new TValue(this.Cols.Moneda));
                vQuery.Into("Contado", new TValue(0));
                vQuery.Into("Concepto", new TValue(this.Cols.Concepto));
                vQuery.Into("Sucursal", new TValue(this.Cols.Sucursal));
                vQuery.Into("CreacionLocal", new TValue(0));
                vQuery.Into("State", new TValue(0));
                vQuery.Into("DiaPrimero", new TValue(0));
                vQuery.Into("comision", new TValue(0));
                vQuery.Into("Redondeo", new TValue(0));
                vQuery.Into("Id_TipoDoc", new TValue(this.Cols.TipoDoc));
                vQuery.Into("Subtotal", new TValue(this.Cols.Subtotal));
                vQuery.Into("Descuento", new TValue(this.Cols.Descuento));
                vQuery.Into("ImpVentas", new TValue(this.Cols.ImpVentas));
                // This step decides which tax column pair receives the amounts, and the other pair
                // is not written. For example, with Subtotal 100, Descuento 10 and ImpVentas 13,
                // Subtotal_Gravado gets 100 and Descuento_Gravado gets 10. With ImpVentas 0, or
                // any negative value, the same amounts go to Subtotal_Exento and Descuento_Exento.
                if (this.Cols.ImpVentas > 0)
                {
                    vQuery.Into("Subtotal_Gravado", new TValue(this.Cols.Subtotal));
                    vQuery.Into("Descuento_Gravado", new TValue(this.Cols.Descuento));
                }
                else
                {
                    vQuery.Into("Subtotal_Exento", new TValue(this.Cols.Subtotal));
                    vQuery.Into("Descuento_Exento", new TValue(this.Cols.Descuento));
                }

                vQuery.Into("Numero_Consecutivo", new TValue(this.Cols.NumConsecutivo));
                vQuery.Into("Clave_Numerica", new TValue(this.Cols.ClaveNumerica));
                vQuery.Into("Usuario_Modifica", new TValue("API"));
                vQuery.Into("Serie_Id", new TValue(this.Cols.Serie));

                vQuery.Into("Resolucion_Id", new TValue(this.Cols.Resolucion));
                // These two columns receive TGetDate instead of a TValue, so their values do not
                // come from Cols.
                vQuery.Into("FechaCierre", new TGetDate());
                vQuery.Into("Usuario_Fecha_Actualiza", new TGetDate());
                // Factura_Numero is added to the insert only when it has text. Otherwise the
                // column is left out of the statement entirely.
                if (!string.IsNullOrEmpty(this.Cols.Factura_Numero))
                {
                    vQuery.Into("Factura_Numero", new TValue(this.Cols.Factura_Numero));
                }


                // The balance procedure runs only after the insert succeeds. When it fails,
                // ActualizaSaldoAcredor has already put its message in MsgError, so only the log
                // call is repeated here.
                if (vQuery.Execute())
                {
                    if (this.ActualizaSaldoAcredor())
                    {
                        vOk = true;
                    }
                    else
                    {
                        Metodos.Save_Msg(this, MsgError, nameof(Guardar));
                        vOk = false;
                    }
                }
                else
                {
                    Metodos.Save_Msg(this, vQuery.MSG_Error, nameof(Guardar));
                    MsgError = vQuery.MSG_Error;
                    vOk = false;
                }

                return vOk;
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, nameof(Guardar));
                MsgError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds a SELECT on cxc_facturas that always filters by Empresa and adds each optional
        /// filter that is set: Numero or NumConsecutivo when non-empty, and Tipo when intTipo is
        /// above zero. Only Empresa, Numero, Saldo and Cliente are copied into the results. If the
        /// query fails, the method logs it, sets MsgError and returns an empty list.
        /// </summary>
        public List<WELVAVEX.AccesoTablas.TRegCXCFactura> Listar(WELVAVEX.AccesoTablas.ParamFilter pParams)
        {
            List<WELVAVEX.AccesoTablas.TRegCXCFactura> vDatos = new List<WELVAVEX.AccesoTablas.TRegCXCFactura>();
            TQuery vQuery = new TQuery(this._Transaccion.Conexion);
            vQuery.Selected(new TField("A", "Empresa"));
            vQuery.Selected(new TField("A", "Numero"));
            vQuery.Selected(new TField("A", "Cliente"));
            vQuery.Selected(new TField("A", "Fecha"));
            vQuery.Selected(new TField("A", "Vencimiento"));
            vQuery.Selected(new TField("A", "Moneda"));
            vQuery.Selected(new TField("A", "Sucursal"));
            vQuery.Selected(new TField("A", "Subtotal"));
            vQuery.Selected(new TField("A", "Descuento"));
            vQuery.Selected(new TField("A", "ImpVentas"));
            vQuery.Selected(new TField("A", "Numero_Consecutivo"));
            vQuery.Selected(new TField("A", "Saldo"));
            vQuery.From(new TFrom("cxc_facturas", "A", true));
            // This filter is unconditional, so an Empresa of 0 filters on 0 rather than matching
            // every company.
            vQuery.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(pParams.Empresa));
            if (!string.IsNullOrEmpty(pParams.Numero))
            {
                vQuery.Where(new TField("A", "Numero"), OperadoresFiltros.Igual, new TValue(pParams.Numero));
            }
            if (!string.IsNullOrEmpty(pParams.NumConsecutivo))
            {
                vQuery.Where(new TField("A", "Numero_Consecutivo"), OperadoresFiltros.Igual, new TValue(pParams.NumConsecutivo));
            }
            if (pParams.intTipo > 0)
            {
                vQuery.Where(new TField("A", "Tipo"), OperadoresFiltros.Igual, new TValue(pParams.intTipo));
            }

            if (vQuery.Open())
            {
                if (vQuery.RowCount > 0)
                {
                    // The direct casts need Empresa and Cliente to be non-null int values and
                    // Numero to be a non-null string. A null or differently typed value throws,
                    // and the exception goes to the caller, which in Guardar's case is caught.
                    vDatos = vQuery.Data.AsEnumerable().Select(A => new WELVAVEX.AccesoTablas.TRegCXCFactura
                    {
                        Empresa = (Int32)A["Empresa"],
                        Numero = (String)A["Numero"],
                        Saldo = Convert.ToDecimal(A["Saldo"]),
                        Cliente = (Int32)A["Cliente"],
                    }).ToList();
                    // ColsList is replaced only when rows were found. A call that finds nothing
                    // leaves the previous list in place.
                    this.ColsList = vDatos;
                }
            }
            else
            {
                Metodos.Save_Msg(this, vQuery.MSG_Error, "Listar");
                base.MsgError = vQuery.MSG_Error;
            }
            return vDatos;
        }

        /// <summary>
        /// Returns false and sets MsgError both when the statement fails and when no row matches.
        /// Either failure is thrown inside the try and caught, and unlike Guardar, nothing is
        /// logged.
        /// </summary>
        public Boolean ActualizarFacturaFE()
        {
            Boolean vOk;
            try
            {
                TUpdate vQuery = new TUpdate(_Transaccion.Conexion);
                vQuery.Table = "cxc_Facturas";
                vQuery.SetValue("Numero_Consecutivo", new TValue(Cols.NumConsecutivo));
                vQuery.SetValue("Clave_Numerica", new TValue(Cols.ClaveNumerica));

                vQuery.Where(new TField("Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));
                vQuery.Where(new TField("Tipo"), OperadoresFiltros.Igual, new TValue(1));
                vQuery.Where(new TField("Numero"), OperadoresFiltros.Igual, new TValue(Cols.Numero));

                if (!vQuery.Execute())
                {
                    throw new Exception(vQuery.MSG_Error);
                }

                // Zero affected rows means no row exists with this Empresa, Tipo 1 and Numero.
                // That case is treated as an error, so the caller does not mistake "nothing
                // changed" for success.
                if (vQuery.RowAfected.Equals(0))
                {
                    throw new Exception("Error al actualizar datos de FE en Factura de CxC.");
                }
                vOk = true;

            }
            catch (Exception ex)
            {
                vOk = false;
                MsgError = ex.Message;
            }
            return vOk;
        }


        /// <summary>
        /// Calls CXC_SigContador_LDCOM with the company and counter name, reads the int column
        /// Valor from the first returned row and returns it as text; for example, Valor 1523
        /// becomes "1523". Unlike the other methods, this one logs and then rethrows, so callers
        /// must catch. An empty result makes Rows[0] throw, and that exception takes the same path.
        /// </summary>
        private String SiguienteNumero(int pEmpresa, String pNombre)
        {
            Int32 vNumero;
            try
            {
                TStoreProcedure vSP = new TStoreProcedure(this._Transaccion.Conexion);
                vSP.SpName = "CXC_SigContador_LDCOM";
                // Set so that the procedure's returned rows are available in vSP.Data for the read
                // below.
                vSP.ResultData = true;
                vSP.Param(new TValue(pEmpresa), TTipoParamSP.tpDatos);
                vSP.Param(new TValue(pNombre), TTipoParamSP.tpDatos);
                if (vSP.Execute())
                {
                    vNumero = vSP.Data.Rows[0].Field<Int32>("Valor");
                }
                else
                {
                    throw new Exception(vSP.MSG_Error);
                }
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, nameof(SiguienteNumero));
                MsgError = ex.Message;
                throw;
            }
            return vNumero.ToString();
        }


        /// <summary>
        /// Passes Empresa, Cliente, Moneda, Monto as stored, Fecha and the user "API" to
        /// CXC_ActSaldoAcreedor, in that order. The method does not throw: any failure returns
        /// false with MsgError set.
        /// </summary>
        Boolean ActualizaSaldoAcredor()
        {
            try
            {
                TStoreProcedure SP = new TStoreProcedure(this._Transaccion.Conexion);

                SP.SpName = "CXC_ActSaldoAcreedor";
                SP.Param(new TValue(this.Cols.Empresa), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Cliente), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Moneda), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Monto), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Fecha), TTipoParamSP.tpDatos);
                SP.Param(new TValue("API"), TTipoParamSP.tpDatos);
                if (SP.Execute())
                {
                    return true;
                }
                else
                {
                    Metodos.Save_Msg(this, SP.MSG_Error, "InsertarDeposito");
                    this.MsgError = SP.MSG_Error;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, nameof(Guardar));
                MsgError = ex.Message;
                return false;

            }
        }
        #endregion
    }
}
