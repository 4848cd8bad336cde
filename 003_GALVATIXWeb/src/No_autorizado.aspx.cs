/*
 * Target of the pages' permission redirects; it runs no code of its own, so the markup alone
 * decides what is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace GALVATIX.Web
{
    public class No_autorizado : System.Web.UI.Page
    {
        protected Label Label3;
        protected Label Label1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
