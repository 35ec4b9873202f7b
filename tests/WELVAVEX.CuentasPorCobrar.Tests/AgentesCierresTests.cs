/*
 * Database tests for agents and closings, run on PostgreSQL through Base.Conexion, with each test
 * on its own company number (201, 202, 301 to 303) so rows from other tests stay out of its
 * results. Agents are written directly with TInsert and then read through TCXCAgentes Listar and
 * Next_Identity. Closings go through TCXCCierres Guardar, Modificar, ListKey, Eliminar, Listar and
 * the last-closing-date lookups. Closings built by Cierre differ only by company, date and type,
 * which are also the fields ListKey is given to find one row.
 */
using System;
using WELVAVEX.AccesoDatos;
using WELVAVEX.AccesoTablas;
using Xunit;

namespace WELVAVEX.CuentasPorCobrar.Tests
{
    public class AgentesCierresTests
    {
        /// <summary>
        /// Guarda un agente con TInsert: ninguna clase escribe agentes
        /// </summary>
        private static void NuevoAgente(int pEmpresa, int pId, string pNombre, string pCedula, int pMoneda)
        {
            TInsert vQuery = new TInsert(Base.Conexion());
            vQuery.Table = "cxc_Agentes";
            // Every column goes in as a TValue literal, so the int, string, bool and DateTime
            // values become SQL text here; a type TValue doesn't handle throws ArgumentException
            // before any SQL runs.
            vQuery.Into("ID", new TValue(pId));
            vQuery.Into("Empresa", new TValue(pEmpresa));
            vQuery.Into("Tipo", new TValue(1));
            vQuery.Into("Nombre", new TValue(pNombre));
            vQuery.Into("Cedula", new TValue(pCedula));
            vQuery.Into("Comision_Venta", new TValue(true));
            vQuery.Into("Comision_Cobro", new TValue(false));
            vQuery.Into("Moneda", new TValue(pMoneda));
            vQuery.Into("PasaFacturas", new TValue(true));
            // With the invariant format in TValue this fixed date is written as '2026-01-02
            // 00:00:00.000000'.
            vQuery.Into("Fecha_Actualizacion", new TValue(new DateTime(2026, 1, 2)));
            // TGetDate writes LOCALTIMESTAMP, so this column takes the server's time at insert
            // instead of a client value.
            vQuery.Into("Usuario_Fecha_Actualiza", new TGetDate());
            Assert.True(vQuery.Execute(), vQuery.MSG_Error);
        }

        /// <summary>
        /// Builds an unsaved closing for user ANA, marked active, whose Fecha_Actualizacion equals
        /// its closing date; the ListKey test compares that date back.
        /// </summary>
        private static TCXCCierres Cierre(int pEmpresa, DateTime pFecha, string pTipo = "CXC")
        {
            TCXCCierres vCierres = new TCXCCierres(Base.Conexion());
            vCierres.Cols.Empresa = pEmpresa;
            vCierres.Cols.Fecha = pFecha;
            vCierres.Cols.Tipo = pTipo;
            vCierres.Cols.Usuario = "ANA";
            vCierres.Cols.activo = true;
            vCierres.Cols.Fecha_Actualizacion = pFecha;
            return vCierres;
        }

        [Fact]
        public void Agentes_Listar_filtra_igual_o_conteniendo_el_nombre()
        {
            // Both names contain "Mari", so the containment search below must return both agents.
            NuevoAgente(201, 1, "Mario Rojas", "1-1", 1);
            NuevoAgente(201, 2, "Maria Solis", "2-2", 2);
            TCXCAgentes vAgentes = new TCXCAgentes(Base.Conexion());

            // With UsarLike the name is matched by containment, not equality.
            Assert.True(vAgentes.Listar(new ParamFilter { Empresa = 201, Nombre = "Mari", UsarLike = true }), vAgentes.MsgError);
            Assert.Equal(2, vAgentes.ColsList.Count);
            TRegCXCAgentes vMaria = vAgentes.ColsList.Find(A => A.ID == 2);
            // Agent 2 must come back with the values NuevoAgente stored: currency 2, sales
            // commission on, collection commission off, PasaFacturas on.
            Assert.Equal(("Maria Solis", "2-2", 2, true, false, true), (vMaria.Nombre, vMaria.Cedula, vMaria.Moneda,
                vMaria.Comision_Venta, vMaria.Comision_Cobro, vMaria.PasaFacturas));
            // Each filter alone must isolate agent 2: exact name, ID, Cedula, or currency 2, since
            // agent 1 has currency 1.
            foreach (ParamFilter vFiltro in new[]
            {
                new ParamFilter { Empresa = 201, Nombre = "Maria Solis" },
                new ParamFilter { Empresa = 201, Id = 2 },
                new ParamFilter { Empresa = 201, Cedula = "2-2" },
                new ParamFilter { Empresa = 201, Moneda = 2 },
            })
            {
                Assert.True(vAgentes.Listar(vFiltro), vAgentes.MsgError);
                Assert.Equal(2, Assert.Single(vAgentes.ColsList).ID);
            }
            // Listar fills ColsList only; Cols keeps its default, so ID stays 0.
            Assert.Equal(0, vAgentes.Cols.ID);

            // Without UsarLike the name must equal "Mari" exactly, which neither agent does, so
            // Listar returns false with the no-data message.
            Assert.False(vAgentes.Listar(new ParamFilter { Empresa = 201, Nombre = "Mari" }));
            Assert.Equal("No hay datos por mostrar", vAgentes.MsgError);
        }

