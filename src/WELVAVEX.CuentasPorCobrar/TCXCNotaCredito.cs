/*
 * Inserts credit and other notes into cxc_Notas and, for credit notes, applies them against an
 * invoice. Guardar runs a chain of steps, and each step returns a bool and leaves its reason in
 * the inherited MsgError, so the chain stops at the first false. The steps are the duplicate
 * checks through Listar, the insert, and ActualizaSaldoAcredor with the amount negated, followed
 * by ValidarFacturaActiva. When Tipo equals TipoNota.Credito, the chain continues with
 * InsertInterfazPagoNotas and then AplicarDocumento, which in turn calls ActualizarEstado. Notes
 * of any other type end successfully right after the balance update.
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
    /// Cols holds the note that Guardar writes and the key used by every helper. ColsList holds the
    /// rows from the last Listar call that found any.
    /// </summary>
    public class TCXCNotaCredito : WELVAVEX.AccesoTablas.TManagerTable
    {
        /// <summary>
        /// Propiedad
        /// <para>Objeto de tipo TRegCXCNota</para>
        /// Determina la estructura de los campos de la tabla cxc_Nota
        /// </summary>
        public WELVAVEX.AccesoTablas.TRegCXCNota Cols { get; set; }

        /// <summary>
        /// Propiedad
        /// <para>Lista de objetos de tipo TRegCXCNota</para>
        /// </summary>
        public List<WELVAVEX.AccesoTablas.TRegCXCNota> ColsList { get; set; }

        /// <summary>
        /// Cols and ColsList start non-null, and an empty MsgError means no error is pending.
        /// </summary>
        public TCXCNotaCredito(Acceso_Generico pConexion) : base(pConexion)
        {
            this.Cols = new WELVAVEX.AccesoTablas.TRegCXCNota();
            this.ColsList = new List<WELVAVEX.AccesoTablas.TRegCXCNota>();
            MsgError = "";
        }

        #region Metodos
        /// <summary>
        /// Returns true once every step required for the note's type has succeeded: the chain ends
        /// after the balance update for most types, and after AplicarDocumento for credit notes.
        /// Any failed step leaves MsgError set and returns false. Exceptions that escape a helper,
        /// such as invalid casts in Listar, are caught at the end.
        /// </summary>
        public Boolean Guardar()
        {
            try
            {
                Boolean vOk = true;
                // Cleared first because the lookups below report failure only through MsgError. A
                // stale message would abort the save.
                MsgError = "";
                #region Validaciones
                //Validar que el Numero de Consecutivo no esté repetido
                if (!string.IsNullOrEmpty(this.Cols.NumConsecutivo))
                {
                    // No TipoDoc is passed here, unlike in the number check below, so the
                    // consecutive number is looked up by company alone.
                    var vExiste = this.Listar(new WELVAVEX.AccesoTablas.ParamFilter
                    {
                        NumConsecutivo = this.Cols.NumConsecutivo,
                        Empresa = this.Cols.Empresa
                    }).Any();
                    if (!string.IsNullOrEmpty(MsgError))
                        return false;
                    if (vExiste)
                    {
                        Metodos.Save_Msg(this, "El NumConsecutivo ya existe", nameof(Guardar));
                        MsgError = "El Consecutivo ya existe";
                        return false;
                    }
                }

                //Se valida que no exista una nota de credito con el mismo numero

                var vExisteNota = this.Listar(new WELVAVEX.AccesoTablas.ParamFilter
                {
                    Numero = this.Cols.Numero,
                    Empresa = this.Cols.Empresa,
                    TipoDoc = this.Cols.Tipo
                }).Any();
                // The number check uses Empresa, Numero and Tipo, so the same Numero may exist
                // under another note type. If Cols.Numero is empty, Listar drops the Numero
                // filter, any note of that company and type counts as a match, and the save is
                // refused. Unlike invoices, no number is generated for notes.
                if (!string.IsNullOrEmpty(MsgError))
                    return false;
                if (vExisteNota)
                {
                    Metodos.Save_Msg(this, "El número de nota ya existe", nameof(Guardar));
                    MsgError = "El número de nota ya existe";
                    return false;
                }
                #endregion

                // Cols.Factura is written to both Factura_Numero and Factura. Estado starts at the
                // fixed value 1, and for credit notes ActualizarEstado later overwrites it with
                // Cols.Estado. Concepto is a fixed text that ignores Cols.
                TInsert vQuery = new TInsert(this._Transaccion.Conexion);
                vQuery.Table = "cxc_Notas";
                vQuery.Into("Empresa", new TValue(this.Cols.Empresa));
                vQuery.Into("Tipo", new TValue(this.Cols.Tipo));
                vQuery.Into("Numero", new TValue(this.Cols.Numero));
                vQuery.Into("Factura_Numero", new TValue(this.Cols.Factura));
                vQuery.Into("Factura", new TValue(this.Cols.Factura));
                vQuery.Into("Cliente", new TValue(this.Cols.Cliente));
                vQuery.Into("Fecha", new TValue(this.Cols.Fecha));
                vQuery.Into("Vencimiento", new TValue(this.Cols.FechaVencimiento));
                vQuery.Into("Monto", new TValue(this.Cols.Monto));
                vQuery.Into("Saldo", new TValue(this.Cols.Saldo));
                vQuery.Into("Estado", new TValue(1));
                vQuery.Into("Moneda", new TValue(this.Cols.Moneda));
                vQuery.Into("Concepto", new TValue("Nota ingresada a través del API"));
                vQuery.Into("Sucursal", new TValue(this.Cols.Sucursal));
                vQuery.Into("CreacionLocal", new TValue(0));
                vQuery.Into("State", new TValue(0));
                vQuery.Into("CopiasPrint", new TValue(0));
                vQuery.Into("Redondeo", new TValue(0));
                vQuery.Into("Id_TipoDoc", new TValue(this.Cols.IDTipoDoc));
                vQuery.Into("Subtotal", new TValue(this.Cols.SubTotal));
                vQuery.Into("Descuento", new TValue(this.Cols.Descuento));
                vQuery.Into("ImpVentas", new TValue(this.Cols.ImpVentas));
                vQuery.Into("Numero_Consecutivo", new TValue(this.Cols.NumConsecutivo));
                vQuery.Into("Clave_Numerica", new TValue(this.Cols.ClaveNumerica));
                vQuery.Into("Usuario_Modifica", new TValue("API"));
                // The tax split works as for invoices. With SubTotal 50, Descuento 5 and ImpVentas
                // above 0, the amounts go to the gravado pair; with ImpVentas 0 or less, they go
                // to the exento pair.
                if (this.Cols.ImpVentas > 0)
                {
                    vQuery.Into("Subtotal_Gravado", new TValue(this.Cols.SubTotal));
                    vQuery.Into("Descuento_Gravado", new TValue(this.Cols.Descuento));
                }
                else
                {
                    vQuery.Into("Subtotal_Exento", new TValue(this.Cols.SubTotal));
                    vQuery.Into("Descuento_Exento", new TValue(this.Cols.Descuento));
                }
                vQuery.Into("Usuario", new TValue("API"));
                vQuery.Into("Serie_Id", new TValue(this.Cols.Serie));
                vQuery.Into("Resolucion_Id", new TValue(this.Cols.Resolucion));
                vQuery.Into("FechaCierre", new TGetDate());
                vQuery.Into("Usuario_Fecha_Actualiza", new TGetDate());


                // The creditor balance is updated before the note is applied to an invoice. A
                // failure in either step leaves the inserted row and any earlier effects as they
                // are, as far as this method goes.
                if (vQuery.Execute())
                {
                    if (ActualizaSaldoAcredor())
                    {
                        //Si no existe la factura al menos una vez activa se rompe el ciclo
                        if (ValidarFacturaActiva())
                        {
                            // Only notes whose Tipo equals the int value of TipoNota.Credito go on
                            // to the application steps.
                            if (this.Cols.Tipo == (int)TipoNota.Credito)
                            {
                                //Guardar la aplicacion de nota de credito al saldo de la factura

                                if (this.InsertInterfazPagoNotas())
                                {
                                    // AplicarDocumento runs only after the application row exists
                                    // in cxc_Interfaz_Pagos_Notas_Aplic.
                                    if (this.AplicarDocumento())
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        Metodos.Save_Msg(this, base.MsgError, "Guardar->AplicarDocumento");
                                        vOk = false;
                                    }
                                }
                                else
                                {
                                    Metodos.Save_Msg(this, base.MsgError, "Guardar->InsertInterfazPagoNotas");
                                    vOk = false;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            Metodos.Save_Msg(this, "La factura no está activa.", "Guardar->ActualizaSaldoAcredor");
                            MsgError = "La factura no está activa.";
                            vOk = false;
                        }
                    }
                    else
                    {
                        Metodos.Save_Msg(this, base.MsgError, "Guardar->ActualizaSaldoAcredor");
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
        /// Builds a SELECT on cxc_Notas that always filters by Empresa and adds the Numero and
        /// Numero_Consecutivo filters when they are non-empty, plus a Tipo filter when TipoDoc is
        /// above zero. Only Empresa, Numero and Cliente are copied into the results. If the query
        /// fails, the method logs it, sets MsgError and returns an empty list.
        /// </summary>
        public List<WELVAVEX.AccesoTablas.TRegCXCNota> Listar(WELVAVEX.AccesoTablas.ParamFilter pParams)
        {
            List<WELVAVEX.AccesoTablas.TRegCXCNota> vDatos = new List<WELVAVEX.AccesoTablas.TRegCXCNota>();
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
            vQuery.Selected(new TField("A", "Serie_Id"));
            vQuery.Selected(new TField("A", "Resolucion_Id"));
            vQuery.From(new TFrom("cxc_Notas", "A", true));
            vQuery.Where(new TField("A", "Empresa"), OperadoresFiltros.Igual, new TValue(pParams.Empresa));
            if (!string.IsNullOrEmpty(pParams.Numero))
            {
                vQuery.Where(new TField("A", "Numero"), OperadoresFiltros.Igual, new TValue(pParams.Numero));
            }
            if (!string.IsNullOrEmpty(pParams.NumConsecutivo))
            {
                vQuery.Where(new TField("A", "Numero_Consecutivo"), OperadoresFiltros.Igual, new TValue(pParams.NumConsecutivo));
            }
            // A TipoDoc of 0 or less means notes of every type are matched.
            if (pParams.TipoDoc > 0)
            {
                vQuery.Where(new TField("A", "Tipo"), OperadoresFiltros.Igual, new TValue(pParams.TipoDoc));
            }

            if (vQuery.Open())
            {
                if (vQuery.RowCount > 0)
                {
                    // The direct casts throw when Empresa, Cliente or Numero is null or of another
                    // type. Guardar's catch receives such an exception.
                    vDatos = vQuery.Data.AsEnumerable().Select(A => new WELVAVEX.AccesoTablas.TRegCXCNota
                    {
                        Empresa = (Int32)A["Empresa"],
                        Numero = (String)A["Numero"],
                        Cliente = (Int32)A["Cliente"],
                    }).ToList();
                    // ColsList is replaced only when rows were found.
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
        /// Calls the same CXC_ActSaldoAcreedor procedure that invoices use, but with the amount
        /// negated: Monto 250 is sent as -250. A note therefore moves the balance in the opposite
        /// direction from an invoice of the same amount. The method does not throw, and a failure
        /// returns false with MsgError set.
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
                SP.Param(new TValue(this.Cols.Monto * -1), TTipoParamSP.tpDatos);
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

        /// <summary>
        /// Calls CXC_AplicarADocumentos with the note's Empresa, Tipo, Numero and Fecha, with Saldo
        /// registered as an output parameter. ActualizarEstado runs only after the procedure
        /// succeeds. If ActualizarEstado fails, the MsgError it set is kept and only logged again.
        /// </summary>
        Boolean AplicarDocumento()
        {
            try
            {
                TStoreProcedure SP = new TStoreProcedure(this._Transaccion.Conexion);

                SP.SpName = "CXC_AplicarADocumentos";
                SP.Param(new TValue(this.Cols.Empresa), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Tipo), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Numero), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Fecha), TTipoParamSP.tpDatos);
                SP.Param(new TValue(this.Cols.Saldo), TTipoParamSP.tpOutPut);
                if (SP.Execute())
                {
                    if (this.ActualizarEstado())
                    {
                        return true;
                    }
                    else
                    {
                        Metodos.Save_Msg(this, this.MsgError, "InsertarDeposito");
                        return false;
                    }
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

        /// <summary>
        /// Writes Cols.Estado to the cxc_Notas rows that match Numero and Empresa. Tipo is not part
        /// of the filter, so notes of other types with the same number are updated too. Zero
        /// affected rows still returns true.
        /// </summary>
        private Boolean ActualizarEstado()
        {
            try
            {
                bool OK = true;
                TUpdate Qry = new TUpdate(this._Transaccion.Conexion);

                Qry.Table = "cxc_Notas";
                Qry.SetValue("Estado", new TValue(this.Cols.Estado));
                Qry.Where(new TField("Numero"), WELVAVEX.AccesoDatos.OperadoresFiltros.Igual, new TValue(this.Cols.Numero));
                Qry.Where(new TField("Empresa"), WELVAVEX.AccesoDatos.OperadoresFiltros.Igual, new TValue(this.Cols.Empresa));

                if (!Qry.Execute())
                {
                    Metodos.Save_Msg(this, Qry.MSG_Error, "Modificar");
                    this.MsgError = Qry.MSG_Error;
                    OK = false;
                }


                return OK;
            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Modificar");
                this.MsgError = ex.Message;

                return false;

            }
        }


        private Boolean ValidarFacturaActiva()
        {
            try
            {
                return true;


            }
            catch (Exception ex)
            {
                Metodos.Save_Msg(this, ex.Message, "Modificar");
                this.MsgError = ex.Message;

                return false;

            }
        }

        /// <summary>
        /// Inserts one row that links the note, identified by its Tipo and Numero, to the invoice
        /// in Cols.Factura. The row uses detail type 1, the same Tipo value that TCXCFactura writes
        /// for invoices, and carries the note's full Monto with no rounding. On failure it sets
        /// MsgError and returns false.
        /// </summary>
        private Boolean InsertInterfazPagoNotas()
        {
            try
            {
                Boolean OK = true;
                TInsert vQuery = new TInsert(_Transaccion.Conexion);
                vQuery.Table = "cxc_Interfaz_Pagos_Notas_Aplic";
                vQuery.Into("Empresa", new TValue(this.Cols.Empresa));
                vQuery.Into("TipoDocumento", new TValue(this.Cols.Tipo));
                vQuery.Into("NumDocumento", new TValue(this.Cols.Numero));
                vQuery.Into("TipoDocDetalle", new TValue(1));
                vQuery.Into("NumDocDetalle", new TValue(this.Cols.Factura));
                vQuery.Into("Monto", new TValue(this.Cols.Monto));
                vQuery.Into("Redondeo", new TValue(0));

                if (vQuery.Execute())
                {
                    OK = true;
                }
                else
                {
                    WELVAVEX.Mensajes.Metodos.Save_Msg(this, vQuery.MSG_Error, nameof(InsertInterfazPagoNotas));
                    this.MsgError = vQuery.MSG_Error;

                    OK = false;
                }
                return OK;
            }
            catch (Exception ex)
            {
                WELVAVEX.Mensajes.Metodos.Save_Msg(this, ex.Message, nameof(InsertInterfazPagoNotas));
                this.MsgError = ex.Message;
                return false;
            }
        }
        #endregion
    }
}
