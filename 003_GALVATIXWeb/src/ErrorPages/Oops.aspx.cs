/*
 * Error page that shows the quoted title of the page that posted or transferred here, or a fixed
 * text when there is none, then clears the pending server error.
 */
using System;
using System.Web;
using System.Web.UI;

namespace GALVATIX.Web.ErrorPages
{
    public partial class Oops : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.PreviousPage != null && this.Page.PreviousPage.Title != null)
                this.lblPagina.Text = "'" + this.Page.PreviousPage.Title + "'";
            else
                this.lblPagina.Text = "' Sin página previa'";
            Server.ClearError(); 
            // A missing MostrarTraza key, or any value other than TRUE (case and spaces ignored),
            // turns tracing off for this request.
            if (System.Web.Configuration.WebConfigurationManager.AppSettings["MostrarTraza"] == null || System.Web.Configuration.WebConfigurationManager.AppSettings["MostrarTraza"].Trim().ToUpper() != "TRUE")
                System.Web.HttpContext.Current.Trace.IsEnabled = false;
        }

    }
}
