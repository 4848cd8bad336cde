/*
 * Runs the Reportes period and print pages end to end. Each test writes uniquely named rows
 * through the data repositories, signs in a new user with the one right the page needs, drives the
 * form through Navegador, and checks the dataset marker, the row texts and the echoed parameters.
 * The helpers chain together: NuevaFacturaEmitida makes a client, then a quote through
 * NuevoPresupuesto, then the invoice, its lines and its issue. NuevoGasto makes its own rubric
 * first. Dates are written as dd/MM/yyyy by Fecha, the format the pages put in and read from their
 * date boxes.
 */
using System;
using System.Globalization;
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>
    /// The period reports (quotes, invoices, expenses, results) and the quote and invoice printed
    /// for the client, over HTTP. The rows are made through the repositories; the report
    /// viewer's stand-in lists the rows of each data source and the parameters set.
    /// </summary>
    public class InformesPeriodoTests
    {
        public InformesPeriodoTests()
        {
            // xUnit builds a new instance of the class for each Fact, so this call runs before
            // every test here.
            Sitio.UsarSuBaseDeDatos();
        }

        private static string Fecha(DateTime dia)
        {
            // InvariantCulture keeps "/" as the separator whatever the machine's culture, so 5
            // March 2026 gives "05/03/2026".
            return dia.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>A quote with one line per text, all of a new product.</summary>
        private static int NuevoPresupuesto(int clienteID, string descripcion, params string[] lineas)
        {
            // Every line of the quote reuses this one product.
            int productoID = Datos.NuevoProducto(Sitio.Unico("Producto "), 50m, 30m);
            // The observations text is built from descripcion, so it is as unique as the
            // description.
            int presupuestoID = Datos.NuevoPresupuesto(clienteID, descripcion, 0, "Observaciones " + descripcion);
            // Each text becomes one line of quantity 2, each through its own repository. With no
            // texts the quote has no lines, which is how NuevaFacturaEmitida calls it.
            foreach (string texto in lineas)
                using (var repositorio = new LineaPresupuestoRepository())
                    repositorio.Insertar(productoID, 2m, texto, presupuestoID);
            return presupuestoID;
        }

        /// <summary>An invoice of a new client and quote, with a line per text, issued today.</summary>
        private static int NuevaFacturaEmitida(string cliente, string descripcion, params string[] lineas)
        {
            // The client, quote and invoice are all new, so the invoice is the only one that
            // matches its unique description.
            int clienteID = Datos.NuevoCliente(cliente);
            int presupuestoID = NuevoPresupuesto(clienteID, "Presupuesto de " + descripcion);
            int facturaID = Datos.NuevaFactura(clienteID, descripcion, presupuestoID);
            // Every invoice line carries an amount of 100.
            foreach (string texto in lineas)
                using (var repositorio = new LineaFacturaRepository())
                    repositorio.Insertar(facturaID, texto, 100m);
            // Emitir runs only after all lines are inserted. The invoice tests rely on its fiscal
            // year, its number and today's date, which it carries as an issued invoice.
            using (var repositorio = new FacturaRepository())
                repositorio.Emitir(facturaID);
            return facturaID;
        }

        private static void NuevoGasto(DateTime recepcion, string descripcion)
        {
            // The rubric name is unique, so the lookup below finds the rubric just inserted.
            string rubrica = Sitio.Unico("Rubrica");
            using (var repositorio = new RubricaRepository())
                repositorio.Insertar(rubrica);
            int rubricaID;
            using (var repositorio = new RubricaRepository())
                rubricaID = repositorio.GetRubricas(rubrica, "").First().RubricaGastoID;
            using (var repositorio = new GastoRepository())
                repositorio.Insertar(recepcion, null, null, null, null, descripcion, 40m, rubricaID, "Nota " + descripcion);
        }

        [Fact]
        public void Resultados_del_periodo_muestra_la_factura_emitida_y_el_gasto_y_deja_fuera_el_gasto_anterior()
        {
            string factura = Sitio.Unico("FacturaRes");
            string gasto = Sitio.Unico("GastoDentro");
            string fuera = Sitio.Unico("GastoFuera");
            // One invoice issued today, one expense today and one expense 20 days back; only the
            // first two fall in the week chosen below.
            NuevaFacturaEmitida(Sitio.Unico("ClienteRes"), factura, "Obra");
            NuevoGasto(DateTime.Today, gasto);
            NuevoGasto(DateTime.Today.AddDays(-20), fuera);

            // The user holds only the contabilidad right, which is the one the results page
            // requires.
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("r"), contabilidad: true).Abrir("Reportes/InformeResultados.aspx");
            // The default range is the last three months up to today. If today is 10/06, desde
            // shows 10/03 and hasta shows 10/06.
            Assert.Equal(Fecha(DateTime.Today.AddMonths(-3)), navegador.Valor("FechaDesdeTextBox"));
            Assert.Equal(Fecha(DateTime.Today), navegador.Valor("FechaHastaTextBox"));

            // Moving desde to 7 days ago keeps today's invoice and expense and drops the one dated
            // 20 days back, which the three-month default would still include.
            navegador.Pulsar("btnMostrar", "FechaDesdeTextBox", Fecha(DateTime.Today.AddDays(-7)));

            Assert.Contains("data-dataset=\"dsResultados\"", navegador.Html);
            // Income rows are prefixed "+ " and expense rows "- ".
            Assert.Contains("+ " + factura, navegador.Texto);
            Assert.Contains("- " + gasto, navegador.Texto);
            Assert.DoesNotContain(fuera, navegador.Texto);
            // The report parameter echoes the posted desde, not the default.
            Assert.Contains("FechaDesde: " + Fecha(DateTime.Today.AddDays(-7)), navegador.Texto);
        }

        [Fact]
        public void Una_fecha_que_no_es_fecha_o_un_hasta_anterior_al_desde_se_rechazan()
        {
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("g"), gasto: true).Abrir("Reportes/InformeGastos.aspx");

            // 31/02/2026 names a day February lacks, so the page must reject it rather than roll
            // it over into March.
            navegador.Pulsar("btnMostrar", "FechaDesdeTextBox", "31/02/2026");
            Assert.Contains("La fecha desde no es una fecha válida", navegador.Texto);

            // The page is reopened to get a fresh form before the second post.
            navegador.Abrir("Reportes/InformeGastos.aspx")
                .Pulsar("btnMostrar", "FechaDesdeTextBox", Fecha(DateTime.Today), "FechaHastaTextBox", Fecha(DateTime.Today.AddDays(-1)));
            Assert.Contains("La fecha hasta no puede ser anterior a la fecha desde", navegador.Texto);
        }

        [Fact]
        public void Sin_el_permiso_de_contabilidad_no_se_abren_los_resultados()
        {
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("n"), gasto: true).Abrir("Reportes/InformeResultados.aspx");

            // Matching "o_autorizado.aspx" accepts the page whatever the case of its first letter.
            Assert.Contains("o_autorizado.aspx", navegador.Url);
        }

        [Fact]
        public void El_informe_de_presupuestos_muestra_sus_presupuestos_con_sus_lineas()
        {
            string descripcion = Sitio.Unico("PresInf");
            NuevoPresupuesto(Datos.NuevoCliente(Sitio.Unico("ClientePres")), descripcion, "Alicatado " + descripcion);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("p"), presupuesto: true).Abrir("Reportes/InformePresupuestos.aspx");
            // Posting "on" ticks the box, and the report receives it as "Observaciones: True".
            navegador.Pulsar("btnMostrar", "ObservacionesCheckBox", "on");

            Assert.Contains("data-dataset=\"dsPresupuestos\"", navegador.Html);
            Assert.Contains(descripcion, navegador.Texto);
            Assert.Contains("Alicatado " + descripcion, navegador.Texto);
            Assert.Contains("Observaciones: True", navegador.Texto);
        }

        [Fact]
        public void El_informe_de_facturas_muestra_sus_facturas_con_sus_lineas()
        {
            string descripcion = Sitio.Unico("FactInf");
            NuevaFacturaEmitida(Sitio.Unico("ClienteFact"), descripcion, "Pintura " + descripcion);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("f"), factura: true).Abrir("Reportes/InformeFacturas.aspx");
            // Pressing with the default dates includes the invoice issued today.
            navegador.Pulsar("btnMostrar");

            Assert.Contains("data-dataset=\"dsFacturas\"", navegador.Html);
            Assert.Contains(descripcion, navegador.Texto);
            Assert.Contains("Pintura " + descripcion, navegador.Texto);
            Assert.Contains("Emitidas: True", navegador.Texto);
        }

        [Fact]
        public void El_informe_de_gastos_muestra_sus_gastos()
        {
            string descripcion = Sitio.Unico("GastoInf");
            // Yesterday lies inside the default three-month range.
            NuevoGasto(DateTime.Today.AddDays(-1), descripcion);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("g"), gasto: true).Abrir("Reportes/InformeGastos.aspx");
            navegador.Pulsar("btnMostrar");

            Assert.Contains("data-dataset=\"dsGastos\"", navegador.Html);
            Assert.Contains(descripcion, navegador.Texto);
            Assert.Contains("Nota " + descripcion, navegador.Texto);
        }

        private static string Empresa()
        {
            using (var repositorio = new DatoPropioRepository())
                return repositorio.ObtenerUnico().Denominacion;
        }

        [Fact]
        public void Imprimir_un_presupuesto_muestra_la_empresa_el_cliente_y_cada_linea()
        {
            string cliente = Sitio.Unico("ClienteImp");
            string descripcion = Sitio.Unico("PresImp");
            NuevoPresupuesto(Datos.NuevoCliente(cliente), descripcion, "Solado " + descripcion, "Fontaneria " + descripcion);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("p"), presupuesto: true).Abrir("Reportes/PresupuestoParaElCliente.aspx");
            // Filtering by the unique description leaves this quote in the first grid row, which
            // Select$0 then picks.
            navegador.Pulsar("btnFilter", "txtFilter", descripcion);
            Assert.Contains(cliente, navegador.Texto);

            // Select$0 selects row index 0, showing the quote's lines and an Imprimir button.
            navegador.Evento("GridView1", "Select$0");
            Assert.Contains("value=\"Imprimir\"", navegador.Html);
            Assert.Contains("Solado " + descripcion, navegador.Texto);

            // Imprimir$0 prints the selected row; the report then has a Datos set and a
            // DatosPropios set for the firm's own data.
            navegador.Evento("GridViewUnico", "Imprimir$0");
            Assert.Contains("data-dataset=\"Datos\"", navegador.Html);
            Assert.Contains("data-dataset=\"DatosPropios\"", navegador.Html);
            Assert.Contains(Empresa(), navegador.Texto);
            Assert.Contains(cliente, navegador.Texto);
            Assert.Contains("Solado " + descripcion, navegador.Texto);
            Assert.Contains("Fontaneria " + descripcion, navegador.Texto);
        }

        [Fact]
        public void Imprimir_una_factura_emitida_muestra_la_empresa_el_cliente_y_cada_linea()
        {
            string cliente = Sitio.Unico("ClienteImpF");
            string descripcion = Sitio.Unico("FactImp");
            int facturaID = NuevaFacturaEmitida(cliente, descripcion, "Electricidad " + descripcion, "Carpinteria " + descripcion);
            string numero;
            using (var repositorio = new FacturaRepository())
            {
                var factura = repositorio.ObtenerPorID(facturaID);
                // The expected number is AñoFiscal/Numero. The page shows it followed by the issue
                // date, which is today.
                numero = factura.AñoFiscal + "/" + factura.Numero;
            }

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("f"), factura: true).Abrir("Reportes/FacturaParaElCliente.aspx");
            navegador.Pulsar("btnFilter", "txtFilter", descripcion);
            Assert.Contains(cliente, navegador.Texto);

            navegador.Evento("GridView1", "Select$0");
            Assert.Contains(numero + " " + Fecha(DateTime.Today), navegador.Texto);
            Assert.Contains("Carpinteria " + descripcion, navegador.Texto);

            navegador.Evento("GridViewUnico", "Imprimir$0");
            Assert.Contains("data-dataset=\"Datos\"", navegador.Html);
            Assert.Contains(Empresa(), navegador.Texto);
            Assert.Contains(cliente, navegador.Texto);
            Assert.Contains("Electricidad " + descripcion, navegador.Texto);
            Assert.Contains("Carpinteria " + descripcion, navegador.Texto);
        }
    }
}
