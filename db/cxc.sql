-- Esquema de WELVAVEX.CuentasPorCobrar para PostgreSQL: tablas y procedimientos almacenados.
-- Los nombres van sin comillas: PostgreSQL los pasa a minúsculas, como los escribe el código.

CREATE TABLE cxc_parametros (
    Empresa integer PRIMARY KEY,
    Usuario_Login_FE varchar,
    Usuario_Password_FE varchar,
    Suc_Id_FE integer,
    Utiliza_FE boolean,
    URL_FE varchar,
    Tipo_CABYS integer
);

CREATE TABLE CXC_TipoCABYS (
    Cabys_id integer PRIMARY KEY,
    Cabys_Nombre varchar,
    Cabys_Impuesto_id integer,
    Usuario_Modifica varchar,
    Usuario_Fecha_Actualiza timestamp
);

CREATE TABLE CxC_TipoImpuestos (
    Empresa integer,
    Id integer,
    Nombre varchar,
    Tipo_Impuesto varchar,
    Porcentaje numeric,
    Cta_Contable integer,
    Centro_Costo integer,
    Fecha_Actualizacion timestamp,
    Usuario_Modifica varchar,
    Usuario_Fecha_Actualiza timestamp,
    PRIMARY KEY (Empresa, Id)
);

CREATE TABLE cxc_facturas (
    Empresa integer,
    Tipo integer,
    Numero varchar,
    Cliente integer,
    Vendedor integer,
    Cobrador integer,
    Fecha timestamp,
    Vencimiento timestamp,
    Monto numeric,
    Saldo numeric,
    Estado integer,
    Moneda integer,
    Contado integer,
    Concepto varchar,
    Sucursal integer,
    CreacionLocal integer,
    State integer,
    DiaPrimero integer,
    comision integer,
    Redondeo integer,
    Id_TipoDoc integer,
    Subtotal numeric,
    Descuento numeric,
    ImpVentas numeric,
    Subtotal_Gravado numeric DEFAULT 0,
    Descuento_Gravado numeric DEFAULT 0,
    Subtotal_Exento numeric DEFAULT 0,
    Descuento_Exento numeric DEFAULT 0,
    Numero_Consecutivo varchar,
    Clave_Numerica varchar,
    Usuario_Modifica varchar,
    Serie_Id integer,
    Resolucion_Id integer,
    FechaCierre timestamp,
    Usuario_Fecha_Actualiza timestamp,
    Factura_Numero varchar,
    PRIMARY KEY (Empresa, Tipo, Numero)
);

CREATE TABLE cxc_Notas (
    Empresa integer,
    Tipo integer,
    Numero varchar,
    Factura_Numero varchar,
    Factura varchar,
    Cliente integer,
    Fecha timestamp,
    Vencimiento timestamp,
    Monto numeric,
    Saldo numeric,
    Estado integer,
    Moneda integer,
    Concepto varchar,
    Sucursal integer,
    CreacionLocal integer,
    State integer,
    CopiasPrint integer,
    Redondeo integer,
    Id_TipoDoc integer,
    Subtotal numeric,
    Descuento numeric,
    ImpVentas numeric,
    Subtotal_Gravado numeric DEFAULT 0,
    Descuento_Gravado numeric DEFAULT 0,
    Subtotal_Exento numeric DEFAULT 0,
    Descuento_Exento numeric DEFAULT 0,
    Numero_Consecutivo varchar,
    Clave_Numerica varchar,
    Usuario_Modifica varchar,
    Usuario varchar,
    Serie_Id integer,
    Resolucion_Id integer,
    FechaCierre timestamp,
    Usuario_Fecha_Actualiza timestamp,
    PRIMARY KEY (Empresa, Tipo, Numero)
);

CREATE TABLE cxc_Recibos (
    Empresa integer,
    Tipo integer,
    Numero varchar,
    Cliente integer,
    Cobrador integer,
    Fecha timestamp,
    Monto numeric,
    Concepto varchar,
    Saldo numeric,
    TipoPago integer,
    CreacionLocal integer,
    Tramite integer,
    moneda integer,
    Sucursal integer,
    cuentacontable integer,
    Estado integer,
    FechaCierre timestamp,
    PRIMARY KEY (Empresa, Tipo, Numero)
);

