/*
 * Checks that pages refuse users who lack the needed right or have no user in the session, driving
 * the site over HTTP. `Paginas` lists the pages, and the first test posts to each one as users
 * holding a single right or missing one. The second test signs in with every right, then drops the
 * session before opening each page, so only the missing session user can cause the refusal. Each
 * page is opened with a fresh `Navegador`, so one page's outcome cannot carry over to the next.
 */
using System;
using System.Linq;
using Xunit;

namespace GALVATIX.Tests.Web
{
    /// <summary>Who may open what: each page's check of the session user and its right, over HTTP.</summary>
    public class PermisosTests
    {
        /// <summary>
        /// Every page both tests visit. `Reportes/InformeResultados.aspx` is the only entry that a
        /// user with just the Contabilidad right is let into; the first test depends on that.
        /// </summary>
        private static readonly string[] Paginas =
        {
            "Gestion/GestionUsuarios.aspx", "Gestion/GestionDatosPropios.aspx", "Gestion/GestionMunicipios.aspx",
            "Gestion/GestionPresupuestos.aspx", "Gestion/GestionLineasPresupuesto.aspx", "Gestion/GestionAceptacionPresupuestos.aspx",
            "Gestion/GestionRecalculoPresupuestos.aspx", "Gestion/GestionFacturasDesdePresupuestos.aspx", "Gestion/GestionProductos.aspx",
            "Gestion/GestionTipoProducto.aspx", "Gestion/GestionTipoFacturacion.aspx", "Gestion/GestionFacturas.aspx",
            "Gestion/GestionLineasFactura.aspx", "Gestion/GestionEmisionFacturas.aspx", "Gestion/GestionPagoFacturas.aspx",
            "Gestion/GestionClientes.aspx", "Gestion/GestionGastos.aspx", "Gestion/GestionProveedores.aspx",
            "Gestion/GestionRubricas.aspx", "Reportes/InformeUsuarios.aspx", "Reportes/InformeDatosPropios.aspx",
            "Reportes/InformePresupuestos.aspx", "Reportes/InformeProductos.aspx", "Reportes/PresupuestoParaElCliente.aspx",
            "Reportes/InformeFacturas.aspx", "Reportes/FacturaParaElCliente.aspx", "Reportes/InformeClientes.aspx",
            "Reportes/InformeGastos.aspx", "Reportes/InformeProveedores.aspx", "Reportes/InformeRubricas.aspx",
            "Reportes/InformeResultados.aspx"
        };

        [Fact]
        public void Un_envio_directo_sin_el_permiso_de_la_pagina_va_a_no_autorizado()
        {
            // This user holds Contabilidad and nothing else, so every other page must turn them
            // away.
            var soloContabilidad = Sitio.ComoNuevoUsuario(Sitio.Unico("p"), contabilidad: true);
            // A post with an empty `__EVENTTARGET` reaches the page's postback path directly, with
            // no GET first, so the check must also hold on posts.
            foreach (string pagina in Paginas.Where(p => p != "Reportes/InformeResultados.aspx"))
                Assert.True(soloContabilidad.Publicar(pagina, "__EVENTTARGET", "").Url.EndsWith("/no_autorizado.aspx", StringComparison.OrdinalIgnoreCase), pagina);

            // The opposite case: this user has the other three rights but lacks Contabilidad,
            // which the results report needs.
            var sinContabilidad = Sitio.ComoNuevoUsuario(Sitio.Unico("p"), presupuesto: true, factura: true, gasto: true);
            sinContabilidad.Publicar("Reportes/InformeResultados.aspx", "__EVENTTARGET", "");
            Assert.EndsWith("/no_autorizado.aspx", sinContabilidad.Url, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void Sin_usuario_en_la_sesion_cada_pagina_va_a_no_autorizado()
        {
            string alias = Sitio.Unico("s");
            // The five `true` arguments grant every right, so a refusal below can only come from
            // the empty session.
            string clave = Sitio.CrearUsuario(alias, true, true, true, true, true);
            // `CambiarContrase_a.aspx` is added to the list because it sends the browser to
            // `Inicio.aspx` rather than to the no-access page.
            foreach (string pagina in Paginas.Concat(new[] { "CambiarContrase_a.aspx" }))
            {
                // Not following redirects, the answer names where the page sends the browser.
                var navegador = new Navegador(false).Entrar(alias, clave).OlvidarSesion().Abrir(pagina);
                string destino = pagina == "CambiarContrase_a.aspx" ? "/Inicio.aspx" : "/no_autorizado.aspx";
                // The whole HTML goes into the failure message, so a wrong redirect shows where
                // the page actually pointed.
                Assert.True(navegador.Html.IndexOf(destino, StringComparison.OrdinalIgnoreCase) >= 0, pagina + ": " + navegador.Html);
            }
        }
    }
}
