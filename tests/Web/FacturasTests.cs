/*
 * Tests the invoice pages as a fresh user with only Factura: adding and editing invoices, adding,
 * changing and removing lines, issuing, and recording payments. Invoices are set up directly
 * through Datos and the repositories. On each page they are then found by filtering on their
 * unique description and selecting row 0. Page totals are compared with the stored Factura read
 * back through Leer, so the grid and the database must agree. Amounts show with a decimal comma
 * and two places.
 */
using System;
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>Invoices, their lines, issuing and payments, over HTTP as a user with Factura.</summary>
    public class FacturasTests
    {
        public FacturasTests()
        {
            Sitio.UsarSuBaseDeDatos();
        }

        private static Navegador ComoFacturador()
        {
            return Sitio.ComoNuevoUsuario(Sitio.Unico("f"), factura: true);
        }

        /// <summary>An invoice not issued, at the firm's IVA (21), with the lines given.</summary>
        private static int CrearFactura(string descripcion, params decimal[] lineas)
        {
            int facturaID = Datos.NuevaFactura(Datos.NuevoCliente(Sitio.Unico("Cliente ")), descripcion);
            // Each line is named "Línea 1", "Línea 2" and so on, and the order checks below rely
            // on these names.
            for (int i = 0; i < lineas.Length; i++)
                using (var repositorio = new LineaFacturaRepository())
                    repositorio.Insertar(facturaID, "Línea " + (i + 1), lineas[i]);
            return facturaID;
        }

        private static Factura Leer(int facturaID)
        {
            // Returns null for a deleted invoice, as the delete test expects.
            using (var repositorio = new FacturaRepository())
                return repositorio.ObtenerPorID(facturaID);
        }

        private static Navegador AbrirFiltrada(Navegador navegador, string pagina, string descripcion)
        {
            // Later Select$0 calls depend on this filter leaving the wanted invoice in the first
            // row.
            return navegador.Abrir(pagina).Pulsar("btnFilter", "txtFilter", descripcion);
        }

        [Fact]
        public void Se_añade_una_factura_para_un_cliente()
        {
            string cliente = Sitio.Unico("Cliente ");
            Datos.NuevoCliente(cliente);
            string descripcion = Sitio.Unico("Factura ");
            var navegador = ComoFacturador().Abrir("Gestion/GestionFacturas.aspx").Pulsar("btnAñadirRegistro");
            // The issue date defaults to today, in dd/MM/yyyy.
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), navegador.Valor("FechaEmisionTextBox"));

            navegador.Pulsar("InsertButton", "ddlClienteID", navegador.ValorDeOpcion("ddlClienteID", cliente),
                "DescripcionTextBox", descripcion, "ObservacionesClienteTextBox", "Pago a 30 días");

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            var fila = navegador.Pulsar("btnFilter", "txtFilter", descripcion).Filas("GridView1")[1];
            // Until it is issued, a new invoice shows fiscal year and number 0, "No" in the issued
            // cell, and zero amounts.
            Assert.Equal(new[] { cliente, DateTime.Today.ToString("dd/MM/yyyy"), "0", "0", descripcion, "No", "0,00", "0,00" }, fila.Skip(2));
            using (var repositorio = new FacturaRepository())
            {
                Factura factura = repositorio.GetFacturas(descripcion, null).Single();
                Assert.Equal("Pago a 30 días", factura.ObservacionesCliente);
                // TipoIVA is set to 21 without being posted.
                Assert.Equal(21, factura.TipoIVA);
            }
        }

        [Fact]
        public void Una_factura_sin_cliente_se_rechaza()
        {
            string descripcion = Sitio.Unico("Factura ");
            var navegador = ComoFacturador().Abrir("Gestion/GestionFacturas.aspx").Pulsar("btnAñadirRegistro")
                .Pulsar("InsertButton", "DescripcionTextBox", descripcion);

            Assert.Contains("El cliente es obligatorio", navegador.Texto);
            using (var repositorio = new FacturaRepository())
                Assert.Empty(repositorio.GetFacturas(descripcion, null));
        }

        [Fact]
        public void Un_cliente_inactivo_se_usa_solo_marcando_la_verificacion()
        {
            string cliente = Sitio.Unico("Inactivo ");
            string clienteID = Datos.NuevoCliente(cliente, activo: false).ToString();
            string descripcion = Sitio.Unico("Factura ");
            var navegador = ComoFacturador().Abrir("Gestion/GestionFacturas.aspx").Pulsar("btnAñadirRegistro")
                .Pulsar("InsertButton", "ddlClienteID", clienteID, "DescripcionTextBox", descripcion);

            // The inactive client is refused and nothing is stored, and the form then offers the
            // verification box.
            Assert.Contains("El cliente solicitado no está activo", navegador.Texto);
            Assert.Contains("VerificacionCheckBox", navegador.Html);
            using (var repositorio = new FacturaRepository())
                Assert.Empty(repositorio.GetFacturas(descripcion, null));

            // Sent again with the box ticked, the same data is accepted for that client.
            navegador.Pulsar("InsertButton", "ddlClienteID", clienteID, "DescripcionTextBox", descripcion, "VerificacionCheckBox", "on");

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            using (var repositorio = new FacturaRepository())
                Assert.Equal(int.Parse(clienteID), repositorio.GetFacturas(descripcion, null).Single().ClienteID);
        }

        [Fact]
        public void Se_modifica_una_factura()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion);
            string otroCliente = Sitio.Unico("Cliente ");
            int otroClienteID = Datos.NuevoCliente(otroCliente);
            // ctl02$ctl02 is the third control in the first data row, which opens the edit form
            // that UpdateButton then posts.
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionFacturas.aspx", descripcion).Pulsar("GridView1$ctl02$ctl02");

            // The date is typed day first, so it must be stored as 15 January 2025.
            navegador.Pulsar("UpdateButton", "ddlClienteID", otroClienteID.ToString(), "FechaEmisionTextBox", "15/01/2025",
                "DescripcionTextBox", descripcion + " bis", "ObservacionesInternasTextBox", "Revisada");

            Assert.Contains("Registro modificado", navegador.Texto);
            Factura factura = Leer(facturaID);
            Assert.Equal(otroClienteID, factura.ClienteID);
            Assert.Equal(new DateTime(2025, 1, 15), factura.FechaEmision);
            Assert.Equal(descripcion + " bis", factura.Descripcion);
            Assert.Equal("Revisada", factura.ObservacionesInternas);
        }

        [Fact]
        public void Se_borra_una_factura_sin_emitir()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion, 10m);
            // The delete control that the issuing test later expects to be gone once an invoice is
            // issued.
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionFacturas.aspx", descripcion).Pulsar("GridView1$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            Assert.Null(Leer(facturaID));
        }

        [Fact]
        public void Dos_lineas_dan_el_importe_el_iva_y_el_total_de_la_factura()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion);
            // Selecting the invoice shows it in GridViewUnico and its lines in GridView2.
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionLineasFactura.aspx", descripcion).Evento("GridView1", "Select$0");

            // NuevaLinea$0 opens the new-line form for the selected invoice.
            navegador.Evento("GridViewUnico", "NuevaLinea$0").Pulsar("InsertButton", "TextoTextBox", "Demolición", "ImporteTextBox", "100");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            navegador.Evento("GridViewUnico", "NuevaLinea$0").Pulsar("InsertButton", "TextoTextBox", "Escombros", "ImporteTextBox", "50,25");

            // 100 + 50,25 = 150,25, and 21% of that is 31,5525, shown as 31,55, so the total is
            // 150,25 + 31,55 = 181,80.
            Assert.Equal(new[] { "150,25", "21", "31,55", "181,80" }, navegador.Filas("GridViewUnico")[1].Skip(4));
            // Lines get order 10 and 20 in the order they were added.
            Assert.Equal(new[] { "10 Demolición 100,00", "20 Escombros 50,25" },
                navegador.Filas("GridView2").Skip(1).Select(f => string.Join(" ", f.Skip(2))));
            Assert.Equal(181.80m, Leer(facturaID).ImporteTotal);
        }

        [Fact]
        public void Una_linea_con_importe_no_numerico_se_rechaza()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion);
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionLineasFactura.aspx", descripcion).Evento("GridView1", "Select$0")
                .Evento("GridViewUnico", "NuevaLinea$0").Pulsar("InsertButton", "TextoTextBox", "Pintura", "ImporteTextBox", "cien");

            // The non-numeric amount is refused, and no line is stored.
            Assert.Contains("El importe debe ser un número", navegador.Texto);
            using (var repositorio = new LineaFacturaRepository())
                Assert.Empty(repositorio.GetLineasFactura(facturaID));
        }

        [Fact]
        public void Modificar_una_linea_recalcula_y_reordena()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion, 100m, 50.25m);
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionLineasFactura.aspx", descripcion).Evento("GridView1", "Select$0")
                .Evento("GridView2", "Select$0");
            // Row 0 of GridView2 is the 100,00 line created first.
            Assert.Equal("100,00", navegador.Valor("ImporteTextBox"));

            // Order 30 moves the line after "Línea 2", and the lines are then renumbered 10 and
            // 20.
            navegador.Pulsar("UpdateButton", "OrdenTextBox", "30", "TextoTextBox", "Alicatado", "ImporteTextBox", "200");

            Assert.Contains("Registro modificado", navegador.Texto);
            Assert.Equal(new[] { "10 Línea 2 50,25", "20 Alicatado 200,00" },
                navegador.Filas("GridView2").Skip(1).Select(f => string.Join(" ", f.Skip(2))));
            // 50,25 + 200 = 250,25, with IVA 52,5525 shown as 52,55, for a total of 302,80.
            Assert.Equal(new[] { "250,25", "21", "52,55", "302,80" }, navegador.Filas("GridViewUnico")[1].Skip(4));
            Assert.Equal(302.80m, Leer(facturaID).ImporteTotal);
        }

        [Fact]
        public void Borrar_una_linea_recalcula_y_renumera_las_demas()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion, 100m, 50.25m);
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionLineasFactura.aspx", descripcion).Evento("GridView1", "Select$0")
                .Pulsar("GridView2$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            // Deleting the first line leaves "Línea 2" renumbered to 10; 50,25 gives IVA 10,5525,
            // shown as 10,55, and a total of 60,80.
            Assert.Equal(new[] { "10 Línea 2 50,25" }, navegador.Filas("GridView2").Skip(1).Select(f => string.Join(" ", f.Skip(2))));
            Assert.Equal(new[] { "50,25", "21", "10,55", "60,80" }, navegador.Filas("GridViewUnico")[1].Skip(4));
            Assert.Equal(60.80m, Leer(facturaID).ImporteTotal);
        }

        [Fact]
        public void Emitir_dos_facturas_les_da_los_dos_numeros_siguientes_del_año()
        {
            int año = DateTime.Today.Year;
            string primera = Sitio.Unico("Factura ");
            string segunda = Sitio.Unico("Factura ");
            int primeraID = CrearFactura(primera, 100m);
            int segundaID = CrearFactura(segunda, 200m);
            int ultimo;
            // The highest number already given this fiscal year; DefaultIfEmpty(0) makes it 0 when
            // there is none, so the next one issued gets 1.
            using (var repositorio = new FacturaRepository())
                ultimo = repositorio.GetFacturas(null, null).Where(f => f.AñoFiscal == año).Select(f => f.Numero).DefaultIfEmpty(0).Max();
            var navegador = ComoFacturador();

            // Issued in this order, so the first must receive ultimo + 1 and the second ultimo +
            // 2.
            foreach (string descripcion in new[] { primera, segunda })
            {
                AbrirFiltrada(navegador, "Gestion/GestionEmisionFacturas.aspx", descripcion).Evento("GridView1", "Select$0")
                    .Evento("GridViewUnico", "Emitir$0");
                Assert.Contains("Factura emitida", navegador.Texto);
            }

            var fila = AbrirFiltrada(navegador, "Gestion/GestionFacturas.aspx", primera).Filas("GridView1")[1];
            // Cells 3 to 5 hold the issue date, fiscal year and number, so with ultimo 41 the
            // first invoice shows number 42.
            Assert.Equal(new[] { DateTime.Today.ToString("dd/MM/yyyy"), año.ToString(), (ultimo + 1).ToString() }, fila.Skip(3).Take(3));
            Assert.Equal("Si", fila[7]);
            // The issued invoice's row has no delete control.
            Assert.DoesNotContain("GridView1$ctl02$ctl00", navegador.Html);
            Assert.Equal(ultimo + 2, Leer(segundaID).Numero);
            Assert.True(Leer(primeraID).Emitida);
            // Once issued, the invoice leaves the list on the issuing page.
            Assert.Contains("No hay facturas sin emitir", AbrirFiltrada(navegador, "Gestion/GestionEmisionFacturas.aspx", primera).Texto);
        }

        [Fact]
        public void Un_pago_parcial_deja_la_factura_pendiente_y_el_total_la_saca()
        {
            string descripcion = Sitio.Unico("Factura ");
            int facturaID = CrearFactura(descripcion, 100m, 50.25m);
            using (var repositorio = new FacturaRepository())
                repositorio.Emitir(facturaID);
            var navegador = AbrirFiltrada(ComoFacturador(), "Gestion/GestionPagoFacturas.aspx", descripcion).Evento("GridView1", "Select$0");

            // 80,50 against the 181,80 total (150,25 plus 31,55 IVA) is a part payment.
            navegador.Pulsar("UpdateButton", "ImportePagadoTextBox", "80,50");

            Assert.Contains("Registro modificado", navegador.Texto);
            // Cells 7 and 8 show the total and the amount paid, and the invoice is still listed.
            Assert.Equal(new[] { "181,80", "80,50" }, navegador.Filas("GridView1")[1].Skip(7));

            // Paying the full 181,80 takes it out of the pending list, which then reports that
            // none are pending.
            navegador.Evento("GridView1", "Select$0").Pulsar("UpdateButton", "ImportePagadoTextBox", "181,80");

            Assert.Contains("No hay facturas pendientes de cobro", navegador.Texto);
            Assert.Equal(181.80m, Leer(facturaID).ImportePagado);
        }
    }
}