        [Fact]
        public void Agentes_Next_Identity_da_el_mayor_mas_uno_o_uno()
        {
            TCXCAgentes vAgentes = new TCXCAgentes(Base.Conexion());
            vAgentes.Cols.Empresa = 202;
            // Company 202 has no agents yet, so the first identity is 1.
            Assert.Equal(1, vAgentes.Next_Identity());
            NuevoAgente(202, 4, "Luis", "4-4", 1);
            NuevoAgente(202, 9, "Eva", "9-9", 1);
            // After IDs 4 and 9 the next identity is 9 + 1 = 10: the highest ID plus one, not a
            // count of rows.
            Assert.Equal(10, vAgentes.Next_Identity());
        }

        [Fact]
        public void Cierres_Guardar_ListKey_Modificar_y_Eliminar()
        {
            DateTime vFecha = new DateTime(2026, 10, 31);
            Assert.True(Cierre(301, vFecha).Guardar());

            // A second object with the same company, date and type, so Modificar targets the row
            // saved just above.
            TCXCCierres vCierres = Cierre(301, vFecha);
            vCierres.Cols.Usuario = "BETO";
            vCierres.Cols.activo = false;
            Assert.True(vCierres.Modificar(), vCierres.MsgError);
            TCXCCierres vLeido = new TCXCCierres(Base.Conexion());
            // A fresh record holding only company, date and type is all ListKey is given to find
            // the row.
            vLeido.Cols = new TRegCXCCierres { Empresa = 301, Fecha = vFecha, Tipo = "CXC" };
            Assert.True(vLeido.ListKey(), vLeido.MsgError);
            Assert.Equal((vFecha, "CXC", "BETO", false, vFecha), (vLeido.Cols.Fecha, vLeido.Cols.Tipo, vLeido.Cols.Usuario,
                vLeido.Cols.activo, vLeido.Cols.Fecha_Actualizacion));

            Assert.True(vLeido.Eliminar(), vLeido.MsgError);
            // Once Eliminar has removed the row, ListKey reports that nothing was found.
            Assert.False(vLeido.ListKey());
        }

        [Fact]
        public void Cierres_Listar_filtra_por_empresa_fecha_y_tipo()
        {
            Assert.True(Cierre(302, new DateTime(2026, 10, 31)).Guardar());
            Assert.True(Cierre(302, new DateTime(2026, 11, 30)).Guardar());
            // Same date as the previous closing but type INV, so it is a separate row.
            Assert.True(Cierre(302, new DateTime(2026, 11, 30), "INV").Guardar());
            TCXCCierres vCierres = new TCXCCierres(Base.Conexion());

            // Company, date and type together leave only the November CXC closing.
            Assert.True(vCierres.Listar(new ParamFilter { Empresa = 302, Fecha = new DateTime(2026, 11, 30), Tipo = "CXC" }), vCierres.MsgError);
            Assert.Equal(new DateTime(2026, 11, 30), Assert.Single(vCierres.ColsList).Fecha);
            Assert.True(vCierres.Listar(new ParamFilter { Empresa = 302 }), vCierres.MsgError);
            Assert.Equal(3, vCierres.ColsList.Count);

            // No closing of company 302 has this date, so Listar fails with the no-data message.
            Assert.False(vCierres.Listar(new ParamFilter { Empresa = 302, Fecha = new DateTime(2026, 9, 30) }));
            Assert.Equal("No hay datos por mostrar", vCierres.MsgError);
        }

        [Fact]
        public void Cierres_ultima_fecha_por_empresa_y_tipo()
        {
            // The MinValue date is a placeholder; ObtenerUltimaFechaCierre later overwrites
            // Cols.Fecha.
            TCXCCierres vCierres = Cierre(303, DateTime.MinValue);
            // With no closings for company 303 the expected answer is 1900-01-01, not null or
            // MinValue.
            Assert.Equal(new DateTime(1900, 1, 1), vCierres.Ultima_Fecha_Cierre(303, "CXC"));
            Assert.True(Cierre(303, new DateTime(2026, 10, 31)).Guardar());
            Assert.True(Cierre(303, new DateTime(2026, 11, 30)).Guardar());
            Assert.True(Cierre(303, new DateTime(2026, 12, 31), "INV").Guardar());

            // The December closing is later but of type INV, so the last CXC closing is November
            // 30.
            Assert.Equal(new DateTime(2026, 11, 30), vCierres.Ultima_Fecha_Cierre(303, "CXC"));
            // Reads company 303 and type CXC from Cols and writes the last closing date back into
            // Cols.Fecha.
            Assert.True(vCierres.ObtenerUltimaFechaCierre(), vCierres.MsgError);
            Assert.Equal(new DateTime(2026, 11, 30), vCierres.Cols.Fecha);
        }

        [Fact]
        public void Cierres_Next_Identity_da_valores_sucesivos()
        {
            TCXCCierres vCierres = new TCXCCierres(Base.Conexion());
            int vPrimero = vCierres.Next_Identity();
            // No company is set and nothing is saved, yet two calls in a row must give consecutive
            // numbers.
            int vSegundo = vCierres.Next_Identity();
            Assert.True(vPrimero > 0);
            Assert.Equal(vPrimero + 1, vSegundo);
        }
    }
}
