/*
 * Shows the signed-in user's alias and last entry time, both read from the Usuario object held in
 * session, and exposes the page's master as the typed MasterPage.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GALVATIX.BL;
using GALVATIX.DL;

namespace GALVATIX.Web
{
    public partial class Inicio : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filled only on the first request; on postback the boxes keep their posted values.
            if (!this.IsPostBack)
            {
                if (Session["Usuario"] != null)
                {
                    Usuario usuario = (Usuario)Session["Usuario"];
                    this.AliasTextBox.Text = usuario.Alias;

                    if (usuario.UltimaEntrada.HasValue)
                    {
                        this.UltimaEntrada.Text = usuario.UltimaEntrada.Value.ToLongDateString() + " a las " + usuario.UltimaEntrada.Value.ToShortTimeString();
                    }
                }
            }
        }

        public new MasterPage Master
        {
            // The typed cast gives content pages direct access to SetStatus, CleanStatus and the
            // alias helpers.
            get { return (MasterPage)base.Master; }
        }
    }
}
