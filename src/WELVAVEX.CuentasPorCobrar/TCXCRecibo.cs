/*
 * Records a customer payment receipt in the receivables tables and applies it to documents. The
 * caller fills Cols, including its Facturas list, and then calls Guardar. Guardar inserts the
 * receipt header, then the payment-method row, runs the creditor-balance procedure, inserts one
 * application row per invoice, and finally runs the apply procedure, whose success triggers the
 * status update. Every step runs on _Transaccion.Conexion, and the chain stops at the first step
 * that returns false. Each method catches its own exceptions and turns them into a false return
 * after logging through Metodos.Save_Msg and setting MsgError.
 */
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using WELVAVEX.Mensajes;
using System;
using System.Collections.Generic;
using System.Data;

namespace WELVAVEX.CuentasPorCobrar
{
    public class TCXCRecibo : TManagerTable
    {
        /// <summary>
        /// Single receipt record that every step of Guardar reads, so it must be fully filled
        /// before Guardar is called.
        /// </summary>
        public TRegCXCRecibo Cols { set; get; }
        public List<TRegCXCRecibo> ColsList { set; get; }

        public TCXCRecibo(Acceso_Generico pConexion) : base(pConexion)
        {
            this.Cols = new TRegCXCRecibo();
            this.ColsList = new List<TRegCXCRecibo>();
            // Only failure paths assign MsgError afterwards, so it keeps the last error text until
            // another failure overwrites it.
            MsgError = "";
        }

