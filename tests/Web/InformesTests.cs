/*
 * Checks each listing report under Reportes. Tests insert uniquely named clients, suppliers,
 * products, rubrics or users through the repositories, sign in a user with one right, and read
 * cells through Fila. Fila scans the report's table row by row and keeps the first row that has
 * the text as a cell. Most assertions look at a row's last cells, where the page places its
 * looked-up names. The theory gives, for each page, rights that do not open it and expects the
 * no_autorizado page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>The listing reports of Reportes over HTTP: each shows its rows through the report viewer.</summary>
    public class InformesTests
    {
        /// <summary>The cells of the report's row that holds texto (the viewer's table has no id).</summary>
        private static List<string> Fila(Navegador navegador, string texto)
        {
            // The lazy match takes the first informe table up to its first closing tag. If there
            // is none, Value is empty and First below throws.
            string tabla = Regex.Match(navegador.Html, "<table class=\"informe\".*?</table>", RegexOptions.Singleline).Value;
            // Each <tr> becomes the decoded texts of its bare <td> cells. Header rows give empty
            // lists, and Contains compares whole cells, so texto must equal a cell exactly. First
            // throws when no row matches.
            return Regex.Matches(tabla, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(f => Regex.Matches(f.Groups[1].Value, "<td>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => WebUtility.HtmlDecode(c.Groups[1].Value)).ToList())
                .First(c => c.Contains(texto));
        }

        private static Navegador ComoAdministracion()
        {
            string alias = Sitio.Unico("a");
            // CrearUsuario returns the password, which signs the new administracion user in
            // through the login page.
            return new Navegador().Entrar(alias, Sitio.CrearUsuario(alias, administracion: true));
        }

        [Fact]
        public void InformeClientes_lista_los_clientes_con_municipio_y_provincia()
        {
            Sitio.UsarSuBaseDeDatos();
            string uno = Sitio.Unico("Cliente "), otro = Sitio.Unico("Cliente ");
            using (var repositorio = new ClienteRepository())
                repositorio.Insertar("12345678Z", uno, true, true, "Calle Uno 1", "28065", "28901", null, null, null, null, null, 5);
            using (var repositorio = new ClienteRepository())
                repositorio.Insertar("B12345674", otro, false, false, "Calle Dos 2", "08019", "08001", null, null, null, null, null, 0);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("f"), factura: true).Abrir("Reportes/InformeClientes.aspx");

            var fila = Fila(navegador, uno);
            Assert.Contains("12345678Z", fila);
            // Skip(Count - 2) keeps the last two cells, municipality then province, compared in
            // that order.
            Assert.Equal(new[] { "Getafe", "Madrid" }, fila.Skip(fila.Count - 2));
            fila = Fila(navegador, otro);
            Assert.Equal(new[] { "Barcelona", "Barcelona" }, fila.Skip(fila.Count - 2));

            // Presupuesto alone is enough too.
            navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("p"), presupuesto: true).Abrir("Reportes/InformeClientes.aspx");
            Assert.Contains(uno, Fila(navegador, uno));
        }

        [Fact]
        public void InformeProveedores_lista_los_proveedores_con_municipio_y_provincia()
        {
            Sitio.UsarSuBaseDeDatos();
            string uno = Sitio.Unico("Proveedor "), otro = Sitio.Unico("Proveedor ");
            using (var repositorio = new ProveedorRepository())
                repositorio.Insertar("B12345674", uno, true, false, "Calle Uno 1", "41091", "41001", null, null, null, null, null, "Ana");
            using (var repositorio = new ProveedorRepository())
                repositorio.Insertar("A58818501", otro, true, false, "Calle Dos 2", "28005", "28801", null, null, null, null, null, "Luis");

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("g"), gasto: true).Abrir("Reportes/InformeProveedores.aspx");

            var fila = Fila(navegador, uno);
            Assert.Contains("Ana", fila);
            Assert.Equal(new[] { "Sevilla", "Sevilla" }, fila.Skip(fila.Count - 2));
            fila = Fila(navegador, otro);
            Assert.Equal(new[] { "Alcalá de Henares", "Madrid" }, fila.Skip(fila.Count - 2));
        }

        [Fact]
        public void InformeProductos_lista_los_productos_con_proveedor_y_tipos()
        {
            Sitio.UsarSuBaseDeDatos();
            string proveedor = Sitio.Unico("Proveedor "), uno = Sitio.Unico("Producto "), otro = Sitio.Unico("Producto ");
            int proveedorID;
            using (var repositorio = new ProveedorRepository())
                repositorio.Insertar("B12345674", proveedor, true, false, null, "28079", null, null, null, null, null, null, null);
            using (var repositorio = new ProveedorRepository())
                proveedorID = repositorio.GetProveedores(proveedor, null).Single().ProveedorID;
            using (var repositorio = new ProductoRepository())
                repositorio.Insertar(uno, "Azulejo blanco", 1, 3, 12.5m, true, null, proveedorID, 8m);
            using (var repositorio = new ProductoRepository())
                repositorio.Insertar(otro, "Hora de oficial", 2, 5, 30m, true, null, null, 20m);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("p"), presupuesto: true).Abrir("Reportes/InformeProductos.aspx");

            var fila = Fila(navegador, uno);
            // The last three cells are the supplier, the unit and the type, in that order.
            Assert.Equal(new[] { proveedor, "Metro cuadrado", "Material" }, fila.Skip(fila.Count - 3));
            fila = Fila(navegador, otro);
            Assert.Equal(new[] { "", "Hora", "Mano de obra" }, fila.Skip(fila.Count - 3));
        }

        [Fact]
        public void InformeRubricas_lista_las_rubricas()
        {
            string una = Sitio.Unico("Rúbrica "), otra = Sitio.Unico("Rúbrica ");
            Sitio.UsarSuBaseDeDatos();
            using (var repositorio = new RubricaRepository())
                repositorio.Insertar(una);
            using (var repositorio = new RubricaRepository())
                repositorio.Insertar(otra);

            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("g"), gasto: true).Abrir("Reportes/InformeRubricas.aspx");

            Assert.Contains(una, Fila(navegador, una));
            Assert.Contains(otra, Fila(navegador, otra));
        }

        [Fact]
        public void InformeUsuarios_lista_los_usuarios_sin_su_clave()
        {
            string uno = Sitio.Unico("u"), otro = Sitio.Unico("u");
            Sitio.CrearUsuario(uno, gasto: true);
            Sitio.CrearUsuario(otro, contabilidad: true);
            string clave;
            using (var repositorio = new UsuarioRepository())
                clave = repositorio.ObtenerPorAlias(uno).Clave;

            var navegador = ComoAdministracion().Abrir("Reportes/InformeUsuarios.aspx");

            Assert.Contains("Usuario " + uno, Fila(navegador, uno));
            Assert.Contains("Usuario " + otro, Fila(navegador, otro));
            Assert.DoesNotContain("<th>Clave</th>", navegador.Html);
            // Searching the whole HTML, not only the table, makes sure the value appears nowhere
            // on the page.
            Assert.DoesNotContain(clave, navegador.Html);
        }

        [Fact]
        public void InformeDatosPropios_muestra_los_datos_de_la_empresa_con_municipio_y_provincia()
        {
            // The firm has one row of its own data and the repository adds none: the report shows it.
            Sitio.UsarSuBaseDeDatos();
            DatoPropio datos;
            using (var repositorio = new DatoPropioRepository())
                datos = repositorio.ObtenerUnico();

            var navegador = ComoAdministracion().Abrir("Reportes/InformeDatosPropios.aspx");

            // Every expected value comes from the same repository row, including the
            // municipality's name and its province's description.
            var fila = Fila(navegador, datos.Denominacion);
            Assert.Contains(datos.NIF, fila);
            Assert.Equal(new[] { datos.Municipio.Nombre, datos.Municipio.Provincia.Descripcion }, fila.Skip(fila.Count - 2));
        }

        /// <summary>
        /// Each row lists the four rights the user gets, in the order presupuesto, factura, gasto,
        /// contabilidad. InformeClientes grants only gasto and contabilidad, while factura or
        /// presupuesto opens it. The last two pages grant all four, so none of these rights is
        /// enough; the other tests open them as administracion.
        /// </summary>
        [Theory]
        [InlineData("InformeClientes", false, false, true, true)]
        [InlineData("InformeProveedores", true, true, false, true)]
        [InlineData("InformeProductos", false, true, true, true)]
        [InlineData("InformeRubricas", true, true, false, true)]
        [InlineData("InformeUsuarios", true, true, true, true)]
        [InlineData("InformeDatosPropios", true, true, true, true)]
        public void Un_usuario_sin_el_derecho_del_informe_llega_a_No_autorizado(string pagina, bool presupuesto, bool factura, bool gasto, bool contabilidad)
        {
            // The booleans are passed by position, in the order of the theory's parameters.
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("n"), presupuesto, factura, gasto, contabilidad);

            navegador.Abrir("Reportes/" + pagina + ".aspx");

            // Lowercasing accepts the page name whatever its capitals.
            Assert.EndsWith("/no_autorizado.aspx", navegador.Url.ToLowerInvariant());
            // The page must also show no report table at all.
            Assert.DoesNotContain("class=\"informe\"", navegador.Html);
        }
    }
}
