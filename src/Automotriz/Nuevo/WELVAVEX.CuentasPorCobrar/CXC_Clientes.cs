/*
 * Maps rows of the CXC_Clientes table to TRegCXCClientes records and back, using the query
 * builders from WELVAVEX.AccesoTablas on the connection of the transaction held by the base class.
 * The caller fills Cols, then calls Guardar to insert a row, Modificar to update it or Eliminar to
 * delete the row keyed by ID and Empresa. ListKey reads that one row back into Cols, and Listar
 * reads every row that matches a ParamFilter into ColsList. Both reads place the query's result
 * table in the inherited _Data and convert its rows through Record_Col. On failure a method
 * returns false (or -1 for Next_Identity), logs the text through Metodos.Save_Msg under the
 * method's name and leaves it in MsgError.
 */
using System;
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using WELVAVEX.Mensajes;
using System.Data;
using System.Collections.Generic;

namespace WELVAVEX.CuentasPorCobrar
{
/// <summary>
/// Table manager for CXC_Clientes built on TManagerTable. It holds one current record in Cols and a
/// list in ColsList. Every statement it builds runs on base._Transaccion.Conexion, so all work done
/// by one instance uses the connection of the transaction that instance was built with. Every
/// public method except Next_Identity catches its own exceptions and reports them through MsgError
/// instead of throwing.
/// </summary>
public class TCXCClientes : TManagerTable
{

#region Metodos Publicos

