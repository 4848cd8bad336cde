/*
 * Exercises the supplier, expense-category and expense pages over HTTP as a fresh user holding
 * only the Gasto right. Suppliers, categories and prepared expenses are created through the
 * repositories, and each test reads back the stored rows to confirm what the page saved or
 * refused. The class has no constructor that selects the database. Instead `CrearProveedor` and
 * `CrearRubrica` call `Sitio.UsarSuBaseDeDatos`, and every test that uses a repository calls one
 * of them first. The rejection tests resend a form after correcting one field and check both the
 * message and that no row was written.
 */
using System;
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>GestionProveedores, GestionRubricas and GestionGastos over HTTP, as a user with Gasto.</summary>
    public class ProveedoresYGastosTests
    {
        /// <summary>
        /// A valid IBAN. The rejected one in the first test differs from it only in its last
        /// character.
        /// </summary>
        private const string IBAN = "ES9121000418450200051332";

        private static Navegador ComoUsuarioDeGastos()
        {
            // A new user with a unique alias and the Gasto right alone.
            return Sitio.ComoNuevoUsuario(Sitio.Unico("g"), gasto: true);
        }

        private static string CrearProveedor(bool activo = true)
        {
            string nombre = Sitio.Unico("Proveedor ");
            // Selects the site's database before the repository is used. `LeerGasto` does not do
            // this, so tests must create a supplier or category before reading an expense.
            Sitio.UsarSuBaseDeDatos();
            using (var repositorio = new ProveedorRepository())
                repositorio.Insertar("B12345674", nombre, activo, false, "Calle Sol 2", "28079", "28013", null, null, null, IBAN, null, null);
            return nombre;
        }

        private static string CrearRubrica()
        {
            string descripcion = Sitio.Unico("Rubrica ");
            Sitio.UsarSuBaseDeDatos();
            using (var repositorio = new RubricaRepository())
                repositorio.Insertar(descripcion);
            return descripcion;
        }

        private static Gasto LeerGasto(string descripcion)
        {
            using (var repositorio = new GastoRepository())
                return repositorio.GetGastos(descripcion, null).SingleOrDefault();
        }

        /// <summary>Opens the insert form of GestionGastos with a new supplier and category in its lists.</summary>
        private static Navegador FormularioDeGasto(out string proveedor, out string rubrica, bool proveedorActivo = true)
        {
            // Both are created before the page opens, so they appear in its drop-down lists.
            proveedor = CrearProveedor(proveedorActivo);
            rubrica = CrearRubrica();
            return ComoUsuarioDeGastos().Abrir("Gestion/GestionGastos.aspx").Pulsar("btnAñadirRegistro");
        }

        [Fact]
        public void Un_proveedor_se_añade_tras_rechazar_un_IBAN_erroneo()
        {
            string nombre = Sitio.Unico("Proveedor ");
            var navegador = ComoUsuarioDeGastos().Abrir("Gestion/GestionProveedores.aspx").Pulsar("btnAñadirRegistro");
            string[] campos = { "NIFTextBox", "B12345674", "DenominacionTextBox", nombre, "ddlCodigo_INE", "28079",
                "Codigo_postalTextBox", "28013", "PersonaDeContactoTextBox", "Ana", "IBANTextBox", "ES9121000418450200051333" };

            navegador.Pulsar("InsertButton", campos);
            Assert.Contains("IBAN incorrecto", navegador.Texto);
            Assert.DoesNotContain("Registro añadido", navegador.Texto);

            // Only the IBAN, the last value in the array, is replaced, so the second post resends
            // every other field unchanged.
            campos[campos.Length - 1] = IBAN;
            navegador.Pulsar("InsertButton", campos);
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            navegador.Pulsar("btnFilter", "txtFilter", nombre);
            var fila = navegador.Filas("GridView1")[1];
            // From the fourth cell: name, the active flag, NIF and contact person.
            Assert.Equal(new[] { nombre, "Si", "B12345674", "Ana" }, fila.Skip(3).Take(4));
            using (var repositorio = new ProveedorRepository())
            {
                var proveedor = repositorio.GetProveedores(nombre, null).Single();
                Assert.Equal("28079", proveedor.Codigo_INE);
                Assert.Equal(IBAN, proveedor.IBAN);
            }
        }

        [Fact]
        public void Un_proveedor_con_codigo_postal_de_otra_provincia_o_de_un_caracter_se_rechaza()
        {
            string nombre = Sitio.Unico("Proveedor ");
            var navegador = ComoUsuarioDeGastos().Abrir("Gestion/GestionProveedores.aspx").Pulsar("btnAñadirRegistro");

            navegador.Pulsar("InsertButton", "NIFTextBox", "B12345674", "DenominacionTextBox", nombre,
                "ddlCodigo_INE", "28079", "Codigo_postalTextBox", "08013");

            Assert.Contains("El código postal no es de la provincia del municipio", navegador.Texto);
            // Only the postal code changes, to a single character, and it is rejected with the
            // same message.
            navegador.Pulsar("InsertButton", "Codigo_postalTextBox", "2");
            Assert.Contains("El código postal no es de la provincia del municipio", navegador.Texto);
            using (var repositorio = new ProveedorRepository())
                Assert.Empty(repositorio.GetProveedores(nombre, null));
        }

        [Fact]
        public void Una_rubrica_se_añade()
        {
            string descripcion = Sitio.Unico("Rubrica ");
            var navegador = ComoUsuarioDeGastos().Abrir("Gestion/GestionRubricas.aspx").Pulsar("btnAñadirRegistro");

            navegador.Pulsar("InsertButton", "DescripcionTextBox", descripcion);

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            navegador.Pulsar("btnFilter", "txtFilter", descripcion);
            Assert.Equal(descripcion, navegador.Filas("GridView1")[1][3]);
        }

        [Fact]
        public void Un_gasto_de_un_proveedor_y_una_rubrica_se_añade()
        {
            string proveedor, rubrica, descripcion = Sitio.Unico("Gasto ");
            var navegador = FormularioDeGasto(out proveedor, out rubrica);
            // The insert form proposes today as the reception date and 0 as the amount.
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), navegador.Valor("FechaRecepcionTextBox"));
            Assert.Equal("0", navegador.Valor("ImporteTextBox"));

            navegador.Pulsar("InsertButton", "FechaEmisionTextBox", "28/02/2026",
                "ddlProveedorID", navegador.ValorDeOpcion("ddlProveedorID", proveedor), "AñoFiscalTextBox", "2026",
                "NumeroTextBox", "7", "DescripcionTextBox", descripcion, "ImporteTextBox", "50,25",
                "ddlRubricaGastoID", navegador.ValorDeOpcion("ddlRubricaGastoID", rubrica), "ObservacionesTextBox", "Pagado");

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            navegador.Pulsar("btnFilter", "txtFilter", descripcion);
            var fila = navegador.Filas("GridView1")[1];
            // From the fourth cell: reception date, issue date, supplier, fiscal year, number,
            // description, amount and category.
            Assert.Equal(new[] { DateTime.Today.ToString("dd/MM/yyyy"), "28/02/2026", proveedor, "2026", "7", descripcion, "50,25", rubrica },
                fila.Skip(3).Take(8));
            Assert.Equal("Pagado", LeerGasto(descripcion).Observaciones);
        }

        [Fact]
        public void Un_gasto_se_modifica()
        {
            string proveedor = CrearProveedor(), rubrica = CrearRubrica(), descripcion = Sitio.Unico("Gasto ");
            using (var repositorio = new RubricaRepository())
            using (var gastos = new GastoRepository())
                gastos.Insertar(new DateTime(2026, 1, 10), null, null, null, null, descripcion, 10m,
                    repositorio.GetRubricas(rubrica, null).Single().RubricaGastoID, null);
            var navegador = ComoUsuarioDeGastos().Abrir("Gestion/GestionGastos.aspx").Pulsar("btnFilter", "txtFilter", descripcion);

            navegador.Evento("GridView1", "Select$0");
            // Selecting the row loads the stored reception date into the edit form.
            Assert.Equal("10/01/2026", navegador.Valor("FechaRecepcionTextBox"));
            // "75,5" uses the comma decimal, so it is stored as 75.5.
            navegador.Pulsar("UpdateButton", "FechaRecepcionTextBox", "15/01/2026", "ImporteTextBox", "75,5",
                "ddlProveedorID", navegador.ValorDeOpcion("ddlProveedorID", proveedor));

            Assert.Contains("Registro modificado", navegador.Texto);
            Gasto gasto = LeerGasto(descripcion);
            Assert.Equal(new DateTime(2026, 1, 15), gasto.FechaRecepcion);
            Assert.Equal(75.5m, gasto.Importe);
            Assert.Equal(proveedor, gasto.Proveedor.Denominacion);
        }

        [Fact]
        public void Un_gasto_se_borra()
        {
            string rubrica = CrearRubrica(), descripcion = Sitio.Unico("Gasto ");
            using (var repositorio = new RubricaRepository())
            using (var gastos = new GastoRepository())
                gastos.Insertar(DateTime.Today, null, null, null, null, descripcion, 10m,
                    repositorio.GetRubricas(rubrica, null).Single().RubricaGastoID, null);
            var navegador = ComoUsuarioDeGastos().Abrir("Gestion/GestionGastos.aspx").Pulsar("btnFilter", "txtFilter", descripcion);

            // The first control in the first data row deletes the expense.
            navegador.Pulsar("GridView1$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            Assert.Null(LeerGasto(descripcion));
        }

        [Fact]
        public void Un_gasto_sin_rubrica_se_rechaza()
        {
            string proveedor, rubrica, descripcion = Sitio.Unico("Gasto ");
            var navegador = FormularioDeGasto(out proveedor, out rubrica);

            // No category is chosen, so the category check is what refuses the insert.
            navegador.Pulsar("InsertButton", "DescripcionTextBox", descripcion, "ImporteTextBox", "5");

            Assert.Contains("La rúbrica es obligatoria", navegador.Texto);
            Assert.Null(LeerGasto(descripcion));
        }

        [Fact]
        public void Un_gasto_con_una_fecha_que_no_es_fecha_se_rechaza()
        {
            string proveedor, rubrica, descripcion = Sitio.Unico("Gasto ");
            var navegador = FormularioDeGasto(out proveedor, out rubrica);
            // The category's option value is kept so that both posts below send it, leaving the
            // date as the only fault.
            string idRubrica = navegador.ValorDeOpcion("ddlRubricaGastoID", rubrica);

            // 31/02/2026 names a day that does not exist, which gives a different message from the
            // empty date tried next.
            navegador.Pulsar("InsertButton", "FechaRecepcionTextBox", "31/02/2026", "DescripcionTextBox", descripcion,
                "ddlRubricaGastoID", idRubrica);
            Assert.Contains("La fecha de recepción no es una fecha", navegador.Texto);

            navegador.Pulsar("InsertButton", "FechaRecepcionTextBox", "", "DescripcionTextBox", descripcion,
                "ddlRubricaGastoID", idRubrica);
            Assert.Contains("La fecha de recepción es obligatoria", navegador.Texto);
            Assert.Null(LeerGasto(descripcion));
        }

        [Fact]
        public void Un_gasto_de_un_proveedor_inactivo_se_rechaza_salvo_que_se_fuerce()
        {
            string proveedor, rubrica, descripcion = Sitio.Unico("Gasto ");
            var navegador = FormularioDeGasto(out proveedor, out rubrica, proveedorActivo: false);
            // The check box that forces an inactive supplier is only rendered after a rejection.
            Assert.DoesNotContain("ActivoCheckBox", navegador.Html);

            navegador.Pulsar("InsertButton", "ddlProveedorID", navegador.ValorDeOpcion("ddlProveedorID", proveedor),
                "DescripcionTextBox", descripcion, "ddlRubricaGastoID", navegador.ValorDeOpcion("ddlRubricaGastoID", rubrica));
            Assert.Contains("El proveedor solicitado no está activo", navegador.Texto);
            Assert.Null(LeerGasto(descripcion));

            // Ticking the check box overrides the inactive-supplier rejection, and the expense is
            // saved with that supplier.
            navegador.Pulsar("InsertButton", "ActivoCheckBox", "on");
            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            Assert.Equal(proveedor, LeerGasto(descripcion).Proveedor.Denominacion);
        }
    }
}
