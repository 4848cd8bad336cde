using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using GALVATIX.DL;
using GALVATIX.BL;
using System.Drawing;

/*
 * Cada página aspx.cs ha sido creada para gestionar principalmente la pantalla con ese mismo
 * nombre
 * Trata de controlar los eventos que se lanzarán a medida que el usuario vaya interactuado
 * con la página.
 * 
 * */
namespace GALVATIX.Web.Gestion
{
    public partial class GestionDatosPropios : System.Web.UI.Page
    {
        public new MasterPage Master
        {
            // Dentro de la estructura master-child, accedemos a las propiedades del padre (o las consumimos mediante su exposición)
            // para poder modificar los que se puede llamar "parámetros" que no son más que variables públicas o atributos.
            // En este caso, estamos modificando el campo presente debajo de las cabeceras llamado Status donde dependiendo de la variable,
            // color y mensaje vierte instrucciones de seguimiento al usuario bien sean errores o warning o caminos a tomar dependiendo de la
            //secuencia de ejecución del programa
            get { return (MasterPage)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only users with the Administracion flag may use this page. Anyone else is redirected
            // before any data is bound.
            if (Session["Usuario"] == null || ((Usuario)Session["Usuario"]).Administracion == false)
            {
              Response.Redirect("~\\no_autorizado.aspx");
            }
            // The grid binds only on the first load. Postbacks restore it from view state, and the
            // handlers rebind after changes.
            if (!IsPostBack)
            {

                Enlazar_datos();
            }
        }

        /*Cargar los datos en el gridview*/
        private void Enlazar_datos()
        {
            try
            {
                GridView1.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e)
        {
            Genericas.ErrorInesperado();
        }

        /*Método estándar para que se pueda revalidar la página*/
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            // Paired with the Genericas.IsPageRefresh checks in the deleting, inserting and
            // updating handlers, which cancel the operation when they report a refresh.
            Genericas.StampRefreshDetection();
        }


        /*Mecanismo para añadir registro*/
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            Master.CleanStatus();
            FormView1.Visible = true;
            // The grid and the form are never shown together. Insert mode opens the form empty.
            FormView1.ChangeMode(FormViewMode.Insert);   // Crea insertar
            GridView1.Visible = false;
        }

        /*Borrado de un registro*/
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cancelling here stops the data source from running the delete, so resubmitting a
            // refreshed request does not repeat it.
            if (Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                Enlazar_datos();
            }
        }

        /*Gestión magistral del borrado*/
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            // Si existieran errores en el borrado, la propicedad de argument e no estaría vacía y se 
            // mostraría un mensaje de error.
            if (e.Exception != null)
            {
                // ObjectDataSource wraps exceptions thrown by the data method, so the inner
                // exception usually carries the real reason.
                if (e.Exception.InnerException != null)
                {
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, Color.Red);
                }

