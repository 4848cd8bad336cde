/*
 * Signs in through Entrada.aspx with Navegador and follows the forced password change, checking
 * the page and URL that each step lands on. The first test resets adm in the database and leaves
 * it with Sitio.ClaveAdm as its password.
 */
using GALVATIX.DL;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>Sign-in, the forced password change and Cambiar contraseña, over HTTP.</summary>
    public class EntradaTests
    {
        [Fact]
        public void Adm_con_la_clave_inicial_cambia_la_contraseña_y_llega_a_Inicio()
        {
            // adm as the database script leaves it: password adm, expired.
            Sitio.UsarSuBaseDeDatos();
            using (var repositorio = new UsuarioRepository())
            {
                repositorio.CambiarClave("adm", "adm");
                repositorio.VencerLaClave("adm");
            }

            var navegador = new Navegador().Entrar("adm", "adm");
            Assert.Contains("la contraseña está vencida", navegador.Texto);

            // sencilla1 has no capital letter and no sign, so the rule message must appear.
            navegador.Pulsar("CambiarBtn", "NuevoPasswordTextBox", "sencilla1", "ConfirmacionPasswordTextBox", "sencilla1");
            Assert.Contains("La contraseña debe tener 8 o más caracteres, con mayúsculas, minúsculas, números y algún signo", navegador.Texto);

            navegador.Pulsar("CambiarBtn", "NuevoPasswordTextBox", Sitio.ClaveAdm, "ConfirmacionPasswordTextBox", Sitio.ClaveAdm);
            Assert.EndsWith("/Inicio.aspx", navegador.Url);
            Assert.Equal("adm", navegador.Valor("AliasTextBox"));
            Assert.Contains("GALVATIX - Gestión de reformas", navegador.Texto);
        }

        [Fact]
        public void Una_clave_erronea_no_entra()
        {
            string alias = Sitio.Unico("e");
            Sitio.CrearUsuario(alias, administracion: true);

            // Tried from the browser of a user who has signed in without Administracion.
            var navegador = Sitio.ComoNuevoUsuario(Sitio.Unico("g"), gasto: true).Entrar(alias, "otra-clave1");

            // A wrong password stays on Entrada.aspx.
            Assert.EndsWith("/Entrada.aspx", navegador.Url);
            Assert.Contains("No se ha podido acceder a la aplicación", navegador.Texto);
            // The failed attempt with an administrator's alias must not give the signed-in user
            // that administrator's rights.
            navegador.Abrir("Gestion/GestionUsuarios.aspx");
            Assert.EndsWith("/no_autorizado.aspx", navegador.Url, System.StringComparison.OrdinalIgnoreCase);

            // An unknown alias gets the same message as a wrong password.
            Assert.Contains("No se ha podido acceder a la aplicación", new Navegador().Entrar(Sitio.Unico("nadie"), "otra-clave1").Texto);
        }

        [Fact]
        public void Cambiar_contraseña_cierra_la_sesion_y_la_siguiente_entrada_pide_otra()
        {
            string alias = Sitio.Unico("c");
            string clave = Sitio.CrearUsuario(alias, factura: true);
            var navegador = new Navegador().Entrar(alias, clave);
            Assert.EndsWith("/Inicio.aspx", navegador.Url);

            // Opening CambiarContrase_a.aspx ends the session and sends the browser to
            // Entrada.aspx.
            navegador.Abrir("CambiarContrase_a.aspx");
            Assert.Contains("/Entrada.aspx", navegador.Url);

            navegador.Entrar(alias, clave);
            Assert.Contains("la contraseña está vencida", navegador.Texto);
            // Reusing the current password is refused.
            navegador.Pulsar("CambiarBtn", "NuevoPasswordTextBox", clave, "ConfirmacionPasswordTextBox", clave);
            Assert.Contains("El password introducido coincide con el actual", navegador.Texto);
        }
    }
}