CREATE TABLE cxc_ReciboFormaPago (
    Empresa integer,
    Tipo integer,
    Recibo varchar,
    indEfectivo integer,
    indCheque integer,
    indCxp integer,
    Efectivo numeric,
    Cheque numeric,
    indConta integer,
    Conta numeric,
    Fecha_Actualizacion timestamp,
    Cxp numeric,
    indTranferencia integer,
    indTarjeta integer,
    Transferencia numeric,
    Tarjeta numeric
);

CREATE TABLE cxc_Interfaz_Pagos_Notas_Aplic (
    Empresa integer,
    TipoDocumento integer,
    NumDocumento varchar,
    TipoDocDetalle integer,
    NumDocDetalle varchar,
    Monto numeric,
    Redondeo integer
);

CREATE TABLE cxc_Agentes (
    ID integer,
    Empresa integer,
    Tipo integer,
    Codigo varchar,
    Nombre1 varchar,
    Nombre varchar,
    Apellido1 varchar,
    Apellido2 varchar,
    Comision_Venta boolean,
    Comision_Cobro boolean,
    Moneda integer,
    Comentario varchar,
    PasaFacturas boolean,
    Fecha_Actualizacion timestamp,
    Usuario_Modifica varchar,
    Usuario_Fecha_Actualiza timestamp,
    Tipo_Identificacion varchar,
    Cedula varchar,
    PRIMARY KEY (Empresa, ID)
);

CREATE TABLE CXC_Cierres (
    Empresa integer,
    Fecha timestamp,
    Tipo varchar,
    Usuario varchar,
    activo boolean,
    Fecha_Actualizacion timestamp,
    Usuario_Modifica varchar,
    Usuario_Fecha_Actualiza timestamp,
    PRIMARY KEY (Empresa, Fecha, Tipo)
);

CREATE TABLE CXC_Clientes (
    ID integer,
    Empresa integer,
    Numero varchar,
    Nombre varchar,
    Cedula varchar,
    Fecha_Ingreso timestamp,
    Contacto varchar,
    Juridico boolean,
    Nacional boolean,
    Telefono1 varchar,
    Fax varchar,
    Direccion varchar,
    Pais varchar,
    DirEstado varchar,
    Ciudad varchar,
    Apartado varchar,
    Zona integer,
    Categoria integer,
    Vendedor integer,
    Cobrador integer,
    SoloEfectivo boolean,
    Dia_Tramite integer,
    Dia_Cobro integer,
    TipoPlazo smallint,
    Plazo integer,
    Interes_Mora numeric,
    Dias_Gracia integer,
    Limite_Credito numeric,
    Fecha_UltMovi timestamp,
    Fecha_UltPago timestamp,
    Saldo_Acreedor double precision,
    Porc_capital double precision,
    Cuenta_Capital integer,
    Cuenta_Credito integer,
    Cuenta_Dsc integer,
    Porc_Dsc double precision,
    Cadena integer,
    Tipo_Precio integer,
    Descuento_Ventas numeric,
    Exento boolean,
    Moneda integer,
    Telefono2 varchar,
    TelCelular varchar,
    Beeper varchar,
    Email varchar,
    Rep_Legal varchar,
    Letra_Fecha timestamp,
    Letra_Fecha_Venc timestamp,
    Letra_Monto numeric,
    Letra_Observacion varchar,
    TelResidencia varchar,
    Letra_Tomo varchar,
    Letra_Folio varchar,
    Letra_Asiento varchar,
    Estado_Civil integer,
    Profesion varchar,
    Nombre_Comercial varchar,
    Cedula_RepLegal varchar,
    Tipo_Cobro integer,
    Estado integer,
    AplicaDiaPrimero boolean,
    Proveedor integer,
    Telefono varchar,
    Cuenta_Contado integer,
    empleado boolean,
    Nombre_Corto varchar,
    solo_contado integer,
    Provincia varchar,
    Canton varchar,
    Distrito varchar,
    Dias_registro integer,
    Cliente_registro boolean,
    Tipo_Cliente varchar,
    InicioDiaPrimero integer,
    Vencidas boolean,
    SubCliente integer,
    Suplencia_Univa varchar,
    Suplencia_Unica varchar,
    Fecha_Actualizacion timestamp,
    Cancela_EnOficinas integer,
    Dias_ProntoPago smallint,
    NumEmpleado integer,
    TipoRebajoPlanilla smallint,
    MontoRebajoPlanilla numeric,
    TipoRebajoPlanillaND smallint,
    MontoRebajoPlanillaND numeric,
    DiasGraciaMora integer,
    Cuenta_Mora integer,
    Centro_Costo_Credito integer,
    Centro_Costo_Dsc integer,
    Centro_Costo_Mora integer,
    Tipo_Precio_Credito integer,
    Codigo_Interfaz varchar,
    espera_pago boolean,
    CobroEmpleado_XPlanilla boolean,
    Tipo_Pago varchar,
    Usuario_Modifica varchar,
    Usuario_Fecha_Actualiza timestamp,
    Tipo_Identificacion varchar,
    Email_Tributacion varchar,
    Cuenta_Dsc_Ventas_Gravado integer,
    Centro_Dsc_Ventas_Gravado integer,
    Cuenta_Dsc_Ventas_Exento integer,
    Centro_Dsc_Ventas_Exento integer,
    Fecha_Nacimiento timestamp,
    Identidad bigint GENERATED ALWAYS AS IDENTITY,
    PRIMARY KEY (Empresa, ID)
);

