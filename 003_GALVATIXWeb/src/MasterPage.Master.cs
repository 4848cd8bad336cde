/*
 * Frames content pages and guards them. On a page whose title contains the system-introduction
 * phrase, it hides the menu and header and skips the session check. On any other page, a missing
 * Usuario in session signs the user out and sends them to Inicio.aspx. Pages report results
 * through SetStatus and CleanStatus on one shared label, and can keep an alias in a hidden field
 * that travels with each postback.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using GALVATIX.BL;
using GALVATIX.DL;

namespace GALVATIX.Web
{
    public partial class MasterPage : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // ToLower plus Contains makes this a case-insensitive substring match on the title.
            if (this.Page.Title.ToLower().Contains("introducción al sistema"))
            {
                this.WUCMenu.Visible = false;
                this.WUCHeaderMain.Visible = false;
                return;
            }
            else
            {
                if (this.Session["Usuario"] == null)
                {
                    // Clearing the forms ticket first makes an expired session require a fresh
                    // sign-in; Redirect(string) ends the response.
                    FormsAuthentication.SignOut();
                    this.Response.Redirect("~\\Inicio.aspx");
                }
            }
        }


        public void SetStatus(string status, System.Drawing.Color resultColor)
        {
            this.lblMessages.ForeColor = resultColor;
            // Everything is encoded first, and then only the listed tags are turned back. For
            // example, "a<BR>b" renders a line break, while any other markup shows as literal
            // text.
            status = Server.HtmlEncode(status);
            status = status.Replace(Server.HtmlEncode("<BR>"), "<br>");
            status = status.Replace(Server.HtmlEncode("<BR/>"), "<br>");
            status = status.Replace(Server.HtmlEncode("</BR>"), "<br>");
            status = status.Replace(Server.HtmlEncode("<br>"), "<br>");
            status = status.Replace(Server.HtmlEncode("<br/>"), "<br>");
            status = status.Replace(Server.HtmlEncode("</br>"), "<br>");
            // Only these exact spellings come back as tags; other colours or quoting stay encoded.
            status = status.Replace(Server.HtmlEncode("<FONT COLOR='Red'>"), "<FONT COLOR='Red'>");
            status = status.Replace(Server.HtmlEncode("<FONT COLOR='DarkBlue'>"), "<FONT COLOR='DarkBlue'>");
            status = status.Replace(Server.HtmlEncode("</FONT>"), "</FONT>");
            this.lblMessages.Text = status;
        }


        public void CleanStatus()
        {
            this.lblMessages.ForeColor = Color.CadetBlue;
            this.lblMessages.Text = string.Empty;
        }


        public void setUsuario(string alias)
        {
            // The value posts back with the form, so getUsuario reads it on later requests.
            this.hdUsuario.Value = alias;
        }

        public string getUsuario()
        {
            return this.hdUsuario.Value;
        }
    }
}
