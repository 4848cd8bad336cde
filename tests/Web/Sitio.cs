using System;
using System.IO;
using GALVATIX.DL;

namespace GALVATIX.Tests.Web
{
    /// <summary>
    /// The site that scripts/probar.sh starts on a fresh database: its address (GALVATIX_URL) and
    /// its root (GALVATIX_SITIO), whose App_Data database the tests prepare through the
    /// repositories.
    /// </summary>
    public static class Sitio
    {
        public const string ClaveAdm = "Adm-2026!x";

        public static string Url
        {
            get { return Environment.GetEnvironmentVariable("GALVATIX_URL") ?? "http://127.0.0.1:18080/"; }
        }

        /// <summary>Points the repositories at the site's database.</summary>
        public static void UsarSuBaseDeDatos()
        {
            string raiz = Environment.GetEnvironmentVariable("GALVATIX_SITIO")
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "003_GALVATIXWeb", "src");
            AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(raiz, "App_Data"));
        }

        /// <summary>
        /// Adds a user through UsuarioRepository with the rights given and a password that is not
        /// expired, and returns that password.
        /// </summary>
        public static string CrearUsuario(string alias, bool presupuesto = false, bool factura = false, bool gasto = false, bool contabilidad = false, bool administracion = false)
        {
            UsarSuBaseDeDatos();
            using (var repositorio = new UsuarioRepository())
                repositorio.Insertar(alias, "Usuario " + alias, administracion, presupuesto, factura, gasto, contabilidad, true, false);
            string clave = alias + "-2026x";
            using (var repositorio = new UsuarioRepository())
                repositorio.CambiarClave(alias, clave);
            return clave;
        }

        /// <summary>A browser signed in as adm, whose password is set to ClaveAdm first.</summary>
        public static Navegador ComoAdm()
        {
            UsarSuBaseDeDatos();
            using (var repositorio = new UsuarioRepository())
                repositorio.CambiarClave("adm", ClaveAdm);
            return new Navegador().Entrar("adm", ClaveAdm);
        }

        /// <summary>A browser signed in as a new user with the rights given.</summary>
        public static Navegador ComoNuevoUsuario(string alias, bool presupuesto = false, bool factura = false, bool gasto = false, bool contabilidad = false)
        {
            string clave = CrearUsuario(alias, presupuesto, factura, gasto, contabilidad);
            return new Navegador().Entrar(alias, clave);
        }

        /// <summary>A name no other test uses, so tests can run in any order on one database.</summary>
        public static string Unico(string prefijo)
        {
            return prefijo + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
