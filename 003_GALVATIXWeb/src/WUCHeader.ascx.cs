/*
 * Sets the header title link to the Titulo application setting on every load, postbacks included,
 * so the displayed title follows configuration.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace GALVATIX.Web
{
    public partial class WUCHeader : System.Web.UI.UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            this.title.InnerText = System.Web.Configuration.WebConfigurationManager.AppSettings["Titulo"];
        }
    }
}
