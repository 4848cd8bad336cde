/*
 * Exercises the quote pages over HTTP as a fresh user holding the Presupuesto and Factura rights.
 * Each test builds its own client, products and quotes with unique names, either through the
 * repositories or through `Datos`. It then drives a page by filtering and selecting rows, posting
 * forms or raising grid events. It checks both the rendered grids and the stored rows that the
 * repositories read back. Amounts are compared as text in the site's comma-decimal format, so each
 * expected total is worked out from the product prices, quantities and discount.
 */
using System;
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>
    /// Quotes over HTTP: GestionPresupuestos (headers), GestionLineasPresupuesto (lines),
    /// GestionAceptacionPresupuestos, GestionRecalculoPresupuestos and GestionFacturasDesdePresupuestos.
    /// Clients, products and the quotes that are not the job under test are made through the repositories.
    /// </summary>
    public class PresupuestosTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test points the repositories at the
        /// site's database before any repository call below.
        /// </summary>
        public PresupuestosTests()
        {
            Sitio.UsarSuBaseDeDatos();
        }

        /// <summary>
        /// Each call signs in as a brand-new user with a unique alias, so tests never share a
        /// session or a user.
        /// </summary>
        private static Navegador Usuario()
        {
            return Sitio.ComoNuevoUsuario(Sitio.Unico("pr"), presupuesto: true, factura: true);
        }

        private static Cliente NuevoCliente()
        {
            // The client is read back through a repository so that callers get its `ClienteID` and
            // `Denominacion` as stored.
            using (var r = new ClienteRepository())
                return r.ObtenerPorID(Datos.NuevoCliente(Sitio.Unico("Cliente "), "B12345674"));
        }

        private static int NuevoProducto(decimal precio, decimal coste)
        {
            // Returns the new product's ID; the unique name keeps it apart from products made by
            // other tests.
            return Datos.NuevoProducto(Sitio.Unico("Producto "), precio, coste);
        }

        /// <summary>A quote with one line per (product, quantity) given; returns its ID.</summary>
        private static int NuevoPresupuesto(string descripcion, int descuento, params object[] lineas)
        {
            // `lineas` holds pairs of a product ID (`int`) and a quantity (`decimal`). A bare `1`
            // in place of `1m` fails the unboxing cast, and an odd count runs past the end at `i +
            // 1`.
            int id = Datos.NuevoPresupuesto(NuevoCliente().ClienteID, descripcion, descuento);
            // The step of 2 walks the pairs, so the line texts are "Línea 0", "Línea 2" and so on.
            for (int i = 0; i < lineas.Length; i += 2)
                using (var r = new LineaPresupuestoRepository())
                    r.Insertar((int)lineas[i], (decimal)lineas[i + 1], "Línea " + i, id);
            return id;
        }

        private static Presupuesto Presupuesto(string descripcion)
        {
            // `SingleOrDefault` gives null when no quote matches and throws when more than one
            // does, which is why every description is made unique.
            using (var r = new PresupuestoRepository())
                return r.GetPresupuestos(descripcion, "").SingleOrDefault();
        }

        /// <summary>Opens a master-detail page, filters by the quote's description and selects it.</summary>
        private static Navegador Seleccionar(Navegador navegador, string pagina, string descripcion)
        {
            navegador.Abrir("Gestion/" + pagina).Pulsar("btnFilter", "txtFilter", descripcion);
            // `Select$0` picks the first grid row, which after the filter is the quote with this
            // description.
            return navegador.Evento("GridView1", "Select$0");
        }

        private static string Fecha(DateTime fecha)
        {
            // The day-first, four-digit-year format matches what the date text boxes show and the
            // grids list.
            return fecha.ToString("dd/MM/yyyy");
        }

        [Fact]
        public void Añadir_un_presupuesto_propone_las_fechas_y_lo_lista_con_su_cliente_y_descuento()
        {
            Cliente cliente = NuevoCliente();
            string descripcion = Sitio.Unico("Reforma de baño ");
            // Clicking the add button fills in the creation date as today and the validity date as
            // today plus 15 days.
            var navegador = Usuario().Abrir("Gestion/GestionPresupuestos.aspx").Pulsar("btnAñadirRegistro");
            Assert.Equal(Fecha(DateTime.Today), navegador.Valor("FechaCreacionTextBox"));
            Assert.Equal(Fecha(DateTime.Today.AddDays(15)), navegador.Valor("ValidoHastaTextBox"));

            // The client is chosen by the option value found from its name, as a browser would
            // send it.
            navegador.Pulsar("InsertButton", "ddlClienteID", navegador.ValorDeOpcion("ddlClienteID", cliente.Denominacion),
                "DescripcionTextBox", descripcion, "ObservacionesClienteTextBox", "Incluye retirada de escombros", "DescuentoAplicadoTextBox", "10");

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            var fila = navegador.Pulsar("btnFilter", "txtFilter", descripcion).Filas("GridView1").Single(f => f.Contains(descripcion));
            Assert.Equal(new[] { Fecha(DateTime.Today), cliente.Denominacion, descripcion, "No", "No", Fecha(DateTime.Today.AddDays(15)), "10", "0,00", "0,00" },
                fila.Skip(2));
            Presupuesto p = Presupuesto(descripcion);
            Assert.Equal(cliente.ClienteID, p.ClienteID);
            Assert.Equal("Incluye retirada de escombros", p.ObservacionesCliente);
        }

        [Fact]
        public void Modificar_un_presupuesto_guarda_la_descripcion_las_fechas_y_el_descuento_que_llega_al_importe()
        {
            string descripcion = Sitio.Unico("Cocina ");
            // One unit of a product priced 60 with a 5 % discount gives 60 - 3 = 57.
            NuevoPresupuesto(descripcion, 5, NuevoProducto(60, 40), 1m);
            Assert.Equal(57m, Presupuesto(descripcion).Importe);
            var navegador = Usuario().Abrir("Gestion/GestionPresupuestos.aspx").Pulsar("btnFilter", "txtFilter", descripcion);

            // The third control in the first data row opens the record for editing, as the next
            // assertion shows.
            navegador.Pulsar("GridView1$ctl02$ctl02");
            Assert.Equal(descripcion, navegador.Valor("DescripcionTextBox"));
            navegador.Pulsar("UpdateButton", "DescripcionTextBox", descripcion + " y salón", "ValidoHastaTextBox", "31/12/2030",
                "DescuentoAplicadoTextBox", "10");

            Assert.Contains("Registro modificado", navegador.Texto);
            Presupuesto p = Presupuesto(descripcion + " y salón");
            Assert.Equal(new DateTime(2030, 12, 31), p.ValidoHasta);
            Assert.Equal(10, p.DescuentoAplicado);
            // With the discount raised to 10, the amount is 60 - 6 = 54 and the profit is 54 - 40
            // = 14, so changing the discount recomputes both.
            Assert.Equal(54m, p.Importe);
            Assert.Equal(14m, p.Beneficio);
        }

        [Fact]
        public void Borrar_un_presupuesto_lo_quita_de_la_lista()
        {
            string descripcion = Sitio.Unico("Terraza ");
            NuevoPresupuesto(descripcion, 0);
            var navegador = Usuario().Abrir("Gestion/GestionPresupuestos.aspx").Pulsar("btnFilter", "txtFilter", descripcion);

            // The first control in the first data row deletes the record.
            navegador.Pulsar("GridView1$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            Assert.DoesNotContain(navegador.Filas("GridView1"), f => f.Contains(descripcion));
            Assert.Null(Presupuesto(descripcion));
        }

        [Theory]
        [InlineData("ddlClienteID", "", "El cliente es obligatorio")]
        [InlineData("FechaCreacionTextBox", "30/02/2026", "La fecha de creación no es una fecha válida")]
        [InlineData("ValidoHastaTextBox", "pronto", "La fecha de validez no es una fecha válida")]
        public void Un_presupuesto_sin_cliente_o_con_una_fecha_que_no_es_fecha_no_se_añade(string campo, string valor, string mensaje)
        {
            Cliente cliente = NuevoCliente();
            string descripcion = Sitio.Unico("Rechazado ");
            var navegador = Usuario().Abrir("Gestion/GestionPresupuestos.aspx").Pulsar("btnAñadirRegistro");

            navegador.Pulsar("InsertButton", "ddlClienteID", navegador.ValorDeOpcion("ddlClienteID", cliente.Denominacion),
                "DescripcionTextBox", descripcion, "DescuentoAplicadoTextBox", "0", campo, valor);

            Assert.Contains(mensaje, navegador.Texto);
            // `InsertButton` still being present shows the form stayed in insert mode after the
            // rejection.
            Assert.NotNull(navegador.Valor("InsertButton"));
            Assert.Null(Presupuesto(descripcion));
        }

        [Fact]
        public void Un_cliente_dado_de_baja_solo_se_usa_marcando_la_verificacion()
        {
            Cliente cliente = NuevoCliente();
            string descripcion = Sitio.Unico("Cliente de baja ");
            var navegador = Usuario().Abrir("Gestion/GestionPresupuestos.aspx").Pulsar("btnAñadirRegistro");
            using (var r = new ClienteRepository())
            {
                // The client is turned off only after the insert form has loaded, so the page's
                // own check has to catch it on the post.
                r.ObtenerPorID(cliente.ClienteID).Activo = false;
                r.SaveChanges();
            }

            navegador.Pulsar("InsertButton", "ddlClienteID", cliente.ClienteID.ToString(), "DescripcionTextBox", descripcion, "DescuentoAplicadoTextBox", "0");
            Assert.Contains("El cliente solicitado no está activo", navegador.Texto);
            Assert.Null(Presupuesto(descripcion));

            // Only the check box is added here; the other fields are the ones the rejected form
            // sent back.
            navegador.Pulsar("InsertButton", "VerificacionCheckBox", "on");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            Assert.Equal(cliente.ClienteID, Presupuesto(descripcion).ClienteID);
        }

        [Fact]
        public void Las_lineas_toman_precio_y_coste_del_producto_y_el_presupuesto_sigue_sus_totales()
        {
            int azulejo = NuevoProducto(100m, 60m), pintura = NuevoProducto(50.40m, 30m);
            string descripcion = Sitio.Unico("Baño completo ");
            NuevoPresupuesto(descripcion, 10, azulejo, 1m);
            var navegador = Seleccionar(Usuario(), "GestionLineasPresupuesto.aspx", descripcion);

            // Adding 2 more azulejo gives 3 × 100 = 300, less 10 % = 270. The cost is 3 × 60 =
            // 180, so the profit is 90.
            navegador.Evento("GridViewUnico", "NuevaLinea$0").Pulsar("InsertButton", "ddlProductoID", azulejo.ToString(), "CantidadTextBox", "2", "TextoTextBox", "Alicatado");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            Assert.Equal(new[] { "270,00", "90,00" }, navegador.Filas("GridViewUnico")[1].Skip(6));
            navegador.Evento("GridViewUnico", "NuevaLinea$0").Pulsar("InsertButton", "ddlProductoID", pintura.ToString(), "CantidadTextBox", "1,5", "TextoTextBox", "Pintado");
            // (100 + 200 + 75,60) - 10 % = 338,04; minus the cost 60 + 120 + 45 = 113,04.
            Assert.Equal(new[] { "338,04", "113,04" }, navegador.Filas("GridViewUnico")[1].Skip(6));
            // Row 3 of `GridView2` is the third line. The dropped cell sits between the order
            // number 30 and the text, and 1,5 × 50,40 = 75,60.
            Assert.Equal(new[] { "30", "Pintado", "1,50", "50,40", "30,00" }, navegador.Filas("GridView2")[3].Skip(2).Where((c, i) => i != 1));

            // Setting the pintura line to 2 gives (100 + 200 + 100,80) × 0,9 = 360,72, less the
            // cost 60 + 120 + 60 = 120,72.
            navegador.Evento("GridView2", "Select$2").Pulsar("UpdateButton", "CantidadTextBox", "2");
            Assert.Contains("Registro modificado", navegador.Texto);
            Assert.Equal(new[] { "360,72", "120,72" }, navegador.Filas("GridViewUnico")[1].Skip(6));

            // Deleting the first line (one azulejo) leaves (200 + 100,80) × 0,9 = 270,72, less the
            // cost 120 + 60 = 90,72.
            navegador.Pulsar("GridView2$ctl02$ctl00");
            Assert.Contains("Registro borrado", navegador.Texto);
            var lineas = navegador.Filas("GridView2").Skip(1).ToList();
            // The order numbers of the remaining lines start again at 10, 20 after the delete.
            Assert.Equal(new[] { "10", "20" }, lineas.Select(f => f[2]));
            Assert.Equal(new[] { "Alicatado", "Pintado" }, lineas.Select(f => f[4]));
            Assert.Equal(new[] { "270,72", "90,72" }, navegador.Filas("GridViewUnico")[1].Skip(6));
        }

        [Theory]
        [InlineData("CantidadTextBox", "dos", "La cantidad debe ser un número")]
        [InlineData("TextoTextBox", "", "El texto es obligatorio")]
        [InlineData("ddlProductoID", "", "El producto es obligatorio")]
        public void Una_linea_sin_producto_o_texto_o_con_cantidad_no_numerica_no_se_añade(string campo, string valor, string mensaje)
        {
            int producto = NuevoProducto(10m, 5m);
            string descripcion = Sitio.Unico("Línea rechazada ");
            int id = NuevoPresupuesto(descripcion, 0);
            var navegador = Seleccionar(Usuario(), "GestionLineasPresupuesto.aspx", descripcion).Evento("GridViewUnico", "NuevaLinea$0");

            navegador.Pulsar("InsertButton", "ddlProductoID", producto.ToString(), "CantidadTextBox", "1", "TextoTextBox", "Texto", campo, valor);

            Assert.Contains(mensaje, navegador.Texto);
            // Whichever field is wrong, no line may reach the database.
            using (var r = new LineaPresupuestoRepository())
                Assert.Empty(r.GetLineasPresupuesto(id));
        }

        [Fact]
        public void Aceptar_un_presupuesto_lo_saca_de_la_lista_y_ya_no_se_puede_borrar_ni_modificar()
        {
            string descripcion = Sitio.Unico("Fachada ");
            NuevoPresupuesto(descripcion, 0, NuevoProducto(10m, 5m), 3m);
            var navegador = Seleccionar(Usuario(), "GestionAceptacionPresupuestos.aspx", descripcion);
            // Cell 8 holds the quote amount: 3 × 10 = 30,00.
            Assert.Equal("30,00", navegador.Filas("GridViewUnico")[1][8]);

            navegador.Evento("GridViewUnico", "Aceptar$0");

            Assert.Contains("Presupuesto aceptado", navegador.Texto);
            Assert.True(Presupuesto(descripcion).Aceptado);
            navegador.Abrir("Gestion/GestionAceptacionPresupuestos.aspx").Pulsar("btnFilter", "txtFilter", descripcion);
            Assert.DoesNotContain(navegador.Filas("GridView1"), f => f.Contains(descripcion));
            navegador.Abrir("Gestion/GestionPresupuestos.aspx").Pulsar("btnFilter", "txtFilter", descripcion);
            // The acceptance column now reads "Si". The delete control of the first row is no
            // longer rendered, so an accepted quote cannot be deleted from that page.
            Assert.Equal("Si", navegador.Filas("GridView1")[1][5]);
            Assert.DoesNotContain("GridView1$ctl02$ctl00", navegador.Html);
        }

        [Fact]
        public void Recalcular_lleva_las_lineas_al_precio_actual_del_producto()
        {
            int producto = NuevoProducto(100m, 60m);
            string descripcion = Sitio.Unico("Pintura general ");
            NuevoPresupuesto(descripcion, 0, producto, 2m);
            // The product's price and cost change after the quote was made, so its lines still
            // carry the old figures until it is recalculated.
            using (var r = new ProductoRepository())
            {
                Producto p = r.ObtenerPorID(producto);
                p.Precio = 120m;
                p.Coste = 70m;
                r.SaveChanges();
            }
            var navegador = Seleccionar(Usuario(), "GestionRecalculoPresupuestos.aspx", descripcion);
            // Before recalculating, the quote still shows 2 × 100 = 200,00.
            Assert.Equal("200,00", navegador.Filas("GridViewUnico")[1][8]);

            navegador.Evento("GridViewUnico", "Recalcular$0");

            Assert.Contains("Presupuesto recalculado", navegador.Texto);
            var fila = navegador.Filas("GridView1").Single(f => f.Contains(descripcion));
            // After recalculating: 2 × 120 = 240,00, and the profit is 240 - 2 × 70 = 100,00.
            Assert.Equal(new[] { "240,00", "100,00" }, fila.Skip(7));
            Assert.Equal(240m, Presupuesto(descripcion).Importe);
        }

        [Fact]
        public void Generar_la_factura_de_un_presupuesto_aceptado_crea_el_borrador_con_su_linea_y_totales()
        {
            string descripcion = Sitio.Unico("Tejado ");
            int id = NuevoPresupuesto(descripcion, 0, NuevoProducto(150m, 90m), 1m);
            using (var r = new PresupuestoRepository())
                r.AceptarPresupuesto(id);
            var navegador = Seleccionar(Usuario(), "GestionFacturasDesdePresupuestos.aspx", descripcion);

            navegador.Evento("GridViewUnico", "Generar$0");

            Assert.Contains("Factura generada", navegador.Texto);
            Assert.DoesNotContain(navegador.Filas("GridView1"), f => f.Contains(descripcion));
            Assert.True(Presupuesto(descripcion).Facturado);
            using (var facturas = new FacturaRepository())
            using (var lineas = new LineaFacturaRepository())
            {
                // The invoice is looked up by the description generated from the quote ID, then
                // narrowed to the row tied to this quote.
                Factura factura = facturas.GetFacturas("Factura correspondiente al presupuesto " + id, "").Single(f => f.PresupuestoID == id);
                var linea = lineas.GetLineasFactura(factura.FacturaID).Single();
                Assert.Equal(150m, linea.Importe);
                Assert.Equal(150m, factura.Importe);
                // The VAT is the amount times the invoice's rate, rounded to two decimals; for
                // example, a rate of 21 gives 31,50.
                Assert.Equal(Math.Round(150m * factura.TipoIVA / 100, 2), factura.ImporteIva);
                Assert.Equal(factura.Importe + factura.ImporteIva, factura.ImporteTotal);
                Assert.False(factura.Emitida);
            }
        }

        [Theory]
        [InlineData("GestionPresupuestos.aspx")]
        [InlineData("GestionLineasPresupuesto.aspx")]
        [InlineData("GestionAceptacionPresupuestos.aspx")]
        [InlineData("GestionRecalculoPresupuestos.aspx")]
        [InlineData("GestionFacturasDesdePresupuestos.aspx")]
        public void Sin_el_derecho_Presupuesto_no_se_entra(string pagina)
        {
            // This user has Factura but not Presupuesto. The comparison ignores case, so any
            // capitalisation of the no-access page passes.
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("sf"), factura: true).Abrir("Gestion/" + pagina);
            Assert.EndsWith("/No_autorizado.aspx", navegador.Url, StringComparison.OrdinalIgnoreCase);
        }
    }
}
