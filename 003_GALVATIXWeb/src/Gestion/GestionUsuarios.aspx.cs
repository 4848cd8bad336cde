/*
 * Manages user accounts for sessions whose Usuario has Administracion. A filterable grid lists the
 * accounts, and a FormView shown in place of the list adds or edits one account. The Inserted,
 * Updated and Deleted handlers report either the exception or the affected-row count copied in
 * from the data methods' return values. The account with alias "adm" is protected in two places:
 * its grid row gets no delete button, and FormView1_DataBound fixes its alias, roles and status
 * flags when it is edited. A server validator requires at least one of five roles, and two buttons
 * expire every password or block every user through UsuarioRepository.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace GALVATIX.Web.Gestion
{
    public class GestionUsuarios : System.Web.UI.Page
    {
        protected HtmlTable HeaderTable;
        protected ValidationSummary ValidationSummaryMessage;
        protected HtmlTable SearchTable;
        protected Label lblFilter;
        protected TextBox txtFilter;
        protected Button btnFilter;
        protected Button btnAñadirRegistro;
        protected Label lblOrdenarPor;
        protected DropDownList ddlOrdenar;
        protected HtmlTable Table1;
        protected Button btnBloquear;
        protected Button btnVencerContraseñas;
        protected HtmlTable GridViewTable;
        protected GridView GridView1;
        protected HtmlTable BodyTable;
        protected FormView FormView1;
        protected ObjectDataSource odsGeneral;
        protected ObjectDataSource odsDetalle;

        /// <summary>
        /// Casts the base Master to the site's MasterPage so SetStatus and CleanStatus are
        /// available. Any other master type makes the cast throw.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request; anyone without a Usuario in session or without
            // Administracion is sent to the not authorised page.
            if (Session["Usuario"] == null || !((DL.Usuario)Session["Usuario"]).Administracion) Response.Redirect("~\\no_autorizado.aspx");
            // Focus and the first bind only on the first request; on postbacks, the handlers
            // rebind when they need to.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        /// <summary>
        /// Binds GridView1 and turns any binding exception into a red, HTML-encoded status message
        /// instead of letting it propagate.
        /// </summary>
        private void Enlazar_datos()
        {
            try
            {
                GridView1.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e)
        {
        }

        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens an empty form in Insert mode and hides the grid and search table until the insert
        /// succeeds or Cancel is used.
        /// </summary>
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            Master.CleanStatus();
            FormView1.Visible = true;
            FormView1.ChangeMode(FormViewMode.Insert);
            GridView1.Visible = false;
            SearchTable.Visible = false;
        }

        #region Ejecución del Borrar

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        /// <summary>
        /// Prefers the inner exception because the ObjectDataSource wraps what its data method
        /// throws. ExceptionHandled stops the exception from being rethrown.
        /// </summary>
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + Server.HtmlEncode(e.Exception.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + Server.HtmlEncode(e.Exception.Message), System.Drawing.Color.Red);
                e.ExceptionHandled = true;
            }
            else
            {
                // Rebinds first so the removed account disappears from the grid. The count comes
                // from odsGeneral_Deleted, and anything other than 1 is reported as not deleted.
                Enlazar_datos();

                //control de concurrencia
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro borrado", System.Drawing.Color.SteelBlue);
            }
        }
        #endregion

        #region Ejecución del Modificar

        /// <summary>
        /// Opens the form in Edit mode and hides the list. The record loaded is up to the form's
        /// data source.
        /// </summary>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                FormView1.Visible = true;
                FormView1.ChangeMode(FormViewMode.Edit);
                GridView1.Visible = false;
                SearchTable.Visible = false;
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido modificar el registro. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Make sure we aren't in header/footer rows
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // If the data item is not a DL.Usuario, usuario is null and the member accesses
                // below throw.
                var usuario = e.Row.DataItem as DL.Usuario;

                // The first control of the first column must be the ImageButton used for deletes,
                // or this cast throws.
                var deleteButton = (ImageButton)e.Row.Cells[0].Controls[0];

                // The account with alias "adm" never gets a visible delete button, so this grid
                // offers no way to remove it.
                if (usuario.Alias == "adm")
                {
                    deleteButton.Visible = false;
                }
                else
                {
                    // Here the quotes are replaced before JavaScriptStringEncode runs. For
                    // UsuarioID 3 and Nombre Ana the dialog reads "Atención, se borrarán los datos
                    // de 3-Ana.", and declining returns false so no postback happens.
                    deleteButton.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode(usuario.UsuarioID.ToString()) + "-" + System.Web.HttpUtility.JavaScriptStringEncode(usuario.Nombre.Replace("'", "\"")) + ".\\n\\n ¿Esta seguro?'))return false");
                }
                // Columns 4 and 5 are expected to be Activo and Bloqueado, and their bound text is
                // replaced with Si or No.
                TableCell celda = e.Row.Cells[4];
                celda.Text = usuario.Activo ? "Si" : "No";
                celda.ForeColor = (usuario.Activo) ? System.Drawing.Color.Green : System.Drawing.Color.Red;

                celda = e.Row.Cells[5];
                celda.Text = usuario.Bloqueado ? "Si" : "No";
                // The colours are inverted between the two columns so green always marks the
                // favourable state. With Activo true and Bloqueado false, both cells show green:
                // "Si" and "No".
                celda.ForeColor = (usuario.Bloqueado) ? System.Drawing.Color.Red : System.Drawing.Color.Green;

            }
        }

        /// <summary>
        /// Only Cancel is handled. It closes the form, shows the list again and rebinds it.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, System.Web.UI.WebControls.FormViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Cancel":
                    Master.SetStatus("Actualización cancelada", System.Drawing.Color.SteelBlue);
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    Enlazar_datos();
                    break;
            }
        }

        #endregion

        #region Ejecución del Insertar

        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {
        }

        /// <summary>
        /// On failure, KeepInInsertMode keeps the typed values in the form. On success, the list
        /// returns, and the count from odsDetalle_Inserted must be exactly 1 to be reported as
        /// added.
        /// </summary>
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + Server.HtmlEncode(e.Exception.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + Server.HtmlEncode(e.Exception.Message), System.Drawing.Color.Red);

                e.ExceptionHandled = true;
                e.KeepInInsertMode = true;
            }
            else
            {
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
                SearchTable.Visible = true;
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no añadido.", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro añadido correctamente", System.Drawing.Color.SteelBlue);
            }
        }

        #endregion

        #region Ejecución del Actualizar

        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
        }

        /// <summary>
        /// On failure, the form stays in Edit mode. On success, a count other than 1 means either
        /// nothing changed or the row no longer exists.
        /// </summary>
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + Server.HtmlEncode(e.Exception.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + Server.HtmlEncode(e.Exception.Message), System.Drawing.Color.Red);

                e.ExceptionHandled = true;
                e.KeepInEditMode = true;
            }
            else
            {
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
                SearchTable.Visible = true;

                //control de concurrencia
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro modificado", System.Drawing.Color.SteelBlue);
            }
        }

        #endregion

        protected void FormView1_DataBound(object sender, EventArgs e)
        {
            // In Insert mode DataItem is null; casting null succeeds and usuario stays null. This
            // only works because the Edit-mode test below is false before usuario.Alias is read.
            FormView formulario = (FormView)sender;
            DL.Usuario usuario = (DL.Usuario)formulario.DataItem;
            // New accounts start with Activo ticked, and the user may untick it before saving.
            if (FormView1.CurrentMode == FormViewMode.Insert) ((CheckBox)FormView1.FindControl("ActivoCheckBox")).Checked = true;
            // When "adm" is edited, the form forces Administracion on, the other four roles off,
            // Activo on and Bloqueado off, then disables those boxes and the alias box. Every
            // FindControl here needs that ID in the edit template, or the cast result is null and
            // the next member access throws.
            if (FormView1.CurrentMode == FormViewMode.Edit && usuario.Alias == "adm")
            {
                ((TextBox)(FormView1.FindControl("AliasTextBox"))).Enabled = false;

                ((CheckBox)(FormView1.FindControl("AdministracionCheckBox"))).Checked = true;
                ((CheckBox)(FormView1.FindControl("AdministracionCheckBox"))).Enabled = false;
                ((CheckBox)(FormView1.FindControl("PresupuestoCheckBox"))).Checked = false;
                ((CheckBox)(FormView1.FindControl("PresupuestoCheckBox"))).Enabled = false;
                ((CheckBox)(FormView1.FindControl("FacturaCheckBox"))).Checked = false;
                ((CheckBox)(FormView1.FindControl("FacturaCheckBox"))).Enabled = false;
                ((CheckBox)(FormView1.FindControl("GastoCheckBox"))).Checked = false;
                ((CheckBox)(FormView1.FindControl("GastoCheckBox"))).Enabled = false;
                ((CheckBox)(FormView1.FindControl("ContabilidadCheckBox"))).Checked = false;
                ((CheckBox)(FormView1.FindControl("ContabilidadCheckBox"))).Enabled = false;

                ((CheckBox)(FormView1.FindControl("ActivoCheckBox"))).Checked = true;
                ((CheckBox)(FormView1.FindControl("ActivoCheckBox"))).Enabled = false;
                ((CheckBox)(FormView1.FindControl("BloqueadoCheckBox"))).Checked = false;
                ((CheckBox)(FormView1.FindControl("BloqueadoCheckBox"))).Enabled = false;
            }
        }

        /// <summary>
        /// Clears any earlier status before rebinding the grid for the new filter.
        /// </summary>
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                Enlazar_datos();
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message != string.Empty)
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + Server.HtmlEncode(ex.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        protected void GridView1_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the delete method's int return into AffectedRows for RowDeleted. A null return
        /// leaves the default count, and a non-int return makes the cast throw.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /// <summary>
        /// Same copy for the update method; ItemUpdated compares the result with 1.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /// <summary>
        /// Same copy for the insert method; ItemInserted compares the result with 1.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /// <summary>
        /// Looks up the five role boxes in FormView1's current template, so every template this
        /// validator runs in needs all five IDs, or reading Checked throws.
        /// </summary>
        protected void CustomValidatorGenerico_ServerValidate(object source, ServerValidateEventArgs args)
        {
            CheckBox adm = (CheckBox)(FormView1.FindControl("AdministracionCheckBox"));
            CheckBox pre = (CheckBox)(FormView1.FindControl("PresupuestoCheckBox"));
            CheckBox fac = (CheckBox)(FormView1.FindControl("FacturaCheckBox"));
            CheckBox gas = (CheckBox)(FormView1.FindControl("GastoCheckBox"));
            CheckBox con = (CheckBox)(FormView1.FindControl("ContabilidadCheckBox"));

            // Starts as valid; only the case where all five roles are clear turns it invalid.
            args.IsValid = true;

            // Activo and Bloqueado do not count as roles. With only Gasto ticked the form is
            // valid; with all five clear the validator fails and shows "El usuario debe tener al
            // menos un rol asignado".
            if ((!adm.Checked) && (!pre.Checked) && (!fac.Checked) && (!gas.Checked) && (!con.Checked))
            {
                ((CustomValidator)source).ErrorMessage = "El usuario debe tener al menos un rol asignado";
                args.IsValid = false;
            }
        }

        /// <summary>
        /// Creates a repository for this click and calls VencerTodasLasClaves. The green message
        /// appears only when that call returns true; a false result leaves the status as it was.
        /// </summary>
        protected void btnVencerContraseñas_Click(object sender, EventArgs e)
        {
            GALVATIX.DL.UsuarioRepository repUsuario = new GALVATIX.DL.UsuarioRepository();
            if (repUsuario.VencerTodasLasClaves())
                Master.SetStatus("Todas las contraseñas han expirado", System.Drawing.Color.Green);
        }

        /// <summary>
        /// Calls BloquearUsuarios on a new repository and confirms in green only when it returns
        /// true.
        /// </summary>
        protected void btnBloquear_Click(object sender, EventArgs e)
        {
            GALVATIX.DL.UsuarioRepository repUsuario = new GALVATIX.DL.UsuarioRepository();
            if (repUsuario.BloquearUsuarios())
                Master.SetStatus("Todos los usuarios han sido bloqueados", System.Drawing.Color.Green);

        }
    }
}
