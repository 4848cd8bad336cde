/*
 * Tests clients, product types, billing types and products as a newly created user with
 * Presupuesto and Factura, posting forms through Navegador and reading the grids back. xUnit
 * builds a new instance for each test, so the constructor runs before every one of them. Names
 * come from Sitio.Unico and the lists are mostly filtered by that name, so each test sees its own
 * rows. Some rows are made directly through Datos or a repository to skip the page. Validation
 * tests check both the error text and that nothing was stored.
 */
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>GestionClientes, GestionTipoProducto, GestionTipoFacturacion and GestionProductos, over HTTP.</summary>
    public class ClientesYProductosTests
    {
        public ClientesYProductosTests()
        {
            Sitio.UsarSuBaseDeDatos();
        }

        private static Navegador ComoComercial()
        {
            // A fresh user per call with only these two roles, which open every page used here.
            return Sitio.ComoNuevoUsuario(Sitio.Unico("cp"), presupuesto: true, factura: true);
        }

        /// <summary>Filters the grid by filtro with btnFilter.</summary>
        private static Navegador Filtrar(Navegador navegador, string filtro)
        {
            return navegador.Pulsar("btnFilter", "txtFilter", filtro);
        }

        [Fact]
        public void Se_añaden_dos_clientes_y_el_filtro_muestra_uno()
        {
            string nombre = Sitio.Unico("Cliente ");
            var navegador = ComoComercial().Abrir("Gestion/GestionClientes.aspx");

            navegador.Pulsar("btnAñadirRegistro");
            // A new client form starts with the usual discount at 0.
            Assert.Equal("0", navegador.Valor("DescuentoHabitualTextBox"));
            // The NIF is typed with a lower-case letter and later shows as 12345678Z, so it is
            // stored upper-cased; this IBAN, with check digits 91, is accepted.
            navegador.Pulsar("InsertButton", "NIFTextBox", "12345678z", "DenominacionTextBox", nombre + " Madrid",
                "ddlCodigo_INE", "28079", "Codigo_postalTextBox", "28013", "IBANTextBox", "ES9121000418450200051332");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            navegador.Pulsar("btnAñadirRegistro");
            // A second client in another municipality, with discount 5 and no IBAN.
            navegador.Pulsar("InsertButton", "NIFTextBox", "B12345674", "DenominacionTextBox", nombre + " Barcelona",
                "ddlCodigo_INE", "08019", "Codigo_postalTextBox", "08001", "DescuentoHabitualTextBox", "5");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);

            // The filter matches part of the name without regard to case, so "barc" finds only the
            // Barcelona client.
            Filtrar(navegador, nombre + " barc");
            var filas = navegador.Filas("GridView1").Skip(1).ToList();
            Assert.Single(filas);
            // Cells 3, 4 and 5 hold the name, the active flag and the NIF.
            Assert.Equal(nombre + " Barcelona", filas[0][3]);
            Assert.Equal("Si", filas[0][4]);
            Assert.Equal("B12345674", filas[0][5]);
            Filtrar(navegador, nombre);
            Assert.Contains(navegador.Filas("GridView1"), f => f.Contains(nombre + " Madrid") && f.Contains("12345678Z"));
        }

        [Fact]
        public void Los_clientes_se_ordenan_por_NIF()
        {
            string nombre = Sitio.Unico("Orden ");
            Datos.NuevoCliente(nombre + " 1", "B12345674");
            Datos.NuevoCliente(nombre + " 2", "12345678Z");
            var navegador = Filtrar(ComoComercial().Abrir("Gestion/GestionClientes.aspx"), nombre);
            // Before sorting, the client with the B NIF comes first.
            Assert.Equal(new[] { nombre + " 1", nombre + " 2" }, navegador.Filas("GridView1").Skip(1).Select(f => f[3]));

            // Choosing nif in ddlOrdenar posts back and reorders the grid, so 12345678Z now comes
            // before B12345674.
            navegador.Evento("ddlOrdenar", "", "ddlOrdenar", "nif");

            Assert.Equal(new[] { nombre + " 2", nombre + " 1" }, navegador.Filas("GridView1").Skip(1).Select(f => f[3]));
        }

        [Fact]
        public void Se_modifica_un_cliente()
        {
            string nombre = Sitio.Unico("Modificable ");
            Datos.NuevoCliente(nombre, "12345678Z");
            var navegador = Filtrar(ComoComercial().Abrir("Gestion/GestionClientes.aspx"), nombre);

            navegador.Evento("GridView1", "Select$0");
            Assert.Equal(nombre, navegador.Valor("DenominacionTextBox"));
            // A null value unticks Activo, which shows as No in cell 4, and cell 7 holds the
            // mobile phone.
            navegador.Pulsar("UpdateButton", "DenominacionTextBox", nombre + " SL", "ActivoCheckBox", null, "TelefonoMovilTextBox", "600111222");

            Assert.Contains("Registro modificado", navegador.Texto);
            // Filtering again reloads the grid, so the saved values are read back from a fresh
            // list.
            var fila = Filtrar(navegador, nombre).Filas("GridView1")[1];
            Assert.Equal(nombre + " SL", fila[3]);
            Assert.Equal("No", fila[4]);
            Assert.Equal("600111222", fila[7]);
        }

        [Fact]
        public void Se_borra_un_cliente()
        {
            string nombre = Sitio.Unico("Borrable ");
            Datos.NuevoCliente(nombre, "12345678Z");
            var navegador = Filtrar(ComoComercial().Abrir("Gestion/GestionClientes.aspx"), nombre);

            // The delete control of the first, and here only, filtered row.
            navegador.Pulsar("GridView1$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            // The name no longer appears on the refiltered page.
            Assert.DoesNotContain(nombre, Filtrar(navegador, nombre).Texto);
        }

        [Fact]
        public void Un_NIF_erroneo_un_codigo_postal_de_otra_provincia_y_un_IBAN_erroneo_se_rechazan()
        {
            string nombre = Sitio.Unico("Erroneo ");
            var navegador = ComoComercial().Abrir("Gestion/GestionClientes.aspx").Pulsar("btnAñadirRegistro");

            navegador.Pulsar("InsertButton", "NIFTextBox", "12345678A", "DenominacionTextBox", nombre,
                "ddlCodigo_INE", "28079", "Codigo_postalTextBox", "08001", "IBANTextBox", "ES0021000418450200051332");

            // All three messages must come back from a single post, so validation does not stop at
            // the first error; the same IBAN with check digits 91 is accepted in the first test.
            Assert.Contains("Nif es erroneo. La razón es", navegador.Texto);
            Assert.Contains("El código postal no corresponde a la provincia del municipio", navegador.Texto);
            Assert.Contains("IBAN incorrecto. Razón: Los digitos de control calculados 91 no coinciden con los introducidos 00", navegador.Texto);
            Assert.DoesNotContain("Registro añadido", navegador.Texto);
            Sitio.UsarSuBaseDeDatos();
            // Nothing may be stored under this name.
            using (var repositorio = new ClienteRepository())
                Assert.Empty(repositorio.GetClientes(nombre, null));
        }

        [Fact]
        public void Se_añaden_un_tipo_de_producto_un_tipo_de_facturacion_y_un_producto_que_los_usa()
        {
            string tipo = Sitio.Unico("Tipo "), facturacion = Sitio.Unico("Por "), producto = Sitio.Unico("Producto ");
            var navegador = ComoComercial().Abrir("Gestion/GestionTipoProducto.aspx").Pulsar("btnAñadirRegistro");
            navegador.Pulsar("InsertButton", "DescripcionTextBox", tipo);
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            // The new row's description is in cell 3 of the first filtered row.
            Assert.Equal(tipo, Filtrar(navegador, tipo).Filas("GridView1")[1][3]);

            navegador.Abrir("Gestion/GestionTipoFacturacion.aspx").Pulsar("btnAñadirRegistro");
            navegador.Pulsar("InsertButton", "DescripcionTextBox", facturacion);
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            Assert.Equal(facturacion, Filtrar(navegador, facturacion).Filas("GridView1")[1][3]);

            navegador.Abrir("Gestion/GestionProductos.aspx").Pulsar("btnAñadirRegistro");
            // The new type and billing type get their ids on insert, so their option values are
            // looked up by text.
            navegador.Pulsar("InsertButton", "NombreTextBox", producto, "DescripcionPresupuestoTextBox", "Según medición",
                "ddlTipoProductoID", navegador.ValorDeOpcion("ddlTipoProductoID", tipo),
                "ddlFacturacionID", navegador.ValorDeOpcion("ddlFacturacionID", facturacion),
                "PrecioTextBox", "12,50", "CosteTextBox", "8");

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            var fila = Filtrar(navegador, producto).Filas("GridView1")[1];
            // Price shows as 12,50 and cost 8 as 8,00, and the empty last cell is the provider
            // column, cell 9.
            Assert.Equal(new[] { producto, tipo, facturacion, "Si", "12,50", "8,00", "" }, fila.Skip(3));
        }

        [Fact]
        public void Un_material_facturado_por_horas_se_rechaza()
        {
            string producto = Sitio.Unico("Material ");
            var navegador = ComoComercial().Abrir("Gestion/GestionProductos.aspx").Pulsar("btnAñadirRegistro");

            // The page rejects this pair of option values, 1 and 5, with the materials message.
            navegador.Pulsar("InsertButton", "NombreTextBox", producto, "DescripcionPresupuestoTextBox", "Arena",
                "ddlTipoProductoID", "1", "ddlFacturacionID", "5", "PrecioTextBox", "3", "CosteTextBox", "2");

            Assert.Contains("Los materiales no se pueden facturar por tiempo", navegador.Texto);
            Assert.DoesNotContain("Registro añadido", navegador.Texto);
            // Only the billing option changes on the second post, because the other values are
            // still in the redisplayed form.
            navegador.Pulsar("InsertButton", "ddlFacturacionID", "1");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
        }

        [Fact]
        public void Un_proveedor_inactivo_se_usa_solo_marcando_la_verificacion_y_se_modifica_sin_proveedor()
        {
            string proveedor = Sitio.Unico("Proveedor "), producto = Sitio.Unico("Producto ");
            Sitio.UsarSuBaseDeDatos();
            using (var repositorio = new ProveedorRepository())
                repositorio.Insertar("B12345674", proveedor, false, false, null, "28079", "28001", null, null, null, null, null, null);
            var navegador = ComoComercial().Abrir("Gestion/GestionProductos.aspx").Pulsar("btnAñadirRegistro");
            // A fresh form does not render the verification row.
            Assert.DoesNotContain("trVerificacion", navegador.Html);

            navegador.Pulsar("InsertButton", "NombreTextBox", producto, "DescripcionPresupuestoTextBox", "Alquiler",
                "ddlTipoProductoID", "3", "ddlFacturacionID", "6", "PrecioTextBox", "90", "CosteTextBox", "60",
                "ddlProveedorID", navegador.ValorDeOpcion("ddlProveedorID", proveedor));

            Assert.Contains("El proveedor solicitado no está activo", navegador.Texto);
            // After the refusal the form offers VerificacionCheckBox, and ticking it lets the same
            // insert through.
            Assert.Contains("VerificacionCheckBox", navegador.Html);
            navegador.Pulsar("InsertButton", "VerificacionCheckBox", "on");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            // Cell 9 shows the provider's name.
            Assert.Equal(proveedor, Filtrar(navegador, producto).Filas("GridView1")[1][9]);

            // Posting an empty provider on update clears it, which leaves cell 9 empty.
            navegador.Evento("GridView1", "Select$0").Pulsar("UpdateButton", "ddlProveedorID", "");
            Assert.Contains("Registro modificado", navegador.Texto);
            Assert.Equal("", Filtrar(navegador, producto).Filas("GridView1")[1][9]);
        }

        [Fact]
        public void Quien_solo_factura_abre_clientes_pero_no_productos_ni_sus_tipos()
        {
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("f"), factura: true);

            // Factura alone opens GestionClientes, and the browser stays on that URL.
            Assert.EndsWith("/Gestion/GestionClientes.aspx", navegador.Abrir("Gestion/GestionClientes.aspx").Url);
            // Each of these three pages must send this user to no_autorizado.
            foreach (string pagina in new[] { "GestionProductos", "GestionTipoProducto", "GestionTipoFacturacion" })
                Assert.Contains("no_autorizado", navegador.Abrir("Gestion/" + pagina + ".aspx").Url, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
