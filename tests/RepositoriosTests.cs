/*
 * Runs each data repository against a new database and checks what the pages rely on: filtering
 * and ordering of clients, the sign-in states, how quote and invoice lines carry prices and
 * totals, invoice numbering, the results listing and the report views. Rows come from Datos. Each
 * test reads its results back through new repositories, so the asserts see what was saved. The
 * expected sums are traced in comments beside the asserts.
 */
using System;
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests
{
    /// <summary>
    /// The repository jobs that the pages call, each on a fresh database made from
    /// GALVATIXModel.sql.
    /// </summary>
    public class RepositoriosTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts on its own new database,
        /// and the IDs and counts asserted below hold.
        /// </summary>
        public RepositoriosTests()
        {
            BaseDeDatos.Nueva();
        }

        /// <summary>
        /// The client is named after the description, so several quotes in one test get distinct
        /// clients and the description stays unique for the Single lookup in Datos.
        /// </summary>
        private static int NuevoPresupuesto(string descripcion, int descuento)
        {
            return Datos.NuevoPresupuesto(Datos.NuevoCliente("Cliente de " + descripcion), descripcion, descuento);
        }

        private static int NuevaFactura(string descripcion)
        {
            return Datos.NuevaFactura(Datos.NuevoCliente("Cliente de " + descripcion), descripcion);
        }

        [Fact]
        public void Clientes_se_añaden_filtran_ordenan_modifican_y_borran()
        {
            int zeta = Datos.NuevoCliente("Zeta Obras", "B12345674", activo: false);
            int alfa = Datos.NuevoCliente("alfa Reformas", "12345678z");

            using (var r = new ClienteRepository())
            {
                // The NIF typed as 12345678z is stored in capitals.
                Assert.Equal("12345678Z", r.ObtenerPorID(alfa).NIF);
                // The filter is trimmed and matched without regard to case.
                Assert.Equal(new[] { alfa }, r.GetClientes(" ALFA ", null).Select(c => c.ClienteID));
                // An empty filter returns every client.
                Assert.Equal(new[] { alfa, zeta }, r.GetClientes("", null).Select(c => c.ClienteID));
                Assert.Equal(new[] { zeta, alfa }, r.GetClientes(null, "clienteID").Select(c => c.ClienteID));
                Assert.Equal(new[] { zeta, alfa }, r.GetClientes(null, "activo").Select(c => c.ClienteID));
                // Ordering by NIF puts 12345678Z before B12345674, digits before letters.
                Assert.Equal(new[] { alfa, zeta }, r.GetClientes(null, "nif").Select(c => c.ClienteID));

                // Returns the number of rows changed; the spaces around the name are trimmed and
                // town 08019 moves the client to Barcelona, as checked below.
                Assert.Equal(1, r.Actualizar("B12345674", zeta, " Zeta Obras y Servicios ", true, false, "Calle Luna 2", "08019", "08001", null, null, null, null, null, 5));
            }
            // A second repository reads the client back, so the asserts see the saved row.
            using (var r = new ClienteRepository())
            {
                Cliente zetaLeido = r.ObtenerPorID(zeta);
                Assert.Equal("Zeta Obras y Servicios", zetaLeido.Denominacion);
                Assert.Equal("Barcelona", zetaLeido.Municipio.Nombre);

                Assert.Equal(1, r.Eliminar(alfa));
                // Deleting a client that is already gone answers 0 rather than throwing.
                Assert.Equal(0, r.Eliminar(alfa));
                Assert.Equal(new[] { zeta }, r.GetClientes(null, null).Select(c => c.ClienteID));
            }
        }

        [Fact]
        public void VerificarClave_distingue_correcta_vencida_erronea_y_bloqueo_por_intentos()
        {
            using (var r = new UsuarioRepository())
                r.Insertar("ana", "Ana", false, true, false, false, false, true, false);

            // The first password is the alias, changed two years back: expired.
            Assert.Equal((int)Enumeradores.ClaveUsuario.Vencida, new UsuarioRepository().VerificarClave("ana", "ana"));

            // Changing the password returns true, and the new one is then accepted as Correcta.
            Assert.True(new UsuarioRepository().CambiarClave("ana", "Nueva-123"));
            Assert.Equal((int)Enumeradores.ClaveUsuario.Correcta, new UsuarioRepository().VerificarClave("ana", "Nueva-123"));
            // A successful sign-in records UltimaEntrada.
            Assert.NotNull(new UsuarioRepository().ObtenerPorAlias("ana").UltimaEntrada);

            // A wrong password gives NoExiste, the same as an unknown alias, and counts one failed
            // sign-in.
            Assert.Equal((int)Enumeradores.ClaveUsuario.NoExiste, new UsuarioRepository().VerificarClave("ana", "mala"));
            Assert.Equal(1, new UsuarioRepository().ObtenerPorAlias("ana").AccesosErroneos);

            // The loop runs for i = 1 and 2, bringing the failures to 3, which is
            // Maximo_Numero_Acceso_Erroneo; after that even the right password is refused.
            for (int i = 1; i < (int)Enumeradores.ClaveUsuario.Maximo_Numero_Acceso_Erroneo; i++)
                new UsuarioRepository().VerificarClave("ana", "mala");
            Assert.Equal((int)Enumeradores.ClaveUsuario.NoExiste, new UsuarioRepository().VerificarClave("ana", "Nueva-123"));
        }

        [Fact]
        public void Las_lineas_copian_precio_y_coste_y_el_presupuesto_aplica_el_descuento()
        {
            // Tirador costs 300 but sells for 100, so its line loses money and lowers the profit.
            int caro = Datos.NuevoProducto("Ventana", 500, 300);
            int barato = Datos.NuevoProducto("Tirador", 100, 300);
            int presupuesto = NuevoPresupuesto("Cocina", 10);

            using (var r = new LineaPresupuestoRepository())
            {
                r.Insertar(caro, 2, "Dos ventanas", presupuesto);
                r.Insertar(barato, 1, "Un tirador", presupuesto);
            }

            using (var r = new PresupuestoRepository())
            {
                Presupuesto p = r.GetUnPresupuestoSinAceptarConLineas(presupuesto).Single();
                LineaPresupuesto ventanas = p.LineasPresupuestos.Single(l => l.ProductoID == caro);
                // The line keeps the price and cost the product had when the line was added.
                Assert.Equal(500m, ventanas.Precio);
                Assert.Equal(300m, ventanas.Coste);
                // (2 x 500 + 1 x 100) less 10 %, and a cost of 3 x 300.
                Assert.Equal(990m, p.Importe);
                // Beneficio is Importe less cost: 990 - 900 = 90.
                Assert.Equal(90m, p.Beneficio);
            }
        }

        [Fact]
        public void Reordenar_numera_las_lineas_de_diez_en_diez_en_su_orden()
        {
            int producto = Datos.NuevoProducto("Azulejo", 10, 5);
            int presupuesto = NuevoPresupuesto("Baño", 0);
            using (var r = new LineaPresupuestoRepository())
            {
                r.Insertar(producto, 1, "primera", presupuesto);
                r.Insertar(producto, 1, "segunda", presupuesto);
                r.Insertar(producto, 1, "tercera", presupuesto);
            }
            int tercera = new LineaPresupuestoRepository().GetLineasPresupuesto(presupuesto).Single(l => l.Texto == "tercera").LineaID;

            // Moving the third line before the first renumbers all of them.
            new LineaPresupuestoRepository().Actualizar(tercera, 5, producto, 1, "tercera");

            var lineas = new LineaPresupuestoRepository().GetLineasPresupuesto(presupuesto);
            Assert.Equal(new[] { "tercera", "primera", "segunda" }, lineas.Select(l => l.Texto));
            // Sorted by Orden with the third line's 5 lowest, the lines are then renumbered in
            // steps of ten from 10.
            Assert.Equal(new[] { 10, 20, 30 }, lineas.Select(l => l.Orden));
        }

        [Fact]
        public void GenerarFacturaDesdePresupuesto_lleva_el_importe_con_el_IVA_propio_y_marca_el_presupuesto()
        {
            int producto = Datos.NuevoProducto("Puerta", 300, 100);
            int presupuesto = NuevoPresupuesto("Reforma", 10);
            new LineaPresupuestoRepository().Insertar(producto, 3, "Tres puertas", presupuesto);

            // 3 x 300 = 900, less 10 %, gives 810, which becomes one invoice line; IVA at 21 % is
            // 170.10 and the total is 980.10.
            new FacturaRepository().GenerarFacturaDesdePresupuesto(presupuesto);

            // The generated invoice is found by its description, which must contain "presupuesto"
            // and the quote's ID for this filter to match.
            Factura factura = new FacturaRepository().GetFacturas("presupuesto " + presupuesto, null).Single();
            Assert.Equal(presupuesto, factura.PresupuestoID);
            Assert.False(factura.Emitida);
            // The 21 comes from the firm's own data in the new database, not from the quote.
            Assert.Equal(21, factura.TipoIVA);
            Assert.Equal(810m, new LineaFacturaRepository().GetLineasFactura(factura.FacturaID).Single().Importe);
            Assert.Equal(810m, factura.Importe);
            Assert.Equal(170.10m, factura.ImporteIva);
            Assert.Equal(980.10m, factura.ImporteTotal);
            Assert.True(new PresupuestoRepository().ObtenerPorID(presupuesto).Facturado);
        }

        [Fact]
        public void Emitir_da_el_siguiente_numero_del_año_empezando_por_uno()
        {
            int primera = NuevaFactura("Primera");
            int segunda = NuevaFactura("Segunda");

            new FacturaRepository().Emitir(primera);
            new FacturaRepository().Emitir(segunda);

            using (var r = new FacturaRepository())
            {
                Factura f1 = r.ObtenerPorID(primera), f2 = r.ObtenerPorID(segunda);
                // Numbers follow the order of issue and start at 1 in a year with no issued
                // invoices.
                Assert.Equal(new[] { 1, 2 }, new[] { f1.Numero, f2.Numero });
                Assert.Equal(DateTime.Today.Year, f2.AñoFiscal);
                Assert.True(f2.Emitida);
                Assert.Equal(DateTime.Today, f2.FechaEmision);
            }
            // An invoice ID that does not exist throws System.Exception itself; Assert.Throws
            // rejects subclasses.
            Assert.Throws<Exception>(() => new FacturaRepository().Emitir(-1));
        }

        [Fact]
        public void Las_lineas_de_factura_recalculan_el_IVA_y_se_renumeran_al_borrar()
        {
            int factura = NuevaFactura("Pintura");
            using (var r = new LineaFacturaRepository())
            {
                r.Insertar(factura, "Paredes", 100m);
                r.Insertar(factura, "Techos", 50.25m);
                r.Insertar(factura, "Puertas", 10m);
            }
            // The lines come back in Orden, so the first one is Paredes.
            int paredes = new LineaFacturaRepository().GetLineasFactura(factura).First().LineaID;

            Assert.Equal(1, new LineaFacturaRepository().Eliminar(paredes));

            var lineas = new LineaFacturaRepository().GetLineasFactura(factura);
            Assert.Equal(new[] { "Techos", "Puertas" }, lineas.Select(l => l.Texto));
            // Deleting a line renumbers the rest from 10: Techos gets 10 and Puertas 20.
            Assert.Equal(new[] { 10, 20 }, lineas.Select(l => l.Orden));
            Factura f = new FacturaRepository().ObtenerPorID(factura);
            // 60.25 at 21 %: 12.6525 rounds to 12.65.
            Assert.Equal(60.25m, f.Importe);
            Assert.Equal(12.65m, f.ImporteIva);
            // The total adds the rounded IVA: 60.25 + 12.65 = 72.90.
            Assert.Equal(72.90m, f.ImporteTotal);
        }

        [Fact]
        public void Resultados_incluyen_ambas_fechas_con_facturas_emitidas_y_gastos()
        {
            int emitida = NuevaFactura("Emitida");
            new LineaFacturaRepository().Insertar(emitida, "Obra", 200m);
            new FacturaRepository().Emitir(emitida);
            NuevaFactura("Sin emitir");
            using (var r = new RubricaRepository())
                r.Insertar("Combustible");
            int rubrica = new RubricaRepository().GetRubricas().Single().RubricaGastoID;
            using (var r = new GastoRepository())
            {
                r.Insertar(DateTime.Today.AddDays(-10), null, null, null, null, "Gasoil", 80m, rubrica, null);
                r.Insertar(DateTime.Today.AddDays(-11), null, null, null, null, "Gasoil anterior", 70m, rubrica, null);
            }

            // Both ends of the range are included: the expense dated ten days back counts and the
            // one eleven days back does not.
            var resultados = new ResultadoRepositorio().GetResultadosParaImprimir(DateTime.Today.AddDays(-10), DateTime.Today).ToList();

            // Only the issued invoice (+) and the one expense in range (-) appear; the unissued
            // invoice is left out, and here the invoice comes first.
            Assert.Equal(new[] { "+", "-" }, resultados.Select(r => r.Signo));
            // For an invoice row, ID is the FacturaID.
            Assert.Equal(emitida, resultados[0].ID);
            Assert.Equal(200m, resultados[0].Importe);
            Assert.Equal("Gasoil", resultados[1].Descripcion);
        }

        [Fact]
        public void Las_vistas_de_los_informes_traen_los_nombres_unidos()
        {
            int producto = Datos.NuevoProducto("Plato de ducha", 200, 120);
            int presupuesto = NuevoPresupuesto("Ducha", 0);
            new LineaPresupuestoRepository().Insertar(producto, 1, "Plato", presupuesto);
            new FacturaRepository().GenerarFacturaDesdePresupuesto(presupuesto);
            int factura = new FacturaRepository().GetFacturas("presupuesto " + presupuesto, null).Single().FacturaID;
            using (var r = new ProveedorRepository())
                r.Insertar("B12345674", "Sanitarios SA", true, false, "Polígono 3", "08019", "08002", null, null, null, null, null, "Luis");
            using (var r = new RubricaRepository())
                r.Insertar("Materiales");
            using (var r = new GastoRepository())
                r.Insertar(DateTime.Today, null, new ProveedorRepository().GetProveedores().Single().ProveedorID, null, null, "Platos", 120m, new RubricaRepository().GetRubricas().Single().RubricaGastoID, null);

            // Datos creates clients in 28079, so both town and province read Madrid; the
            // supplier's 08019 gives Barcelona twice.
            VistaClientes cliente = new ClienteRepository().GetClientesParaReporte().Single();
            Assert.Equal(new[] { "Madrid", "Madrid" }, new[] { cliente.Municipio, cliente.Provincia });
            VistaProveedores proveedor = new ProveedorRepository().GetProveedoresParaReporte().Single();
            Assert.Equal(new[] { "Barcelona", "Barcelona" }, new[] { proveedor.Municipio, proveedor.Provincia });
            // The firm's own data, which comes with the new database, lies in Madrid.
            Assert.Equal("Madrid", new DatoPropioRepository().GetDatosPropiosParaReporte().Single().Municipio);
            VistaProductos vistaProducto = new ProductoRepository().GetProductosParaReporte().Single();
            // Type 1 and billing type 1 from Datos.NuevoProducto read as Material and Unidad.
            Assert.Equal(new[] { "Material", "Unidad" }, new[] { vistaProducto.TipoProducto, vistaProducto.TipoFacturacion });
            VistaGastos gasto = new GastoRepository().GetGastosParaReporte().Single();
            Assert.Equal(new[] { "Materiales", "Sanitarios SA" }, new[] { gasto.DescripcionRubrica, gasto.DenominacionProveedor });
            // There is one row per quote line, joined with the product, client and town names; the
            // first line has Orden 10.
            VistaPresupuestos linea = new PresupuestoRepository().GetUnPresupuestosParaImprimir(presupuesto).Single();
            Assert.Equal(new[] { "Plato de ducha", "Cliente de Ducha", "Madrid" }, new[] { linea.Nombre, linea.Cliente, linea.Municipio });
            Assert.Equal(10, linea.Orden);
            Assert.Single(new PresupuestoRepository().GetPresupuestosParaReporte());
            VistaFacturas lineaFactura = new FacturaRepository().GetUnaFacturaParaImprimir(factura).Single();
            Assert.Equal(200m, lineaFactura.Importe);
            // 200 with no discount; a line generated from a quote carries no Cantidad.
            Assert.Null(lineaFactura.Cantidad);
            Assert.Equal("Cliente de Ducha", lineaFactura.Cliente);
            Assert.Single(new FacturaRepository().GetFacturasParaReporte());
        }
    }
}
