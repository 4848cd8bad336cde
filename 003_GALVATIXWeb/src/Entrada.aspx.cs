using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using GALVATIX.BL;
using GALVATIX.DL;
using System.Drawing;

/*
 * page Logon
 * 
 * 
 */
namespace GALVATIX.Web
{
    public partial class Entrada : System.Web.UI.Page
    {
        //Codigo un poco extraño.Le añado el SetCacheability(System.Web.HttpCacheability.Server) por seguridad.
        //En casos extraños puede devolver una página vacia en vez de lo que deberia ver (Por ejemplo la caja de login)
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These headers keep the browser from serving a stored or history copy of the login
            // page, so the box is always rebuilt by the server.
            Response.Cache.SetCacheability(HttpCacheability.Server);
            Response.Cache.SetAllowResponseInBrowserHistory(false);
            Response.Cache.SetNoStore();
        }


        /// <summary>
        /// Only a result above zero logs the user in. The expired result switches the page into
        /// change-password mode, and anything else shows a generic refusal.
        /// </summary>
        protected void Logon_Click(object sender, EventArgs e)
        {

            int resultado;

            if (!Page.IsValid)
            {
                return;
            }
            try
            {
                // The user is loaded before checking the password but only stored in the session
                // on success. Destination pages redirect away when Session["Usuario"] is missing.
                Usuario usuario = new UsuarioRepository().ObtenerPorAlias(UsuarioTextBox.Text);

                resultado = Seguridad.Verificar(UsuarioTextBox.Text,PasswordTextBox.Text);
                if (resultado > 0) //Si verificado y password no caducada
                {
                    //el usuario queda en la sesión solo cuando la password es correcta y vigente
                    Session["Usuario"] = usuario;
                    // The second argument false issues a non-persistent authentication cookie, so
                    // it ends with the browser session.
                    System.Web.Security.FormsAuthentication.RedirectFromLoginPage(UsuarioTextBox.Text, false);
                }
                else if(resultado == (int)Enumeradores.ClaveUsuario.Vencida) 
                {
                    //0: password correcta pero caducada
                    Master.SetStatus("Usuario y password correctos pero la contraseña está vencida.<br/>Por favor, introduzca una nueva contraseña.", Color.Green);
                    //los requisitos de contraseña  depende del usuario
                    if (UsuarioTextBox.Text == "adm")
                    {
                        RegularExpressionValidator_Alta_NuevoPasswordTextBox.Enabled = true;
                        RegularExpressionValidator_Media_NuevoPasswordTextBox.Enabled = false;
                    }
                    else
                    {
                        RegularExpressionValidator_Alta_NuevoPasswordTextBox.Enabled = false;
                        RegularExpressionValidator_Media_NuevoPasswordTextBox.Enabled = true;
                    }
                    //si la correcta pero caducada, muestro el cambio de password
                    //el usuario verificado queda fijado: no se admite otro valor en los siguientes envíos
                    UsuarioTextBox.ReadOnly = true;
                    EntradaTable.Visible = false;
                    CambioTable.Visible = true;
                }
                else
                {
                    Master.SetStatus("No se ha podido acceder a la aplicación.<br/>Posibles razones: <br/>Usuario y/o password incorrecto.<br/> Usuario bloqueado.<br/> Usuario deshabilitado.<br/><br/>Contacte con un administrador para verificar/cambiar su estado e intentelo de nuevo", Color.Red);

                }
            }
            catch
            {
                Master.SetStatus("Se ha producido un error en la aplicacion<br/>.<br/>Contacte con un administrador  e intentelo de nuevo", Color.Red);
            }
        }

        protected void Cambiar_password_Click(object sender, System.EventArgs e)
        {
            Boolean cambiada;


            if (!Page.IsValid)
            {
                return;
            }

            try
            {
                // The user is loaded before the change so the same object can be put in the
                // session afterwards.
                Usuario usuario = new UsuarioRepository().ObtenerPorAlias(UsuarioTextBox.Text);
                cambiada = Seguridad.CambiarPassword(UsuarioTextBox.Text, NuevoPasswordTextBox.Text);

                // When CambiarPassword returns false, no status is set and the change form stays
                // visible.
                if (cambiada)
                {
                    //si todo es correcto, no damos ningún mensaje y dejamos pasar al usuario
                    Session["Usuario"] = usuario;
                    System.Web.Security.FormsAuthentication.RedirectFromLoginPage(UsuarioTextBox.Text, false);
                }
            }
            catch
            {
                Master.SetStatus("Se ha producido un error en la aplicacion<br/>.<br/>Contacte con un administrador  e intentelo de nuevo", Color.Red);
            }

        }

        protected void CustomValidator_NuevoPasswordTextBox_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // nos trsamos de evento para comprobar como condición que el nuevo password no sea igual al viejo

            int resultado;

            args.IsValid = true;
            resultado = Seguridad.Verificar(UsuarioTextBox.Text, NuevoPasswordTextBox.Text);
            // A result of Vencida or higher means the new text is accepted as the current
            // password, expired or not, so it is rejected as unchanged.
            if(resultado >= (int)Enumeradores.ClaveUsuario.Vencida)
            {
                ((CustomValidator)source).ErrorMessage = "El password introducido coincide con el actual. Por favor, use uno distinto";
                args.IsValid = false;
            }
        }


        /// <summary>
        /// Hides Page.Master with the typed master that exposes SetStatus and CleanStatus. The cast
        /// throws if the page uses another master type.
        /// </summary>
        public new MasterPage Master
        {
            // El Master permite modificar el estado y el texto a mostrar por medio de SetStatus.
            get { return (MasterPage)base.Master; }
        }
    }
}