                // Marking the exception handled stops ASP.NET from rethrowing it to the error
                // page.
                e.ExceptionHandled = true;
                return;
            }
            Enlazar_datos();  // Es necesario enlazar datos aunque no haya efectuado borrado

            // AffectedRows is only real when odsGeneral_Deleted copied the return value. Otherwise
            // it stays -1 and this branch reports the record as not deleted.
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", Color.Red);
                return;
            }
            Master.SetStatus("Registro borrado", Color.SteelBlue);
        }
        protected void GridView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                FormView1.Visible = true;
                FormView1.ChangeMode(FormViewMode.Edit);
                GridView1.Visible = false;
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido modificar el registro. Razón :" + ex.Message, Color.Red);
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {

                // Only Cancel is handled here. Insert and update run through the data source and
                // the Inserting/Updating and Inserted/Updated events.
                case "Cancel":
                    Master.SetStatus("Actualización cancelada", Color.SteelBlue);
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView1.Visible = true;
                    Enlazar_datos();
                    break;

            }
        }

        /*Evento de inserción en un formview*/
        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {
            if (Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                BodyTable.Visible = true;
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
            }
        }

        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                {
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, Color.Red);
                }
                e.ExceptionHandled = true;
                // The form stays in insert mode so the user's entered values survive for
                // correction.
                e.KeepInInsertMode = true;
                return;
            }
            FormView1.Visible = false;
            GridView1.Visible = true;
            Enlazar_datos();
            // A count other than 1 includes the -1 left when odsDetalle_Inserted finds no return
            // value.
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no añadido.", Color.Red);

                return;
            }
            Master.SetStatus("Registro añadido correctamente", Color.SteelBlue);
        }

        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
            if (Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                BodyTable.Visible = true;
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
            }
        }
        
        /*Evento de actualización en un formview*/
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                {
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, Color.Red);
                }
                e.ExceptionHandled = true;
                // The form stays in edit mode so the pending changes are not lost.
                e.KeepInEditMode = true;
                return;
            }
            FormView1.Visible = false;
            GridView1.Visible = true;
            Enlazar_datos();
            // Zero also arrives when nothing changed, which is why the message mentions both
            // cases.
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", Color.Red);
                return;
            }
            Master.SetStatus("Registro modificado", Color.SteelBlue);
        }

        protected void FormView1_DataBound(object sender, System.EventArgs e)
        {
        }

        /*Filtrado de dropdownlist*/
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                Enlazar_datos();
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message != String.Empty)
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
                }
            }
        }


        protected void GridView1_PreRender(object sender, System.EventArgs e)
        {
        }

       
            

        /*Evento para recoger los valores BORRADOS MEDIANTE O.D.S*/
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }

        }

        /*Evento para recoger los valores actualizados MEDIANTE O.D.S*/
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /* Evento para recoger los valores añadidos  MEDIANTE O.D.S*/
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        protected void CustomValidator_NIFTextBox_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The textbox is found by the validator's ControlToValidate inside the current
            // FormView row, so both must sit in the same template.
            TextBox txtNIF = (TextBox)FormView1.Row.FindControl(((CustomValidator)source).ControlToValidate);

            VatNumber vat = new VatNumber();

            // The value is upper-cased only for the check, so lower-case letters pass, while the
            // stored text is left as typed.
            vat.IDVatNumber = txtNIF.Text.ToUpper();
            args.IsValid = true;
            if (!vat.IsValid)
            {
                ((CustomValidator)source).ErrorMessage = "Nif es erroneo. La razón es " + vat.ValidationReason;
                args.IsValid = false;
            }
        }

        protected void CustomValidator_IBANTextBox_ServerValidate(object source, ServerValidateEventArgs args)
        {
            TextBox txtIBAN = (TextBox)FormView1.Row.FindControl(((CustomValidator)source).ControlToValidate);
            string retorno = string.Empty;

            // CompruebaIBAN returns the failure reason through the out parameter, and it is
            // appended to the message.
            if(!Cuenta.CompruebaIBAN(txtIBAN.Text, out retorno))
            {
                ((CustomValidator)source).ErrorMessage = "- IBAN incorrecto. Razón: " + retorno;
                args.IsValid = false;
                return;
            }

            args.IsValid = true;
            return;
        }

        protected void CustomValidator_Codigo_postalTextBox_ServerValidate(object source, ServerValidateEventArgs args)
        {
            /*Extraccion del control ddl de municipio*/
            DropDownList ddlCodigo_INE = (DropDownList)FormView1.Row.FindControl("ddlCodigo_INE");

            /*Extracción del control txt de código postal*/
            TextBox txtCodigo_postal = (TextBox)FormView1.Row.FindControl(((CustomValidator)source).ControlToValidate);

            /*Mediante la extracción del valor del ddl de municipio*/
            var municipio = new MunicipioRepository().ObtenerPorID(ddlCodigo_INE.SelectedValue);

            /* Comparación de el 2 primeros valores del INE del municipio con el dígito del código postal */
            if (txtCodigo_postal.Text.Length < 2 || municipio.ProvinciaID != txtCodigo_postal.Text.Substring(0, 2))
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }
    }
}