-- Contadores de documentos por empresa
CREATE TABLE cxc_Contadores (
    Empresa integer,
    Nombre varchar,
    Valor integer,
    PRIMARY KEY (Empresa, Nombre)
);

-- Siguiente valor del contador pNombre de la empresa; el primero es 1
CREATE FUNCTION CXC_SigContador_LDCOM(pEmpresa integer, pNombre varchar)
RETURNS TABLE (Valor integer) LANGUAGE sql AS $$
    INSERT INTO cxc_Contadores AS C (Empresa, Nombre, Valor) VALUES (pEmpresa, pNombre, 1)
    ON CONFLICT (Empresa, Nombre) DO UPDATE SET Valor = C.Valor + 1
    RETURNING C.Valor;
$$;

-- Suma pMonto al saldo acreedor del cliente y registra su último movimiento
CREATE FUNCTION CXC_ActSaldoAcreedor(pEmpresa integer, pCliente integer, pMoneda integer, pMonto numeric,
                                     pFecha timestamp, pUsuario varchar)
RETURNS void LANGUAGE sql AS $$
    UPDATE CXC_Clientes
       SET Saldo_Acreedor = Saldo_Acreedor + pMonto, Fecha_UltMovi = pFecha, Usuario_Modifica = pUsuario
     WHERE Empresa = pEmpresa AND ID = pCliente;
$$;

-- Aplica un documento (2 recibo, 3 y 4 notas) a las facturas de cxc_Interfaz_Pagos_Notas_Aplic:
-- rebaja el saldo de cada una y deja en el documento su monto menos lo aplicado, que devuelve en pSaldo
CREATE FUNCTION CXC_AplicarADocumentos(pEmpresa integer, pTipo integer, pNumero varchar, pFecha timestamp,
                                       INOUT pSaldo numeric)
LANGUAGE plpgsql AS $$
DECLARE
    vAplicado numeric;
BEGIN
    UPDATE cxc_facturas F SET Saldo = F.Saldo - A.Monto
      FROM (SELECT TipoDocDetalle, NumDocDetalle, SUM(Monto) AS Monto
              FROM cxc_Interfaz_Pagos_Notas_Aplic
             WHERE Empresa = pEmpresa AND TipoDocumento = pTipo AND NumDocumento = pNumero
             GROUP BY TipoDocDetalle, NumDocDetalle) A
     WHERE F.Empresa = pEmpresa AND F.Tipo = A.TipoDocDetalle AND F.Numero = A.NumDocDetalle;

    SELECT COALESCE(SUM(Monto), 0) INTO vAplicado
      FROM cxc_Interfaz_Pagos_Notas_Aplic
     WHERE Empresa = pEmpresa AND TipoDocumento = pTipo AND NumDocumento = pNumero;

    IF pTipo = 2 THEN
        UPDATE cxc_Recibos SET Saldo = Monto - vAplicado
         WHERE Empresa = pEmpresa AND Tipo = pTipo AND Numero = pNumero
        RETURNING Saldo INTO pSaldo;
    ELSE
        UPDATE cxc_Notas SET Saldo = Monto - vAplicado
         WHERE Empresa = pEmpresa AND Tipo = pTipo AND Numero = pNumero
        RETURNING Saldo INTO pSaldo;
    END IF;
END;
$$;

-- Siguiente valor del consecutivo general
CREATE SEQUENCE PL_Consecutivo_Seq;

CREATE FUNCTION PL_Consecutivo()
RETURNS TABLE (Consecutivo integer) LANGUAGE sql AS $$
    SELECT nextval('PL_Consecutivo_Seq')::integer;
$$;