    /// <summary>
    /// Input record for Guardar, Modificar, Eliminar, ListKey and Next_Identity, and the output of
    /// ListKey. ListKey assigns a new instance here rather than filling the existing one. A
    /// reference to the earlier Cols object, taken before that call, therefore keeps the old
    /// values.
    /// </summary>
    public TRegCXCClientes Cols { get; set; }
    /// <summary>
    /// Output of Listar, replaced by a new list on each successful Listar. ListKey never touches
    /// it, so after a ListKey it can still hold the results of an earlier Listar.
    /// </summary>
    public List<TRegCXCClientes> ColsList { get; set; }
    /// <summary>
    /// Starts with an empty record and an empty list, so callers can set Cols fields right away
    /// without a null check. MsgError is reset to an empty string so that a new instance shows no
    /// error.
    /// </summary>
    public TCXCClientes(Acceso_Generico pConexion):base(pConexion)
    {
        Cols=new TRegCXCClientes();
        ColsList=new List<TRegCXCClientes>();
        base.MsgError="";
    }
    /// <summary>
    /// Updates the CXC_Clientes row whose ID and Empresa equal Cols.ID and Cols.Empresa, and writes
    /// every other listed column from Cols. Cols must be fully filled first. A field the caller did
    /// not mean to change is still written, so a field left at its default overwrites the stored
    /// value with that default. Returns true when Execute succeeds. It returns false when Execute
    /// fails or anything throws, and puts the reason in MsgError.
    /// </summary>
    public Boolean Modificar()
    {       
        Boolean Retorno=true;
        try{            
                                    
                          // If base._Transaccion is null, this access throws and the catch below
                          // turns the exception into a false return.
                          TUpdate vRegistro =new TUpdate(base._Transaccion.Conexion);
                vRegistro.Table="CXC_Clientes";                
                // ID and Empresa are not in the SET list. They only pick the row, through the
                // Where calls below, so this method never changes a client's key.
                vRegistro.SetValue("Numero", new TValue(Cols.Numero));
                vRegistro.SetValue("Nombre", new TValue(Cols.Nombre));
                vRegistro.SetValue("Cedula", new TValue(Cols.Cedula));
                vRegistro.SetValue("Fecha_Ingreso", new TValue(Cols.Fecha_Ingreso));
                vRegistro.SetValue("Contacto", new TValue(Cols.Contacto));
                vRegistro.SetValue("Juridico", new TValue(Cols.Juridico));
                vRegistro.SetValue("Nacional", new TValue(Cols.Nacional));
                vRegistro.SetValue("Telefono1", new TValue(Cols.Telefono1));
                vRegistro.SetValue("Fax", new TValue(Cols.Fax));
                vRegistro.SetValue("Direccion", new TValue(Cols.Direccion));
                vRegistro.SetValue("Pais", new TValue(Cols.Pais));
                vRegistro.SetValue("DirEstado", new TValue(Cols.DirEstado));
                vRegistro.SetValue("Ciudad", new TValue(Cols.Ciudad));
                vRegistro.SetValue("Apartado", new TValue(Cols.Apartado));
                vRegistro.SetValue("Zona", new TValue(Cols.Zona));
                vRegistro.SetValue("Categoria", new TValue(Cols.Categoria));
                vRegistro.SetValue("Vendedor", new TValue(Cols.Vendedor));
                vRegistro.SetValue("Cobrador", new TValue(Cols.Cobrador));
                vRegistro.SetValue("SoloEfectivo", new TValue(Cols.SoloEfectivo));
                vRegistro.SetValue("Dia_Tramite", new TValue(Cols.Dia_Tramite));
                vRegistro.SetValue("Dia_Cobro", new TValue(Cols.Dia_Cobro));
                vRegistro.SetValue("TipoPlazo", new TValue(Cols.TipoPlazo));
                vRegistro.SetValue("Plazo", new TValue(Cols.Plazo));
                vRegistro.SetValue("Interes_Mora", new TValue(Cols.Interes_Mora));
                vRegistro.SetValue("Dias_Gracia", new TValue(Cols.Dias_Gracia));
                vRegistro.SetValue("Limite_Credito", new TValue(Cols.Limite_Credito));
                vRegistro.SetValue("Fecha_UltMovi", new TValue(Cols.Fecha_UltMovi));
                vRegistro.SetValue("Fecha_UltPago", new TValue(Cols.Fecha_UltPago));
                vRegistro.SetValue("Saldo_Acreedor", new TValue(Cols.Saldo_Acreedor));
                vRegistro.SetValue("Porc_capital", new TValue(Cols.Porc_capital));
                vRegistro.SetValue("Cuenta_Capital", new TValue(Cols.Cuenta_Capital));
                vRegistro.SetValue("Cuenta_Credito", new TValue(Cols.Cuenta_Credito));
                vRegistro.SetValue("Cuenta_Dsc", new TValue(Cols.Cuenta_Dsc));
                vRegistro.SetValue("Porc_Dsc", new TValue(Cols.Porc_Dsc));
                vRegistro.SetValue("Cadena", new TValue(Cols.Cadena));
                vRegistro.SetValue("Tipo_Precio", new TValue(Cols.Tipo_Precio));
                vRegistro.SetValue("Descuento_Ventas", new TValue(Cols.Descuento_Ventas));
                vRegistro.SetValue("Exento", new TValue(Cols.Exento));
                vRegistro.SetValue("Moneda", new TValue(Cols.Moneda));
                vRegistro.SetValue("Telefono2", new TValue(Cols.Telefono2));
                vRegistro.SetValue("TelCelular", new TValue(Cols.TelCelular));
                vRegistro.SetValue("Beeper", new TValue(Cols.Beeper));
                vRegistro.SetValue("Email", new TValue(Cols.Email));
                vRegistro.SetValue("Rep_Legal", new TValue(Cols.Rep_Legal));
                vRegistro.SetValue("Letra_Fecha", new TValue(Cols.Letra_Fecha));
                vRegistro.SetValue("Letra_Fecha_Venc", new TValue(Cols.Letra_Fecha_Venc));
                vRegistro.SetValue("Letra_Monto", new TValue(Cols.Letra_Monto));
                vRegistro.SetValue("Letra_Observacion", new TValue(Cols.Letra_Observacion));
                vRegistro.SetValue("TelResidencia", new TValue(Cols.TelResidencia));
                vRegistro.SetValue("Letra_Tomo", new TValue(Cols.Letra_Tomo));
                vRegistro.SetValue("Letra_Folio", new TValue(Cols.Letra_Folio));
                vRegistro.SetValue("Letra_Asiento", new TValue(Cols.Letra_Asiento));
                vRegistro.SetValue("Estado_Civil", new TValue(Cols.Estado_Civil));
                vRegistro.SetValue("Profesion", new TValue(Cols.Profesion));
                vRegistro.SetValue("Nombre_Comercial", new TValue(Cols.Nombre_Comercial));
                vRegistro.SetValue("Cedula_RepLegal", new TValue(Cols.Cedula_RepLegal));
                vRegistro.SetValue("Tipo_Cobro", new TValue(Cols.Tipo_Cobro));
                vRegistro.SetValue("Estado", new TValue(Cols.Estado));
                vRegistro.SetValue("AplicaDiaPrimero", new TValue(Cols.AplicaDiaPrimero));
                vRegistro.SetValue("Proveedor", new TValue(Cols.Proveedor));
                vRegistro.SetValue("Telefono", new TValue(Cols.Telefono));
                vRegistro.SetValue("Cuenta_Contado", new TValue(Cols.Cuenta_Contado));
                vRegistro.SetValue("empleado", new TValue(Cols.empleado));
                vRegistro.SetValue("Nombre_Corto", new TValue(Cols.Nombre_Corto));
                vRegistro.SetValue("solo_contado", new TValue(Cols.solo_contado));
                vRegistro.SetValue("Provincia", new TValue(Cols.Provincia));
                vRegistro.SetValue("Canton", new TValue(Cols.Canton));
                vRegistro.SetValue("Distrito", new TValue(Cols.Distrito));
                vRegistro.SetValue("Dias_registro", new TValue(Cols.Dias_registro));
                vRegistro.SetValue("Cliente_registro", new TValue(Cols.Cliente_registro));
                vRegistro.SetValue("Tipo_Cliente", new TValue(Cols.Tipo_Cliente));
                vRegistro.SetValue("InicioDiaPrimero", new TValue(Cols.InicioDiaPrimero));
                vRegistro.SetValue("Vencidas", new TValue(Cols.Vencidas));
                vRegistro.SetValue("SubCliente", new TValue(Cols.SubCliente));
                vRegistro.SetValue("Suplencia_Univa", new TValue(Cols.Suplencia_Univa));
                vRegistro.SetValue("Suplencia_Unica", new TValue(Cols.Suplencia_Unica));
                vRegistro.SetValue("Fecha_Actualizacion", new TValue(Cols.Fecha_Actualizacion));
                vRegistro.SetValue("Cancela_EnOficinas", new TValue(Cols.Cancela_EnOficinas));
                vRegistro.SetValue("Dias_ProntoPago", new TValue(Cols.Dias_ProntoPago));
                vRegistro.SetValue("NumEmpleado", new TValue(Cols.NumEmpleado));
                vRegistro.SetValue("TipoRebajoPlanilla", new TValue(Cols.TipoRebajoPlanilla));
                vRegistro.SetValue("MontoRebajoPlanilla", new TValue(Cols.MontoRebajoPlanilla));
                vRegistro.SetValue("TipoRebajoPlanillaND", new TValue(Cols.TipoRebajoPlanillaND));
                vRegistro.SetValue("MontoRebajoPlanillaND", new TValue(Cols.MontoRebajoPlanillaND));
                vRegistro.SetValue("DiasGraciaMora", new TValue(Cols.DiasGraciaMora));
                vRegistro.SetValue("Cuenta_Mora", new TValue(Cols.Cuenta_Mora));
                vRegistro.SetValue("Centro_Costo_Credito", new TValue(Cols.Centro_Costo_Credito));
                vRegistro.SetValue("Centro_Costo_Dsc", new TValue(Cols.Centro_Costo_Dsc));
                vRegistro.SetValue("Centro_Costo_Mora", new TValue(Cols.Centro_Costo_Mora));
                vRegistro.SetValue("Tipo_Precio_Credito", new TValue(Cols.Tipo_Precio_Credito));
                vRegistro.SetValue("Codigo_Interfaz", new TValue(Cols.Codigo_Interfaz));
                vRegistro.SetValue("espera_pago", new TValue(Cols.espera_pago));
                vRegistro.SetValue("CobroEmpleado_XPlanilla", new TValue(Cols.CobroEmpleado_XPlanilla));
                vRegistro.SetValue("Tipo_Pago", new TValue(Cols.Tipo_Pago));
                vRegistro.SetValue("Usuario_Modifica", new TValue(Cols.Usuario_Modifica));
                // TGetDate is passed here instead of a TValue, so whatever
                // Cols.Usuario_Fecha_Actualiza holds is not written. Guardar does the same for
                // this column.
                vRegistro.SetValue("Usuario_Fecha_Actualiza", new TGetDate());
                vRegistro.SetValue("Tipo_Identificacion", new TValue(Cols.Tipo_Identificacion));
                vRegistro.SetValue("Email_Tributacion", new TValue(Cols.Email_Tributacion));
                vRegistro.SetValue("Cuenta_Dsc_Ventas_Gravado", new TValue(Cols.Cuenta_Dsc_Ventas_Gravado));
                vRegistro.SetValue("Centro_Dsc_Ventas_Gravado", new TValue(Cols.Centro_Dsc_Ventas_Gravado));
                vRegistro.SetValue("Cuenta_Dsc_Ventas_Exento", new TValue(Cols.Cuenta_Dsc_Ventas_Exento));
                vRegistro.SetValue("Centro_Dsc_Ventas_Exento", new TValue(Cols.Centro_Dsc_Ventas_Exento));
                vRegistro.SetValue("Fecha_Nacimiento", new TValue(Cols.Fecha_Nacimiento));
                                 // Both key conditions come from Cols, so Cols.ID and Cols.Empresa
                                 // must name the target row before the call, for example after a
                                 // ListKey that loaded it.
                                 vRegistro.Where(new TField("ID"),OperadoresFiltros.Igual,new TValue(Cols.ID));
                vRegistro.Where(new TField("Empresa"),OperadoresFiltros.Igual,new TValue(Cols.Empresa));
                 // A failed Execute does not throw. The builder's MSG_Error is logged under the
                 // name Modificar, copied to MsgError, and the method returns false.
                 if (!vRegistro.Execute())
                {                   
                    Metodos.Save_Msg(this,vRegistro.MSG_Error,"Modificar");
                    base.MsgError=vRegistro.MSG_Error;
                    Retorno=false;
                }
            return Retorno;
            }
        catch (Exception ex)
        {
            // Any exception while building or running the update ends here: the method returns
            // false with the exception message in MsgError.
            Metodos.Save_Msg(this,ex.Message,"Modificar");
            base.MsgError=ex.Message;
            return false;
        }
    }
    /// <summary>
    /// Deletes the CXC_Clientes row keyed by Cols.ID and Cols.Empresa, and reads only those two
    /// fields of Cols. Returns false with MsgError set when Execute fails or something throws. Cols
    /// and ColsList stay as they were, so after a successful delete Cols still describes the
    /// removed row.
    /// </summary>
    public Boolean Eliminar()
    {        
        Boolean Retorno=true;
        try
        {
            
             TDelete vRegistro =new TDelete(base._Transaccion.Conexion);
             vRegistro.Table="CXC_Clientes";
             // ID and Empresa together form the key that Modificar, ListKey and Eliminar all
             // filter on.
             vRegistro.Where(new TField("ID"),OperadoresFiltros.Igual,new TValue(Cols.ID));
             vRegistro.Where(new TField("Empresa"),OperadoresFiltros.Igual,new TValue(Cols.Empresa));
            if (!vRegistro.Execute())
            {
                
                // The builder's error is logged under Eliminar and copied to MsgError. The method
                // returns false rather than throwing.
                Metodos.Save_Msg(this,vRegistro.MSG_Error,"Eliminar");
                base.MsgError=vRegistro.MSG_Error;
                Retorno=false;
                
            }
                        
            return Retorno;
        }
        catch (Exception ex)
        {           
            Metodos.Save_Msg(this,ex.Message,"Eliminar");
            base.MsgError=ex.Message;
            return false;
        }
    }
    /// <summary>
    /// Loads the row keyed by Cols.ID and Cols.Empresa into Cols. Returns true only when the query
    /// opens and yields at least one row. Zero rows returns false with MsgError set to "No se
    /// encontró el registro". A failed open returns false with the builder's error. If several rows
    /// match, Record_Load still reads only the first.
    /// </summary>
    public Boolean ListKey()
    {
        try
        {
            TQuery vConsulta=new TQuery(base._Transaccion.Conexion);
            // The selected columns must include every name Record_Col reads, because reading a
            // column missing from the DataTable throws. Adding a column to the record means adding
            // it here, in Listar and in Record_Col.
            vConsulta.Selected(new TField("A","ID"));
vConsulta.Selected(new TField("A","Empresa"));
vConsulta.Selected(new TField("A","Numero"));
vConsulta.Selected(new TField("A","Nombre"));
vConsulta.Selected(new TField("A","Cedula"));
vConsulta.Selected(new TField("A","Fecha_Ingreso"));
vConsulta.Selected(new TField("A","Contacto"));
vConsulta.Selected(new TField("A","Juridico"));
vConsulta.Selected(new TField("A","Nacional"));
vConsulta.Selected(new TField("A","Telefono1"));
vConsulta.Selected(new TField("A","Fax"));
vConsulta.Selected(new TField("A","Direccion"));
vConsulta.Selected(new TField("A","Pais"));
vConsulta.Selected(new TField("A","DirEstado"));
vConsulta.Selected(new TField("A","Ciudad"));
vConsulta.Selected(new TField("A","Apartado"));
vConsulta.Selected(new TField("A","Zona"));
vConsulta.Selected(new TField("A","Categoria"));
vConsulta.Selected(new TField("A","Vendedor"));
vConsulta.Selected(new TField("A","Cobrador"));
vConsulta.Selected(new TField("A","SoloEfectivo"));
vConsulta.Selected(new TField("A","Dia_Tramite"));
vConsulta.Selected(new TField("A","Dia_Cobro"));
vConsulta.Selected(new TField("A","TipoPlazo"));
vConsulta.Selected(new TField("A","Plazo"));
vConsulta.Selected(new TField("A","Interes_Mora"));
vConsulta.Selected(new TField("A","Dias_Gracia"));
vConsulta.Selected(new TField("A","Limite_Credito"));
vConsulta.Selected(new TField("A","Fecha_UltMovi"));
vConsulta.Selected(new TField("A","Fecha_UltPago"));
vConsulta.Selected(new TField("A","Saldo_Acreedor"));
vConsulta.Selected(new TField("A","Porc_capital"));
vConsulta.Selected(new TField("A","Cuenta_Capital"));
vConsulta.Selected(new TField("A","Cuenta_Credito"));
vConsulta.Selected(new TField("A","Cuenta_Dsc"));
vConsulta.Selected(new TField("A","Porc_Dsc"));
vConsulta.Selected(new TField("A","Cadena"));
vConsulta.Selected(new TField("A","Tipo_Precio"));
vConsulta.Selected(new TField("A","Descuento_Ventas"));
vConsulta.Selected(new TField("A","Exento"));
vConsulta.Selected(new TField("A","Moneda"));
vConsulta.Selected(new TField("A","Telefono2"));
vConsulta.Selected(new TField("A","TelCelular"));
vConsulta.Selected(new TField("A","Beeper"));
vConsulta.Selected(new TField("A","Email"));
vConsulta.Selected(new TField("A","Rep_Legal"));
vConsulta.Selected(new TField("A","Letra_Fecha"));
vConsulta.Selected(new TField("A","Letra_Fecha_Venc"));
vConsulta.Selected(new TField("A","Letra_Monto"));
vConsulta.Selected(new TField("A","Letra_Observacion"));
vConsulta.Selected(new TField("A","TelResidencia"));
vConsulta.Selected(new TField("A","Letra_Tomo"));
vConsulta.Selected(new TField("A","Letra_Folio"));
vConsulta.Selected(new TField("A","Letra_Asiento"));
vConsulta.Selected(new TField("A","Estado_Civil"));
vConsulta.Selected(new TField("A","Profesion"));
vConsulta.Selected(new TField("A","Nombre_Comercial"));
vConsulta.Selected(new TField("A","Cedula_RepLegal"));
vConsulta.Selected(new TField("A","Tipo_Cobro"));
vConsulta.Selected(new TField("A","Estado"));
vConsulta.Selected(new TField("A","AplicaDiaPrimero"));
vConsulta.Selected(new TField("A","Proveedor"));
vConsulta.Selected(new TField("A","Telefono"));
vConsulta.Selected(new TField("A","Cuenta_Contado"));
vConsulta.Selected(new TField("A","empleado"));
vConsulta.Selected(new TField("A","Nombre_Corto"));
vConsulta.Selected(new TField("A","solo_contado"));
vConsulta.Selected(new TField("A","Provincia"));
vConsulta.Selected(new TField("A","Canton"));
vConsulta.Selected(new TField("A","Distrito"));
vConsulta.Selected(new TField("A","Dias_registro"));
vConsulta.Selected(new TField("A","Cliente_registro"));
vConsulta.Selected(new TField("A","Tipo_Cliente"));
vConsulta.Selected(new TField("A","InicioDiaPrimero"));
vConsulta.Selected(new TField("A","Vencidas"));
vConsulta.Selected(new TField("A","SubCliente"));
vConsulta.Selected(new TField("A","Suplencia_Univa"));
vConsulta.Selected(new TField("A","Suplencia_Unica"));
vConsulta.Selected(new TField("A","Fecha_Actualizacion"));
vConsulta.Selected(new TField("A","Cancela_EnOficinas"));
vConsulta.Selected(new TField("A","Dias_ProntoPago"));
vConsulta.Selected(new TField("A","NumEmpleado"));
vConsulta.Selected(new TField("A","TipoRebajoPlanilla"));
vConsulta.Selected(new TField("A","MontoRebajoPlanilla"));
vConsulta.Selected(new TField("A","TipoRebajoPlanillaND"));
vConsulta.Selected(new TField("A","MontoRebajoPlanillaND"));
vConsulta.Selected(new TField("A","DiasGraciaMora"));
vConsulta.Selected(new TField("A","Cuenta_Mora"));
vConsulta.Selected(new TField("A","Centro_Costo_Credito"));
vConsulta.Selected(new TField("A","Centro_Costo_Dsc"));
vConsulta.Selected(new TField("A","Centro_Costo_Mora"));
vConsulta.Selected(new TField("A","Tipo_Precio_Credito"));
vConsulta.Selected(new TField("A","Codigo_Interfaz"));
vConsulta.Selected(new TField("A","espera_pago"));
vConsulta.Selected(new TField("A","CobroEmpleado_XPlanilla"));
vConsulta.Selected(new TField("A","Tipo_Pago"));
vConsulta.Selected(new TField("A","Usuario_Modifica"));
vConsulta.Selected(new TField("A","Usuario_Fecha_Actualiza"));
vConsulta.Selected(new TField("A","Tipo_Identificacion"));
vConsulta.Selected(new TField("A","Email_Tributacion"));
vConsulta.Selected(new TField("A","Cuenta_Dsc_Ventas_Gravado"));
vConsulta.Selected(new TField("A","Centro_Dsc_Ventas_Gravado"));
vConsulta.Selected(new TField("A","Cuenta_Dsc_Ventas_Exento"));
vConsulta.Selected(new TField("A","Centro_Dsc_Ventas_Exento"));
vConsulta.Selected(new TField("A","Fecha_Nacimiento"));
            // Every selected field and condition is qualified with the alias A defined here.
            vConsulta.From(new TFrom("CXC_Clientes","A",true));
            vConsulta.Where(new TField("A","ID"),OperadoresFiltros.Igual,new TValue(Cols.ID));
            vConsulta.Where(new TField("A","Empresa"),OperadoresFiltros.Igual,new TValue(Cols.Empresa));
            // Open runs the query. On success, vConsulta.Data holds the result table and RowCount
            // holds its row count.
            if (vConsulta.Open())
            {
                if (vConsulta.RowCount>0) {
                    // _Eof is set to false only for a non-empty result. The empty and failed paths
                    // leave it as it was.
                    _Eof=false;
                    
                    // Record_Load reads _Data.Tables[0], not the table just added. The two are the
                    // same only when _Data holds no tables at the moment of Add, which is why
                    // Clear runs first.
                    Clear();
                    _Data.Tables.Add(vConsulta.Data);
                    // Converts the first row into a new TRegCXCClientes and assigns it to Cols. If
                    // a conversion in Record_Col throws, the catch below returns false, but by
                    // then _Data already holds the new table and _Eof is already false.
                    Record_Load();
                    return true;
                }else
                    Metodos.Save_Msg( this,"No se encontró el registro" ,"ListKey");
				    // Only the Save_Msg call belongs to the else. This assignment and the return
				    // false run for any empty result, which is the only way to reach them, because
				    // the non-empty branch has already returned.
				    MsgError="No se encontró el registro";
                return false;
                }
            else
            {
                // The open failed, so _Data, Cols and _Eof are unchanged. The builder's error is
                // logged under ListKey and copied to MsgError.
                Metodos.Save_Msg(this,vConsulta.MSG_Error,"ListKey");
                MsgError=vConsulta.MSG_Error;
                return false;
            }

        }
        catch (Exception ex)
        {                       
            // Exceptions end here with false and the message in MsgError. These include the casts
            // Record_Col throws for a null in a column it reads as non-nullable.
            Metodos.Save_Msg(this,ex.Message,"ListKey");
            MsgError=ex.Message;
            return false;
        }

    }
    /// <summary>
    /// Inserts a new CXC_Clientes row with every listed column taken from Cols, including ID and
    /// Empresa. No key is generated here, so the caller must set Cols.ID before the call. Returns
    /// false with MsgError set when Execute fails or anything throws. On success, Cols and ColsList
    /// are unchanged.
    /// </summary>
    public Boolean Guardar()
    {
        try
        {
            
            // Retorno is declared inside the try, so the catch returns false directly instead of
            // using it.
            Boolean Retorno=true;
            TInsert vRegistro =new TInsert(base._Transaccion.Conexion);
            vRegistro.Table="CXC_Clientes";
            vRegistro.Into("ID", new TValue(Cols.ID));
			vRegistro.Into("Empresa", new TValue(Cols.Empresa));
			vRegistro.Into("Numero", new TValue(Cols.Numero));
			vRegistro.Into("Nombre", new TValue(Cols.Nombre));
			vRegistro.Into("Cedula", new TValue(Cols.Cedula));
			vRegistro.Into("Fecha_Ingreso", new TValue(Cols.Fecha_Ingreso));
			vRegistro.Into("Contacto", new TValue(Cols.Contacto));
			vRegistro.Into("Juridico", new TValue(Cols.Juridico));
			vRegistro.Into("Nacional", new TValue(Cols.Nacional));
			vRegistro.Into("Telefono1", new TValue(Cols.Telefono1));
			vRegistro.Into("Fax", new TValue(Cols.Fax));
			vRegistro.Into("Direccion", new TValue(Cols.Direccion));
			vRegistro.Into("Pais", new TValue(Cols.Pais));
			vRegistro.Into("DirEstado", new TValue(Cols.DirEstado));
			vRegistro.Into("Ciudad", new TValue(Cols.Ciudad));
			vRegistro.Into("Apartado", new TValue(Cols.Apartado));
			vRegistro.Into("Zona", new TValue(Cols.Zona));
			vRegistro.Into("Categoria", new TValue(Cols.Categoria));
			vRegistro.Into("Vendedor", new TValue(Cols.Vendedor));
			vRegistro.Into("Cobrador", new TValue(Cols.Cobrador));
			vRegistro.Into("SoloEfectivo", new TValue(Cols.SoloEfectivo));
			vRegistro.Into("Dia_Tramite", new TValue(Cols.Dia_Tramite));
			vRegistro.Into("Dia_Cobro", new TValue(Cols.Dia_Cobro));
			vRegistro.Into("TipoPlazo", new TValue(Cols.TipoPlazo));
			vRegistro.Into("Plazo", new TValue(Cols.Plazo));
			vRegistro.Into("Interes_Mora", new TValue(Cols.Interes_Mora));
			vRegistro.Into("Dias_Gracia", new TValue(Cols.Dias_Gracia));
			vRegistro.Into("Limite_Credito", new TValue(Cols.Limite_Credito));
			vRegistro.Into("Fecha_UltMovi", new TValue(Cols.Fecha_UltMovi));
			vRegistro.Into("Fecha_UltPago", new TValue(Cols.Fecha_UltPago));
			vRegistro.Into("Saldo_Acreedor", new TValue(Cols.Saldo_Acreedor));
			vRegistro.Into("Porc_capital", new TValue(Cols.Porc_capital));
			vRegistro.Into("Cuenta_Capital", new TValue(Cols.Cuenta_Capital));
			vRegistro.Into("Cuenta_Credito", new TValue(Cols.Cuenta_Credito));
			vRegistro.Into("Cuenta_Dsc", new TValue(Cols.Cuenta_Dsc));
			vRegistro.Into("Porc_Dsc", new TValue(Cols.Porc_Dsc));
			vRegistro.Into("Cadena", new TValue(Cols.Cadena));
			vRegistro.Into("Tipo_Precio", new TValue(Cols.Tipo_Precio));
			vRegistro.Into("Descuento_Ventas", new TValue(Cols.Descuento_Ventas));
			vRegistro.Into("Exento", new TValue(Cols.Exento));
			vRegistro.Into("Moneda", new TValue(Cols.Moneda));
			vRegistro.Into("Telefono2", new TValue(Cols.Telefono2));
			vRegistro.Into("TelCelular", new TValue(Cols.TelCelular));
			vRegistro.Into("Beeper", new TValue(Cols.Beeper));
			vRegistro.Into("Email", new TValue(Cols.Email));
			vRegistro.Into("Rep_Legal", new TValue(Cols.Rep_Legal));
			vRegistro.Into("Letra_Fecha", new TValue(Cols.Letra_Fecha));
			vRegistro.Into("Letra_Fecha_Venc", new TValue(Cols.Letra_Fecha_Venc));
			vRegistro.Into("Letra_Monto", new TValue(Cols.Letra_Monto));
			vRegistro.Into("Letra_Observacion", new TValue(Cols.Letra_Observacion));
			vRegistro.Into("TelResidencia", new TValue(Cols.TelResidencia));
			vRegistro.Into("Letra_Tomo", new TValue(Cols.Letra_Tomo));
			vRegistro.Into("Letra_Folio", new TValue(Cols.Letra_Folio));
			vRegistro.Into("Letra_Asiento", new TValue(Cols.Letra_Asiento));
			vRegistro.Into("Estado_Civil", new TValue(Cols.Estado_Civil));
			vRegistro.Into("Profesion", new TValue(Cols.Profesion));
			vRegistro.Into("Nombre_Comercial", new TValue(Cols.Nombre_Comercial));
			vRegistro.Into("Cedula_RepLegal", new TValue(Cols.Cedula_RepLegal));
			vRegistro.Into("Tipo_Cobro", new TValue(Cols.Tipo_Cobro));
			vRegistro.Into("Estado", new TValue(Cols.Estado));
			vRegistro.Into("AplicaDiaPrimero", new TValue(Cols.AplicaDiaPrimero));
			vRegistro.Into("Proveedor", new TValue(Cols.Proveedor));
			vRegistro.Into("Telefono", new TValue(Cols.Telefono));
			vRegistro.Into("Cuenta_Contado", new TValue(Cols.Cuenta_Contado));
			vRegistro.Into("empleado", new TValue(Cols.empleado));
			vRegistro.Into("Nombre_Corto", new TValue(Cols.Nombre_Corto));
			vRegistro.Into("solo_contado", new TValue(Cols.solo_contado));
			vRegistro.Into("Provincia", new TValue(Cols.Provincia));
			vRegistro.Into("Canton", new TValue(Cols.Canton));
			vRegistro.Into("Distrito", new TValue(Cols.Distrito));
			vRegistro.Into("Dias_registro", new TValue(Cols.Dias_registro));
			vRegistro.Into("Cliente_registro", new TValue(Cols.Cliente_registro));
			vRegistro.Into("Tipo_Cliente", new TValue(Cols.Tipo_Cliente));
			vRegistro.Into("InicioDiaPrimero", new TValue(Cols.InicioDiaPrimero));
			vRegistro.Into("Vencidas", new TValue(Cols.Vencidas));
			vRegistro.Into("SubCliente", new TValue(Cols.SubCliente));
			vRegistro.Into("Suplencia_Univa", new TValue(Cols.Suplencia_Univa));
			vRegistro.Into("Suplencia_Unica", new TValue(Cols.Suplencia_Unica));
			vRegistro.Into("Fecha_Actualizacion", new TValue(Cols.Fecha_Actualizacion));
			vRegistro.Into("Cancela_EnOficinas", new TValue(Cols.Cancela_EnOficinas));
			vRegistro.Into("Dias_ProntoPago", new TValue(Cols.Dias_ProntoPago));
			vRegistro.Into("NumEmpleado", new TValue(Cols.NumEmpleado));
			vRegistro.Into("TipoRebajoPlanilla", new TValue(Cols.TipoRebajoPlanilla));
			vRegistro.Into("MontoRebajoPlanilla", new TValue(Cols.MontoRebajoPlanilla));
			vRegistro.Into("TipoRebajoPlanillaND", new TValue(Cols.TipoRebajoPlanillaND));
			vRegistro.Into("MontoRebajoPlanillaND", new TValue(Cols.MontoRebajoPlanillaND));
			vRegistro.Into("DiasGraciaMora", new TValue(Cols.DiasGraciaMora));
			vRegistro.Into("Cuenta_Mora", new TValue(Cols.Cuenta_Mora));
			vRegistro.Into("Centro_Costo_Credito", new TValue(Cols.Centro_Costo_Credito));
			vRegistro.Into("Centro_Costo_Dsc", new TValue(Cols.Centro_Costo_Dsc));
			vRegistro.Into("Centro_Costo_Mora", new TValue(Cols.Centro_Costo_Mora));
			vRegistro.Into("Tipo_Precio_Credito", new TValue(Cols.Tipo_Precio_Credito));
			vRegistro.Into("Codigo_Interfaz", new TValue(Cols.Codigo_Interfaz));
			vRegistro.Into("espera_pago", new TValue(Cols.espera_pago));
			vRegistro.Into("CobroEmpleado_XPlanilla", new TValue(Cols.CobroEmpleado_XPlanilla));
			vRegistro.Into("Tipo_Pago", new TValue(Cols.Tipo_Pago));
			vRegistro.Into("Usuario_Modifica", new TValue(Cols.Usuario_Modifica));
			vRegistro.Into("Usuario_Fecha_Actualiza", new TGetDate());
			vRegistro.Into("Tipo_Identificacion", new TValue(Cols.Tipo_Identificacion));
			vRegistro.Into("Email_Tributacion", new TValue(Cols.Email_Tributacion));
			vRegistro.Into("Cuenta_Dsc_Ventas_Gravado", new TValue(Cols.Cuenta_Dsc_Ventas_Gravado));
			vRegistro.Into("Centro_Dsc_Ventas_Gravado", new TValue(Cols.Centro_Dsc_Ventas_Gravado));
			vRegistro.Into("Cuenta_Dsc_Ventas_Exento", new TValue(Cols.Cuenta_Dsc_Ventas_Exento));
			vRegistro.Into("Centro_Dsc_Ventas_Exento", new TValue(Cols.Centro_Dsc_Ventas_Exento));
			vRegistro.Into("Fecha_Nacimiento", new TValue(Cols.Fecha_Nacimiento));
            // As in Modificar, a failed Execute is logged under the method's name and becomes a
            // false return, not an exception.
            if (!vRegistro.Execute())
            {
                
                Metodos.Save_Msg(this,vRegistro.MSG_Error,"Guardar");
                base.MsgError=vRegistro.MSG_Error;
                Retorno=false;
            }
            

            return Retorno;

        }
        catch (Exception ex)
        {            
           
            Metodos.Save_Msg(this,ex.Message,"Guardar");
            base.MsgError=ex.Message;
            return false;
        }
    }
    /// <summary>
    /// Reads every CXC_Clientes row that matches the filters set in pParam into ColsList. A filter
    /// is added only when its value is set. Id, Empresa and Moneda count as set when greater than
    /// zero, and Numero, Nombre and Cedula when neither null nor empty. A pParam with none of them
    /// set adds no Where at all. Returns true only for a non-empty result, and Cols is never
    /// modified.
    /// </summary>
    public Boolean Listar(ParamFilter pParam)
    {
        try
        {
            TQuery vConsulta=new TQuery(base._Transaccion.Conexion);
            vConsulta.Selected(new TField("A","ID"));
vConsulta.Selected(new TField("A","Empresa"));
vConsulta.Selected(new TField("A","Numero"));
vConsulta.Selected(new TField("A","Nombre"));
vConsulta.Selected(new TField("A","Cedula"));
vConsulta.Selected(new TField("A","Fecha_Ingreso"));
vConsulta.Selected(new TField("A","Contacto"));
vConsulta.Selected(new TField("A","Juridico"));
vConsulta.Selected(new TField("A","Nacional"));
vConsulta.Selected(new TField("A","Telefono1"));
vConsulta.Selected(new TField("A","Fax"));
vConsulta.Selected(new TField("A","Direccion"));
vConsulta.Selected(new TField("A","Pais"));
vConsulta.Selected(new TField("A","DirEstado"));
vConsulta.Selected(new TField("A","Ciudad"));
vConsulta.Selected(new TField("A","Apartado"));
vConsulta.Selected(new TField("A","Zona"));
vConsulta.Selected(new TField("A","Categoria"));
vConsulta.Selected(new TField("A","Vendedor"));
vConsulta.Selected(new TField("A","Cobrador"));
vConsulta.Selected(new TField("A","SoloEfectivo"));
vConsulta.Selected(new TField("A","Dia_Tramite"));
vConsulta.Selected(new TField("A","Dia_Cobro"));
vConsulta.Selected(new TField("A","TipoPlazo"));
vConsulta.Selected(new TField("A","Plazo"));
vConsulta.Selected(new TField("A","Interes_Mora"));
vConsulta.Selected(new TField("A","Dias_Gracia"));
vConsulta.Selected(new TField("A","Limite_Credito"));
vConsulta.Selected(new TField("A","Fecha_UltMovi"));
vConsulta.Selected(new TField("A","Fecha_UltPago"));
vConsulta.Selected(new TField("A","Saldo_Acreedor"));
vConsulta.Selected(new TField("A","Porc_capital"));
vConsulta.Selected(new TField("A","Cuenta_Capital"));
vConsulta.Selected(new TField("A","Cuenta_Credito"));
vConsulta.Selected(new TField("A","Cuenta_Dsc"));
vConsulta.Selected(new TField("A","Porc_Dsc"));
vConsulta.Selected(new TField("A","Cadena"));
vConsulta.Selected(new TField("A","Tipo_Precio"));
vConsulta.Selected(new TField("A","Descuento_Ventas"));
vConsulta.Selected(new TField("A","Exento"));
vConsulta.Selected(new TField("A","Moneda"));
vConsulta.Selected(new TField("A","Telefono2"));
vConsulta.Selected(new TField("A","TelCelular"));
vConsulta.Selected(new TField("A","Beeper"));
vConsulta.Selected(new TField("A","Email"));
vConsulta.Selected(new TField("A","Rep_Legal"));
vConsulta.Selected(new TField("A","Letra_Fecha"));
vConsulta.Selected(new TField("A","Letra_Fecha_Venc"));
vConsulta.Selected(new TField("A","Letra_Monto"));
vConsulta.Selected(new TField("A","Letra_Observacion"));
vConsulta.Selected(new TField("A","TelResidencia"));
vConsulta.Selected(new TField("A","Letra_Tomo"));
vConsulta.Selected(new TField("A","Letra_Folio"));
vConsulta.Selected(new TField("A","Letra_Asiento"));
vConsulta.Selected(new TField("A","Estado_Civil"));
vConsulta.Selected(new TField("A","Profesion"));
vConsulta.Selected(new TField("A","Nombre_Comercial"));
vConsulta.Selected(new TField("A","Cedula_RepLegal"));
vConsulta.Selected(new TField("A","Tipo_Cobro"));
vConsulta.Selected(new TField("A","Estado"));
vConsulta.Selected(new TField("A","AplicaDiaPrimero"));
vConsulta.Selected(new TField("A","Proveedor"));
vConsulta.Selected(new TField("A","Telefono"));
vConsulta.Selected(new TField("A","Cuenta_Contado"));
vConsulta.Selected(new TField("A","empleado"));
vConsulta.Selected(new TField("A","Nombre_Corto"));
vConsulta.Selected(new TField("A","solo_contado"));
vConsulta.Selected(new TField("A","Provincia"));
vConsulta.Selected(new TField("A","Canton"));
vConsulta.Selected(new TField("A","Distrito"));
vConsulta.Selected(new TField("A","Dias_registro"));
vConsulta.Selected(new TField("A","Cliente_registro"));
vConsulta.Selected(new TField("A","Tipo_Cliente"));
vConsulta.Selected(new TField("A","InicioDiaPrimero"));
vConsulta.Selected(new TField("A","Vencidas"));
vConsulta.Selected(new TField("A","SubCliente"));
vConsulta.Selected(new TField("A","Suplencia_Univa"));
vConsulta.Selected(new TField("A","Suplencia_Unica"));
vConsulta.Selected(new TField("A","Fecha_Actualizacion"));
vConsulta.Selected(new TField("A","Cancela_EnOficinas"));
vConsulta.Selected(new TField("A","Dias_ProntoPago"));
vConsulta.Selected(new TField("A","NumEmpleado"));
vConsulta.Selected(new TField("A","TipoRebajoPlanilla"));
vConsulta.Selected(new TField("A","MontoRebajoPlanilla"));
vConsulta.Selected(new TField("A","TipoRebajoPlanillaND"));
vConsulta.Selected(new TField("A","MontoRebajoPlanillaND"));
vConsulta.Selected(new TField("A","DiasGraciaMora"));
vConsulta.Selected(new TField("A","Cuenta_Mora"));
vConsulta.Selected(new TField("A","Centro_Costo_Credito"));
vConsulta.Selected(new TField("A","Centro_Costo_Dsc"));
vConsulta.Selected(new TField("A","Centro_Costo_Mora"));
vConsulta.Selected(new TField("A","Tipo_Precio_Credito"));
vConsulta.Selected(new TField("A","Codigo_Interfaz"));
vConsulta.Selected(new TField("A","espera_pago"));
vConsulta.Selected(new TField("A","CobroEmpleado_XPlanilla"));
vConsulta.Selected(new TField("A","Tipo_Pago"));
vConsulta.Selected(new TField("A","Usuario_Modifica"));
vConsulta.Selected(new TField("A","Usuario_Fecha_Actualiza"));
vConsulta.Selected(new TField("A","Tipo_Identificacion"));
vConsulta.Selected(new TField("A","Email_Tributacion"));
vConsulta.Selected(new TField("A","Cuenta_Dsc_Ventas_Gravado"));
vConsulta.Selected(new TField("A","Centro_Dsc_Ventas_Gravado"));
vConsulta.Selected(new TField("A","Cuenta_Dsc_Ventas_Exento"));
vConsulta.Selected(new TField("A","Centro_Dsc_Ventas_Exento"));
vConsulta.Selected(new TField("A","Fecha_Nacimiento"));
            vConsulta.From(new TFrom("CXC_Clientes","A",true));
            // Zero or a negative Id means no filter. For example, a pParam with Id 0, Empresa 3
            // and an empty Cedula adds only the Empresa condition.
            if (pParam.Id>0)
            {
                 vConsulta.Where(new TField("A","ID"),OperadoresFiltros.Igual,new TValue(pParam.Id));
            }
            if (pParam.Empresa>0)
            {
                 vConsulta.Where(new TField("A","Empresa"),OperadoresFiltros.Igual,new TValue(pParam.Empresa));
            }
            // Both sides of the non-short-circuit & are always evaluated. The string != operator
            // does not throw on null, so a null Numero skips the filter just as an empty one does.
            if (pParam.Numero!=null & pParam.Numero!="")
            {
                 vConsulta.Where(new TField("A","Numero"),OperadoresFiltros.Igual,new TValue(pParam.Numero));
            }
            if (pParam.Nombre!=null & pParam.Nombre!="")
            {
                 vConsulta.Where(new TField("A","Nombre"),OperadoresFiltros.Igual,new TValue(pParam.Nombre));
            }
            if (pParam.Cedula!=null & pParam.Cedula!="")
            {
                 vConsulta.Where(new TField("A","Cedula"),OperadoresFiltros.Igual,new TValue(pParam.Cedula));
            }
            // Moneda follows the same greater-than-zero rule as Id and Empresa.
            if (pParam.Moneda>0)
            {
                 vConsulta.Where(new TField("A","Moneda"),OperadoresFiltros.Igual,new TValue(pParam.Moneda));
            }

            if (vConsulta.Open())
            {
                // A non-empty result replaces what _Data holds in the same way as in ListKey.
                // Record_Load_List then rebuilds ColsList from Tables[0].
                if (vConsulta.RowCount>0) {
                     _Eof=false;
                    Clear();
                    _Data.Tables.Add(vConsulta.Data);
                    Record_Load_List();
                    return true;
                }else
                    MsgError="No hay datos por mostrar";
                    return false;
                    }
             else
            {
                
                // On a failed open, the builder's error is logged under Listar, and ColsList and
                // _Data are left as they were.
                Metodos.Save_Msg(this,vConsulta.MSG_Error,"Listar");
                MsgError=vConsulta.MSG_Error;
                return false;
            }
        }
        catch (Exception ex)
        {            
            // A null pParam also ends here, through the first read of pParam.Id.
            Metodos.Save_Msg(this,ex.Message,"Listar");
            MsgError=ex.Message;
            return false;
        }

    }
    /// <summary>
    /// Builds one record per row of _Data.Tables[0], in the table's row order. The list is assigned
    /// to ColsList before the loop. If Record_Col throws partway, ColsList therefore holds the
    /// partly filled new list, and the previous list object is left unchanged for anyone still
    /// holding it.
    /// </summary>
    private void Record_Load_List()
    {
        ColsList=new List<TRegCXCClientes>();
        foreach (DataRow vItem in _Data.Tables[0].Rows)
            {
                
                ColsList.Add(Record_Col(vItem));
            }

    }
    private void Record_Load()
    {
        // Reads only row 0 of Tables[0]. Both callers check RowCount before calling, so the row
        // exists.
        Cols=Record_Col(_Data.Tables[0].Rows[0]);


    }
    /// <summary>
    /// Converts one DataRow into a new record. The local named Cols shadows the Cols property, so
    /// this method never changes the current record, and each caller decides where the result goes.
    /// DataRow.Field&lt;T&gt; returns null for DBNull only when T is a reference or nullable type.
    /// For int, short, bool, DateTime, decimal or double it throws InvalidCastException on a null
    /// column.
    /// </summary>
    private TRegCXCClientes Record_Col(DataRow pItem)
    {
        TRegCXCClientes Cols= new TRegCXCClientes();
        // Field<int> unboxes without converting, so an ID or Empresa column of another type, such
        // as long, makes this line throw.
        Cols.ID=pItem.Field<int>("ID");
Cols.Empresa=pItem.Field<int>("Empresa");
Cols.Numero=pItem.Field<string>("Numero");
Cols.Nombre=pItem.Field<string>("Nombre");
Cols.Cedula=pItem.Field<string>("Cedula");
Cols.Fecha_Ingreso=pItem.Field<DateTime>("Fecha_Ingreso");
Cols.Contacto=pItem.Field<string>("Contacto");
Cols.Juridico=pItem.Field<bool>("Juridico");
Cols.Nacional=pItem.Field<bool>("Nacional");
Cols.Telefono1=pItem.Field<string>("Telefono1");
Cols.Fax=pItem.Field<string>("Fax");
Cols.Direccion=pItem.Field<string>("Direccion");
Cols.Pais=pItem.Field<string>("Pais");
Cols.DirEstado=pItem.Field<string>("DirEstado");
Cols.Ciudad=pItem.Field<string>("Ciudad");
Cols.Apartado=pItem.Field<string>("Apartado");
Cols.Zona=pItem.Field<int>("Zona");
Cols.Categoria=pItem.Field<int>("Categoria");
Cols.Vendedor=pItem.Field<int>("Vendedor");
Cols.Cobrador=pItem.Field<int>("Cobrador");
Cols.SoloEfectivo=pItem.Field<bool>("SoloEfectivo");
// int? accepts a null column and keeps null in the record. The int read of Dia_Cobro on the next
// line throws on a null instead.
Cols.Dia_Tramite=pItem.Field<int?>("Dia_Tramite");
Cols.Dia_Cobro=pItem.Field<int>("Dia_Cobro");
Cols.TipoPlazo=pItem.Field<short>("TipoPlazo");
Cols.Plazo=pItem.Field<int>("Plazo");
Cols.Interes_Mora=pItem.Field<decimal>("Interes_Mora");
Cols.Dias_Gracia=pItem.Field<int>("Dias_Gracia");
Cols.Limite_Credito=pItem.Field<decimal>("Limite_Credito");
Cols.Fecha_UltMovi=pItem.Field<DateTime>("Fecha_UltMovi");
Cols.Fecha_UltPago=pItem.Field<DateTime>("Fecha_UltPago");
Cols.Saldo_Acreedor=pItem.Field<double>("Saldo_Acreedor");
// Columns read through this DBNull check get a default instead of throwing. A null Porc_capital
// becomes 0.
Cols.Porc_capital=!DBNull.Value.Equals(pItem["Porc_capital"]) ? pItem.Field<Double>("Porc_capital"):0;
Cols.Cuenta_Capital=pItem.Field<int>("Cuenta_Capital");
Cols.Cuenta_Credito=pItem.Field<int>("Cuenta_Credito");
Cols.Cuenta_Dsc=pItem.Field<int>("Cuenta_Dsc");
Cols.Porc_Dsc=pItem.Field<double>("Porc_Dsc");
Cols.Cadena=pItem.Field<int>("Cadena");
Cols.Tipo_Precio=pItem.Field<int>("Tipo_Precio");
Cols.Descuento_Ventas=pItem.Field<decimal>("Descuento_Ventas");
Cols.Exento=pItem.Field<bool>("Exento");
Cols.Moneda=pItem.Field<int>("Moneda");
Cols.Telefono2=pItem.Field<string>("Telefono2");
Cols.TelCelular=pItem.Field<string>("TelCelular");
Cols.Beeper=pItem.Field<string>("Beeper");
Cols.Email=pItem.Field<string>("Email");
Cols.Rep_Legal=pItem.Field<string>("Rep_Legal");
Cols.Letra_Fecha=pItem.Field<DateTime>("Letra_Fecha");
Cols.Letra_Fecha_Venc=pItem.Field<DateTime>("Letra_Fecha_Venc");
Cols.Letra_Monto=pItem.Field<decimal>("Letra_Monto");
Cols.Letra_Observacion=pItem.Field<string>("Letra_Observacion");
Cols.TelResidencia=pItem.Field<string>("TelResidencia");
Cols.Letra_Tomo=pItem.Field<string>("Letra_Tomo");
Cols.Letra_Folio=pItem.Field<string>("Letra_Folio");
Cols.Letra_Asiento=pItem.Field<string>("Letra_Asiento");
Cols.Estado_Civil=pItem.Field<int>("Estado_Civil");
Cols.Profesion=pItem.Field<string>("Profesion");
Cols.Nombre_Comercial=pItem.Field<string>("Nombre_Comercial");
// Same DBNull pattern with an empty-string default. A plain Field<string> read, as used for
// Profesion above, gives null for the same stored value.
Cols.Cedula_RepLegal=!DBNull.Value.Equals(pItem["Cedula_RepLegal"]) ? pItem.Field<String>("Cedula_RepLegal"):"";
Cols.Tipo_Cobro=!DBNull.Value.Equals(pItem["Tipo_Cobro"]) ? pItem.Field<Int32>("Tipo_Cobro"):0;
Cols.Estado=pItem.Field<int>("Estado");
Cols.AplicaDiaPrimero=pItem.Field<bool>("AplicaDiaPrimero");
Cols.Proveedor=pItem.Field<int>("Proveedor");
Cols.Telefono=pItem.Field<string>("Telefono");
Cols.Cuenta_Contado=pItem.Field<int?>("Cuenta_Contado");
Cols.empleado=pItem.Field<bool>("empleado");
Cols.Nombre_Corto=!DBNull.Value.Equals(pItem["Nombre_Corto"]) ? pItem.Field<String>("Nombre_Corto"):"";
Cols.solo_contado=pItem.Field<int>("solo_contado");
Cols.Provincia=pItem.Field<string>("Provincia");
Cols.Canton=pItem.Field<string>("Canton");
Cols.Distrito=pItem.Field<string>("Distrito");
// Dias_registro defaults to 0 and Cliente_registro to false when null. Once loaded, a stored null
// therefore looks the same as a stored 0 or false.
Cols.Dias_registro=!DBNull.Value.Equals(pItem["Dias_registro"]) ? pItem.Field<Int32>("Dias_registro"):0;
Cols.Cliente_registro=!DBNull.Value.Equals(pItem["Cliente_registro"]) ? pItem.Field<Boolean>("Cliente_registro"):false;
Cols.Tipo_Cliente=pItem.Field<string>("Tipo_Cliente");
Cols.InicioDiaPrimero=pItem.Field<int>("InicioDiaPrimero");
Cols.Vencidas=pItem.Field<bool>("Vencidas");
// SubCliente defaults to -1, not 0, when null. For example, a row with a null SubCliente loads as
// -1, while a row storing 0 loads as 0.
Cols.SubCliente=!DBNull.Value.Equals(pItem["SubCliente"]) ? pItem.Field<Int32>("SubCliente"):-1;
Cols.Suplencia_Univa=pItem.Field<string>("Suplencia_Univa");
Cols.Suplencia_Unica=pItem.Field<string>("Suplencia_Unica");
Cols.Fecha_Actualizacion=pItem.Field<DateTime>("Fecha_Actualizacion");
// Cancela_EnOficinas is read as int? and may be null. Dias_ProntoPago on the next line is read as
// short, which requires the column to be a 16-bit integer in the DataTable.
Cols.Cancela_EnOficinas=pItem.Field<int?>("Cancela_EnOficinas");
Cols.Dias_ProntoPago=pItem.Field<short>("Dias_ProntoPago");
Cols.NumEmpleado=pItem.Field<int>("NumEmpleado");
Cols.TipoRebajoPlanilla=pItem.Field<short>("TipoRebajoPlanilla");
Cols.MontoRebajoPlanilla=pItem.Field<decimal>("MontoRebajoPlanilla");
Cols.TipoRebajoPlanillaND=pItem.Field<short>("TipoRebajoPlanillaND");
Cols.MontoRebajoPlanillaND=pItem.Field<decimal>("MontoRebajoPlanillaND");
Cols.DiasGraciaMora=pItem.Field<int>("DiasGraciaMora");
Cols.Cuenta_Mora=pItem.Field<int>("Cuenta_Mora");
Cols.Centro_Costo_Credito=pItem.Field<int>("Centro_Costo_Credito");
Cols.Centro_Costo_Dsc=pItem.Field<int>("Centro_Costo_Dsc");
Cols.Centro_Costo_Mora=pItem.Field<int>("Centro_Costo_Mora");
Cols.Tipo_Precio_Credito=pItem.Field<int>("Tipo_Precio_Credito");
Cols.Codigo_Interfaz=pItem.Field<string>("Codigo_Interfaz");
Cols.espera_pago=pItem.Field<bool>("espera_pago");
Cols.CobroEmpleado_XPlanilla=pItem.Field<bool>("CobroEmpleado_XPlanilla");
Cols.Tipo_Pago=pItem.Field<string>("Tipo_Pago");
Cols.Usuario_Modifica=pItem.Field<string>("Usuario_Modifica");
Cols.Usuario_Fecha_Actualiza=pItem.Field<DateTime>("Usuario_Fecha_Actualiza");
Cols.Tipo_Identificacion=pItem.Field<string>("Tipo_Identificacion");
Cols.Email_Tributacion=pItem.Field<string>("Email_Tributacion");
Cols.Cuenta_Dsc_Ventas_Gravado=pItem.Field<int>("Cuenta_Dsc_Ventas_Gravado");
Cols.Centro_Dsc_Ventas_Gravado=pItem.Field<int>("Centro_Dsc_Ventas_Gravado");
Cols.Cuenta_Dsc_Ventas_Exento=pItem.Field<int>("Cuenta_Dsc_Ventas_Exento");
Cols.Centro_Dsc_Ventas_Exento=pItem.Field<int>("Centro_Dsc_Ventas_Exento");
// Fecha_Nacimiento is read as a non-nullable DateTime, so a null in that column makes this
// conversion throw and fails the whole read.
Cols.Fecha_Nacimiento=pItem.Field<DateTime>("Fecha_Nacimiento");
        return Cols;
    }
    /// <summary>
    /// Returns the largest Identidad value in CXC_Clientes for Cols.Empresa plus one. It returns 1
    /// when that Empresa has no non-null Identidad, and -1 when the query fails. Cols.Empresa must
    /// be set first. Unlike the other public methods it has no try/catch, so exceptions reach the
    /// caller.
    /// </summary>
    public long Next_Identity()
    {
        long vRetorno=-1;
        TQuery vConsulta=new TQuery(base._Transaccion.Conexion);
        // The maximum is exposed under the alias Maximo, which the checks below read by name.
        vConsulta.Selected(new TMax(new TField("A","Identidad"),"Maximo"));
        vConsulta.From(new TFrom("CXC_Clientes","A",true));
        // The maximum is taken per Empresa, so each Empresa gets its own sequence.
        vConsulta.Where(new TField("A","Empresa"),OperadoresFiltros.Igual,new TValue(Cols.Empresa));
        if (vConsulta.Open())
        {                        
            
            // An aggregate with no GROUP BY returns one row even when nothing matches, so Rows[0]
            // exists and holds null for an empty set. In that case the sequence starts at 1.
            if (vConsulta.Data.Rows[0].IsNull("Maximo"))
            {
                vRetorno=1;
            }else{
                // Field<long> requires the column to come back as a 64-bit integer. For example, a
                // maximum of 41 returns 42.
                vRetorno=vConsulta.Data.Rows[0].Field<long>("Maximo")+1;
             }        

        }else
        {
            // On failure vRetorno stays -1 and the error is copied to MsgError. Callers have to
            // test for -1, because this method returns no Boolean.
            Metodos.Save_Msg(this,vConsulta.MSG_Error,"List");
            MsgError=vConsulta.MSG_Error;            
            
        }
        return vRetorno;
    }
    #endregion
}
        
}
