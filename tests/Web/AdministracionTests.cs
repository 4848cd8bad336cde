/*
 * Drives the user, own-data and municipality pages through a Navegador signed in as adm, then
 * checks both the rendered page and the database through the DL repositories. Most tests make
 * their own rows, with Sitio.Unico names or a free INE code, so they do not lean on each other's
 * data. The single own-data record is shared, so its tests either restore it or prove it
 * unchanged. Filas returns grid rows as lists of cell texts with row 0 as the header, and Evento
 * and Pulsar post back to the page the Navegador is on.
 */
using System;
using System.Linq;
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>The Administracion pages over HTTP: users, the firm's own data and municipalities.</summary>
    public class AdministracionTests
    {
        // ---- GestionUsuarios ----

        [Fact]
        public void Adm_añade_un_usuario_que_entra_con_su_alias_y_debe_cambiar_la_contraseña()
        {
            string alias = Sitio.Unico("u");
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionUsuarios.aspx").Pulsar("btnAñadirRegistro");

            // Only Gasto is ticked, and the sign-in below uses the alias as password, so a new
            // user's first password is expected to equal its alias.
            navegador.Pulsar("InsertButton", "AliasTextBox", alias, "NombreTextBox", "Nombre " + alias, "GastoCheckBox", "on");

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            // Cell 2 holds the alias, and Count > 2 keeps shorter rows from an index error.
            var fila = navegador.Filas("GridView1").Single(f => f.Count > 2 && f[2] == alias);
            // Cells 3 to 5 must read the name, then "Si" and "No", so moving a grid column breaks
            // this check.
            Assert.Equal(new[] { "Nombre " + alias, "Si", "No" }, fila.Skip(3).Take(3));

            // A separate Navegador keeps this sign-in apart from the adm one, and it must stop at
            // the expired-password notice rather than reach Inicio.
            var suNavegador = new Navegador().Entrar(alias, alias);
            Assert.Contains("la contraseña está vencida", suNavegador.Texto);
        }

        /// <summary>
        /// With no role box ticked the insert is refused, and the repository check proves nothing
        /// was written.
        /// </summary>
        [Fact]
        public void Un_usuario_sin_ningun_permiso_no_se_añade()
        {
            string alias = Sitio.Unico("u");
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionUsuarios.aspx").Pulsar("btnAñadirRegistro");

            navegador.Pulsar("InsertButton", "AliasTextBox", alias, "NombreTextBox", "Nombre " + alias);

            Assert.Contains("El usuario debe tener al menos un rol asignado", navegador.Texto);
            using (var repositorio = new UsuarioRepository())
                Assert.DoesNotContain(repositorio.GetUsuarios(), u => u.Alias == alias);
        }

        [Fact]
        public void Adm_modifica_un_usuario()
        {
            string alias = Sitio.Unico("u");
            Sitio.CrearUsuario(alias, gasto: true);
            // After the filter the user's row is first, so Select$0 opens it in edit mode, and the
            // alias box confirms it is the right one.
            var navegador = UsuariosFiltrados("Usuario " + alias).Evento("GridView1", "Select$0");
            Assert.Equal(alias, navegador.Valor("AliasTextBox"));

            // A null value leaves GastoCheckBox unticked, which the check below reads as Gasto
            // false, and the date is typed day first, so 01/02/2025 must be stored as 1 February
            // 2025.
            navegador.Pulsar("UpdateButton", "NombreTextBox", "Usuario " + alias + " Bis", "FechaCambioContraseñaTextBox", "01/02/2025",
                "GastoCheckBox", null, "FacturaCheckBox", "on", "BloqueadoCheckBox", "on");

            Assert.Contains("Registro modificado", navegador.Texto);
            Assert.Contains(navegador.Filas("GridView1"), f => f.Count > 5 && f[2] == alias && f[3] == "Usuario " + alias + " Bis" && f[5] == "Si");
            using (var repositorio = new UsuarioRepository())
            {
                Usuario u = repositorio.ObtenerPorAlias(alias);
                Assert.Equal(new DateTime(2025, 2, 1), u.FechaCambioContraseña);
                // Activo stays true although Bloqueado was set, so blocking and deactivating are
                // separate flags.
                Assert.True(u.Factura && !u.Gasto && u.Bloqueado && u.Activo);
            }
        }

        [Fact]
        public void Adm_borra_un_usuario()
        {
            string alias = Sitio.Unico("u");
            Sitio.CrearUsuario(alias, factura: true);
            var navegador = UsuariosFiltrados("Usuario " + alias);

            // ASP.NET numbers the header row ctl01, so ctl02 is the first data row and ctl00 its
            // first control, which here deletes the filtered user.
            navegador.Pulsar("GridView1$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            using (var repositorio = new UsuarioRepository())
                Assert.DoesNotContain(repositorio.GetUsuarios(), u => u.Alias == alias);
        }

        [Fact]
        public void Adm_no_se_puede_borrar_y_solo_conserva_Administracion()
        {
            Sitio.UsarSuBaseDeDatos();
            using (var repositorio = new UsuarioRepository())
            {
                // Presupuesto is set straight in the database so that the update below can be seen
                // to clear it.
                repositorio.ObtenerPorAlias("adm").Presupuesto = true;
                repositorio.SaveChanges();
            }
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionUsuarios.aspx");
            // Skip(1) drops the header, so fila counts data rows from 0, the same way Select$
            // does.
            int fila = navegador.Filas("GridView1").Skip(1).ToList().FindIndex(f => f[2] == "adm");
            // Data row fila is named ctl(fila+2), so row 0 is ctl02, and adm's row must have no
            // ctl00 delete control; the closing quote pins the match to that exact name.
            Assert.DoesNotContain("GridView1$ctl" + (fila + 2).ToString("00") + "$ctl00\"", navegador.Html);

            navegador.Evento("GridView1", "Select$" + fila);
            // The edit form must show a box that is both disabled and ticked, so it cannot be
            // unticked for adm.
            Assert.Contains("disabled=\"disabled\" checked=\"checked\"", navegador.Html);
            // Saving with no changes must still strip every role but Administracion and leave adm
            // active and unblocked, as the checks below show.
            navegador.Pulsar("UpdateButton");

            Assert.Contains("Registro modificado", navegador.Texto);
            using (var repositorio = new UsuarioRepository())
            {
                Usuario adm = repositorio.ObtenerPorAlias("adm");
                Assert.True(adm.Administracion && adm.Activo);
                Assert.False(adm.Presupuesto || adm.Factura || adm.Gasto || adm.Contabilidad || adm.Bloqueado);
            }
        }

        [Fact]
        public void Un_usuario_sin_Administracion_no_abre_GestionUsuarios()
        {
            // Even with the other four roles the user lands on no_autorizado.aspx, so none of them
            // opens this page.
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("n"), presupuesto: true, factura: true, gasto: true, contabilidad: true);

            navegador.Abrir("Gestion/GestionUsuarios.aspx");

            Assert.EndsWith("/no_autorizado.aspx", navegador.Url, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("Acceso no autorizado", navegador.Texto);
        }

        [Fact]
        public void Bloquear_usuarios_impide_la_entrada_de_un_usuario()
        {
            string alias = Sitio.Unico("b");
            // CrearUsuario returns the password it set, which is what the blocked user then tries.
            string clave = Sitio.CrearUsuario(alias, gasto: true);
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionUsuarios.aspx");

            navegador.Pulsar("btnBloquear");

            // The created user can no longer sign in, while adm, who pressed the button, keeps
            // Bloqueado false.
            Assert.Contains("Todos los usuarios han sido bloqueados", navegador.Texto);
            var suNavegador = new Navegador().Entrar(alias, clave);
            Assert.Contains("No se ha podido acceder a la aplicación", suNavegador.Texto);
            using (var repositorio = new UsuarioRepository())
                Assert.False(repositorio.ObtenerPorAlias("adm").Bloqueado);
        }

        [Fact]
        public void Vencer_contraseñas_obliga_a_cambiarla_en_la_siguiente_entrada()
        {
            string alias = Sitio.Unico("v");
            string clave = Sitio.CrearUsuario(alias, factura: true);
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionUsuarios.aspx");

            navegador.Pulsar("btnVencerContraseñas");

            // The created user meets the expired notice on the next sign-in, while adm's
            // FechaCambioContraseña must still be later than one day ago.
            Assert.Contains("Todas las contraseñas han expirado", navegador.Texto);
            Assert.Contains("la contraseña está vencida", new Navegador().Entrar(alias, clave).Texto);
            using (var repositorio = new UsuarioRepository())
                Assert.True(repositorio.ObtenerPorAlias("adm").FechaCambioContraseña > DateTime.Now.AddDays(-1));
        }

        private static Navegador UsuariosFiltrados(string nombre)
        {
            // Filtering by name narrows the grid so that Select$0 and ctl02 point at the wanted
            // row.
            return Sitio.ComoAdm().Abrir("Gestion/GestionUsuarios.aspx").Pulsar("btnFilter", "txtFilter", nombre);
        }

        // ---- GestionDatosPropios ----

        [Fact]
        public void Adm_modifica_los_datos_propios()
        {
            string responsable = Sitio.Unico("Responsable ");
            var navegador = DatosPropiosEnEdicion();
            // The current value is read first so that the shared record can be put back at the
            // end.
            string anterior = navegador.Valor("ResponsableTextBox");

            navegador.Pulsar("UpdateButton", "ResponsableTextBox", responsable);

            Assert.Contains("Registro modificado", navegador.Texto);
            // Row 1 is the first data row, and its cell 3 shows the Responsable.
            Assert.Equal(responsable, navegador.Filas("GridView1")[1][3]);
            Assert.Equal(responsable, DatosPropios().Responsable);
            // Puts the previous Responsable back through the page, so that the shared record is
            // unchanged for other tests.
            DatosPropiosEnEdicion().Pulsar("UpdateButton", "ResponsableTextBox", anterior);
        }

        [Fact]
        public void Un_IBAN_erroneo_no_se_guarda()
        {
            // The stored record is read before the rejected update to prove that the update left
            // it as it was.
            DatoPropio antes = DatosPropios();
            var navegador = DatosPropiosEnEdicion();

            navegador.Pulsar("UpdateButton", "IBANTextBox", "ES0021000418450200051332");

            // This IBAN carries check digits 00, which differ from the computed ones, so the page
            // refuses it.
            Assert.Contains("IBAN incorrecto. Razón: Los digitos de control calculados", navegador.Texto);
            Assert.Equal(antes.IBAN, DatosPropios().IBAN);
        }

        [Fact]
        public void Un_NIF_erroneo_no_se_guarda()
        {
            DatoPropio antes = DatosPropios();
            var navegador = DatosPropiosEnEdicion();

            // B12345670 fails the NIF check, while B12345674 passes in the client tests.
            navegador.Pulsar("UpdateButton", "NIFTextBox", "B12345670");

            Assert.Contains("Nif es erroneo", navegador.Texto);
            Assert.Equal(antes.NIF, DatosPropios().NIF);
        }

        [Fact]
        public void Un_codigo_postal_de_otra_provincia_no_se_guarda()
        {
            DatoPropio antes = DatosPropios();
            var navegador = DatosPropiosEnEdicion();
            // Confirms that the Madrid option carries 28079 before that value is posted.
            Assert.Equal("28079", navegador.ValorDeOpcion("ddlCodigo_INE", "Madrid"));

            // Madrid's municipality paired with postal code 08001 must be refused as a province
            // mismatch.
            navegador.Pulsar("UpdateButton", "ddlCodigo_INE", "28079", "Codigo_postalTextBox", "08001");

            Assert.Contains("El código postal no corresponde a la provincia del municipio", navegador.Texto);
            Assert.Equal(antes.Codigo_postal, DatosPropios().Codigo_postal);
        }

        private static DatoPropio DatosPropios()
        {
            Sitio.UsarSuBaseDeDatos();
            // ObtenerUnico returns the single own-data record that the page edits.
            using (var repositorio = new DatoPropioRepository())
                return repositorio.ObtenerUnico();
        }

        private static Navegador DatosPropiosEnEdicion()
        {
            // Select$0 opens the first grid row in edit mode, so each caller starts from the
            // stored values.
            return Sitio.ComoAdm().Abrir("Gestion/GestionDatosPropios.aspx").Evento("GridView1", "Select$0");
        }

        // ---- GestionMunicipios ----

        [Fact]
        public void Adm_añade_un_municipio()
        {
            string codigo = CodigoINELibre(), nombre = Sitio.Unico("Pueblo ");
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionMunicipios.aspx").Pulsar("btnAñadirRegistro");
            // Toledo's value is read from the drop-down instead of being fixed, while the row
            // below must show the province name.
            string toledo = navegador.ValorDeOpcion("ddlProvinciaID", "Toledo");

            navegador.Pulsar("InsertButton", "Codigo_INETextBox", codigo, "MunicipioIDTextBox", "123", "ddlProvinciaID", toledo, "NombreTextBox", nombre);

            Assert.Contains("Registro añadido correctamente", navegador.Texto);
            // From cell 2 on, the row must hold the code, name, MunicipioID and province name, in
            // that order.
            Assert.Contains(navegador.Filas("GridView1"), f => f.Skip(2).SequenceEqual(new[] { codigo, nombre, "123", "Toledo" }));
        }

        [Fact]
        public void Un_codigo_INE_repetido_no_se_añade()
        {
            var navegador = Sitio.ComoAdm().Abrir("Gestion/GestionMunicipios.aspx").Pulsar("btnAñadirRegistro");

            // 28079 is Madrid's code, so the insert must fail on the repeated key.
            navegador.Pulsar("InsertButton", "Codigo_INETextBox", "28079", "MunicipioIDTextBox", "079", "NombreTextBox", Sitio.Unico("Otro "));

            Assert.Contains("Error : No se ha podido insertar el registro", navegador.Texto);
            // A fresh municipality is made only so that Actualizar can be tried on the same
            // repository after a failed insert.
            string codigo = MunicipioNuevo(out string nombre);
            using (var repositorio = new MunicipioRepository())
            {
                // The refused page insert left Madrid's name untouched.
                Assert.Equal("Madrid", repositorio.ObtenerPorID("28079").Nombre);
                // The same repository still saves once the repeated code has failed.
                Assert.Throws<Exception>(() => repositorio.Insertar("28079", "079", "28", nombre));
                // Actualizar returns 1, the number of rows it updated.
                Assert.Equal(1, repositorio.Actualizar(codigo, "998", "28", nombre));
            }
        }

        [Fact]
        public void Adm_modifica_un_municipio()
        {
            string codigo = MunicipioNuevo(out string nombre);
            var navegador = MunicipiosFiltrados(nombre).Evento("GridView1", "Select$0");
            // The fresh municipality starts in province 28, Madrid, as MunicipioNuevo set it,
            // before it is moved to 45.
            Assert.Equal("28", navegador.ValorDeOpcion("ddlProvinciaID", "Madrid"));

            navegador.Pulsar("UpdateButton", "MunicipioIDTextBox", "456", "ddlProvinciaID", "45", "NombreTextBox", nombre + " Bis");

            Assert.Contains("Registro modificado", navegador.Texto);
            // Province 45 must show as Toledo in the row.
            Assert.Contains(navegador.Filas("GridView1"), f => f.Skip(2).SequenceEqual(new[] { codigo, nombre + " Bis", "456", "Toledo" }));
        }

        [Fact]
        public void Adm_borra_un_municipio()
        {
            string codigo = MunicipioNuevo(out string nombre);
            var navegador = MunicipiosFiltrados(nombre);

            // The first data row's delete control, here the filtered municipality.
            navegador.Pulsar("GridView1$ctl02$ctl00");

            Assert.Contains("Registro borrado", navegador.Texto);
            using (var repositorio = new MunicipioRepository())
                Assert.Null(repositorio.ObtenerPorID(codigo));
        }

        private static string MunicipioNuevo(out string nombre)
        {
            string codigo = CodigoINELibre();
            nombre = Sitio.Unico("Villa ");
            using (var repositorio = new MunicipioRepository())
                repositorio.Insertar(codigo, "999", "28", nombre);
            return codigo;
        }

        /// <summary>A five-digit code of no province (9xxxx) that no municipality has yet.</summary>
        private static string CodigoINELibre()
        {
            Sitio.UsarSuBaseDeDatos();
            var azar = new Random();
            using (var repositorio = new MunicipioRepository())
                while (true)
                {
                    // Next's upper bound is exclusive, so codes run from 90000 to 99999.
                    string codigo = azar.Next(90000, 100000).ToString();
                    // Draws again until the code is unused, so the returned code matches no row at
                    // the moment of the check.
                    if (repositorio.ObtenerPorID(codigo) == null)
                        return codigo;
                }
        }

        private static Navegador MunicipiosFiltrados(string nombre)
        {
            // The same filter post as for users, on the municipalities page.
            return Sitio.ComoAdm().Abrir("Gestion/GestionMunicipios.aspx").Pulsar("btnFilter", "txtFilter", nombre);
        }
    }
}
