using System;
using System.Web.UI;
using System.Web;
using System.Diagnostics;
namespace GALVATIX.BL
{
    /// <summary>
    /// Clase genérica de herramientas.
    /// Los métodos que contiene no tienen acceso a datos
    /// </summary>
    public static class Genericas
    {
        /// <summary>
        /// Comprueba si una página ha sido refrescada o no,
        /// mediante la comprobación de que no ha sido enviado el hidden
        /// que hemos dejado en la página que es procesada, mediante el método StampRefreshDetection.
        /// </summary>
        /// <returns></returns>
        public static bool IsPageRefresh()
        {
            // The hidden field is present only on postbacks of a page that called
            // StampRefreshDetection; without it the request is treated as a fresh one, not a
            // refresh.
            string clientValue = HttpContext.Current.Request[KEY_REF_DEC_HID];
            if (clientValue == null || clientValue.Length == 0)
                return false;

            // The session holds the stamp of the last page rendered, so a resubmitted old form
            // carries an older stamp than the session.
            string serverValue = HttpContext.Current.Session[KEY_REF_DEC_STAMP] as string;

            // A missing stamp with a posted field means the session was lost; Response.End aborts
            // the request, so the comparison below is not reached.
            if (serverValue == null)
            {
                HttpContext.Current.Response.Clear();
                HttpContext.Current.Response.Write("Session Expired.");
                HttpContext.Current.Response.End();
            }
            // Differing stamps mean the form was posted from an earlier render, which is how a
            // browser refresh shows up.
            if (serverValue != clientValue)
                return true;
            
            return false;
        }

        // name of the session variable that contains the value of the hidden element on the form
        private const string KEY_REF_DEC_HID = "RefDecHid"; 
        /// <summary>
        /// Both keys must stay paired with the names used in StampRefreshDetection; renaming one
        /// alone makes every postback look like a non-refresh or a refresh.
        /// </summary>
        private const string KEY_REF_DEC_STAMP = "RefDecStamp";
        /// <summary>
        /// Coloca un identificador inconfundible en la ejecución, que luego leeremos con el método
        /// IsPageRefresh.
        /// </summary>
        public static void StampRefreshDetection()
        {
            // The current handler must be a Page; called from any other handler, page is null and
            // RegisterHiddenField throws.
            Page page = HttpContext.Current.CurrentHandler as System.Web.UI.Page; // Create the page object so we can use the RegisterHiddenField method
            // The stamp is the current time as text, URL-encoded so it survives the round trip as
            // a form value; two renders within the same second produce the same stamp.
            string stampValue = HttpContext.Current.Server.UrlEncode(DateTime.Now.ToString());
            // The session copy is overwritten on every render, so only the most recent form is
            // accepted as not refreshed.
            HttpContext.Current.Session[KEY_REF_DEC_STAMP] = stampValue;
            page.ClientScript.RegisterHiddenField(KEY_REF_DEC_HID, stampValue);
        }