        /// <summary>
        /// Returns true only when the header insert, InsertFormaPago, ActualizaSaldoAcredor, every
        /// invoice row and AplicarDocumento (with its ActualizarEstado) all succeed; statements
        /// already executed before a failing step are not undone by this method.
        /// </summary>
        public bool Guardar()
        {
            try
            {
                bool lOK = true;

                TInsert Qry = new TInsert(_Transaccion.Conexion);
                Qry.Table = "cxc_Recibos";
                Qry.Into("Empresa", new TValue(Cols.Empresa));
                // Tipo is the fixed literal 2, and the same literal is used as the document type
                // in InsertFormaPago, InsertInterfazPagoNotas and the AplicarDocumento call, which
                // keeps the rows keyed alike.
                Qry.Into("Tipo", new TValue(2));
                Qry.Into("Numero", new TValue(Cols.Numero));
                Qry.Into("Cliente", new TValue(Cols.Cliente));
                Qry.Into("Cobrador", new TValue(Cols.Cobrador));
                Qry.Into("Fecha", new TValue(Cols.Fecha));
                Qry.Into("Monto", new TValue(Cols.Monto));
                Qry.Into("Concepto", new TValue(Cols.Concepto));
                Qry.Into("Saldo", new TValue(Cols.Saldo));
                Qry.Into("TipoPago", new TValue(3));
                Qry.Into("CreacionLocal", new TValue(0));
                Qry.Into("Tramite", new TValue(-1));
                Qry.Into("moneda", new TValue(Cols.Moneda));
                Qry.Into("Sucursal", new TValue(Cols.Sucursal));
                Qry.Into("cuentacontable", new TValue(-1));
                // The receipt is inserted with Estado 1, and ActualizarEstado later rewrites it
                // from Cols.Saldo.
                Qry.Into("Estado", new TValue(1));
                Qry.Into("FechaCierre", new TGetDate());
                if (Qry.Execute())
                {
                    if (InsertFormaPago())
                    {
                        if (ActualizaSaldoAcredor())
                        {
                            // A null Facturas list throws here, and the catch below turns it into
                            // false with the exception message; an empty list goes straight to
                            // AplicarDocumento.
                            foreach (TRegCXCReciboFacturas col in Cols.Facturas)
                            {
                                // Returns at once without logging again, because
                                // InsertInterfazPagoNotas has already logged and set MsgError;
                                // invoices after the failing one are not inserted.
                                if (!InsertInterfazPagoNotas(col.Numero, col.Monto))
                                    return false;
                            }
                            if (AplicarDocumento(Cols.Empresa, 2, Cols.Numero, Cols.Fecha, Cols.Saldo))
                                return true;

                            // The helper has already set MsgError, so this logs the same text a
                            // second time under the caller's label.
                            Metodos.Save_Msg(this, this.MsgError, "Guardar->AplicarDocumento");
                            lOK = false;
                        }
                        else
                        {
                            Metodos.Save_Msg(this, this.MsgError, "ActualizaSaldoAcredor");
                            lOK = false;
                        }
                    }
                    else
                    {
                        Metodos.Save_Msg(this, this.MsgError, "InsertFormaPago");
                        lOK = false;
                    }
                }
                else
                {
                    // Only this branch reads Qry.MSG_Error directly, since no helper ran before
                    // the header insert failed.
                    Metodos.Save_Msg(this, Qry.MSG_Error, "Guardar");
                    this.MsgError = Qry.MSG_Error;
                    lOK = false;
                }
                return lOK;
            }
            catch (Exception err)
            {
                Metodos.Save_Msg(this, err.Message, "Guardar");
                this.MsgError = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes one payment-method row keyed by Empresa, Tipo 2 and the receipt number. The whole
        /// Cols.Monto goes into Conta with indConta set to -1, while the cash, cheque, payable,
        /// transfer and card amounts and their indicators are all zero.
        /// </summary>
        public bool InsertFormaPago()
        {
            try
            {
                bool lOK = true;

                TInsert Qry = new TInsert(_Transaccion.Conexion);
                Qry.Table = "cxc_ReciboFormaPago";
                Qry.Into("Empresa", new TValue(Cols.Empresa));
                Qry.Into("Tipo", new TValue(2));
                Qry.Into("Recibo", new TValue(Cols.Numero));
                Qry.Into("indEfectivo", new TValue(0));
                Qry.Into("indCheque", new TValue(0));
                Qry.Into("indCxp", new TValue(0));
                Qry.Into("Efectivo", new TValue(0));
                Qry.Into("Cheque", new TValue(0));
                Qry.Into("indConta", new TValue(-1));
                Qry.Into("Conta", new TValue(Cols.Monto));
                Qry.Into("Fecha_Actualizacion", new TGetDate());
                Qry.Into("Cxp", new TValue(0));
                Qry.Into("indTranferencia", new TValue(0));
                Qry.Into("indTarjeta", new TValue(0));
                Qry.Into("Transferencia", new TValue(0));
                Qry.Into("Tarjeta", new TValue(0));
                if (Qry.Execute())
                {
                    lOK = true;
                }
                else
                {
                    Metodos.Save_Msg(this, Qry.MSG_Error, "Guardar->InsertFormaPago");
                    this.MsgError = Qry.MSG_Error;
                    lOK = false;
                }
                return lOK;
            }
            catch (Exception err)
            {
                Metodos.Save_Msg(this, err.Message, "Guardar->InsertFormaPago");
                this.MsgError = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Parameters are positional, so their order (company, client, currency, amount, date, then
        /// the literal "API") must match the procedure's parameter list.
        /// </summary>
        private bool ActualizaSaldoAcredor()
        {
            try
            {
                TStoreProcedure Qry = new TStoreProcedure(_Transaccion.Conexion);
                Qry.SpName = "CXC_ActSaldoAcreedor";
                Qry.Param(new TValue(Cols.Empresa));
                Qry.Param(new TValue(Cols.Cliente));
                Qry.Param(new TValue(Cols.Moneda));
                Qry.Param(new TValue(Cols.Monto));
                Qry.Param(new TValue(Cols.Fecha));
                Qry.Param(new TValue("API"));
                if (Qry.Execute())
                    return true;

                Metodos.Save_Msg(this, Qry.MSG_Error, "ActualizaSaldoAcredor");
                this.MsgError = Qry.MSG_Error;
                return false;
            }
            catch (Exception err)
            {
                Metodos.Save_Msg(this, err.Message, "ActualizaSaldoAcredor");
                this.MsgError = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs CXC_AplicarADocumentos for the given document and calls ActualizarEstado only if
        /// the procedure succeeds. A status-update failure is logged again here but keeps the
        /// MsgError that ActualizarEstado set.
        /// </summary>
        private bool AplicarDocumento(int pEmpresa, int pTipoDoc, string pNumero, DateTime pFecha, decimal pSaldo)
        {
            try
            {
                TStoreProcedure Qry = new TStoreProcedure(_Transaccion.Conexion);
                Qry.SpName = "CXC_AplicarADocumentos";
                Qry.Param(new TValue(pEmpresa));
                Qry.Param(new TValue(pTipoDoc));
                Qry.Param(new TValue(pNumero));
                Qry.Param(new TValue(pFecha));
                // pSaldo is registered as an output parameter; ActualizarEstado below decides the
                // status from Cols.Saldo, not from this parameter.
                Qry.Param(new TValue(pSaldo), TTipoParamSP.tpOutPut);
                if (Qry.Execute())
                {
                    if (ActualizarEstado())
                        return true;

                    Metodos.Save_Msg(this, this.MsgError, "ApkicarDocumento->ActualizarEstado");
                    return false;
                }
                Metodos.Save_Msg(this, Qry.MSG_Error, "ApkicarDocumento");
                this.MsgError = Qry.MSG_Error;
                return false;
            }
            catch (Exception err)
            {
                Metodos.Save_Msg(this, err.Message, "ApkicarDocumento");
                this.MsgError = err.Message;
                return false;
            }
        }

        private bool ActualizarEstado()
        {
            try
            {
                bool lOK = true;

                TUpdate Qry = new TUpdate(_Transaccion.Conexion);
                Qry.Table = "cxc_Recibos";
                // Worked cases: a Saldo of 150.00 gives Estado 1, while a Saldo of 0 or a negative
                // value gives 2.
                Qry.SetValue("Estado", new TValue(Cols.Saldo > 0 ? 1 : 2));
                // Rows are matched on Numero and Empresa only.
                Qry.Where(new TField("Numero"), OperadoresFiltros.Igual, new TValue(Cols.Numero));
                Qry.Where(new TField("Empresa"), OperadoresFiltros.Igual, new TValue(Cols.Empresa));
                if (!Qry.Execute())
                {
                    Metodos.Save_Msg(this, Qry.MSG_Error, "ActualizarEstado");
                    this.MsgError = Qry.MSG_Error;
                    lOK = false;
                }
                return lOK;
            }
            catch (Exception err)
            {
                Metodos.Save_Msg(this, err.Message, "ActualizarEstado");
                this.MsgError = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Links the receipt (TipoDocumento 2, NumDocumento Cols.Numero) to one detail document,
        /// with TipoDocDetalle fixed at 1, the given number and amount, and Redondeo always 0.
        /// Guardar calls it once per entry in Cols.Facturas.
        /// </summary>
        public bool InsertInterfazPagoNotas(string pNumeroDocDetalle, decimal pMonto)
        {
            try
            {
                bool lOK = true;

                TInsert Qry = new TInsert(_Transaccion.Conexion);
                Qry.Table = "cxc_Interfaz_Pagos_Notas_Aplic";
                Qry.Into("Empresa", new TValue(Cols.Empresa));
                Qry.Into("TipoDocumento", new TValue(2));
                Qry.Into("NumDocumento", new TValue(Cols.Numero));
                Qry.Into("TipoDocDetalle", new TValue(1));
                Qry.Into("NumDocDetalle", new TValue(pNumeroDocDetalle));
                Qry.Into("Monto", new TValue(pMonto));
                Qry.Into("Redondeo", new TValue(0));
                if (Qry.Execute())
                {
                    lOK = true;
                }
                else
                {
                    Metodos.Save_Msg(this, Qry.MSG_Error, "InsertInterfazPagoNotas");
                    this.MsgError = Qry.MSG_Error;
                    lOK = false;
                }
                return lOK;
            }
            catch (Exception err)
            {
                Metodos.Save_Msg(this, err.Message, "InsertInterfazPagoNotas");
                this.MsgError = err.Message;
                return false;
            }
        }
    }
}
