using System;
using System.Web.UI;
using System.Web;
using GALVATIX.BL;
using GALVATIX.DL;

namespace GALVATIX.Web
{
    public class CambiarContraseña : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            UsuarioRepository repUsuario = new UsuarioRepository();
            //Sin usuario en sesión, o si se venció la contraseña o el administrador  obligo a cambiar
            if (Session["Usuario"] == null || repUsuario.VencerLaClave(((Usuario)Session["Usuario"]).Alias) == true)
            {
                // Both the session entry and the forms ticket are dropped before redirecting, so
                // Inicio.aspx sees no logged-in user.
                Session["Usuario"] = null;
                System.Web.Security.FormsAuthentication.SignOut();
                Response.Redirect("~\\Inicio.aspx");
            }
        }
    }
}
