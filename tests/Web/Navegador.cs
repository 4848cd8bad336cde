using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace GALVATIX.Tests.Web
{
    /// <summary>
    /// Drives the started site as a browser does: GET a page, then POST its form with the hidden
    /// fields, the current values of its inputs and the button pressed. Controls are named by the
    /// end of their name (UsuarioTextBox stands for ctl00$ContentPlaceHolderMain$UsuarioTextBox).
    /// </summary>
    public class Navegador
    {
        private readonly HttpClient cliente;

        private readonly CookieContainer galletas = new CookieContainer();

        public Navegador(bool seguirRedirecciones = true)
        {
            cliente = new HttpClient(new HttpClientHandler { CookieContainer = galletas, AllowAutoRedirect = seguirRedirecciones });
            cliente.BaseAddress = new Uri(Sitio.Url);
        }

        public string Url { get; private set; }

        public string Html { get; private set; }

        /// <summary>The page's text without tags or scripts.</summary>
        public string Texto
        {
            get
            {
                string t = Regex.Replace(Html, "<script.*?</script>|<style.*?</style>", "", RegexOptions.Singleline);
                t = Regex.Replace(t, "<[^>]+>", " ");
                return Regex.Replace(WebUtility.HtmlDecode(t), @"\s+", " ");
            }
        }

        public Navegador Abrir(string ruta)
        {
            return Respuesta(cliente.GetAsync(ruta).Result);
        }

        /// <summary>Posts the form pressing the button (or image button) whose name ends in boton.</summary>
        public Navegador Pulsar(string boton, params string[] camposYValores)
        {
            var campos = Campos();
            Rellenar(campos, camposYValores);
            string nombre = Nombre(boton);
            if (Regex.IsMatch(Html, "<input[^>]*type=\"image\"[^>]*name=\"" + Regex.Escape(nombre) + "\""))
            {
                campos.Add(new KeyValuePair<string, string>(nombre + ".x", "1"));
                campos.Add(new KeyValuePair<string, string>(nombre + ".y", "1"));
            }
            else
            {
                campos.Add(new KeyValuePair<string, string>(nombre, Valor(nombre)));
            }
            return Enviar(campos);
        }

        /// <summary>Posts the form as a __doPostBack(control, argumento) link does.</summary>
        public Navegador Evento(string control, string argumento, params string[] camposYValores)
        {
            var campos = Campos();
            Rellenar(campos, camposYValores);
            Poner(campos, "__EVENTTARGET", Nombre(control));
            Poner(campos, "__EVENTARGUMENT", argumento);
            return Enviar(campos);
        }

        /// <summary>Posts only the fields given to ruta, as a form made elsewhere would.</summary>
        public Navegador Publicar(string ruta, params string[] camposYValores)
        {
            var campos = Enumerable.Range(0, camposYValores.Length / 2)
                .Select(i => new KeyValuePair<string, string>(camposYValores[2 * i], camposYValores[2 * i + 1]));
            return Enviar(new Uri(cliente.BaseAddress, ruta), campos);
        }

        /// <summary>Drops the session cookie and keeps the sign-in one, as when the session expires first.</summary>
        public Navegador OlvidarSesion()
        {
            foreach (Cookie galleta in galletas.GetCookies(cliente.BaseAddress))
                if (galleta.Name == "ASP.NET_SessionId")
                    galleta.Expired = true;
            return this;
        }

        /// <summary>Signs in with the sign-in page and answers the form that comes back.</summary>
        public Navegador Entrar(string alias, string clave)
        {
            return Abrir("Entrada.aspx").Pulsar("ChequearBtn", "UsuarioTextBox", alias, "PasswordTextBox", clave);
        }

        /// <summary>The value attribute of the input whose name ends in nombre.</summary>
        public string Valor(string nombre)
        {
            Match m = Regex.Match(Html, "<input[^>]*name=\"[^\"]*" + Regex.Escape(nombre) + "\"[^>]*>");
            Match v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
            return v.Success ? WebUtility.HtmlDecode(v.Groups[1].Value) : null;
        }

        /// <summary>The texts of the options of the list whose name ends in nombre.</summary>
        public List<string> Opciones(string nombre)
        {
            Match m = Regex.Match(Html, "<select[^>]*name=\"[^\"]*" + Regex.Escape(nombre) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Regex.Matches(m.Groups[1].Value, "<option[^>]*>(.*?)</option>").Cast<Match>()
                .Select(o => WebUtility.HtmlDecode(o.Groups[1].Value)).ToList();
        }

        /// <summary>The value of the option whose text is texto in the list whose name ends in nombre.</summary>
        public string ValorDeOpcion(string nombre, string texto)
        {
            Match m = Regex.Match(Html, "<select[^>]*name=\"[^\"]*" + Regex.Escape(nombre) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            Match o = Regex.Matches(m.Groups[1].Value, "<option[^>]*value=\"([^\"]*)\"[^>]*>(.*?)</option>").Cast<Match>()
                .First(x => WebUtility.HtmlDecode(x.Groups[2].Value) == texto);
            return WebUtility.HtmlDecode(o.Groups[1].Value);
        }

        /// <summary>The rows of the table whose id ends in tabla, each as the texts of its cells.</summary>
        public List<List<string>> Filas(string tabla)
        {
            Match m = Regex.Match(Html, "<table[^>]*id=\"[^\"]*" + Regex.Escape(tabla) + "\"[^>]*>(.*?)</table>", RegexOptions.Singleline);
            return Regex.Matches(m.Groups[1].Value, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(f => Regex.Matches(f.Groups[1].Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]+>", " ")), @"\s+", " ").Trim())
                    .ToList())
                .ToList();
        }

        private Navegador Enviar(List<KeyValuePair<string, string>> campos)
        {
            string accion = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Enviar(new Uri(new Uri(Url), accion), campos);
        }

        private Navegador Enviar(Uri destino, IEnumerable<KeyValuePair<string, string>> campos)
        {
            // FormUrlEncodedContent refuses values over 65519 characters, which a big view state passes.
            string cuerpo = string.Join("&", campos.Select(c => WebUtility.UrlEncode(c.Key) + "=" + WebUtility.UrlEncode(c.Value)));
            var contenido = new StringContent(cuerpo, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            return Respuesta(cliente.PostAsync(destino, contenido).Result);
        }

        private Navegador Respuesta(HttpResponseMessage respuesta)
        {
            Url = respuesta.RequestMessage.RequestUri.ToString();
            Html = respuesta.Content.ReadAsStringAsync().Result;
            return this;
        }

        /// <summary>The fields a browser posts: inputs (checked boxes only), selects and text areas.</summary>
        private List<KeyValuePair<string, string>> Campos()
        {
            var campos = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string nombre = Atributo(m.Value, "name");
                string tipo = Atributo(m.Value, "type") ?? "text";
                if (nombre == null || tipo == "submit" || tipo == "image" || tipo == "button")
                    continue;
                if ((tipo == "checkbox" || tipo == "radio") && !m.Value.Contains("checked"))
                    continue;
                if (m.Value.Contains("disabled=\"disabled\""))
                    continue;
                campos.Add(new KeyValuePair<string, string>(nombre, Atributo(m.Value, "value") ?? (tipo == "checkbox" ? "on" : "")));
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match opcion = Regex.Match(m.Groups[2].Value, "<option[^>]*selected=\"selected\"[^>]*value=\"([^\"]*)\"");
                if (!opcion.Success)
                    opcion = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                campos.Add(new KeyValuePair<string, string>(m.Groups[1].Value, opcion.Success ? WebUtility.HtmlDecode(opcion.Groups[1].Value) : ""));
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                campos.Add(new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
            return campos;
        }

        /// <summary>Sets the given fields; a null value removes the field (an unticked box).</summary>
        private void Rellenar(List<KeyValuePair<string, string>> campos, string[] camposYValores)
        {
            for (int i = 0; i < camposYValores.Length; i += 2)
            {
                string nombre = Nombre(camposYValores[i]);
                campos.RemoveAll(c => c.Key == nombre);
                if (camposYValores[i + 1] != null)
                    campos.Add(new KeyValuePair<string, string>(nombre, camposYValores[i + 1]));
            }
        }

        private static void Poner(List<KeyValuePair<string, string>> campos, string nombre, string valor)
        {
            campos.RemoveAll(c => c.Key == nombre);
            campos.Add(new KeyValuePair<string, string>(nombre, valor));
        }

        /// <summary>The full name in the page that ends in the short name given.</summary>
        private string Nombre(string corto)
        {
            var nombres = Regex.Matches(Html, "name=\"([^\"]*)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value))
                .Concat(Regex.Matches(Html, "__doPostBack\\(&#39;([^&]*)&#39;|__doPostBack\\('([^']*)'").Cast<Match>()
                    .Select(m => m.Groups[1].Success && m.Groups[1].Value != "" ? m.Groups[1].Value : m.Groups[2].Value))
                .Distinct().ToList();
            return nombres.FirstOrDefault(n => n == corto)
                ?? nombres.FirstOrDefault(n => n.EndsWith("$" + corto))
                ?? corto;
        }

        private static string Atributo(string etiqueta, string nombre)
        {
            Match m = Regex.Match(etiqueta, "\\s" + nombre + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