        /// <summary>
        /// Pone un mensaje en el visor de eventos de Windows.
        /// Puede tener el siguiuente formato de descripción (Ej):
        ///       string desc = ex.Message.ToString() +
        ///                                "<br>" +
        ///                                ex.StackTrace.ToString() +
        ///                                "<br>" +
        ///                                "<FONT COLOR='DarkBlue'>"+
        ///                                ex.InnerException.ToString() +
        ///                                "</FONT>";
        ///NOTA: Siempre hay que añadir <br> y
        ///      el <FONT COLOR='DarkBlue'> al inner exception.
        /// </summary>
        /// <param name="eventDescription">Texto que aparecerá en el visor de eventos de Windows</param>
        /// <param name="eventID">Identificador del mensaje</param>
        public static void SetEvent(string eventDescription, int eventID)
        {
            // The source and log come from configuration, so each application can write under its
            // own name.
            EventLog log = new EventLog();
            // Para ser multiaplicación, la propiedad del source en web.config tiene que ser del nombre de la aplicación.
            string sSource = System.Web.Configuration.WebConfigurationManager.AppSettings["ApplicationName"];
            // ApplicationName takes precedence; if neither key exists, the ToString call throws
            // before any entry is written.
            if (sSource == null) sSource = System.Web.Configuration.WebConfigurationManager.AppSettings["NombreAplicacion"].ToString();

            // LogEvent is required; a missing key throws here, outside the try below.
            string sLog= System.Web.Configuration.WebConfigurationManager.AppSettings["LogEvent"].ToString();

            log.Source = sSource;
            log.Log = sLog;
            try
            {
                // Only the write itself is guarded; failures such as an unregistered source or
                // lacking permissions are swallowed so logging never replaces the original error.
                log.WriteEntry(QuitarHtml(eventDescription),
                            EventLogEntryType.Error,
                            eventID);
            }
            catch { }
            finally
            {
                log.Dispose();
            }
        }

        /// <summary>
        /// Logs the exception message prefixed with the page title under event id 90; unlike the
        /// parameterless overload it does not redirect.
        /// </summary>
        public static void ErrorInesperado(Exception err, Page pagina)
        {
            string sTituloPagina = "Error inesperado en la página '" + pagina.Title.Trim() + "'.";
            SetEvent(sTituloPagina + err.Message, 90);
        }

        /// <summary>
        /// Este método se puede usar desde cualquier página. A través de la solicitud, determina
        /// la página desde la que está siendo llamado y detalla en el log la página desde la que se le está llamando.
        /// </summary>
        /// 
        public static void ErrorInesperado()
        {
            // Reads the last unhandled server error, so this overload is meant for error handlers
            // such as Application_Error or Page_Error.
            HttpServerUtility server = HttpContext.Current.Server;
            // The base exception is logged because unhandled page errors usually arrive wrapped in
            // an HttpUnhandledException.
            Exception err = server.GetLastError().GetBaseException();
            Page page = HttpContext.Current.Handler as Page;

            string sTituloPagina;
            // Title source in order: the executing page, then the file of a parse error, then a
            // generic text.
            if (page != null)
            {//para cuando es un código de Página
                sTituloPagina = "Error inesperado en la página '" + page.Title.Trim() + "'.\r\n";
            }
            else if (server.GetLastError().GetType() == typeof(HttpParseException)
             && ((HttpParseException)server.GetLastError()).FileName != null)
            {
                sTituloPagina = "Error inesperado en la página '" + ((HttpParseException)server.GetLastError()).FileName.Trim() + "'.\r\n";
            }
            else
            {
                sTituloPagina = "Error inesperado en página desconocida.\r\n";
            }

            // Event id 90 is shared by all ErrorInesperado overloads.
            SetEvent(sTituloPagina + err.Message, 90);

            // Transfer ends the current request, so nothing after this call runs.
            server.Transfer("~\\ErrorPages\\Oops.aspx");
        }
        /// <summary>
        /// The caller supplies the prefix text; tituloPagina is not used in the logged message.
        /// </summary>
        public static void ErrorInesperado(string eventDescription, Exception err, string tituloPagina)
        {
            SetEvent(eventDescription + err.Message, 90);
        }

        /// <summary>
        /// Converts the HTML markup that SetEvent callers are told to use into plain text; only
        /// these exact tag spellings are stripped, any other tag stays in the entry.
        /// </summary>
        private static string QuitarHtml(string CadenaParaLimpiar)
        {
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("<br>", "\r\n");
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("</br>", "\r\n");
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("<br/>", "\r\n");
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("<br />", "\r\n");
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("<FONT COLOR='Red'>", "");
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("<FONT COLOR='DarkBlue'>", "");
            CadenaParaLimpiar = CadenaParaLimpiar.Replace("</FONT>", "");
            return CadenaParaLimpiar;
        }
    }
}
